/*
 * Fills the detail dialog for an owned item: thumbnail, name, description and amount. Building
 * items also get a build button, which, after confirmation, closes the screen stack and starts
 * construction.
 */
using System.Collections.Generic;
using SceneCity;
using UI;
using UnityEngine;

using DataModel;
using Sisters;


/// <summary>
/// 一般的なアイテム詳細
/// </summary>
public class ItemDetailItem : DetailDialogItem {
	[SerializeField]
	private UIAtlas itemAtlas;

	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel descriptionLabel;
	[SerializeField]
	private UIButtonAOE btnBuild;
	
	private IMyItemBase item;

	public void Setup(IMyItemBase myItem)
	{
		item = myItem;
        // A building item's thumbnail atlas depends on the building class and on the player's
        // current civilization age and ID. The atlas loads asynchronously, so the sprite is set
        // only when the load callback runs.
        if (myItem is IMyBuildingItem) {
            IMyBuildingItem bItem = (IMyBuildingItem)myItem;
            ICivilization civilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;

            string assetBundleName = DMUtility.GetBuildingAssetBundleName(bItem.Building.BuildingClassID, civilization.Age, civilization.CivilizationID);
            string atlasName = DMUtility.GetBuildingAtlasName(bItem.Building.BuildingClassID, civilization.Age, civilization.CivilizationID);

            // The request key joins the bundle name and the atlas name with "|"; the callback
            // reads the loaded object under the name it is given.
            ResourceManager.AddLoadRequest<GameObject>(assetBundleName + "|" + atlasName, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange,  (type, name) => {
                GameObject go = ResourceManager.Get<GameObject>(name);
                thumbnailSprite.atlas = go.GetComponent<UIAtlas>();
                thumbnailSprite.spriteName = DMUtility.GetBuildingGraphic(bItem.Building.BuildingClassID, civilization.Age, civilization.CivilizationID);
            });
        }
        else {
            thumbnailSprite.atlas = itemAtlas;
            thumbnailSprite.spriteName = myItem.Graphic;
        }
		
		HeadTitle = "ITEM_DETAIL_TITLE";
		
		titleLabel.text = myItem.Name;
		descriptionLabel.text = myItem.Description;

		// The build button appears only for building items, the same test that OnBuildClick
		// repeats.
		btnBuild.gameObject.SetActive(myItem is IMyBuildingItem);

        // Uses the default that shows the limit, so an amount above AmountLimit reads as the limit
        // followed by "+".
        SetCountLabel(item.Amount, item.AmountLimit);
	}
	
	public void OnBuildClick() {
        if (item is IMyBuildingItem) {
            string description = Model.Instance.D.UIDicMapping.Get("CITY_DIALOG_BUILDING_ITEM_BUILD_DES");
            UICommonDialog.Show(description, UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative, (t) => {
                if (t == UICommonDialog.ButtonType.Positive) {
                    // Screens are removed back to the root before construction starts with the
                    // item wrapped in a one-element list.
                    UISceneManager.Instance.RemoveUntilRoot();
                    IMyBuildingItem myItem = (IMyBuildingItem)item;
                    Home.HomeCtrl.Instance.OnConstructionCallback(new List<object>{myItem});
                }
                return;
            });
        }
		
	}
}

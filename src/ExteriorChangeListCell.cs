/*
 * Shows one civilization option in the exterior change dialog for a single building. Setup stores
 * the civilization and building, draws the thumbnail, civilization icon and name, and a mask when
 * the option is still locked. It also shows the four change costs from the city, each coloured by
 * whether the player holds enough. OnClick runs TryExteriorChange, which shows a locked message, a
 * confirm dialog that performs the change, or passes any other status to
 * ExteriorChangeErrorHandler. When resources are missing, the handler opens a buy dialog whose
 * callback runs TryExteriorChange again.
 */
using UnityEngine;

/// <summary>
/// 外装変更ダイアログ用のセル
/// </summary>
public class ExteriorChangeListCell : MonoBehaviour
{
	/// <summary>
	/// Pairs each cost label with its UILabelAOE so the number and its colour can be set
	/// separately.
	/// </summary>
	[System.Serializable]
	public struct ResourceInfo
	{
		public UILabel        WoodCostLabel;
		public UILabelAOE     WoodCostLabelAOE;
		public UILabel        FoodCostLabel;
		public UILabelAOE     FoodCostLabelAOE;
		public UILabel        GoldCostLabel;
		public UILabelAOE     GoldCostLabelAOE;
		public UILabel        StoneCostLabel;
		public UILabelAOE     StoneCostLabelAOE;
	}

	[SerializeField] private UISprite           thumbnail;
	[SerializeField] private UISprite           thumbnailLight;
	[SerializeField] private UISprite           civIcon;
	[SerializeField] private UILabel            civName;
	[SerializeField] private GameObject         unlockArea;
	[SerializeField] private ResourceInfo       resourceInfo;
	[SerializeField] private UIButtonAOE        button;

	// 文明情報
	private DataModel.ICivilization civilization;
	// 建物情報
	private DataModel.IBuilding     building;
	// 変更建築物のコスト
	private DataModel.ResourceSet	changeCost;

	/// <summary>
	/// 値をセットアップする
	/// </summary>
	/// <param name="civInfo">文明情報</param>
	/// <param name="buildingInfo">建物情報</param>
	/// <param name="thumbAtlas">サムネイルアトラス</param>
	/// <param name="techSpriteName">科学アトラスのスプライト名</param>
	public void Setup(DataModel.ICivilization civInfo, DataModel.IBuilding buildingInfo, UIAtlas thumbAtlas, string techSpriteName)
	{
		civilization      = civInfo;
		building          = buildingInfo;
		thumbnail.atlas   = thumbAtlas;
		// The option's civilization ID and age are each passed twice to GetBuildingGraphic, so the
		// thumbnail shows the building in this civilization's style.
		thumbnail.spriteName = DMUtility.GetBuildingGraphic(building.BuildingClassId, civInfo.Age, civInfo.CivilizationID, civInfo.CivilizationID, civInfo.Age);
		thumbnailLight.spriteName = techSpriteName;
		civIcon.spriteName = DMUtility.CivilizationToIconName(civInfo.CivilizationID);
		civName.text	  = civInfo.Name;

		// 「建物が解放されていない」のマスクを作る判定
		unlockArea.SetActive(building.IsLockedForExteriorChange(civInfo.CivilizationID));

		// The holdings read here decide the label colours below; the cost itself comes from the
		// city, kept in changeCost for a later buy dialog.
		DataModel.IPlayerService playerService = Model.Instance.D.PlayerService;
		// 外装変更にかかる資源を取得する(リソース補正で変わるのでメソッドを介して取得
		changeCost = Model.Instance.D.City.GetExteriorChangeCost(building);
		
		// 資源表示
		resourceInfo.WoodCostLabel.text = changeCost.Wood.ToString();
		resourceInfo.FoodCostLabel.text = changeCost.Food.ToString();
		resourceInfo.GoldCostLabel.text = changeCost.Gold.ToString();
		resourceInfo.StoneCostLabel.text = changeCost.Stone.ToString();
		
		// 現在所持数 < コストの時は表示色を変える
		resourceInfo.WoodCostLabelAOE.FontColor = (playerService.Wood+1 > changeCost.Wood) ? UILabelAOE.FontColorType.DarkBrown : UILabelAOE.FontColorType.Warning;
		resourceInfo.FoodCostLabelAOE.FontColor = (playerService.Food+1 > changeCost.Food) ? UILabelAOE.FontColorType.DarkBrown : UILabelAOE.FontColorType.Warning;
		resourceInfo.GoldCostLabelAOE.FontColor = (playerService.Gold+1 > changeCost.Gold) ? UILabelAOE.FontColorType.DarkBrown : UILabelAOE.FontColorType.Warning;
		resourceInfo.StoneCostLabelAOE.FontColor = (playerService.Stone+1 > changeCost.Stone) ? UILabelAOE.FontColorType.DarkBrown : UILabelAOE.FontColorType.Warning;
	}

	/// <summary>
	/// 自身がクリックされた時の処理
	/// </summary>
	public void OnClick()
	{
		// Depends on Setup having stored the building and civilization.
		TryExteriorChange(building, civilization.CivilizationID);
	}

	/// <summary>
	/// 依存性注入された値を渡して外装変更を行う
	/// </summary>
	/// <param name="buildData">建物情報</param>
	/// <param name="civilizationId">文明ID</param>
	private void TryExteriorChange(DataModel.IBuilding buildData, int civilizationId)
	{
		// Reads the status from the stored building, which is the same object as buildData when
		// called from OnClick or from the retry after buying resources.
		DataModel.ExteriorChangeStatus status = building.GetStatusExteriorChange();

		// テクノロジーでアンロックされているかチェック(先にチェックするのは外装変更エラーメッセージに飛ばすため、不可能だけど選択時にエラーを出したい
		if (building.IsLockedForExteriorChange(civilizationId))
		{
			// The lock check runs before the status check, so a locked option always gets this
			// message whatever its status.
			UICommonDialog.Show(
				DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_CHANGE_BUILDING_NOT_SELECT_DES"),
				UICommonDialog.ButtonStyle.Positive,
				DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_CHANGE_BUILDING_NOT_SELECT_OK"),
				null, true);
		}
		else if (status == DataModel.ExteriorChangeStatus.POSSIBLE)
		{
			// 確認ダイアログが必要(OK/NGの2択、OKの時は外装変更処理が走る)
			UICommonDialog.Show(
				DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_CHANGE_BUILDING_CIVILIZATION_DES"),
				UICommonDialog.ButtonStyle.Negative,
				DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_CHANGE_BUILDING_CIVILIZATION_NO"),
				UICommonDialog.ButtonStyle.Positive,
				DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_CHANGE_BUILDING_CIVILIZATION_OK"),
				(int index) => {
					// Only index 1 performs the change. The resource bar is then refreshed and the
					// UI is removed back to the root.
					if (index == 1)
					{
						Home.HomeCtrl.Instance.ObjManager.ChangeBuildingExterior(buildData.BuildingId, civilizationId);
						UISceneManager.Instance.ResourcesUI.RefreshLabels();
						UISceneManager.Instance.RemoveUntilRoot(true);
					}
				}, true);
		}
		else
		{
			// エラーを判定して出力
			ExteriorChangeErrorHandler(status, buildData, civilizationId);
		}
	}

	/// <summary>
	/// 外装変更のエラー処理を行う
	/// </summary>
	/// <param name="status">アンロック状態</param>
	/// <param name="buildData">建物情報</param>
	/// <param name="civilizationId">文明ID</param>
	private void ExteriorChangeErrorHandler(DataModel.ExteriorChangeStatus status, DataModel.IBuilding buildData, int civilizationId)
	{
		switch (status)
		{
		// This status, and any status not listed here, produces no dialog.
		case DataModel.ExteriorChangeStatus.NotAvailableBuilding:
			break;
		case DataModel.ExteriorChangeStatus.ResourceNotEnough:

			// Offers to buy the stored change cost; once that completes, the callback runs the
			// whole check again, including the lock and status tests.
			Home.Util.OpenSimpleBuyingResourceDialog(Home.Util.ResourceBuyingMode.Building, this.changeCost, () => {
				TryExteriorChange(buildData, civilizationId);
			});
			break;
		}
	}
}

/*
 * Fills one thumbnail for a soldier type. The backlight sprite comes from the category and level
 * of the technology the soldier requires, the icon comes from the units atlas, and the label shows
 * the amount as "+N". The atlas is read with ResourceManager.Get, so the "ui-units.unity3d|units"
 * bundle must already be loaded, which the dialog's loading command arranges.
 */
using UnityEngine;
using DataModel;
using Sisters;

public class BatchTrainingSoldierThumbnailCtrl : MonoBehaviour
{
    [SerializeField]
    private UISprite thumbnail;
    [SerializeField]
    private UISprite backLight;
    [SerializeField]
    private UILabel trainNumberLabel;

    public void SetupThumbnail (int soldierTypeId, int number)
    {
        Sisters.BattleSoldierMaster soldierMaster = Model.Instance.D.DeckService.GetSoldierMaster (soldierTypeId);
        ITechnology leveledTechnology = Model.Instance.D.City.TechnologyTree.GetTechnology (soldierMaster.required_technology_m_id);

        backLight.spriteName = Sisters.EnumExtension.GetTechnologyBacklightName(leveledTechnology.Category, leveledTechnology.Level);

        thumbnail.atlas = ResourceManager.Get<GameObject> ("ui-units.unity3d|units", Daughters.CategoryEnum.Home).GetComponent<UIAtlas> ();
        thumbnail.spriteName = Model.Instance.D.DeckService.GetSoldierGraphicMaster (soldierTypeId).Graphic2D;
        trainNumberLabel.text = string.Format ("+{0}", number);
    }
}

/*
 * Builds the look of a technology tree cell for one technology. It sets the background and class
 * icon from the grid graphics, a backlight by category and level, the icon from the technology
 * atlas, and a lock overlay with a reason text while the technology is locked. It then shows
 * either a level number or grade icons and fits the click collider to the background. HideObject
 * extends the base reset to switch these extra parts off.
 */
using DataModel;
using Sisters;
using UnityEngine;

/// <summary>
/// A cell on the technology tree.
/// </summary>
public class TechnologyTreeCellAutoUnlock : TechnologyTreeCell
{
    #region SerializeField variable
    [SerializeField]
    protected UIWidget commonObjects;
    [SerializeField]
    UISprite classIcon;
    [SerializeField]
    UISprite mainLightSprite;
    [SerializeField]
    UISprite mainSprite;
    [SerializeField]
    GameObject goGladeIcon;
    [SerializeField]
    UISprite[] gladeIcons;
    [SerializeField]
    UILabel levelLabel;
    [SerializeField]
    UILabel lockLabel;

    #endregion

    #region override

    protected override void HideObject()
    {
        base.HideObject();

        commonObjects.gameObject.SetActive(false);
        goGladeIcon.SetActive(false);
        levelLabel.gameObject.SetActive(false);
        lockLabel.gameObject.SetActive(false);
    }

    protected override void CreateCell()
    {
        base.CreateCell();

        var technologyGridGraphics = TechInfo.Technology.GetTechnologyGridGraphics();
        // Without grid graphics the cell is left as the base built it, and the collider is not
        // resized.
        if( technologyGridGraphics == null ) { return; }

        backgroundSprite.transform.localPosition = NormalCellPosition;
        backgroundSprite.gameObject.SetActive(true);

        backgroundSprite.spriteName = technologyGridGraphics.BackgroundGraphic;
        mainLightSprite.spriteName = TechInfo.Technology.Category.GetTechnologyBacklightName(TechInfo.Technology.Level);

        var atlas = TechnologyTreeScreen.GetTechnologyIconAtlas(TechInfo.Technology);
        // If no atlas is found, the main icon is left unchanged.
        if (atlas != null)
        {
            mainSprite.atlas = atlas;
            mainSprite.spriteName = TechInfo.Technology.Graphic;
            mainSprite.gameObject.SetActive(true);
        }

        commonObjects.gameObject.SetActive(true);
        classIcon.gameObject.SetActive(true);
        classIcon.spriteName = technologyGridGraphics.ClassIconGraphic;

        if (TechInfo.Technology.IsUnlocked)
        {
            disableSprite.gameObject.SetActive(false);
            lockLabel.gameObject.SetActive(false);
        }
        else 
        {
            // 文明年代解放技術とキャンペーン技術により文言が異なる
            if (TechInfo.Technology.IsAgeUnlockTechnology) 
            {
                // The age-unlock text takes the required age as a Roman numeral.
                lockLabel.text = string.Format(Model.Instance.D.UIDicMapping.Get("TECHNOLOGY_UNLOCK_AGE_TEXT"),
                    DMUtility.AgeToRomanNum(TechInfo.Technology.Age));
                lockLabel.gameObject.SetActive(true);
            }
            else if (TechInfo.Technology.IsCampaignTechnology)
            {
                var scenario = TechInfo.Technology.CampaignScenario;
                // The campaign text takes the scenario ID and the localized scenario status. A
                // locked technology that is neither kind gets the dark overlay but no text change.
                lockLabel.text = string.Format(
                                    format: Model.Instance.D.UIDicMapping.Get("TECHNOLOGY_UNLOCK_SCENARIO_TEXT"),
                                    arg0: scenario.CampaignScenarioID,
                                    arg1: DMUtility.ToLocalizedString( scenario.Status.Value ) );
                lockLabel.gameObject.SetActive(true);
            }

            disableSprite.gameObject.SetActive(true);
        }

        // The level label and the grade icons are exclusive, and the label takes priority for
        // age-unlock building level technologies. EffectFactor is cast to int, so 3.0 becomes "3".
        if (TechInfo.Technology.IsAgeUnlockTechnology
            && TechInfo.Technology.Category == TechnologyCategory.building_level_unlock)
        {
            // 都市レベル解放技術は「Level x」のラベルを表示する。
            levelLabel.text = ((int)TechInfo.Technology.EffectFactor).ToString();
            levelLabel.gameObject.SetActive(true);
        }
        else if (TechInfo.Technology.Level > 0) 
        {
            // 任意のグレードで解放される技術は、レベルに応じたセルアイコンを表示する
            goGladeIcon.SetActive(true);
            for (int i = 0, iMax = gladeIcons.Length; i < iMax; ++i)
            {
                // Enables the first Level icons. With Level 2 and three icons, the first two are
                // enabled and the third is not.
                gladeIcons[i].enabled = i < TechInfo.Technology.Level;
            }
        }

        // The collider follows the background's final position and size, so the whole drawn cell
        // is clickable.
        cellArea.center = backgroundSprite.transform.localPosition;
        cellArea.size = new Vector3(backgroundSprite.width, backgroundSprite.height, 1);
    }
    #endregion
}

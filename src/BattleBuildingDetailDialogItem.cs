/*
 * Shows a battle building's details in a dialog item. Setup stores the building model, fills the
 * header, thumbnail, description and icons, colours each stat label by its buff factor, and shows
 * or hides the stat rows by building type. After that, Update swaps the seven stat labels every
 * three seconds between the base values and the buff deltas. Both text methods read the stored
 * model, so Setup must run before the first swap.
 */
using Daughters;
using DataModel;

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バトル建物の詳細ダイアログアイテム
/// </summary>
public class BattleBuildingDetailDialogItem : DetailDialogItem
{
    /// <summary>
    /// Building data stored by Setup and read again on every swap by setNormalText and
    /// setUpperText.
    /// </summary>
    DataModel.BattleBuildingBasic model;
    /// <summary>
    /// Seconds since the last swap, built from Time.deltaTime in Update and reset to 0 on each
    /// swap.
    /// </summary>
    float lastBlinkTime;
    /// <summary>
    /// True while the labels show buff deltas and false while they show base values; each swap
    /// flips it.
    /// </summary>
    bool isShowUp;

    // トップ
    [SerializeField] private UILabel topHeaderLabel;

    // ステータス
    [SerializeField] private UILabel healthLabel;
    [SerializeField] private UILabel attackLabel;
    [SerializeField] private UILabel defLabel;
    [SerializeField] private UILabel rangeDefLabel;
    [SerializeField] private UILabel productionCostLabel;
    [SerializeField] private UILabel atkRangeLabel;
    [SerializeField] private UILabel atkDerayLabel;

    // 座標配置
    [SerializeField] private GameObject gridObj, healthObj, attackObj, defObj, rangeDefObj, atkRangeObj, atkDerayObj, vLineObj;

    // その他
    [SerializeField] private UILabel descriptionLabel;
    [SerializeField] private UISprite civIcon;

    /// <summary>
    /// ライン表示するステータスのセットアップ
    /// </summary>
    /// <param name="model">内容を格納している構造体</param>
    public void Setup(DataModel.BattleBuildingBasic model)
    {
        this.model = model;

        // トップ
        HeadTitle = "CITY_BUILDING_DETAIL_BATTLE_BUILDING_TITLE";
        topHeaderLabel.text = model.Name;

        // 建物画像（ス、ステ）
        LoadBuildingAtlasHelper.Load(model.CommonBundle, () =>
        {
            // The atlas is assigned only in the load callback, once the common bundle is
            // available. The sprite name below is set at once, so the sprite resolves as soon as
            // the atlas arrives.
            thumbnailSprite.atlas = LoadBuildingAtlasHelper.Get(model.CommonBundle, CategoryEnum.Home);
        });
        thumbnailSprite.spriteName = model.Graphic;


        // The head, level and info bar areas belong to the shared detail dialog and are not used
        // for battle buildings.
        headArea.SetActive(false);
        headLevelArea.SetActive(false);
        infoBarArea.SetActive(false);

        // バフを取得して上昇値を表示するUILabel達
        setNormalText();
        // Writes the base values first, then colours each label. A factor of exactly 1 (no buff)
        // keeps the default colour. Any other factor, such as 1.2 or 0.9, gets the status-up
        // colour.
        setAoeColor(productionCostLabel.GetComponent<UILabelAOE>(), model.BattleBuildCostFactor);
        setAoeColor(healthLabel.GetComponent<UILabelAOE>(), model.HpFactor);
        setAoeColor(attackLabel.GetComponent<UILabelAOE>(), model.AttackFactor);
        setAoeColor(defLabel.GetComponent<UILabelAOE>(), model.DefenceFactor);
        setAoeColor(rangeDefLabel.GetComponent<UILabelAOE>(), model.RangeDefenceFactor);
        setAoeColor(atkRangeLabel.GetComponent<UILabelAOE>(), model.MaxAttackRangeFactor);
        setAoeColor(atkDerayLabel.GetComponent<UILabelAOE>(), model.AttackSpeedFactor);
        // Only resource buildings get the reduced layout; every other building type uses the full
        // stat grid.
        SettingDispParamAndAnchor(model.BuildingType == Sisters.BattleBuildingType.resource_building);

        // 説明
        descriptionLabel.text = model.Description;

        // 上昇値を表示するUILabelにバフの上昇値を表示する
        lastBlinkTime = 0f;
        // Starting with false means the first swap, just over 3 seconds after Setup, shows the
        // buff deltas.
        isShowUp = false;

        // 15.09 新背景
        int techLevel = ((model.RequiredTechnology == null) ? (1) : 
                          (model.RequiredTechnology.Level));
        // A building with no required technology is treated as level 1 for the thumbnail light and
        // the level icon.
        SetThumbnailLight(techLevel);
        
        // 15.09 UI修正
        DisplayTechnologyLevelIcon(techLevel);
        SetCategoryIconSpriteName(DMUtility.BattleBuildingTypeToSpriteName(model.BuildingType));
        civIcon.spriteName = DMUtility.CivilizationToIconName(model.CivilizationID);
        // 15.09 UI修正 end
    }

    /// <summary>
    /// The timer is set back to 0 instead of subtracting 3, so time beyond the limit is dropped. If
    /// one frame ends at 3.05 seconds, the next swap comes 3 seconds after that frame.
    /// </summary>
    private void Update()
    {
        lastBlinkTime += Time.deltaTime;
        if (3f < lastBlinkTime)
        {
            if (isShowUp)
            {
                setNormalText();
            }
            else
            {
                setUpperText();
            }

            isShowUp = !isShowUp;

            lastBlinkTime = 0f;
        }
    }

    /// <summary>
    /// Base values for all seven stats. These also stand in for labels that have no buff during the
    /// delta phase, because changeUpperText leaves those labels unchanged.
    /// </summary>
    private void setNormalText()
    {
        productionCostLabel.text = DMUtility.UINumberFormatter(model.BattleBuildCost);
        healthLabel.text = DMUtility.UINumberFormatter(model.Hp);
        attackLabel.text = DMUtility.UINumberFormatter(model.AttackPower);
        defLabel.text = DMUtility.UINumberFormatter(model.DefencePower);
        rangeDefLabel.text = DMUtility.UINumberFormatter(model.RangeDefencePower);
        atkRangeLabel.text = DMUtility.UINumberFormatter(model.MaxAttackRange);
        // Attack speed uses the formatter with extra arguments (false, 2), unlike the other stats.
        atkDerayLabel.text = DMUtility.UINumberFormatter(model.AttackSpeed, false, 2);
    }

    /// <summary>
    /// Each call may leave its label untouched, so unbuffed stats keep their base value while
    /// buffed stats show the delta.
    /// </summary>
    private void setUpperText()
    {
        changeUpperText(productionCostLabel, model.BattleBuildCostFactor);
        changeUpperText(healthLabel, model.HpFactor);
        changeUpperText(attackLabel, model.AttackFactor);
        changeUpperText(defLabel, model.DefenceFactor);
        changeUpperText(rangeDefLabel, model.RangeDefenceFactor);
        changeUpperText(atkRangeLabel, model.MaxAttackRangeFactor);
        changeUpperText(atkDerayLabel, model.AttackSpeedFactor);
    }

    /// <summary>
    /// The label changes only when the factor is not close to 1. For example, factor 1.25 writes
    /// the formatted value 0.25 with its sign and factor 0.8 writes -0.2. Factor 1 leaves the base
    /// value on the label.
    /// </summary>
    private void changeUpperText(UILabel label, double factor)
    {
        if (DMUtility.GreaterThanZero(Math.Abs(factor - 1)))
        {
            label.text = DMUtility.UINumberFormatter((factor - 1), true, 2, true, DMUtility.UINFSignPlusMinus.plusMinus, true);
        }
    }

    /// <summary>
    /// This uses a different near-zero test than changeUpperText (AboutEqualToZero instead of
    /// GreaterThanZero on the absolute difference). Colour and delta therefore rest on separate
    /// tolerance checks.
    /// </summary>
    private void setAoeColor(UILabelAOE label, double factor)
    {
        if (DMUtility.AboutEqualToZero(factor - 1))
        {
            label.FontColor = UILabelAOE.FontColorType.Default;
        }
        else
        {
            label.FontColor = UILabelAOE.FontColorType.StatusUpLight;
        }
    }


    /// <summary>
    /// 資源建物でないケースにも対応
    /// </summary>
    /// <param name="isResourceBuilding"></param>
    private void SettingDispParamAndAnchor(bool isResourceBuilding)
    {
        // Each branch sets the active state of every row it touches and resets every anchor it
        // touches. Reusing the item for another building type therefore leaves no layout from the
        // last setup.
        if(isResourceBuilding)
        {
            // 資源建物
            healthObj.SetActive(true);
            defObj.SetActive(true);
            rangeDefObj.SetActive(true);
            attackObj.SetActive(false);
            atkRangeObj.SetActive(false);
            atkDerayObj.SetActive(false);
            vLineObj.SetActive(false);
            //
            var gridAnchor = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(gridObj.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 16),
                new NGUIToolsAOE.AnchorSetting(gridObj.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Center, 0),
                new NGUIToolsAOE.AnchorSetting(healthObj.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, -32),
                new NGUIToolsAOE.AnchorSetting(healthObj.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, 0),
            };
            // The attack row is hidden here, so the defence row is anchored directly under the
            // health row. It spans from 16 units inside the grid's left edge to the grid's centre.
            NGUIToolsAOE.SetAnchors(defObj.GetComponent<UIWidget>(), gridAnchor);
            // 右端座標移動
            var healthLabelAnchor = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(healthObj.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 263),
            };
            // With the right-hand stat column and the vertical line hidden, the health, defence
            // and range defence labels reach 263 units past their rows' right edges.
            NGUIToolsAOE.SetAnchors(healthLabel.GetComponent<UILabel>(), healthLabelAnchor);
            var defLabelAnchor = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(defObj.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 263),
            };
            NGUIToolsAOE.SetAnchors(defLabel.GetComponent<UILabel>(), defLabelAnchor);
            var rangeDefLabelAnchor = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(rangeDefObj.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 263),
            };
            NGUIToolsAOE.SetAnchors(rangeDefLabel.GetComponent<UILabel>(), rangeDefLabelAnchor);
        }
        else
        {
            // いつものバトル建物
            healthObj.SetActive(true);
            attackObj.SetActive(true);
            defObj.SetActive(true);
            rangeDefObj.SetActive(true);
            atkRangeObj.SetActive(true);
            atkDerayObj.SetActive(true);
            vLineObj.SetActive(true);
            //
            var gridAnchor = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(gridObj.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 16),
                new NGUIToolsAOE.AnchorSetting(gridObj.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Center, 0),
                new NGUIToolsAOE.AnchorSetting(attackObj.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, -32),
                new NGUIToolsAOE.AnchorSetting(attackObj.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, 0),
            };
            // In the full layout the defence row sits under the attack row, and the labels end 12
            // units inside their rows.
            NGUIToolsAOE.SetAnchors(defObj.GetComponent<UIWidget>(), gridAnchor);
            // 右端座標引き戻し
            var healthLabelAnchor = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(healthObj.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, -12),
            };
            NGUIToolsAOE.SetAnchors(healthLabel.GetComponent<UILabel>(), healthLabelAnchor);
            var defLabelAnchor = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(defObj.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, -12),
            };
            NGUIToolsAOE.SetAnchors(defLabel.GetComponent<UILabel>(), defLabelAnchor);
            var rangeDefLabelAnchor = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(rangeDefObj.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, -12),
            };
            NGUIToolsAOE.SetAnchors(rangeDefLabel.GetComponent<UILabel>(), rangeDefLabelAnchor);
        }
    }
}

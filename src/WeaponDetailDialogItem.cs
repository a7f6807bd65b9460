/*
 * Fills a siege weapon detail dialog item and cycles its stat labels between actual values and
 * factor differences. SetupBase runs the base setup and then swaps the thumbnail's atlas for the
 * unit atlas loaded through ResourceManager. Setup copies the model's name, stats, colors,
 * thumbnail and category icon into the labels and resets the blink timer. Update then switches,
 * every 3 seconds, between setNormalText and setUpperText. Both text setters read the model, so
 * Setup must assign it before the first switch.
 */
using DataModel;
using UnityEngine;

/// <summary>
/// 兵器情報ダイアログアイテムクラス。
/// </summary>
public class WeaponDetailDialogItem : DetailDialogItem {

    [SerializeField] protected UILabel topHeaderLabel;
    [SerializeField] protected UILabel healthLabel;         // 兵力。
    [SerializeField] protected UILabel attackLabel;         // 攻撃力。
    [SerializeField] protected UILabel defLabel;            // 防御力。
    [SerializeField] protected UILabel rangeDefLabel;       // 対遠距離防御力。
    [SerializeField] protected UILabel productionCostLabel; // 生産費用。
    [SerializeField] protected UILabel mobilityLabel;       // 機動力。
    [SerializeField] protected UILabel atkRangeLabel;       // 攻撃範囲。
    [SerializeField] protected UILabel atkDerayLabel;       // 攻撃待機時間。
    [SerializeField] protected UILabel descriptionLabel;    // 兵器説明。
    /// <summary>
    /// Assigned by Setup and read by every text refresh, including the ones Update triggers.
    /// </summary>
    WeaponSiegeBasic model = null;
    /// <summary>
    /// Seconds accumulated since the last switch between value and difference text.
    /// </summary>
    float lastBlinkTime = 0f;
    bool isShowUp = false;                                  // 上昇値表示フラグ。

    // コンストラクタ

    public WeaponDetailDialogItem()
        : base() {
    }

    /// <summary>
    /// 初期化する。
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="headArea"></param>
    /// <param name="headCivIcon"></param>
    /// <param name="headBuildNameLabel"></param>
    /// <param name="headLevelArea"></param>
    /// <param name="headLevelLabel"></param>
    /// <param name="thumbnailSprite"></param>
    /// <param name="thumbnailBgSprite"></param>
    /// <param name="thumbnailLightSprite"></param>
    /// <param name="infoBarArea"></param>
    /// <param name="infoBarLabel"></param>
    /// <param name="infoBarValueLabel"></param>
    /// <param name="countInfoArea"></param>
    /// <param name="countIcon"></param>
    /// <param name="countLabel"></param>
    /// <param name="maxCountLabel"></param>
    /// <param name="siteAreaIcon"></param>
    /// <param name="showResourceUI"></param>
    public override void SetupBase(DetailDialog parent,
        GameObject headArea, UISprite headCivIcon, UILabel headBuildNameLabel,
        GameObject headLevelArea, UILabel headLevelLabel,
        UISprite thumbnailSprite, UISprite thumbnailBgSprite, UISprite thumbnailLightSprite, GameObject infoBarArea,
        UILabel infoBarLabel, UILabel infoBarValueLabel,
        GameObject countInfoArea, UISprite countIcon, UILabel countLabel, UILabel maxCountLabel,
        UISprite siteAreaIcon, bool showResourceUI) {

        base.SetupBase(parent, headArea, headCivIcon, headBuildNameLabel,
            headLevelArea, headLevelLabel, thumbnailSprite, thumbnailBgSprite,
            thumbnailLightSprite,infoBarArea, infoBarLabel, infoBarValueLabel,
            countInfoArea, countIcon, countLabel, maxCountLabel, siteAreaIcon,
            showResourceUI);
        // Runs after the base setup, which assigns thumbnailSprite, so that the unit atlas
        // replaces whatever atlas it held.
        this.thumbnailSprite.atlas = ResourceManager.Get<GameObject>( Utility.ConvAssetBundleName( "ui-units", "units", true ), Daughters.CategoryEnum.Default ).GetComponent<UIAtlas>();
    }

    /// <summary>
    /// 兵器情報ダイアログ表示。
    /// </summary>
    /// <param name="model"></param>
    public void Setup(WeaponSiegeBasic model) {
        this.model = model;
        this.headArea.SetActive(false);
        this.HeadTitle = "CITY_BUILDING_DETAIL_WEAPON_TITLE";
        this.topHeaderLabel.text = model.Name;
        this.infoBarLabel.text = string.Empty;
        this.infoBarValueLabel.text = string.Empty;
        // A weapon with no technology is treated as technology level 1 for the thumbnail light and
        // level icon.
        int techLevel = (model.Technology == null) ? 1 : model.Technology.Level;
        this.thumbnailSprite.spriteName = model.Graphic2D;
        // The labels start with actual values, which matches isShowUp being reset to false below.
        this.setNormalText();
        this.setAoeColor(productionCostLabel.GetComponent<UILabelAOE>(), this.model.CostFactor);
        this.setAoeColor(healthLabel.GetComponent<UILabelAOE>(), this.model.HpFactor);
        this.setAoeColor(attackLabel.GetComponent<UILabelAOE>(), this.model.AttackPowerFactor);
        this.setAoeColor(defLabel.GetComponent<UILabelAOE>(), this.model.DefencePowerFactor);
        this.setAoeColor(rangeDefLabel.GetComponent<UILabelAOE>(), this.model.RangeDefencePowerFactor);
        this.setAoeColor(mobilityLabel.GetComponent<UILabelAOE>(), this.model.MoveSpeedFactor);
        this.setAoeColor(atkRangeLabel.GetComponent<UILabelAOE>(), this.model.MaxAttackRangeFactor);
        this.setAoeColor(atkDerayLabel.GetComponent<UILabelAOE>(), this.model.AttackSpeedFactor);
        this.descriptionLabel.text = model.Description;
        this.lastBlinkTime = 0f;
        this.isShowUp = false;
        this.SetThumbnailLight(techLevel);
        this.DisplayTechnologyLevelIcon(techLevel);
        this.SetCategoryIconSpriteName(
            DMUtility.WeaponSiegeCategoryToSpriteName(model.WeaponSiegeCategory, true)
            );
    }

    /// <summary>
    /// The check is strictly greater than 3 seconds, and the timer is reset to 0 rather than
    /// reduced, so leftover frame time is dropped; for example, 3.02 seconds triggers a switch and
    /// restarts from 0.
    /// </summary>
    private void Update() {
        // 一定時間おきに、パーセント表示と実数値表示をループ。
        this.lastBlinkTime += Time.deltaTime;
        if (3f < this.lastBlinkTime) {
            if (this.isShowUp) {
                this.setNormalText();
            }
            else {
                this.setUpperText();
            }
            this.isShowUp = !this.isShowUp;
            this.lastBlinkTime = 0f;
        }
    }

    /// <summary>
    /// テキスト内容更新。
    /// </summary>
    private void setNormalText() {

        // All stats are shown with 0 decimals except attack speed, which uses 2.
        this.productionCostLabel.text = DMUtility.UINumberFormatter(model.Cost, false, 0U, true);
        this.healthLabel.text = DMUtility.UINumberFormatter(model.Hp, false, 0U, true);
        this.attackLabel.text = DMUtility.UINumberFormatter(model.AttackPower, false, 0U, true);
        this.defLabel.text = DMUtility.UINumberFormatter(model.DefencePower, false, 0U, true);
        this.rangeDefLabel.text = DMUtility.UINumberFormatter(model.RangeDefencePower, false, 0U, true);
        this.mobilityLabel.text = DMUtility.UINumberFormatter(model.MoveSpeed, false, 0U, true);
        this.atkRangeLabel.text = DMUtility.UINumberFormatter(model.MaxAttackRange, false, 0U, true);
        this.atkDerayLabel.text = DMUtility.UINumberFormatter(model.AttackSpeed, false, 2U, true);
    }

    /// <summary>
    /// テキスト内容にパーセント差分を代入。
    /// </summary>
    private void setUpperText() {

        this.changeUpperText(productionCostLabel, model.CostFactor);
        this.changeUpperText(healthLabel, model.HpFactor);
        this.changeUpperText(attackLabel, model.AttackPowerFactor);
        this.changeUpperText(defLabel, model.DefencePowerFactor);
        this.changeUpperText(rangeDefLabel, model.RangeDefencePowerFactor);
        this.changeUpperText(mobilityLabel, model.MoveSpeedFactor);
        this.changeUpperText(atkRangeLabel, model.MaxAttackRangeFactor);
        this.changeUpperText(atkDerayLabel, model.AttackSpeedFactor);
    }

    /// <summary>
    /// Passes factor - 1 (0.15 for a factor of 1.15) with the signed formatting flags. Labels whose
    /// factor is 1 are left alone, so unmodified stats keep showing their actual values during the
    /// difference phase.
    /// </summary>
    private void changeUpperText(UILabel label, double factor) {
        if (DMUtility.GreaterThanZero(System.Math.Abs(factor - 1)))
            label.text = DMUtility.UINumberFormatter(factor - 1, true, 2u, true, DMUtility.UINFSignPlusMinus.plusMinus, true);
    }

    /// <summary>
    /// A factor of about 1 gets the default color; anything else, higher or lower, gets the
    /// highlight color, matching which labels change in setUpperText.
    /// </summary>
    private void setAoeColor(UILabelAOE label, double factor) {
        if (DMUtility.AboutEqualToZero(factor - 1)) {
            label.FontColor = UILabelAOE.FontColorType.Default;
        } else {
            label.FontColor = UILabelAOE.FontColorType.StatusUpLight;
        }
    }
}

/*
 * Base for soldier detail modes. It declares the action mode that DetailDialog.ShowSoldier passes
 * in, along with the stat labels, raise arrows and action buttons that subclasses fill. It also
 * adjusts the shared setup for soldiers.
 */
using DataModel;
using Sisters;
using UI;
using UnityEngine;

public abstract class SoldierDetailDialogItem : DetailDialogItem {
    /// <summary>
    /// Passed unchanged from DetailDialog.ShowSoldier to the subclass's Setup.
    /// </summary>
    public enum Mode {
        None,
        Train,
        Discontinue,
        Dismiss,
    }

    [SerializeField]
    protected UILabel topHeaderLabel;
    [SerializeField]
    protected UIButtonAOE trainButton;
    [SerializeField]
    protected UIButtonAOE discontinueButton;
    [SerializeField]
    protected UIButtonAOE dismissButton;

    [SerializeField]
    protected UILabel healthLabel;
    [SerializeField]
    protected UILabel attackLabel;
    [SerializeField]
    protected UILabel defLabel;
    [SerializeField]
    protected UILabel rangeDefLabel;
    [SerializeField]
    protected UILabel productionCostLabel;
    [SerializeField]
    protected UILabel mobilityLabel;
    [SerializeField]
    protected UILabel atkRangeLabel;
    [SerializeField]
    protected UILabel atkDerayLabel;
    [SerializeField]
    protected UILabel descriptionLabel;

    //ステータスの上昇矢印
    [SerializeField]
    protected UISprite healthUpIcon;
    [SerializeField]
    protected UISprite attackUpIcon;
    [SerializeField]
    protected UISprite defUpIcon;
    [SerializeField]
    protected UISprite rangeDefUpIcon;
    [SerializeField]
    protected UISprite productionCostUpIcon;
    [SerializeField]
    protected UISprite mobilityUpIcon;
    [SerializeField]
    protected UISprite atkRangeUpIcon;
    [SerializeField]
    protected UISprite atkDerayUpIcon;

    public override void SetupBase(DetailDialog parent, GameObject headArea, UISprite headCivIcon, UILabel headBuildNameLabel, GameObject headLevelArea, UILabel headLevelLabel, UISprite thumbnailSprite, UISprite thumbnailBgSprite, UISprite thumbnailLightSprite, GameObject infoBarArea, UILabel infoBarLabel, UILabel infoBarValueLabel, GameObject countInfoArea, UISprite countIcon, UILabel countLabel, UILabel maxCountLabel, UISprite siteAreaIcon, bool showResourceUI)
    {
        // Passes null for maxCountLabel, so the base leaves the count label's text as it is
        // instead of joining a max into it.
        base.SetupBase(parent, headArea, headCivIcon, headBuildNameLabel, headLevelArea, headLevelLabel, thumbnailSprite, thumbnailBgSprite, thumbnailLightSprite, infoBarArea,
                       infoBarLabel, infoBarValueLabel, countInfoArea, countIcon, countLabel, null, siteAreaIcon, showResourceUI);
        // Swaps the thumbnail atlas for the units atlas once the base setup is done. It is fetched
        // with Get rather than requested, so its asset must already be loaded when this runs.
        this.thumbnailSprite.atlas = ResourceManager.Get<GameObject>(Utility.ConvAssetBundleName("ui-units", "units")).GetComponent<UIAtlas>();
    }
}

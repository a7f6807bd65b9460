/*
 * Shows the player's tier: current points, a gauge between the demotion and promotion borders, the
 * badges of the lower, current and upper tiers, and the consecutive-win condition while a
 * promotion is pending. Show adds the prefab, and Setup reads TierInformation once into tierInfo.
 * It then fills the gauge, the tiers and the condition in turn, and each of those steps reads only
 * tierInfo.
 */
using UnityEngine;
using Sisters;

public class WorldMapTierDialog : UISceneNode {
    const int MinBarLength = 256;
    const int MaxBarLength = 256 + 464;
    const int MinRankBarDiff = 200;
    const int BarLength = 464;

    [SerializeField] UILabel totalPoint;
    [SerializeField] UISmartGrid pointGrid;
    [SerializeField] UIWidget pointWidget;
    [SerializeField] UISprite pointIcon;
    [SerializeField] GameObject leftGauge;
    [SerializeField] GameObject leftEdge;
    [SerializeField] GameObject rightGauge;
    [SerializeField] GameObject rightEdge;
    [SerializeField] GameObject promotionBorderLine;
    [SerializeField] GameObject demotionBorderLine;
    [SerializeField] UILabel promotionPoint;
    [SerializeField] UILabel demotionPoint;
    [SerializeField] UIWidget bar;
    [SerializeField] UILabel promotionCounter;
    [SerializeField] UILabel conditionText;

    [SerializeField] GameObject currentTier;
    [SerializeField] GameObject prevTier;
    [SerializeField] GameObject nextTier;
    [SerializeField] UISprite currentTierBG;
    [SerializeField] UISprite prevTierBG;
    [SerializeField] UISprite nextTierBG;
    [SerializeField] UILabel currentTierTitle;
    [SerializeField] UISprite currentTierIcon;
    [SerializeField] UISmartGrid currentTierGrid;
    [SerializeField] UIWidget currentTierWidget;

    DataModel.ITierInformation tierInfo;

    public override string Name {
        get { return "tier dialog"; }
    }
    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

    public static void Show() {
        UISceneManager.Instance.AddScreen(
            "Prefabs/WorldMap/WorldMapTierDialog",
            new TransitionDialog(),
            Daughters.CategoryEnum.PreBattle,
            (GameObject go) => {
                go.GetComponent<WorldMapTierDialog>().Setup();
            }
        );
    }

    public override void OnBackKey() {
        OnClickScreen();
    }

    public void OnClickScreen() {
        UISceneManager.Instance.RemoveScreen();
    }

    void Setup() {
        tierInfo = Model.Instance.D.PlayerService.TierInformation;

        SetupGauge();
        SetupTiers();
        SetupCondition();
    }

    void SetupGauge() {
        // point area
        totalPoint.text = tierInfo.CurrentPoint.ToString();
        // The point widget is sized to the icon width plus the label's width at icon height before
        // the grid repositions, so the pair is laid out by the width of the text just set.
        var width = pointIcon.width + totalPoint.width;
        pointWidget.SetDimensions(width, pointIcon.height);
        pointGrid.Reposition();

        // gauge
        leftGauge.SetActive(!tierInfo.IsBottomClass);
        leftEdge.SetActive(tierInfo.IsBottomClass);
        rightGauge.SetActive(!tierInfo.IsTopClass);
        rightEdge.SetActive(tierInfo.IsTopClass);
        demotionBorderLine.SetActive(!tierInfo.IsBottomClass);
        promotionBorderLine.SetActive(!tierInfo.IsTopClass);

        // border
        demotionPoint.text = tierInfo.DemotionPoint.ToString();
        promotionPoint.text = tierInfo.PromotionPoint.ToString();

        // bar
        float pointDiff = tierInfo.PromotionPoint - tierInfo.DemotionPoint;
        float myPointDiff = tierInfo.DemotionPoint - tierInfo.CurrentPoint;
        // Equal borders give rate 0, so the bar stays at its minimum length.
        var rate = pointDiff != 0 ? myPointDiff / pointDiff : 0f;
        // The bottom class starts from a shorter minimum of 56 instead of 256.
        int minLength = tierInfo.IsBottomClass ? 56 : MinBarLength;
        float offset = -BarLength * rate;
        var pos = bar.transform.localPosition;
        pos.x = -minLength;
        bar.transform.localPosition = pos;
        // The width is capped at MaxBarLength, 720, so points past the promotion border cannot
        // make the bar longer than that.
        bar.width = (int)Mathf.Min(minLength + offset, MaxBarLength);
    }

    void SetupTiers() {
        // arrow
        prevTier.SetActive(!tierInfo.IsBottomClass);
        nextTier.SetActive(!tierInfo.IsTopClass);

        // bg
        prevTierBG.spriteName = tierInfo.LowerClassGrade.ToSpriteName();
        currentTierBG.spriteName = tierInfo.CurrentClassGrade.ToSpriteName();
        nextTierBG.spriteName = tierInfo.UpperClassGrade.ToSpriteName();

        // current
        currentTierTitle.text = tierInfo.CurrentClassName;
        currentTierIcon.spriteName = tierInfo.CurrentClassGrade.ToTierIconSpriteName();

        // grid
        var width = currentTierIcon.width + currentTierTitle.width;
        currentTierWidget.SetDimensions(width, currentTierBG.height);
    }

    void SetupCondition() {
        // While a promotion is pending, the counter shows the localized win text followed by
        // "current / required", such as "2 / 3", and the condition text fills the localized format
        // with the required count. Otherwise both labels are hidden.
        if (tierInfo.IsWaitForPromotion) {
            promotionCounter.enabled = true;
            var winAmountText = DMUtility.GetDicMappedString("BATTLE_TEIR_RESULT_WIN_AMOUNT");
            var current = tierInfo.CurrentConsecutiveCount;
            var required = tierInfo.RequiredConsecutiveCount;
            promotionCounter.text = string.Format("{0} {1} / {2}", winAmountText, current, required);
            conditionText.enabled = true;
            var conditionFormat = DMUtility.GetDicMappedString("BATTLE_TEIR_RESULT_CLASS_PROMOTION_CONDITION_TEXT");
            conditionText.text = string.Format(conditionFormat, required);
        } else {
            promotionCounter.enabled = false;
            conditionText.enabled = false;
        }
    }
}

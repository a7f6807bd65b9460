/*
 * Draws a tier points gauge: which gauge pieces and border lines show, the promotion and demotion
 * point labels, and the current, lower and upper tier badges. Setup and SetImmediate both store a
 * clone of the given results and run the same three steps. SetImmediate first calls
 * SetAfterMasterData on the clone, while Setup uses it as given.
 */
using Sisters;
using UnityEngine;

public class HonorPointGauge : MonoBehaviour
{
	[SerializeField] private GameObject leftGauge;
	[SerializeField] private GameObject leftEdge;
	[SerializeField] private GameObject rightGauge;
	[SerializeField] private GameObject rightEdge;
	[SerializeField] private GameObject promotionBorderLine;
	[SerializeField] private GameObject demotionBorderLine;
	[SerializeField] private UILabel promotionPoint;
	[SerializeField] private UILabel demotionPoint;
	[SerializeField] private GameObject prevTier;
	[SerializeField] private GameObject nextTier;
	[SerializeField] private UISprite prevTierBG;
	[SerializeField] private UISprite currentTierBG;
	[SerializeField] private UISprite nextTierBG;
	[SerializeField] private UILabel currentTierTitle;
	[SerializeField] private UISprite currentTierIcon;
	[SerializeField] private UISmartGrid currentTierGrid;
	[SerializeField] private UIWidget currentTierWidget;

	private DataModel.TierResults results;

	public void Setup(DataModel.TierResults results)
	{
		this.results = results.Clone();
		SetupGauge();
		SetupPoints();
		SetupTier();
	}

	public void SetImmediate(DataModel.TierResults results)
	{
		this.results = results.Clone();
		this.results.SetAfterMasterData();
		SetupGauge();
		SetupPoints();
		SetupTier();
	}

	private void SetupGauge()
	{
		// At the bottom class the left gauge gives way to its edge piece and the demotion line
		// hides; at the top class the right side and the promotion line do the same.
		leftGauge.SetActive(!results.IsBottomClass);
		leftEdge.SetActive(results.IsBottomClass);
		rightGauge.SetActive(!results.IsTopClass);
		rightEdge.SetActive(results.IsTopClass);
		promotionBorderLine.SetActive(!results.IsTopClass);
		demotionBorderLine.SetActive(!results.IsBottomClass);
	}

	private void SetupPoints()
	{
		promotionPoint.text = results.PromotionPoint.ToString();
		demotionPoint.text = results.DemotionPoint.ToString();
	}

	private void SetupTier()
	{
		currentTierBG.spriteName = TierToSpriteName(results.CurrentClassGrade);
		prevTierBG.spriteName = TierToSpriteName(results.LowerClassGrade);
		nextTierBG.spriteName = TierToSpriteName(results.UpperClassGrade);
		currentTierTitle.text = results.CurrentClassName;
		currentTierIcon.spriteName = results.CurrentClassGrade.ToTierIconSpriteName(false);
		// The width is read right after the title text is set, and the widget takes the
		// background's height before the grid lays out the icon and title.
		int totalWidth = currentTierIcon.width + currentTierTitle.width;
		currentTierWidget.SetDimensions(totalWidth, currentTierBG.height);
		currentTierGrid.Reposition();
		prevTier.SetActive(true);
		nextTier.SetActive(true);
		// Both neighbours are shown first and then one is hidden at a class end: no lower tier at
		// the bottom, no upper tier at the top.
		if (results.IsBottomClass) {
			prevTier.SetActive(false);
		} else if (results.IsTopClass) {
			nextTier.SetActive(false);
		}
	}

	private string TierToSpriteName(TierType type)
	{
		// Only bronze, silver and gold map to a background sprite; any other tier gets
		// string.Empty.
		switch (type) {
		case TierType.bronze:
			return "bg-tier-bronze";
		case TierType.silver:
			return "bg-tier-silver";
		case TierType.gold:
			return "bg-tier-gold";
		default:
			return string.Empty;
		}
	}
}

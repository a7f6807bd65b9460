/*
 * Fills the unlock dialog's condition line: campaign technologies show their scenario ID and
 * status, age unlock technologies show the age in Roman numerals, and other technologies hide the
 * line. The unlocked text moves higher when a second line is shown.
 */
using DataModel;
using UnityEngine;

public class TechnologyTreeUnlockDialog : TechnologyTreeDialogBase
{
	[SerializeField]
	private Transform unlockedText;

	[SerializeField]
	private UILabel unlockConditionText;

	private static readonly Vector3 TwoLinePos = new Vector3(0f, 24f, 0f);

	private static readonly Vector3 OneLinePos = new Vector3(0f, 10f, 0f);

	public override void SetDialogData(Transform techIconTransform, int yOffset, ITechnology tech)
	{
		base.SetDialogData(techIconTransform, yOffset, tech);
		// Checked before the age test, so a technology that is both shows the scenario condition.
		if (tech.IsCampaignTechnology)
		{
			unlockConditionText.text = string.Format(Model.Instance.D.UIDicMapping.Get("TECHNOLOGY_TREE_DIALOG_COMPLETE_SCENARIO_TEXT"), tech.CampaignScenario.CampaignScenarioID, DMUtility.ToLocalizedString(tech.CampaignScenario.Status.Value));
			unlockConditionText.gameObject.SetActive(true);
			unlockedText.localPosition = TwoLinePos;
		}
		else if (tech.IsAgeUnlockTechnology)
		{
			unlockConditionText.text = string.Format(Model.Instance.D.UIDicMapping.Get("TECHNOLOGY_TREE_DIALOG_COMPLETE_AGE_TEXT"), DMUtility.AgeToRomanNum(tech.Age));
			unlockConditionText.gameObject.SetActive(true);
			unlockedText.localPosition = TwoLinePos;
		}
		else
		{
			unlockConditionText.gameObject.SetActive(false);
			unlockedText.localPosition = OneLinePos;
		}
	}
}

/*
 * Shows whichever merge event is running now. Setup checks the exp-up, cost-down and
 * success-probability events in that order and keeps the event data of the first match. It then
 * writes that event's title and signed percentage. UpdateForEvent reuses the stored event, so it
 * can be called again to refresh only the countdown.
 */
using UnityEngine;
using DataModel;

public class EnchantEventCtrl : MonoBehaviour {

	[SerializeField]
	UILabel eventName;

	[SerializeField]
	UILabel eventPlugValue;

	[SerializeField]
	UILabel timeRemain;

	/// <summary>
	/// Assigned by Setup and read by UpdateForEvent, so Setup has to run before any refresh.
	/// </summary>
	DataModel.TroopsClasses.MergeEvent mergeEvent;

	public void Setup()
	{
		if( Model.Instance.D.DeckService.IsMergeExpEventNow )
		{
			eventName.text = DMUtility.GetDicMappedString("ENCHANT_EVENT_EXP_UP");
			mergeEvent = Model.Instance.D.DeckService.GetMergeExpEventRate();
		}
		else if( Model.Instance.D.DeckService.IsMergeCostEventNow )
		{
			eventName.text = DMUtility.GetDicMappedString("ENCHANT_EVENT_COST_DOWN");
			mergeEvent = Model.Instance.D.DeckService.GetMergeCostEventParameter();
		}
		else if( Model.Instance.D.DeckService.IsMergeBonusEventNow )
		{
			eventName.text = DMUtility.GetDicMappedString("ENCHANT_EVENT_SUCCESS_PROBABILITY_UP");
			mergeEvent = Model.Instance.D.DeckService.GetMergeProbabilityGreateRate();
			// When the first probability lookup returns null, the event from the second lookup is
			// used instead.
			if(mergeEvent == null) mergeEvent = Model.Instance.D.DeckService.GetMergeProbabilityUltimateRate();
		}
		

		// The additional rate is shown with an explicit plus or minus sign. The label is filled
		// once and is not refreshed later.
		eventPlugValue.text = DMUtility.UINumberFormatter(mergeEvent.AdditionalPercentRate, true, 0, true, DMUtility.UINFSignPlusMinus.plusMinus, true );
		UpdateForEvent();
	}

	public void UpdateForEvent()
	{
		timeRemain.text = TimeFormat.RemainTime(mergeEvent.RemainingTime);
	}
}

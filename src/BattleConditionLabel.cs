/*
 * Fills one battle win or lose condition label, from a condition model or from plain text, and
 * hides the object when there is nothing to show.
 */
using UnityEngine;
using Battle.UI;
using Battle;

// 勝敗条件用ラベル
public class BattleConditionLabel : MonoBehaviour
{
	[SerializeField] private UISprite	checkIcon;
	[SerializeField] private UILabel	label;
	[SerializeField] private UILabelAOE	labelAOE;
	[SerializeField] private UILabelAOE	noLabelAOE;

	public void Setup(BattleModel.BattleWinLoseCondition condition)
	{
		if (condition == null)
		{
			gameObject.SetActive(false);
			return;
		}
		
		gameObject.SetActive(true);
		label.text = condition.Description;

		// The check icon is reset to hidden and shown again only for an achieved win condition.
		if (checkIcon != null)
			checkIcon.gameObject.SetActive(false);

		if (condition.IsWinCondition && checkIcon != null)
			checkIcon.gameObject.SetActive(condition.IsAchieved);

		// Win conditions that are achieved or not yet released turn gray, while lose conditions
		// always get the default color. noLabelAOE is changed only for win conditions.
		if ((condition.IsAchieved || !condition.IsReleased) && condition.IsWinCondition)
		{
			labelAOE.FontColor = UILabelAOE.FontColorType.Gray;

			if (condition.IsWinCondition)
				noLabelAOE.FontColor = UILabelAOE.FontColorType.Gray;
		}
		else
		{
			labelAOE.FontColor = UILabelAOE.FontColorType.Default;

			if (condition.IsWinCondition)
				noLabelAOE.FontColor = UILabelAOE.FontColorType.Default;
		}
	}

	public void Setup(string condition)
	{
		// Only the empty string hides the label, and the text form always hides the icon and uses
		// the default color.
		if (condition == string.Empty)
		{
			gameObject.SetActive(false);
			return;
		}

		if (checkIcon != null)
			checkIcon.gameObject.SetActive(false);
		
		gameObject.SetActive(true);
		label.text = condition;
		labelAOE.FontColor = UILabelAOE.FontColorType.Default;
	}
}

/*
 * Shows one of two info panels on a bar: the visitor explore count against its limit, or the
 * player's social points. Selecting one hides the other.
 */
using UnityEngine;

public class HomeVisitorExploreBar : MonoBehaviour 
{
	public enum ExploreBarType
	{
		Limit,
		SocialPoint,
	}

	[SerializeField] private GameObject limitInfo;
	[SerializeField] private GameObject socialPointInfo;
	[SerializeField] private UILabel limitLabel;
	[SerializeField] private UILabelAOE limitLabelAOE;
	[SerializeField] private UILabel socialPointLabel;
	/// <summary>
	/// Limit shows "current/max" and turns the text to the warning colour once the limit is
	/// reached, e.g. 5/5. Any value outside the two enum members throws.
	/// </summary>
	public void ShowExploreBar(ExploreBarType type)
	{
		if (type == ExploreBarType.Limit) {
			int currentLimitCount = Model.Instance.D.AllianceService.GetCurrentVisitorExploreCount();
			int maxLimitCount = Model.Instance.D.AllianceService.GetVisitorLimitExplore();
			limitLabel.text = string.Format ("{0}/{1}",currentLimitCount.ToString(),maxLimitCount.ToString());
			if(currentLimitCount >= maxLimitCount)
			{
				limitLabelAOE.FontColor = UILabelAOE.FontColorType.WarningLight;
			}else
			{
				limitLabelAOE.FontColor = UILabelAOE.FontColorType.Default;
			}
			limitInfo.SetActive (true);
			socialPointInfo.SetActive (false);
		}else if(type == ExploreBarType.SocialPoint)
		{
			socialPointLabel.text = Model.Instance.D.PlayerService.SocialPoint.ToString();
			limitInfo.SetActive (false);
			socialPointInfo.SetActive (true);
		}else
		{
			throw new UnityException("shouldnt happen");
		}
	}
}

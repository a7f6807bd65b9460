/*
 * Shows a countdown label and a progress bar for a timed building task, given elapsed and total
 * seconds. Either control may be left unassigned and is then skipped.
 */
using UnityEngine;

/// <summary>
/// UI 建物プログレス操作
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class BuildingProgressCtrl : MonoBehaviour
{
	/// <summary>
	/// 前提条件建築物になっているが内容しては他の全ての建築物も使える
	/// </summary>
	[SerializeField]
	protected UILabel remainingTimeLabel;
	[SerializeField]
	protected UIProgressBar progressGauge;
	[SerializeField]
	private float progressMinValue;
	private UIWidget widget;

	public UIWidget Widget
	{
		get
		{
			if (widget == null)
			{
				widget = GetComponent<UIWidget>();
			}
			return widget;
		}
	}

	/// <summary>
	/// progressTime：すでに経ったのに時間
	/// totalTime：全体時間
	/// </summary>
	public void UpdateProgress(float progressTime, float totalTime)
	{
		if (remainingTimeLabel != null)
		{
			// Rounds the remaining seconds up, so 14.5 left with totalTime 60 and progressTime
			// 45.5 shows 15, not 14.
			int time = Mathf.CeilToInt(totalTime - progressTime);
			remainingTimeLabel.text = TimeFormat.BuildingTime(time);
		}

		if (progressGauge != null)
		{
			// The fill is elapsed over total, floored at progressMinValue. For example, 45.5/60
			// gives about 0.758, while a fill of 0.01 with a minimum of 0.05 shows 0.05.
			progressGauge.value = Mathf.Max(progressTime / totalTime, progressMinValue);
		}
	}
}

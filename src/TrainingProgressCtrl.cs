/*
 * Adds a remaining-count label to the building progress display for training queues.
 */
using UnityEngine;
using Sisters;

/// <summary>
/// 兵舎・厩舎・練兵場プログレス操作
/// </summary>
public class TrainingProgressCtrl : BuildingProgressCtrl
{
	[SerializeField]
	private UILabel remainingNumberLabel;

	/// <summary>
	/// 残りトレーニング数アップデート
	/// </summary>
	/// <param name="remainingNumber">残りトレーニング数</param>
	public void RemainingNumberUpdate(int remainingNumber)
	{
		if (remainingNumberLabel != null)
		{
			// Shows the count with an "x" prefix, so 3 becomes "x3".
			remainingNumberLabel.text = string.Format("x{0}", remainingNumber);
		}
	}
}

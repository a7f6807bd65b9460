/*
 * Moves a displayed value from a start toward start plus a gain over a set duration, one fixed
 * step per call. The constructor and AppendRemain set the remaining amount and derive the per-call
 * step from it, assuming 30 calls per second. GetCalculatedValue is meant to be called once per
 * update. It advances the value by one step, fires the full and finish callbacks at most once
 * each, and returns the value clamped to the current range. Once nothing remains, it returns the
 * end result that was clamped in advance.
 */
using UnityEngine;
using System;



public class ProgressCalculator
{
    // 計算内部をframeで行う
    const float FrameRate = 30f;
	const float DefaultDuration = 3f;

	float endResult;
	float value;
    float minValue;
    float maxValue;
    float remain;
	float updateSpeed;
	Action onFull;
	Action onFinish;

	public ProgressCalculator(float current, float gained, float duration = DefaultDuration, float max = float.MaxValue, float min = 0f, Action onFull = null, Action onFinish = null) 
	{
		endResult = Mathf.Clamp(current + gained, min, max);
		value = current;
		remain = gained;
		minValue = min;
		maxValue = max;
		this.onFull = onFull;
		this.onFinish = onFinish;

		CalculateSpeed(duration);
	}

	/// <summary>
	/// 初期配分残りがあるか
	/// </summary>
	public bool HasRemain { get { return remain != 0f; } }

	/// <summary>
	/// Endの値
	/// </summary>
	public float EndResult { get { return endResult; } }


	/// <summary>
	/// 途中で残りをガッサンする
	/// </summary>
	/// <param name="gained"></param>
	public void AppendRemain(float gained, float duration = DefaultDuration)
	{
		endResult = Mathf.Clamp(endResult + gained, minValue, maxValue);
		remain += gained;
		// The step is recomputed from the whole new remainder, so appending restarts the duration
		// for everything still left. For example, 30 remaining plus 60 gained over 3 seconds gives
		// 90 / 90 = 1 per call.
		CalculateSpeed(duration);
	}

	/// <summary>
	/// MaxMinの切り替え
	/// </summary>
	/// <param name="min"></param>
	/// <param name="max"></param>
	/// <param name="onFull"></param>
	public void ChangeRange(float min, float max, Action onFull = null)
	{
		minValue = min;
		maxValue = max;
		this.onFull = onFull;
	}
	
	/// <summary>
	/// 毎Updateで更新して値を取得
	/// </summary>
	/// <returns></returns>
	public float GetCalculatedValue() {
        // When the remainder is no larger than one step, the rest is applied at once and remain is
        // set to exactly zero, which is the condition HasRemain tests.
        if (Mathf.Abs(remain) > Mathf.Abs(updateSpeed)) {
            value += updateSpeed;
            remain -= updateSpeed;
        }
        else {
            value += remain;
            remain = 0f;
        }

        if (value >= maxValue && onFull != null) {
            onFull();
            onFull = null;
        }

        if (!HasRemain && onFinish != null) {
			onFinish();
			onFinish = null;
		}

		return HasRemain ? Mathf.Clamp(value, minValue, maxValue) : endResult;
	}

	/// <summary>
	/// 毎Updateで更新して値を割合で取得
	/// </summary>
	/// <returns></returns>
	public float GetCalculatedRatioValue()
	{
		return (GetCalculatedValue() - minValue) / (maxValue - minValue);
	}
	
	void CalculateSpeed(float duration)
	{
		// Gaining 90 over the default 3 seconds gives 90 / (3 * 30) = 1 per call, so 90 calls
		// drain the remainder. A duration of zero makes the step infinite, so the next call
		// applies the whole remainder in one go.
		updateSpeed = remain / (duration * FrameRate);
	}
}

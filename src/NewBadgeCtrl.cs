/*
 * Runs a blink tween on the serialized sprite while the object is enabled. The tween is built on
 * enable if absent, and completed, destroyed and cleared on disable, so each enable starts fresh.
 */
using UnityEngine;

public class NewBadgeCtrl : MonoBehaviour
{
	[SerializeField]
	private UISprite blinkIcon;
	private GoTweenChain blinkAnim;

	[SerializeField]
	private float duration = 0.75f;
	[SerializeField]
	private float period = 0.25f;
	[SerializeField]
	private float firstAlpha = 1f;
	[SerializeField]
	private float lastAlpha = 0.25f;

	void OnEnable()
	{
		if (blinkAnim == null)
		{
			blinkAnim = UIAnimationUtil.BlinkAnimation(blinkIcon, duration, period, firstAlpha, lastAlpha, false, string.Empty);
		}
	}

	void OnDisable()
	{
		if (blinkAnim != null)
		{
			blinkAnim.complete();
			blinkAnim.destroy();
			blinkAnim = null;
		}
	}
}

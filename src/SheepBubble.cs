/*
 * Loops a bubble animation: each frame a phase t from 0 to 1 drives upward travel, scale and a
 * sideways swing whose width lerps from swingFrom to swingTo.
 */
using UnityEngine;

public class SheepBubble : MonoBehaviour
{
	[SerializeField]
	private float duration;

	[SerializeField]
	private float startingT;

	[SerializeField]
	private float scaleFrom;

	[SerializeField]
	private float scaleTo;

	[SerializeField]
	private float travelY;

	[SerializeField]
	private float swingFrom;

	[SerializeField]
	private float swingTo;

	[SerializeField]
	private float swingFactor;

	private void Update ()
	{
		var trans = this.transform;
		var t = this.GetT();
		// PingPong moves t*swingFactor from 0 to 1 and back; subtracting 0.5 centers the swing on
		// x = 0.
		var normalized = Mathf.PingPong(t * swingFactor, 1f) - 0.5f;
		var x = normalized * Mathf.Lerp(swingFrom, swingTo, t);
		trans.localPosition = new Vector3(x, t * travelY, 0f);
		trans.localScale = Mathf.Lerp(scaleFrom, scaleTo, t) * Vector3.one;
	}

	private float GetT ()
	{
		// % binds before /, so this is startingT plus the elapsed fraction of the cycle: startingT
		// 0.5, duration 2, time 1.5 give 1.25, which wraps to 0.25.
		var overallT = startingT + Time.time % duration / duration;
		if (1f < overallT) { overallT--; }
		return overallT;
	}
}

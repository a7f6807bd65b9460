using UnityEngine;

/// <summary>
/// Tweener that modifies the value of a progress bar.
/// </summary>

[AddComponentMenu("NGUI/AOE/Tween/Tween Progress bar")]
public class TweenProgressbar : UITweener {
	
	UIProgressBar target;

	/// <summary>
	/// Tween value.
	/// </summary>

	public float from;
	/// <summary>
	/// Defaults to 1 so a new component fills the bar from 0 to 1.
	/// </summary>
	public float to = 1;

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public float value {
		get {
            // Reads the bar directly, so SetStartToCurrentValue captures what it shows now.
            return target.value;
		}
		set {
            target.value = value;
		}
	}

	void Awake () { 
        
		target = GetComponent<UIProgressBar>();
		if (target == null)
        {
			throw new UnityException("TweenProgressbar needs to be placed on a UIProgressBar");
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) {
		// Mathf.Lerp clamps factor to 0..1, so an overshooting curve never pushes the bar past
		// from or to.
		value = Mathf.Lerp(from, to, factor);
	}

	/// <summary>
	/// Set the start value to the current value.
	/// </summary>
	[ContextMenu("Set 'From' to current value")]
	public override void SetStartToCurrentValue () { from = value; }

	/// <summary>
	/// Set the end value to the current value.
	/// </summary>
	[ContextMenu("Set 'To' to current value")]
	public override void SetEndToCurrentValue () { to = value; }

	/// <summary>
	/// Set the current value to the start value.
	/// </summary>
	[ContextMenu("Assume value of 'From'")]
	void SetCurrentValueToStart () { value = from; }

	/// <summary>
	/// Set the current value to the end value.
	/// </summary>
	[ContextMenu("Assume value of 'To'")]
	void SetCurrentValueToEnd () { value = to; }
}

using UnityEngine;
using static NGUIToolsAOE;

/// <summary>
/// Tweener that modifies the absolute offset of one anchor of a rect.
/// </summary>

[AddComponentMenu("NGUI/AOE/Tween/Tween Anchor")]
public class TweenAnchor : UITweener {
	
	UIRect target;

    [SerializeField]
    AnchorSlot m_targetAnchor;

	/// <summary>
	/// Tween value.
	/// </summary>

	public int from;
	public int to;

    public AnchorSlot TargetAnchor
    {
        get
        {
            return m_targetAnchor;
        }
        set
        {
            m_targetAnchor = value;
            UpdateTargetAnchor();
        }
    }

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public int value {
		get {
            // A slot matching no case reads as 0, and the setter then writes nothing.
            int value = 0;
            switch (m_targetAnchor)
            {
                case AnchorSlot.Left:
                    value = target.leftAnchor.absolute;
                    break;
                case AnchorSlot.Right:
                    value = target.rightAnchor.absolute;
                    break;
                case AnchorSlot.Bottom:
                    value = target.bottomAnchor.absolute;
                    break;
                case AnchorSlot.Top:
                    value = target.topAnchor.absolute;
                    break;
            }
            return value;

		}
		set {
            switch (m_targetAnchor)
            {
                case AnchorSlot.Left:
                    target.leftAnchor.absolute = value;
                    break;
                case AnchorSlot.Right:
                    target.rightAnchor.absolute = value;
                    break;
                case AnchorSlot.Bottom:
                    target.bottomAnchor.absolute = value;
                    break;
                case AnchorSlot.Top:
                    target.topAnchor.absolute = value;
                    break;
            }
		}
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	public void Play (AnchorSlot target, int from, int to, float duration) {
        // TargetAnchor must be set before from and to, because its setter overwrites both with the
        // new slot's current offset.
        TargetAnchor = target;
        this.from = from;
        this.to = to;
        this.duration = duration;
        ResetToBeginning();
        PlayForward();
	}

	void Awake () { 
        
		target = GetComponent<UIRect>();
		if (target == null)
        {
			throw new UnityException("TweenAnchor needs to be placed on a widget");
		}
        // Any from and to set in the Inspector are replaced here by the current offset, so the
        // tween starts as a no-op until Play or new values are given.
        UpdateTargetAnchor();
	}

    /// <summary>
    /// Makes the selected slot's offset both from and to. It dereferences target, so it fails if
    /// TargetAnchor is set before Awake.
    /// </summary>
    void UpdateTargetAnchor()
    {
        // make sure from and to don't change when playing the tweener
        int value = 0;
        switch (m_targetAnchor)
        {
            case AnchorSlot.Left:
                value = target.leftAnchor.absolute;
                break;
            case AnchorSlot.Right:
                value = target.rightAnchor.absolute;
                break;
            case AnchorSlot.Bottom:
                value = target.bottomAnchor.absolute;
                break;
            case AnchorSlot.Top:
                value = target.topAnchor.absolute;
                break;
        }
        from = value;
        to = value;
    }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) {
		// Mathf.Lerp clamps factor to 0..1, and the cast truncates toward zero: from 0, to 10,
		// factor 0.55 gives 5.5, so the offset becomes 5.
		value = (int) Mathf.Lerp(from, to, factor);
        // Invalidates the rect and its children so the changed offset reaches their layout.
        target.Invalidate(true);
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

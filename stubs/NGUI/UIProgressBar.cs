// Stand-in for the UI toolkit: a bar showing a value from 0 to 1 by how much of its foreground is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
    }

    /// <summary>The bar whose onChange delegates are running.</summary>
    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;

    /// <summary>Placed at the value's point along the bar.</summary>
    public Transform thumb;

    public FillDirection fillDirection = FillDirection.LeftToRight;

    /// <summary>How many values the bar can take; 0 for any.</summary>
    public int numberOfSteps = 0;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    [System.NonSerialized] Transform mTrans;

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            float before = this.value;
            mValue = val;
            if (before != this.value)
            {
                ForceUpdate();
                // This stub runs onChange whether or not the bar is active, whereas the toolkit's
                // bar skips the delegates when its object is not active.
                if (current == null)
                {
                    current = this;
                    try
                    {
                        EventDelegate.Execute(onChange);
                    }
                    finally
                    {
                        current = null;
                    }
                }
            }
        }
    }

    protected virtual void Start()
    {
        ForceUpdate();
    }

    /// <summary>Shows the value: fills a filled foreground sprite, else draws that part of the foreground; moves the thumb.</summary>
    public virtual void ForceUpdate()
    {
        float val = value;
        bool horizontal = fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft;
        bool inverted = fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.TopToBottom;

        if (foregroundWidget != null)
        {
            UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
            if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
            {
                sprite.fillAmount = val;
                sprite.invert = inverted;
            }
            else if (horizontal)
            {
                foregroundWidget.drawRegion = inverted ? new Vector4(1f - val, 0f, 1f, 1f) : new Vector4(0f, 0f, val, 1f);
            }
            else
            {
                foregroundWidget.drawRegion = inverted ? new Vector4(0f, 1f - val, 1f, 1f) : new Vector4(0f, 0f, 1f, val);
            }
        }

        if (thumb != null)
        {
            UIWidget w = foregroundWidget != null ? foregroundWidget : backgroundWidget;
            if (w != null)
            {
                Vector3[] corners = w.worldCorners;
                float f = inverted ? 1f - val : val;
                Vector3 pos = horizontal
                    ? Vector3.Lerp(Vector3.Lerp(corners[0], corners[1], 0.5f), Vector3.Lerp(corners[3], corners[2], 0.5f), f)
                    : Vector3.Lerp(Vector3.Lerp(corners[0], corners[3], 0.5f), Vector3.Lerp(corners[1], corners[2], 0.5f), f);
                thumb.position = pos;
            }
        }
    }
}

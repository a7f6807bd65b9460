// Stand-in for the UI toolkit: tweens the alpha of the widget or panel on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    [System.NonSerialized] UIRect mRect;

    UIRect target
    {
        get
        {
            if (mRect == null)
            {
                mRect = NGUITools.Own<UIRect>(gameObject);
                if (mRect == null)
                {
                    UIRect[] rects = GetComponentsInChildren<UIRect>();
                    if (rects.Length > 0) mRect = rects[0];
                }
            }
            return mRect;
        }
    }

    public float value
    {
        get { return target != null ? target.alpha : 1f; }
        set
        {
            if (target != null) target.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public override void SetStartToCurrentValue()
    {
        from = value;
    }

    public override void SetEndToCurrentValue()
    {
        to = value;
    }
}

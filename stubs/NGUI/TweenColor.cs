// Stand-in for the UI toolkit: tweens the colour of the widget on its object.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    [System.NonSerialized] UIWidget mWidget;

    UIWidget target
    {
        get
        {
            // Only a widget is tweened here; the toolkit also tweens a material's or light's
            // colour.
            if (mWidget == null) mWidget = NGUITools.Own<UIWidget>(gameObject);
            return mWidget;
        }
    }

    public Color value
    {
        get { return target != null ? target.color : Color.black; }
        set
        {
            if (target != null) target.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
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

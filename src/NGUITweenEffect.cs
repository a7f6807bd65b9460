using System;
using Daughters;

/// <summary>
/// An effect made of the UI toolkit's tweens, on a panel of its own.
/// </summary>
public class NGUITweenEffect : EffectBase
{
    public NGUITweenEffect(string path, CategoryEnum category) : base(path, category)
    {
    }

    public UIPanel Panel
    {
        get { return Target == null ? null : Target.GetComponent<UIPanel>(); }
    }

    /// <summary>Runs the action when the effect ends.</summary>
    public void SetOnFinish(Action onFinish)
    {
        onEnd = onFinish;
    }
}

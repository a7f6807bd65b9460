using System;
using Daughters;

/// <summary>An effect made of UI widgets and their tweens.</summary>
public class NGUITweenEffect : EffectBase
{
    public NGUITweenEffect(string path, CategoryEnum category) : base(path, category)
    {
    }

    public UIPanel Panel
    {
        get { return Target != null ? Target.GetComponent<UIPanel>() : null; }
    }

    public void SetOnFinish(Action onFinish)
    {
        SetOnFinishAction(onFinish);
    }
}

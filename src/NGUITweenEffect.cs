using System;
using Daughters;
using UnityEngine;

/// <summary>An effect made of UI widgets and their tweens.</summary>
public class NGUITweenEffect : EffectBase
{
    private Action onFinish;

    public NGUITweenEffect(string path, CategoryEnum category) : base(path, category)
    {
    }

    public Transform CachedTransform
    {
        get { return Target != null ? Target.transform : null; }
    }

    public UIPanel Panel
    {
        get { return Target != null ? Target.GetComponent<UIPanel>() : null; }
    }

    /// <summary>Called once when the effect has played to its end.</summary>
    public void SetOnFinish(Action onFinish)
    {
        this.onFinish = onFinish;
    }

    public override void Update()
    {
        bool wasPlaying = !IsEnd();
        base.Update();
        if (wasPlaying && IsEnd() && onFinish != null)
        {
            Action finish = onFinish;
            onFinish = null;
            finish();
        }
    }
}

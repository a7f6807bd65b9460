using System;
using Daughters;
using UnityEngine;

/// <summary>An effect played by its animation.</summary>
public class Effect : EffectBase
{
    private Action onFinish;

    public Effect(string path, CategoryEnum category) : base(path, category)
    {
    }

    public Transform CachedTransform
    {
        get { return Target != null ? Target.transform : null; }
    }

    /// <summary>Plays the named animation, once or endlessly; onFinish is called when it ends.</summary>
    public void Play(string animationName, bool loop, Action onFinish)
    {
        if (loop)
        {
            SetLoopCount(0);
        }
        this.onFinish = onFinish;
        Play(animationName);
    }

    public override void Update()
    {
        base.Update();
        if (onFinish != null && IsEnd())
        {
            Action finish = onFinish;
            onFinish = null;
            finish();
        }
    }
}

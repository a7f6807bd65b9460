using System;
using Daughters;

/// <summary>An effect played by its animation.</summary>
public class Effect : EffectBase
{
    public Effect(string path, CategoryEnum category) : base(path, category)
    {
    }

    /// <summary>Plays the named animation, once or endlessly; onFinish is called when it ends.</summary>
    public void Play(string animationName, bool loop, Action onFinish)
    {
        if (loop)
        {
            SetLoopCount(0);
        }
        SetOnFinishAction(onFinish);
        Play(animationName);
    }
}

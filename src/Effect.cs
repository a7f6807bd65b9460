using System;
using Daughters;

/// <summary>
/// An effect that plays one of its animations, once or for ever, and says when it ends.
/// </summary>
public class Effect : EffectBase
{
    public Effect(string path, CategoryEnum category) : base(path, category)
    {
    }

    /// <summary>Plays the animation; a looping one never ends, another runs onEnd when it does.</summary>
    public void Play(string animationName, bool loop, Action onEnd)
    {
        SetLoopCount(loop ? 0 : 1);
        this.onEnd = onEnd;
        Play(animationName);
    }
}

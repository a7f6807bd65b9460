using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-call tweens of the UI over GoKit. The tweens carry AnimationId, so that the Cleanup scene can find and
/// destroy them; those made with ForcePlayAnimationId are left to run.
/// </summary>
public static class UIAnimationUtil
{
    public const int AnimationId = 0x0A11;

    public const int ForcePlayAnimationId = 0x0A12;

    private static readonly List<AbstractGoTween> pausedTweens = new List<AbstractGoTween>();

    private static GoTween Run(object target, float duration, GoTweenConfig config, float delay, GoEaseType ease, Action onComplete, int id = AnimationId)
    {
        config.setId(id).setDelay(delay).setEaseType(ease);
        if (onComplete != null)
        {
            config.onComplete(tween => onComplete());
        }
        return Go.to(target, duration, config);
    }

    public static GoTween AlphaTo(UIRect target, float alpha, float duration, float delay = 0f, GoEaseType ease = GoEaseType.Linear, Action onComplete = null)
    {
        return Run(target, duration, new GoTweenConfig().floatProp("alpha", alpha), delay, ease, onComplete);
    }

    public static GoTween AlphaFromTo(UIRect target, float from, float to, float duration, float delay = 0f, GoEaseType ease = GoEaseType.Linear, Action onComplete = null)
    {
        target.alpha = from;
        return AlphaTo(target, to, duration, delay, ease, onComplete);
    }

    public static GoTween FadeIn(UIRect target, float duration, float delay = 0f, GoEaseType ease = GoEaseType.Linear, Action completeCallback = null)
    {
        return AlphaFromTo(target, 0f, 1f, duration, delay, ease, completeCallback);
    }

    public static GoTween FadeOut(UIRect target, float duration, Action completeCallback)
    {
        return FadeOut(target, duration, 0f, GoEaseType.Linear, completeCallback);
    }

    public static GoTween FadeOut(UIRect target, float duration, float delay = 0f, GoEaseType ease = GoEaseType.Linear, Action completeCallback = null)
    {
        return FadeOut(target, AnimationId, duration, delay, ease, completeCallback);
    }

    /// <summary>A fade out that carries the id given (ForcePlayAnimationId to outlive a scene change).</summary>
    public static GoTween FadeOut(UIRect target, int id, float duration, float delay, GoEaseType ease, Action completeCallback)
    {
        return Run(target, duration, new GoTweenConfig().floatProp("alpha", 0f), delay, ease, completeCallback, id);
    }

    /// <summary>Fades to the alpha given instead of to nothing.</summary>
    public static GoTween FadeOut(UIRect target, float duration, float endAlpha, Action onComplete)
    {
        return AlphaTo(target, endAlpha, duration, 0f, GoEaseType.Linear, onComplete);
    }

    /// <summary>Fades the colour of a material (its _Color) to transparent.</summary>
    public static GoTween FadeOut(Material target, float duration, float delay, GoEaseType ease, Action completeCallback)
    {
        Color color = target.color;
        color.a = 0f;
        return Run(target, duration, new GoTweenConfig().materialColor(color), delay, ease, completeCallback);
    }

    public static GoTween ScaleTo(UIRect target, Vector3 scale, float duration, Action onComplete)
    {
        return ScaleTo(target, scale, duration, 0f, GoEaseType.Linear, onComplete);
    }

    public static GoTween ScaleTo(UIRect target, Vector3 scale, float duration, float delay = 0f, GoEaseType ease = GoEaseType.Linear, Action onComplete = null)
    {
        return Run(target.transform, duration, new GoTweenConfig().scale(scale), delay, ease, onComplete);
    }

    public static GoTween ScaleFromTo(UIRect target, Vector3 from, Vector3 to, float duration, GoEaseType ease = GoEaseType.Linear)
    {
        target.transform.localScale = from;
        return ScaleTo(target, to, duration, 0f, ease, null);
    }

    public static GoTween PositionFromTo(UIRect target, Vector3 from, Vector3 to, float duration)
    {
        target.transform.localPosition = from;
        return Run(target.transform, duration, new GoTweenConfig().localPosition(to), 0f, GoEaseType.Linear, null);
    }

    public static GoTween RotationTo(UIRect target, Vector3 angles, float duration, float delay = 0f, GoEaseType ease = GoEaseType.Linear, Action onComplete = null)
    {
        return Run(target.transform, duration, new GoTweenConfig().localEulerAngles(angles), delay, ease, onComplete);
    }

    /// <summary>Moves the transform to the local position; onBegin runs as it starts, onStart once it is under way.</summary>
    public static GoTween MoveToTarget(Transform target, Vector3 position, float duration, float delay, Action onBegin, Action onComplete, Action onStart = null, GoEaseType ease = GoEaseType.Linear)
    {
        var config = new GoTweenConfig().localPosition(position);
        if (onBegin != null)
        {
            config.onBegin(tween => onBegin());
        }
        if (onStart != null)
        {
            bool started = false;
            config.onUpdate(tween =>
            {
                if (!started)
                {
                    started = true;
                    onStart();
                }
            });
        }
        return Run(target, duration, config, delay, ease, onComplete);
    }

    /// <summary>Pops the widget up from its size of nothing, rising by the height given.</summary>
    public static GoTween OpenPop(UIRect target, float rise, float duration, bool fade = true)
    {
        Transform trans = target.transform;
        trans.localScale = Vector3.zero;
        var config = new GoTweenConfig().setId(AnimationId).scale(Vector3.one).localPosition(new Vector3(0f, rise, 0f), true)
            .setEaseType(GoEaseType.BackOut);
        if (fade)
        {
            target.alpha = 0f;
            config.onUpdate(tween => target.alpha = Mathf.Clamp01(tween.totalElapsedTime / duration));
        }
        return Go.to(trans, duration, config);
    }

    /// <summary>Shrinks the widget to nothing; a duration of 0 closes it at once.</summary>
    public static GoTween ClosePop(UIRect target, float duration)
    {
        return Go.to(target.transform, Mathf.Max(duration, 0.0001f), new GoTweenConfig().setId(AnimationId).scale(Vector3.zero));
    }

    /// <summary>
    /// Blinks the widget's alpha between the two values: each way takes duration seconds, with period seconds
    /// between blinks, for ever when loop is set, else once; the sound is posted at each blink.
    /// </summary>
    public static GoTweenChain BlinkAnimation(UIRect target, float duration, float period, float firstAlpha, float lastAlpha, bool loop = true, string sound = null)
    {
        var config = new GoTweenCollectionConfig().setId(AnimationId);
        if (loop)
        {
            config.setIterations(-1, GoLoopType.RestartFromBeginning);
        }
        var chain = new GoTweenChain(config);
        target.alpha = firstAlpha;
        var toLast = new GoTweenConfig().floatProp("alpha", lastAlpha);
        if (!string.IsNullOrEmpty(sound))
        {
            toLast.onBegin(tween => SoundManager.Instance.PlaySE(sound));
        }
        chain.append(new GoTween(target, duration, toLast));
        chain.append(new GoTween(target, duration, new GoTweenConfig().floatProp("alpha", firstAlpha)));
        if (period > 0f)
        {
            chain.appendDelay(period);
        }
        chain.play();
        return chain;
    }

    /// <summary>Fades the label out and in, over and over, each way in half the period.</summary>
    public static GoTweenChain BlinkingLoopAnimation(UILabel target, float period)
    {
        return BlinkAnimation(target, period / 2f, 0f, 1f, 0f, true);
    }

    /// <summary>
    /// Turns the label's colour to the one given and back, each way in duration seconds, after the delay, for
    /// about the time given in all; the label ends with the colour it had.
    /// </summary>
    public static AbstractGoTween BlinkColorAnimation(UILabel target, float duration, Color color, float delay, float time)
    {
        Color original = target.color;
        int blinks = Mathf.Max(1, Mathf.RoundToInt(time / (duration * 2f)));
        var config = new GoTweenConfig().setId(AnimationId).setDelay(delay).setIterations(blinks * 2, GoLoopType.PingPong);
        config.onUpdate(tween => target.color = Color.Lerp(original, color, Mathf.PingPong(tween.totalElapsedTime / duration, 1f)));
        config.onComplete(tween => target.color = original);
        return Go.to(target, duration, config);
    }

    /// <summary>Blinks the alpha of each material (its _Color) between the two values, for ever.</summary>
    public static IList<GoTweenChain> BulkBlinkAnimation(IList<Material> materials, float duration, float period, float firstAlpha, float lastAlpha)
    {
        var chains = new List<GoTweenChain>();
        foreach (Material material in materials)
        {
            Color first = material.color;
            first.a = firstAlpha;
            Color last = material.color;
            last.a = lastAlpha;
            material.color = first;
            var chain = new GoTweenChain(new GoTweenCollectionConfig().setId(AnimationId).setIterations(-1, GoLoopType.RestartFromBeginning));
            chain.append(new GoTween(material, duration, new GoTweenConfig().materialColor(last)));
            chain.append(new GoTween(material, duration, new GoTweenConfig().materialColor(first)));
            if (period > 0f)
            {
                chain.appendDelay(period);
            }
            chain.play();
            chains.Add(chain);
        }
        return chains;
    }

    /// <summary>
    /// Stops the tweens of the UI (those of AnimationId and of GoKit's transform helpers) where they are, taking
    /// them out of Go until ResumeGoKit; those of ForcePlayAnimationId run on.
    /// </summary>
    public static void PauseGoKit()
    {
        foreach (int id in new[] { AnimationId, GoKitTweenExtensions.AnimationId })
        {
            foreach (AbstractGoTween tween in Go.tweensWithId(id))
            {
                if (tween.state == GoTweenState.Running && Go.removeTween(tween))
                {
                    pausedTweens.Add(tween);
                }
            }
        }
    }

    /// <summary>Gives the tweens that PauseGoKit stopped back to Go, unless they were destroyed meanwhile.</summary>
    public static void ResumeGoKit()
    {
        foreach (AbstractGoTween tween in pausedTweens)
        {
            if (tween.state != GoTweenState.Destroyed)
            {
                Go.addTween(tween);
            }
        }
        pausedTweens.Clear();
    }
}

// Stand-in for GoKit's transform extensions: one-call tweens of a transform, all carrying AnimationId.
using System;
using UnityEngine;

public static class GoKitTweenExtensions
{
    /// <summary>The id of every tween these helpers make, so they can be found and cleared together.</summary>
    public const int AnimationId = 0x60C17;

    public static GoTween scaleTo(this Transform self, float duration, float endValue, bool isRelative = false)
    {
        return self.scaleTo(duration, new Vector3(endValue, endValue, endValue), isRelative);
    }

    public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        return Go.to(self, duration, new GoTweenConfig().scale(endValue, isRelative).setId(AnimationId));
    }

    public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        return Go.to(self, duration, new GoTweenConfig().localPosition(endValue, isRelative).setId(AnimationId));
    }

    /// <summary>Moves to the local position and then calls onComplete.</summary>
    public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue, Action onComplete)
    {
        return Go.to(self, duration, new GoTweenConfig().localPosition(endValue).setId(AnimationId).onComplete(tween =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }));
    }

    /// <summary>Shakes the position by up to shakeMagnitude, less as it goes, moving every frameMod frames, then puts it back.</summary>
    public static GoTween shake(this Transform self, float duration, Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false)
    {
        return Go.to(self, duration, new GoTweenConfig().shake(shakeMagnitude, frameMod, useLocalProperties).setId(AnimationId));
    }
}

// Stand-in for GoKit's easing equations and tween helpers. Each ease takes (elapsed time, start value, change, duration).
using System;
using UnityEngine;

public static class GoTweenUtils
{
    public static Func<float, float, float, float, float> easeFunctionForType(GoEaseType easeType)
    {
        switch (easeType)
        {
            case GoEaseType.QuadIn: return GoEaseQuadratic.EaseIn;
            case GoEaseType.QuadOut: return GoEaseQuadratic.EaseOut;
            case GoEaseType.QuadInOut: return GoEaseQuadratic.EaseInOut;
            case GoEaseType.CubicIn: return GoEaseCubic.EaseIn;
            case GoEaseType.CubicOut: return GoEaseCubic.EaseOut;
            case GoEaseType.QuartOut: return QuartOut;
            case GoEaseType.QuintOut: return QuintOut;
            case GoEaseType.ExpoIn: return ExpoIn;
            case GoEaseType.ExpoOut: return ExpoOut;
            case GoEaseType.CircIn: return CircIn;
            case GoEaseType.CircOut: return CircOut;
            case GoEaseType.BackOut: return BackOut;
            case GoEaseType.ElasticOut: return ElasticOut;
            default: return Linear;
        }
    }

    /// <summary>start + diff * value, with value not clamped to 0..1.</summary>
    public static Vector3 unclampedVector3Lerp(Vector3 start, Vector3 diff, float value)
    {
        return new Vector3(start.x + diff.x * value, start.y + diff.y * value, start.z + diff.z * value);
    }

    private static float Linear(float t, float b, float c, float d)
    {
        return c * t / d + b;
    }

    private static float QuartOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        return -c * (t * t * t * t - 1f) + b;
    }

    private static float QuintOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        return c * (t * t * t * t * t + 1f) + b;
    }

    private static float ExpoIn(float t, float b, float c, float d)
    {
        return t <= 0f ? b : c * (float)Math.Pow(2.0, 10.0 * (t / d - 1.0)) + b;
    }

    private static float ExpoOut(float t, float b, float c, float d)
    {
        return t >= d ? b + c : c * (1f - (float)Math.Pow(2.0, -10.0 * t / d)) + b;
    }

    private static float CircIn(float t, float b, float c, float d)
    {
        t /= d;
        // In this stub the root's argument is held at 0 or above, so a time past d gives c + b
        // instead of NaN; CircOut below does the same. GoKit's circular eases take the root with
        // no such bound.
        return -c * ((float)Math.Sqrt(Math.Max(0f, 1f - t * t)) - 1f) + b;
    }

    private static float CircOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        return c * (float)Math.Sqrt(Math.Max(0f, 1f - t * t)) + b;
    }

    private static float BackOut(float t, float b, float c, float d)
    {
        const float overshoot = 1.70158f;
        t = t / d - 1f;
        return c * (t * t * ((overshoot + 1f) * t + overshoot) + 1f) + b;
    }

    private static float ElasticOut(float t, float b, float c, float d)
    {
        if (t <= 0f)
        {
            return b;
        }
        t /= d;
        if (t >= 1f)
        {
            return b + c;
        }
        float period = d * 0.3f;
        float shift = period / 4f;
        return c * (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t * d - shift) * (2.0 * Math.PI) / period)) + c + b;
    }
}

public static class GoEaseQuadratic
{
    public static float EaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t + b;
    }

    public static float EaseOut(float t, float b, float c, float d)
    {
        t /= d;
        return -c * t * (t - 2f) + b;
    }

    public static float EaseInOut(float t, float b, float c, float d)
    {
        t /= d / 2f;
        if (t < 1f)
        {
            return c / 2f * t * t + b;
        }
        t -= 1f;
        return -c / 2f * (t * (t - 2f) - 1f) + b;
    }
}

public static class GoEaseCubic
{
    public static float EaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * t + b;
    }

    public static float EaseOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        return c * (t * t * t + 1f) + b;
    }
}

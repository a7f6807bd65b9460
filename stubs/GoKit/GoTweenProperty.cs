// Stand-in for GoKit's tween properties: the values a tween moves on its target, set by reflection or through the target's transform.
using System;
using System.Reflection;
using UnityEngine;

internal abstract class GoTweenProperty
{
    /// <summary>Reads the start value from the target; called each time the tween begins.</summary>
    public abstract void Prepare(object target);

    /// <summary>Sets the value at a progress from 0 (start) to 1 (end), which an ease may overshoot.</summary>
    public abstract void Apply(object target, float progress);

    public GoTweenProperty Clone()
    {
        return (GoTweenProperty)MemberwiseClone();
    }

    protected static Transform TransformOf(object target)
    {
        Transform transform = target as Transform;
        if (transform != null)
        {
            return transform;
        }
        Component component = target as Component;
        if (component != null)
        {
            return component.transform;
        }
        GameObject gameObject = target as GameObject;
        if (gameObject != null)
        {
            return gameObject.transform;
        }
        throw new InvalidOperationException("a transform property can't be tweened on " + target);
    }

    protected static float Lerp(float from, float to, float t)
    {
        return from + (to - from) * t;
    }
}

internal enum GoTransformValue
{
    Position,
    LocalPosition,
    LocalScale,
    EulerAngles,
    LocalEulerAngles,
}

/// <summary>A vector of the target's transform: position, scale or rotation angles.</summary>
internal sealed class GoTransformProperty : GoTweenProperty
{
    private readonly GoTransformValue value;
    private readonly Vector3 endValue;
    private readonly bool isRelative;
    private Vector3 start;
    private Vector3 end;

    public GoTransformProperty(GoTransformValue value, Vector3 endValue, bool isRelative)
    {
        this.value = value;
        this.endValue = endValue;
        this.isRelative = isRelative;
    }

    public override void Prepare(object target)
    {
        start = Get(TransformOf(target));
        end = isRelative ? new Vector3(start.x + endValue.x, start.y + endValue.y, start.z + endValue.z) : endValue;
    }

    public override void Apply(object target, float progress)
    {
        Set(TransformOf(target), GoTweenUtils.unclampedVector3Lerp(start, new Vector3(end.x - start.x, end.y - start.y, end.z - start.z), progress));
    }

    private Vector3 Get(Transform transform)
    {
        switch (value)
        {
            case GoTransformValue.Position: return transform.position;
            case GoTransformValue.LocalPosition: return transform.localPosition;
            case GoTransformValue.LocalScale: return transform.localScale;
            case GoTransformValue.EulerAngles: return transform.eulerAngles;
            default: return transform.localEulerAngles;
        }
    }

    private void Set(Transform transform, Vector3 vector)
    {
        switch (value)
        {
            case GoTransformValue.Position: transform.position = vector; break;
            case GoTransformValue.LocalPosition: transform.localPosition = vector; break;
            case GoTransformValue.LocalScale: transform.localScale = vector; break;
            case GoTransformValue.EulerAngles: transform.eulerAngles = vector; break;
            default: transform.localEulerAngles = vector; break;
        }
    }
}

/// <summary>A colour of a material, by its shader property name.</summary>
internal sealed class GoMaterialColorProperty : GoTweenProperty
{
    private readonly Color endValue;
    private readonly string propertyName;
    private readonly bool isRelative;
    private Color start;
    private Color end;

    public GoMaterialColorProperty(Color endValue, string propertyName, bool isRelative)
    {
        this.endValue = endValue;
        this.propertyName = propertyName;
        this.isRelative = isRelative;
    }

    public override void Prepare(object target)
    {
        start = ((Material)target).GetColor(propertyName);
        end = isRelative ? new Color(start.r + endValue.r, start.g + endValue.g, start.b + endValue.b, start.a + endValue.a) : endValue;
    }

    public override void Apply(object target, float progress)
    {
        ((Material)target).SetColor(propertyName, new Color(
            Lerp(start.r, end.r, progress), Lerp(start.g, end.g, progress), Lerp(start.b, end.b, progress), Lerp(start.a, end.a, progress)));
    }
}

/// <summary>A float property or field of the target, found by name.</summary>
internal sealed class GoFloatProperty : GoTweenProperty
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

    private readonly string propertyName;
    private readonly float endValue;
    private readonly bool isRelative;
    private float start;
    private float end;

    public GoFloatProperty(string propertyName, float endValue, bool isRelative)
    {
        this.propertyName = propertyName;
        this.endValue = endValue;
        this.isRelative = isRelative;
    }

    public override void Prepare(object target)
    {
        start = Convert.ToSingle(Get(target));
        end = isRelative ? start + endValue : endValue;
    }

    public override void Apply(object target, float progress)
    {
        float current = Lerp(start, end, progress);
        PropertyInfo property = target.GetType().GetProperty(propertyName, Members);
        if (property != null)
        {
            property.SetValue(target, current, null);
            return;
        }
        Field(target).SetValue(target, current);
    }

    private object Get(object target)
    {
        PropertyInfo property = target.GetType().GetProperty(propertyName, Members);
        return property != null ? property.GetValue(target, null) : Field(target).GetValue(target);
    }

    private FieldInfo Field(object target)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(propertyName, Members);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingMemberException(target.GetType().Name, propertyName);
    }
}

/// <summary>Shakes the target's position by up to a magnitude that fades to nothing, then puts it back.</summary>
internal sealed class GoShakeProperty : GoTweenProperty
{
    /// <summary>
    /// The offsets come from System.Random here, whereas GoKit's shake draws them from
    /// UnityEngine.Random, so seeding Unity's generator with Random.InitState does not make this
    /// stub's shakes repeat.
    /// </summary>
    private static readonly System.Random random = new System.Random();

    private readonly Vector3 magnitude;
    private readonly int frameMod;
    private readonly bool useLocalProperties;
    private Vector3 origin;

    public GoShakeProperty(Vector3 magnitude, int frameMod, bool useLocalProperties)
    {
        this.magnitude = magnitude;
        this.frameMod = Math.Max(1, frameMod);
        this.useLocalProperties = useLocalProperties;
    }

    public override void Prepare(object target)
    {
        Transform transform = TransformOf(target);
        origin = useLocalProperties ? transform.localPosition : transform.position;
    }

    public override void Apply(object target, float progress)
    {
        Vector3 position = origin;
        if (progress < 1f)
        {
            if (Time.frameCount % frameMod != 0)
            {
                return;
            }
            float strength = 1f - progress;
            position = new Vector3(
                origin.x + Offset(magnitude.x) * strength,
                origin.y + Offset(magnitude.y) * strength,
                origin.z + Offset(magnitude.z) * strength);
        }
        Transform transform = TransformOf(target);
        if (useLocalProperties)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }
    }

    private static float Offset(float range)
    {
        return (float)(random.NextDouble() * 2.0 - 1.0) * range;
    }
}

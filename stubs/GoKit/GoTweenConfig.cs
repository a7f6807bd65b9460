// Stand-in for GoKit's GoTweenConfig: what a GoTween moves, how (ease, delay, iterations) and whom it tells.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoTweenConfig
{
    public int id;
    public float delay;
    public int iterations = 1;
    public GoLoopType loopType;
    public GoEaseType easeType;

    internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
    internal Action<AbstractGoTween> onInitHandler;
    internal Action<AbstractGoTween> onBeginHandler;
    internal Action<AbstractGoTween> onIterationStartHandler;
    internal Action<AbstractGoTween> onUpdateHandler;
    internal Action<AbstractGoTween> onCompleteHandler;

    public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
    {
        return Add(new GoTransformProperty(GoTransformValue.Position, endValue, isRelative));
    }

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        return Add(new GoTransformProperty(GoTransformValue.LocalPosition, endValue, isRelative));
    }

    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
    {
        return Add(new GoTransformProperty(GoTransformValue.LocalScale, endValue, isRelative));
    }

    /// <summary>Turns the world rotation through Euler angles, so a relative turn may pass 360 degrees.</summary>
    public GoTweenConfig rotation(Vector3 endValue, bool isRelative = false)
    {
        return Add(new GoTransformProperty(GoTransformValue.EulerAngles, endValue, isRelative));
    }

    public GoTweenConfig localEulerAngles(Vector3 endValue, bool isRelative = false)
    {
        return Add(new GoTransformProperty(GoTransformValue.LocalEulerAngles, endValue, isRelative));
    }

    /// <summary>Tweens a colour of the target material, which must be a Material.</summary>
    public GoTweenConfig materialColor(Color endValue, string propertyName = "_Color", bool isRelative = false)
    {
        return Add(new GoMaterialColorProperty(endValue, propertyName, isRelative));
    }

    /// <summary>Tweens a float property or field of the target, found by name.</summary>
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        return Add(new GoFloatProperty(propertyName, endValue, isRelative));
    }

    internal GoTweenConfig shake(Vector3 magnitude, int frameMod, bool useLocalProperties)
    {
        return Add(new GoShakeProperty(magnitude, frameMod, useLocalProperties));
    }

    public GoTweenConfig setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    public GoTweenConfig setIterations(int iterations, GoLoopType loopType = GoLoopType.RestartFromBeginning)
    {
        this.iterations = iterations;
        this.loopType = loopType;
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig setId(int id)
    {
        this.id = id;
        return this;
    }

    /// <summary>Called once, the first time the tween begins.</summary>
    public GoTweenConfig onInit(Action<AbstractGoTween> handler)
    {
        onInitHandler = handler;
        return this;
    }

    /// <summary>Called each time the tween begins from its start, before the start values are read.</summary>
    public GoTweenConfig onBegin(Action<AbstractGoTween> handler)
    {
        onBeginHandler = handler;
        return this;
    }

    public GoTweenConfig onIterationStart(Action<AbstractGoTween> handler)
    {
        onIterationStartHandler = handler;
        return this;
    }

    /// <summary>Called on every step, after the properties are set.</summary>
    public GoTweenConfig onUpdate(Action<AbstractGoTween> handler)
    {
        onUpdateHandler = handler;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> handler)
    {
        onCompleteHandler = handler;
        return this;
    }

    private GoTweenConfig Add(GoTweenProperty property)
    {
        properties.Add(property);
        return this;
    }
}

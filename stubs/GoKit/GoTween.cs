// Stand-in for GoKit's GoTween: tweens the properties its config names on one target.
using System;
using System.Collections.Generic;

public class GoTween : AbstractGoTween
{
    public object target { get; private set; }

    public GoEaseType easeType { get; private set; }

    private readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
    private readonly Func<float, float, float, float, float> ease;

    public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
    {
        if (config == null)
        {
            config = new GoTweenConfig();
        }
        this.target = target;
        this.duration = duration;
        id = config.id;
        delay = config.delay;
        iterations = config.iterations;
        loopType = config.loopType;
        easeType = config.easeType;
        ease = GoTweenUtils.easeFunctionForType(easeType);
        onInitHandler = config.onInitHandler;
        onBeginHandler = config.onBeginHandler;
        onIterationStartHandler = config.onIterationStartHandler;
        onUpdateHandler = config.onUpdateHandler;
        onCompleteHandler = onComplete ?? config.onCompleteHandler;
        // A config may be shared by several tweens, so each tween gets its own copies of the
        // properties, which hold the start values.
        foreach (GoTweenProperty property in config.properties)
        {
            properties.Add(property.Clone());
        }
    }

    /// <summary>True when the target is an engine object that has been destroyed.</summary>
    internal bool isTargetDestroyed
    {
        get
        {
            var engineObject = target as UnityEngine.Object;
            return !ReferenceEquals(engineObject, null) && engineObject == null;
        }
    }

    protected override void onBegin()
    {
        if (isTargetDestroyed)
        {
            return;
        }
        foreach (GoTweenProperty property in properties)
        {
            property.Prepare(target);
        }
    }

    protected override void apply(float localTime)
    {
        if (isTargetDestroyed)
        {
            return;
        }
        float progress = duration > 0f ? ease(localTime, 0f, 1f, duration) : 1f;
        foreach (GoTweenProperty property in properties)
        {
            property.Apply(target, progress);
        }
    }
}

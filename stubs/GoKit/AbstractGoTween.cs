// Stand-in for GoKit's AbstractGoTween: the timeline that single tweens, chains and flows share.
using System;

public abstract class AbstractGoTween
{
    public int id;

    /// <summary>When true (the default) the tween leaves Go's list once it completes.</summary>
    public bool autoRemoveOnComplete = true;

    public GoTweenState state { get; protected set; }

    /// <summary>The length of one iteration.</summary>
    public float duration { get; protected set; }

    public float delay { get; protected set; }

    /// <summary>How many times the timeline runs; -1 repeats it without end.</summary>
    public int iterations { get; protected set; }

    public GoLoopType loopType { get; protected set; }

    public float totalDuration
    {
        get { return iterations < 0 ? float.PositiveInfinity : duration * iterations; }
    }

    /// <summary>Time run so far over all iterations, the delay left out.</summary>
    public float totalElapsedTime { get; protected set; }

    protected Action<AbstractGoTween> onInitHandler;
    protected Action<AbstractGoTween> onBeginHandler;
    protected Action<AbstractGoTween> onIterationStartHandler;
    protected Action<AbstractGoTween> onUpdateHandler;
    protected Action<AbstractGoTween> onCompleteHandler;

    /// <summary>Set while a chain or flow drives this tween instead of Go.</summary>
    internal bool ownedByCollection;

    private bool initialized;
    private bool begun;
    private int currentIteration = -1;
    private float delayElapsed;

    internal bool HasBegun
    {
        get { return begun; }
    }

    protected AbstractGoTween()
    {
        iterations = 1;
        state = GoTweenState.Paused;
    }

    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
    }

    public void play()
    {
        if (state == GoTweenState.Paused)
        {
            state = GoTweenState.Running;
        }
    }

    /// <summary>Moves to the given time and runs from there.</summary>
    public void goToAndPlay(float time)
    {
        if (state == GoTweenState.Destroyed)
        {
            return;
        }
        if (state == GoTweenState.Complete || time < totalElapsedTime)
        {
            reset();
        }
        goTo(time);
        play();
    }

    /// <summary>Starts again from the beginning, waiting out the delay again unless skipDelay.</summary>
    public void restart(bool skipDelay)
    {
        if (state == GoTweenState.Destroyed)
        {
            return;
        }
        reset();
        delayElapsed = skipDelay ? delay : 0f;
        state = GoTweenState.Running;
    }

    /// <summary>Jumps to the end (of the current pass when it repeats without end) and completes.</summary>
    public void complete()
    {
        if (state == GoTweenState.Destroyed || state == GoTweenState.Complete)
        {
            return;
        }
        if (iterations < 0)
        {
            goTo((Math.Max(currentIteration, 0) + 1) * duration);
            if (state != GoTweenState.Destroyed)
            {
                finish();
            }
        }
        else
        {
            goTo(totalDuration);
        }
    }

    public virtual void destroy()
    {
        state = GoTweenState.Destroyed;
        Go.removeTween(this);
    }

    /// <summary>Advances by Go's frame time: the delay first, then the timeline.</summary>
    internal void update(float deltaTime)
    {
        if (delayElapsed < delay)
        {
            delayElapsed += deltaTime;
            if (delayElapsed < delay)
            {
                return;
            }
            deltaTime = delayElapsed - delay;
        }
        goTo(totalElapsedTime + deltaTime);
    }

    /// <summary>Back to before the start: the next move begins the tween again.</summary>
    internal virtual void reset()
    {
        begun = false;
        currentIteration = -1;
        totalElapsedTime = 0f;
        delayElapsed = 0f;
        if (state == GoTweenState.Complete)
        {
            state = GoTweenState.Paused;
        }
    }

    /// <summary>
    /// Sets the timeline to a time, applying it and raising the handlers it passes. A time on the
    /// boundary between two iterations counts as the end of the earlier one.
    /// </summary>
    internal void goTo(float time)
    {
        if (state == GoTweenState.Destroyed)
        {
            return;
        }
        float total = totalDuration;
        if (time > total)
        {
            time = total;
        }
        if (time < 0f)
        {
            time = 0f;
        }
        if (state == GoTweenState.Complete)
        {
            if (time >= total)
            {
                return;
            }
            state = GoTweenState.Paused;
        }
        if (!begun)
        {
            begun = true;
            if (!initialized)
            {
                initialized = true;
                Raise(onInitHandler);
            }
            Raise(onBeginHandler);
            if (state == GoTweenState.Destroyed)
            {
                return;
            }
            onBegin();
        }
        totalElapsedTime = time;

        int iteration = 0;
        float iterationTime = 0f;
        if (duration > 0f)
        {
            iteration = (int)Math.Ceiling(time / duration) - 1;
            if (iteration < 0)
            {
                iteration = 0;
            }
            if (iterations >= 0 && iteration >= iterations)
            {
                iteration = iterations - 1;
            }
            iterationTime = time - iteration * duration;
        }
        if (iteration != currentIteration)
        {
            if (currentIteration >= 0 && iteration > currentIteration)
            {
                onIterationEnd(currentIteration);
            }
            currentIteration = iteration;
            Raise(onIterationStartHandler);
        }
        apply(LocalTime(iteration, iterationTime));
        Raise(onUpdateHandler);

        if (iterations >= 0 && time >= total && state != GoTweenState.Destroyed)
        {
            finish();
        }
    }

    /// <summary>The time within one pass, run backwards on the odd passes of a ping-pong.</summary>
    protected float LocalTime(int iteration, float iterationTime)
    {
        if (loopType == GoLoopType.PingPong && iteration % 2 == 1)
        {
            return duration - iterationTime;
        }
        return iterationTime;
    }

    private void finish()
    {
        state = GoTweenState.Complete;
        Raise(onCompleteHandler);
        if (autoRemoveOnComplete && state == GoTweenState.Complete && !ownedByCollection)
        {
            Go.removeTween(this);
        }
    }

    private void Raise(Action<AbstractGoTween> handler)
    {
        if (handler != null)
        {
            handler(this);
        }
    }

    /// <summary>Called once each time the tween begins, after the begin handlers.</summary>
    protected virtual void onBegin()
    {
    }

    /// <summary>Called when a pass has ended and a later one begins.</summary>
    protected virtual void onIterationEnd(int iteration)
    {
    }

    /// <summary>Applies a time within one pass.</summary>
    protected abstract void apply(float localTime);
}

// Stand-in for GoKit's tween collections: a timeline of tweens, each starting at its own time, that chains and flows share.
using System;
using System.Collections.Generic;

public abstract class AbstractGoTweenCollection : AbstractGoTween
{
    private struct Item
    {
        public float start;
        public AbstractGoTween tween;
    }

    private readonly List<Item> items = new List<Item>();

    /// <summary>Made paused and already in Go's list, so play() sets it running.</summary>
    protected AbstractGoTweenCollection(GoTweenCollectionConfig config)
    {
        if (config == null)
        {
            config = new GoTweenCollectionConfig();
        }
        id = config.id;
        iterations = config.iterations;
        loopType = config.loopType;
        onCompleteHandler = config.onCompleteHandler;
        Go.addTween(this);
    }

    /// <summary>Takes the tween over from Go and places it on the timeline.</summary>
    protected void Add(float start, AbstractGoTween tween)
    {
        Go.removeTween(tween);
        tween.ownedByCollection = true;
        items.Add(new Item { start = start, tween = tween });
        duration = Math.Max(duration, start + tween.totalDuration);
    }

    protected void Extend(float end)
    {
        duration = Math.Max(duration, end);
    }

    public override void destroy()
    {
        base.destroy();
        foreach (Item item in items.ToArray())
        {
            item.tween.destroy();
        }
    }

    /// <summary>Destroys the tweens of this target on the timeline, and in the chains and flows it holds.</summary>
    internal void destroyTweensWithTarget(object target)
    {
        foreach (Item item in items.ToArray())
        {
            var goTween = item.tween as GoTween;
            if (goTween != null && Equals(goTween.target, target))
            {
                goTween.destroy();
            }
            var collection = item.tween as AbstractGoTweenCollection;
            if (collection != null)
            {
                collection.destroyTweensWithTarget(target);
            }
        }
    }

    internal override void reset()
    {
        base.reset();
        foreach (Item item in items)
        {
            item.tween.reset();
        }
    }

    protected override void onIterationEnd(int iteration)
    {
        // The pass that ended is finished first, so its tweens reach their end and complete.
        apply(LocalTime(iteration, duration));
        if (loopType == GoLoopType.RestartFromBeginning)
        {
            foreach (Item item in items)
            {
                item.tween.reset();
            }
        }
    }

    protected override void apply(float localTime)
    {
        foreach (Item item in items.ToArray())
        {
            float time = localTime - item.start;
            if (time < 0f)
            {
                // Not reached yet in this pass; one already begun (a ping-pong running back) is
                // taken to its start.
                if (item.tween.HasBegun)
                {
                    item.tween.goTo(0f);
                }
                continue;
            }
            item.tween.goTo(time);
        }
    }
}

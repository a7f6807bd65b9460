// Stand-in for GoKit's GoTweenChain: tweens and pauses run one after another.
public class GoTweenChain : AbstractGoTweenCollection
{
    private float end;

    public GoTweenChain(GoTweenCollectionConfig config = null) : base(config)
    {
    }

    public GoTweenChain append(AbstractGoTween tween)
    {
        Add(end, tween);
        end += tween.totalDuration;
        return this;
    }

    public GoTweenChain appendDelay(float delay)
    {
        end += delay;
        Extend(end);
        return this;
    }
}

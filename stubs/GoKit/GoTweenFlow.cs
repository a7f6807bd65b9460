// Stand-in for GoKit's GoTweenFlow: tweens placed at given times on one timeline, which may overlap.
public class GoTweenFlow : AbstractGoTweenCollection
{
    public GoTweenFlow(GoTweenCollectionConfig config = null) : base(config)
    {
    }

    public GoTweenFlow insert(float startTime, AbstractGoTween tween)
    {
        Add(startTime, tween);
        return this;
    }
}

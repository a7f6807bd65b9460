// Stand-in for GoKit's GoTweenCollectionConfig: id, iterations and completion handler of a chain or flow.
using System;

public class GoTweenCollectionConfig
{
    public int id;
    public int iterations = 1;
    public GoLoopType loopType;

    internal Action<AbstractGoTween> onCompleteHandler;

    public GoTweenCollectionConfig setId(int id)
    {
        this.id = id;
        return this;
    }

    public GoTweenCollectionConfig setIterations(int iterations, GoLoopType loopType = GoLoopType.RestartFromBeginning)
    {
        this.iterations = iterations;
        this.loopType = loopType;
        return this;
    }

    public GoTweenCollectionConfig onComplete(Action<AbstractGoTween> handler)
    {
        onCompleteHandler = handler;
        return this;
    }
}

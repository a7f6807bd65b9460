// Stand-in for GoKit's Go: the component, made on first use, whose Update runs every playing tween by the engine's frame time.
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour
{
    private static Go instance;
    private static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

    /// <summary>Makes a tween of the target, adds it and plays it.</summary>
    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        addTween(tween);
        tween.play();
        return tween;
    }

    public static void addTween(AbstractGoTween tween)
    {
        if (instance == null)
        {
            var gameObject = new GameObject("GoKit");
            DontDestroyOnLoad(gameObject);
            instance = gameObject.AddComponent<Go>();
        }
        if (!tweens.Contains(tween))
        {
            tweens.Add(tween);
        }
    }

    /// <summary>Takes a tween out of the list; it then no longer runs. False when it wasn't there.</summary>
    public static bool removeTween(AbstractGoTween tween)
    {
        return tweens.Remove(tween);
    }

    public static List<AbstractGoTween> tweensWithId(int id)
    {
        return tweens.FindAll(tween => tween.id == id);
    }

    /// <summary>Destroys every tween of this object, those inside chains and flows included.</summary>
    public static void killAllTweensWithTarget(object target)
    {
        foreach (AbstractGoTween tween in tweens.ToArray())
        {
            var goTween = tween as GoTween;
            if (goTween != null && Equals(goTween.target, target))
            {
                goTween.destroy();
            }
            var collection = tween as AbstractGoTweenCollection;
            if (collection != null)
            {
                collection.destroyTweensWithTarget(target);
            }
        }
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        foreach (AbstractGoTween tween in tweens.ToArray())
        {
            if (tween.state != GoTweenState.Running || !tweens.Contains(tween))
            {
                continue;
            }
            var goTween = tween as GoTween;
            if (goTween != null && goTween.isTargetDestroyed)
            {
                // Its object is gone (a scene change, say): the tween can't run any more.
                goTween.destroy();
                continue;
            }
            tween.update(deltaTime);
        }
    }
}

// Stand-in for iTween: a component that moves, scales or runs a value over the engine's frames, as a hashtable of arguments asks.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Real iTween has many more ease types. Here a name outside these three makes Enum.Parse in
    /// Launch throw an ArgumentException, and any value that is not one of these three falls to the
    /// linear case in Ease.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeOutCubic,
        easeOutExpo,
    }

    private enum Kind
    {
        Move,
        Scale,
        Value,
    }

    private static readonly List<iTween> running = new List<iTween>();

    private Kind kind;
    private string tweenName;
    private float time = 1f;
    private float delay;
    private EaseType easeType = EaseType.easeOutExpo;
    private bool isLocal;
    private Vector3 endVector;
    private Vector3 startVector;
    private float fromValue;
    private float toValue;
    private string onUpdate;
    private GameObject onUpdateTarget;
    private string onComplete;
    private GameObject onCompleteTarget;
    private float elapsed;
    private bool started;

    /// <summary>Moves to "position" (local when "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Move);
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        // Real iTween also accepts a Transform, or separate "x", "y" and "z" keys, for the target
        // position. Here anything but a boxed Vector3 under "position" throws on this cast.
        tween.endVector = (Vector3)args["position"];
    }

    /// <summary>Scales the local scale to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Scale);
        tween.endVector = (Vector3)args["scale"];
    }

    /// <summary>Runs a float from "from" to "to", handing each value to the "onupdate" method.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Value);
        tween.fromValue = Convert.ToSingle(args["from"]);
        tween.toValue = Convert.ToSingle(args["to"]);
    }

    /// <summary>Stops every running tween of that name, on any object.</summary>
    public static void StopByName(string name)
    {
        foreach (iTween tween in running.ToArray())
        {
            if (tween.tweenName == name)
            {
                running.Remove(tween);
                Destroy(tween);
            }
        }
    }

    /// <summary>Reads the arguments at once, since callers reuse and change the hashtable.</summary>
    private static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        running.Add(tween);
        tween.kind = kind;
        tween.tweenName = args["name"] as string;
        if (args.ContainsKey("time"))
        {
            tween.time = Convert.ToSingle(args["time"]);
        }
        if (args.ContainsKey("delay"))
        {
            tween.delay = Convert.ToSingle(args["delay"]);
        }
        if (args.ContainsKey("easetype"))
        {
            object ease = args["easetype"];
            tween.easeType = ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease) : (EaseType)ease;
        }
        // Only the keys read in this method and by its callers take effect. Other keys that iTween
        // accepts, such as "speed", "looptype", "onupdateparams" and "oncompleteparams", are
        // ignored, so no tween loops and callbacks get no parameters of the caller's choosing.
        tween.onUpdate = args["onupdate"] as string;
        tween.onUpdateTarget = (args["onupdatetarget"] as GameObject) ?? target;
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
        return tween;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        Transform transform = gameObject.transform;
        if (!started)
        {
            started = true;
            startVector = kind == Kind.Scale ? transform.localScale : isLocal ? transform.localPosition : transform.position;
        }
        float t = time > 0f ? Math.Min(1f, (elapsed - delay) / time) : 1f;
        float progress = Ease(t);
        switch (kind)
        {
            case Kind.Move:
                if (isLocal)
                {
                    transform.localPosition = Lerp(startVector, endVector, progress);
                }
                else
                {
                    transform.position = Lerp(startVector, endVector, progress);
                }
                break;
            case Kind.Scale:
                transform.localScale = Lerp(startVector, endVector, progress);
                break;
        }
        if (!string.IsNullOrEmpty(onUpdate))
        {
            if (kind == Kind.Value)
            {
                onUpdateTarget.SendMessage(onUpdate, fromValue + (toValue - fromValue) * progress);
            }
            else
            {
                onUpdateTarget.SendMessage(onUpdate);
            }
        }
        if (t >= 1f)
        {
            running.Remove(this);
            Destroy(this);
            if (!string.IsNullOrEmpty(onComplete))
            {
                onCompleteTarget.SendMessage(onComplete);
            }
        }
    }

    private void OnDestroy()
    {
        running.Remove(this);
    }

    private float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.easeOutCubic:
                t -= 1f;
                return t * t * t + 1f;
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
            default:
                return t;
        }
    }

    private static Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
        return new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
    }
}

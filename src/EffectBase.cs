using System;
using System.Collections.Generic;
using Daughters;
using UnityEngine;

/// <summary>
/// An effect: a prefab spawned from the resource manager (or an object already in the scene) that plays its
/// animation, for a number of loops, and is given back when disposed.
/// </summary>
public class EffectBase
{
    /// <summary>How long one loop of an effect lasts.</summary>
    public const float DefaultDuration = 1f;

    private readonly string path;
    private readonly CategoryEnum category;
    private string startSE;
    private int loopCount = 1;
    private bool playing;
    private bool paused;

    /// <summary>The time played of the effect's loops.</summary>
    protected float elapsed;

    /// <summary>Runs once when the effect ends.</summary>
    protected Action onEnd;

    public EffectBase(string path, CategoryEnum category)
    {
        this.path = path;
        this.category = category;
    }

    /// <summary>Wraps an object that is already there; disposing it only hides it.</summary>
    protected EffectBase(GameObject target)
    {
        Target = target;
    }

    public GameObject Target { get; private set; }

    public Transform CachedTransform
    {
        get { return Target == null ? null : Target.transform; }
    }

    /// <summary>Disposes the effect by itself once it ends.</summary>
    public bool IsAutoDispose { get; set; }

    public bool IsAlreadyDispose { get; private set; }

    /// <summary>The time one loop lasts.</summary>
    public virtual float Duration
    {
        get { return DefaultDuration; }
    }

    /// <summary>Puts the effect's object under the parent, at the local position, scale and rotation given.</summary>
    public void Spawn(Transform parent)
    {
        Spawn(parent, Vector3.zero);
    }

    public void Spawn(Transform parent, Vector3 position)
    {
        Spawn(parent, position, Vector3.one, Quaternion.identity);
    }

    public void Spawn(Transform parent, Vector3 position, Vector3 scale)
    {
        Spawn(parent, position, scale, Quaternion.identity);
    }

    public void Spawn(Transform parent, Vector3 position, Vector3? scale, Quaternion? rotation)
    {
        if (Target == null)
        {
            if (!ResourceManager.ReserveIfContains(path))
            {
                ResourceManager.AddLoadRequest(path, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }
            Target = ResourceManager.Spawn(path, parent, category, true);
        }
        else
        {
            Target.transform.parent = parent;
        }
        Target.transform.localPosition = position;
        Target.transform.localScale = scale ?? Vector3.one;
        Target.transform.localRotation = rotation ?? Quaternion.identity;
        IsAlreadyDispose = false;
    }

    /// <summary>Puts the effect's object under the parent and anchors it as the settings say.</summary>
    public void Spawn(Transform parent, List<NGUIToolsAOE.AnchorSetting> anchors)
    {
        Spawn(parent, Vector3.zero);
        UIRect rect = Target.GetComponent<UIWidget>();
        if (rect != null)
        {
            NGUIToolsAOE.SetAnchors(rect, anchors);
        }
    }

    public void Play()
    {
        Play(null);
    }

    /// <summary>Plays the animation of the name given (the object's own when none).</summary>
    public void Play(string animationName)
    {
        if (Target == null)
        {
            Spawn(null);
        }
        Target.SetActive(true);
        Animator animator = Target.GetComponent<Animator>();
        if (animator != null && !string.IsNullOrEmpty(animationName))
        {
            animator.Play(animationName, 0, 0f);
        }
        if (!string.IsNullOrEmpty(startSE))
        {
            SoundManager.Instance.PlaySE(startSE, Target);
        }
        elapsed = 0f;
        playing = true;
        paused = false;
    }

    /// <summary>Spawns the effect under the parent and plays it; onEnd runs when it ends, onStart at once.</summary>
    public void Play(Transform parent, Vector3 position, string animationName, Action onEnd = null, Action onStart = null)
    {
        Spawn(parent, position);
        this.onEnd = onEnd;
        Play(animationName);
        if (onStart != null)
        {
            onStart();
        }
    }

    public void SetLoopCount(int count)
    {
        loopCount = count;
    }

    public void SetStartSE(string eventName)
    {
        startSE = eventName;
    }

    public void SetActive(bool active)
    {
        if (Target != null)
        {
            Target.SetActive(active);
        }
    }

    public void SetLayer(int layer)
    {
        Utility.SetLayerRecursively(Target, layer);
    }

    /// <summary>Moves the effect's widgets so that the lowest is at the depth given.</summary>
    public void SetDepth(int depth)
    {
        NGUIToolsAOE.SetWidgetDepthsTo(Target.transform, depth);
    }

    public void Pause()
    {
        paused = true;
    }

    public void Resume()
    {
        paused = false;
    }

    public void Stop()
    {
        playing = false;
    }

    /// <summary>Ends the effect now.</summary>
    public void Skip()
    {
        elapsed = Duration * Mathf.Max(loopCount, 1);
        Update();
    }

    /// <summary>True once every loop has played (an effect that loops for ever, count 0 or less, never ends).</summary>
    public bool IsEnd()
    {
        return !playing;
    }

    public virtual void Update()
    {
        if (!playing || paused)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (loopCount > 0 && elapsed >= Duration * loopCount)
        {
            playing = false;
            Action end = onEnd;
            onEnd = null;
            if (end != null)
            {
                end();
            }
            if (IsAutoDispose)
            {
                Dispose();
            }
        }
    }

    public virtual void LateUpdate()
    {
    }

    /// <summary>Gives the effect's object back to the resource manager.</summary>
    public virtual void Dispose()
    {
        if (IsAlreadyDispose)
        {
            return;
        }
        IsAlreadyDispose = true;
        playing = false;
        if (Target != null)
        {
            ResourceManager.Unspawn(Target);
        }
        Target = null;
    }
}

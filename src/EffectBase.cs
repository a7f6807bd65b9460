using System;
using System.Collections.Generic;
using Daughters;
using UnityEngine;

/// <summary>
/// An effect made from a prefab: spawned under a parent, played a number of times (0 for
/// endlessly), paused and resumed with the battle, and given back to the resource pool when
/// disposed. Its owner calls Update each frame; with IsAutoDispose the effect disposes of itself
/// once it has ended.
/// </summary>
public abstract class EffectBase
{
    private readonly string path;
    private readonly CategoryEnum category;
    private int loopCount = 1;
    private int playedCount;
    private float elapsed;
    private bool playing;
    private bool paused;
    private bool ended;
    private string startSE;
    private Action onFinish;

    protected EffectBase(string path, CategoryEnum category)
    {
        this.path = path;
        this.category = category;
    }

    /// <summary>The spawned object; null before Spawn and after Dispose.</summary>
    public GameObject Target { get; private set; }

    public Transform CachedTransform
    {
        get { return Target != null ? Target.transform : null; }
    }

    public bool IsAlreadyDispose { get; private set; }

    public bool IsAutoDispose { get; set; }

    /// <summary>Seconds one play lasts; blank placeholder art has no length.</summary>
    public virtual float Duration
    {
        get { return 0f; }
    }

    public void Spawn(Transform parent)
    {
        Spawn(parent, Vector3.zero);
    }

    public void Spawn(Transform parent, Vector3 position)
    {
        Spawn(parent, position, Vector3.one);
    }

    public void Spawn(Transform parent, Vector3 position, Vector3 scale)
    {
        Spawn(parent, position, scale, Quaternion.identity);
    }

    public void Spawn(Transform parent, Vector3 position, Vector3 scale, Quaternion rotation)
    {
        if (Target == null)
        {
            Target = ResourceManager.Spawn(path, parent, category, false);
        }
        else
        {
            Target.transform.parent = parent;
        }
        Transform t = Target.transform;
        t.localPosition = position;
        t.localScale = scale;
        t.localRotation = rotation;
        IsAlreadyDispose = false;
    }

    /// <summary>Spawns the effect and anchors it to the UI as the settings say.</summary>
    public void Spawn(Transform parent, List<NGUIToolsAOE.AnchorSetting> anchors)
    {
        Spawn(parent);
        var rect = Target.GetComponent<UIRect>();
        if (rect != null)
        {
            NGUIToolsAOE.SetAnchors(rect, anchors);
        }
    }

    public void SetLoopCount(int count)
    {
        loopCount = count;
    }

    /// <summary>A sound posted each time the effect starts playing.</summary>
    public void SetStartSE(string cue)
    {
        startSE = cue;
    }

    public void Play()
    {
        if (Target == null)
        {
            return;
        }
        Target.SetActive(true);
        playing = true;
        paused = false;
        ended = false;
        elapsed = 0f;
        playedCount = 0;
        if (!string.IsNullOrEmpty(startSE))
        {
            SoundManager.Instance.PlaySE(startSE, Target);
        }
    }

    /// <summary>Plays the named animation of the effect.</summary>
    public void Play(string animationName)
    {
        Play();
        if (Target == null)
        {
            return;
        }
        var animators = Target.GetComponentsInChildren<Animator>();
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].Play(animationName, 0, 0f);
        }
    }

    /// <summary>Spawns the effect under the parent and plays the named animation; onFinish is called when it ends.</summary>
    public void Play(Transform parent, Vector3 position, string animationName, Action onStart = null, Action onFinish = null)
    {
        Spawn(parent, position);
        this.onFinish = onFinish;
        Play(animationName);
        if (onStart != null)
        {
            onStart();
        }
    }

    protected void SetOnFinishAction(Action action)
    {
        onFinish = action;
    }

    public void Stop()
    {
        playing = false;
        if (Target != null)
        {
            Target.SetActive(false);
        }
    }

    public void Pause()
    {
        paused = true;
        SetAnimatorSpeed(0f);
    }

    public void Resume()
    {
        paused = false;
        SetAnimatorSpeed(1f);
    }

    /// <summary>Jumps to the end of the effect.</summary>
    public void Skip()
    {
        if (playing)
        {
            Finish();
        }
    }

    public bool IsEnd()
    {
        return ended || Target == null;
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
        if (Target == null)
        {
            return;
        }
        var transforms = Target.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < transforms.Length; i++)
        {
            transforms[i].gameObject.layer = layer;
        }
    }

    /// <summary>Draws the effect's UI at the given depth.</summary>
    public void SetDepth(int depth)
    {
        if (Target == null)
        {
            return;
        }
        var panel = Target.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = depth;
        }
        else
        {
            NGUIToolsAOE.SetWidgetDepthsTo(Target.transform, depth);
        }
    }

    /// <summary>Counts the plays; the effect ends after the last one.</summary>
    public void Update()
    {
        if (!playing || paused || Target == null)
        {
            return;
        }
        elapsed += Time.deltaTime;
        while (playing && elapsed >= Duration)
        {
            elapsed -= Duration;
            playedCount++;
            if (loopCount > 0 && playedCount >= loopCount)
            {
                Finish();
            }
            else if (Duration <= 0f)
            {
                break;
            }
        }
    }

    public void LateUpdate()
    {
        if (IsAutoDispose && ended && !IsAlreadyDispose)
        {
            Dispose();
        }
    }

    public void Dispose()
    {
        if (IsAlreadyDispose)
        {
            return;
        }
        IsAlreadyDispose = true;
        playing = false;
        if (Target != null)
        {
            if (ResourceManager.IsPoolManaged(Target))
            {
                ResourceManager.Unspawn(Target);
            }
            else
            {
                UnityEngine.Object.Destroy(Target);
            }
            Target = null;
        }
    }

    private void Finish()
    {
        playing = false;
        ended = true;
        var action = onFinish;
        onFinish = null;
        if (action != null)
        {
            action();
        }
    }

    private void SetAnimatorSpeed(float speed)
    {
        if (Target == null)
        {
            return;
        }
        var animators = Target.GetComponentsInChildren<Animator>();
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].speed = speed;
        }
    }
}

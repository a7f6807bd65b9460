using UnityEngine;

/// <summary>
/// A guide step that points the guide finger at what the player must tap - the target that the
/// current screen gives through IGuideObjectiveNode, else its own target - and completes once the
/// player has tapped it; a tap on anything else leaves the step waiting.
/// </summary>
public abstract class GuideTargetCommand : AbstractGuideObjectiveCommand
{
    private const string FingerPath = "Prefabs/Tutorial/tuto001/tuto001";

    private readonly Transform parent;
    private GameObject finger;
    private UIButton tapTarget;
    private bool tapped;

    /// <summary>The target id of the step's sequence row.</summary>
    protected long? TargetValue { get; private set; }

    protected GuideTargetCommand(Transform parent, long? targetValue)
    {
        this.parent = parent;
        this.TargetValue = targetValue;
    }

    /// <summary>Whether the player has done what the step asks.</summary>
    protected virtual bool IsDone()
    {
        return tapped;
    }

    /// <summary>What to point at: the target that the current screen gives, or null for none.</summary>
    protected virtual Transform FindTarget()
    {
        return ToTransform(GetScreenTarget());
    }

    /// <summary>The button whose tap ends the step: what the finger points at.</summary>
    protected virtual Transform FindTapTarget(Transform target)
    {
        return target;
    }

    /// <summary>The current screen's guide target (IGuideObjectiveNode), else its own (UISceneNode.GetTarget).</summary>
    protected static object GetScreenTarget()
    {
        var current = UISceneManager.Instance.Current;
        var node = current as IGuideObjectiveNode;
        return node != null ? node.GetGuideTarget() : current == null ? null : current.GetTarget();
    }

    protected static Transform ToTransform(object target)
    {
        var component = target as Component;
        if (component != null)
        {
            return component.transform;
        }
        var go = target as GameObject;
        if (go != null)
        {
            return go.transform;
        }
        var list = target as System.Collections.IEnumerable;
        if (list != null)
        {
            foreach (var item in list)
            {
                var found = ToTransform(item);
                if (found != null)
                {
                    return found;
                }
            }
        }
        return null;
    }

    public override void Update()
    {
        if (IsPause)
        {
            return;
        }
        if (IsDone())
        {
            IsComplete = true;
            return;
        }
        var target = FindTarget();
        Watch(FindTapTarget(target));
        if (target == null)
        {
            if (finger != null)
            {
                finger.SetActive(false);
            }
            return;
        }
        if (finger == null)
        {
            if (!ResourceManager.ReserveIfContains(FingerPath))
            {
                ResourceManager.AddLoadRequest(FingerPath, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
            }
            finger = ResourceManager.Spawn(FingerPath, parent, Daughters.CategoryEnum.Home);
        }
        finger.SetActive(true);
        finger.transform.position = target.position;
    }

    /// <summary>Listens for a tap on the step's button (FindTapTarget), and on no other.</summary>
    private void Watch(Transform target)
    {
        var button = target == null ? null : target.GetComponent<UIButton>();
        if (button == tapTarget)
        {
            return;
        }
        if (tapTarget != null)
        {
            EventDelegate.Remove(tapTarget.onClick, OnTargetClick);
        }
        tapTarget = button;
        if (tapTarget != null)
        {
            EventDelegate.Add(tapTarget.onClick, OnTargetClick);
        }
    }

    private void OnTargetClick()
    {
        tapped = true;
    }

    public override void Hide()
    {
        Watch(null);
        if (finger != null)
        {
            ResourceManager.Unspawn(finger);
            finger = null;
        }
    }
}

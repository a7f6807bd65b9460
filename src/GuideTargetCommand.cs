using UnityEngine;

/// <summary>
/// A guide step that points the guide finger at what the player must tap - the target that the
/// current screen gives through IGuideObjectiveNode - and completes once the player has done it,
/// which by default is when the screen the step started on has been left.
/// </summary>
public abstract class GuideTargetCommand : AbstractGuideObjectiveCommand
{
    private const string FingerPath = "Prefabs/Tutorial/tuto001/tuto001";

    private readonly Transform parent;
    private readonly UISceneNode startNode;
    private GameObject finger;

    protected GuideTargetCommand(Transform parent, long? targetValue)
    {
        this.parent = parent;
        this.startNode = UISceneManager.Instance.Current;
    }

    /// <summary>Whether the player has done what the step asks.</summary>
    protected virtual bool IsDone()
    {
        return UISceneManager.Instance.Current != startNode;
    }

    /// <summary>What to point at: the guide target of the current screen, or null for none.</summary>
    protected virtual Transform FindTarget()
    {
        var node = UISceneManager.Instance.Current as IGuideObjectiveNode;
        return node == null ? null : ToTransform(node.GetGuideTarget());
    }

    private static Transform ToTransform(object target)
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

    public override void Hide()
    {
        if (finger != null)
        {
            ResourceManager.Unspawn(finger);
            finger = null;
        }
    }
}

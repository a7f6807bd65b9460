// Stand-in for the UI toolkit: the base of widgets and panels, with alpha, corners and anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>One edge's anchor: a point between the target's two sides (relative) plus pixels (absolute).</summary>
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        /// <summary>The target's sides (left, top, right, bottom) in the space of relativeTo; its position when it has no rect.</summary>
        public Vector3[] GetSides(Transform relativeTo)
        {
            if (target == null) return null;
            UIRect rect = target.GetComponent<UIRect>();
            if (rect != null) return rect.GetSides(relativeTo);
            Vector3 p = target.position;
            if (relativeTo != null) p = relativeTo.InverseTransformPoint(p);
            return new Vector3[] { p, p, p, p };
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    protected GameObject mGo;
    protected Transform mTrans;
    protected bool mStarted = false;

    public GameObject cachedGameObject
    {
        get
        {
            if (mGo == null) mGo = gameObject;
            return mGo;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    public bool isAnchored
    {
        get { return leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target; }
    }

    /// <summary>The nearest rect above this one.</summary>
    public UIRect parent
    {
        get
        {
            Transform p = cachedTransform.parent;
            return p != null ? NGUITools.FindInParents<UIRect>(p.gameObject) : null;
        }
    }

    public abstract float alpha { get; set; }

    /// <summary>The alpha multiplied by the alphas of the rects above.</summary>
    public virtual float finalAlpha
    {
        get
        {
            UIRect p = parent;
            return p != null ? p.finalAlpha * alpha : alpha;
        }
    }

    /// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
    public abstract Vector3[] localCorners { get; }

    public virtual Vector3[] worldCorners
    {
        get
        {
            Vector3[] corners = localCorners;
            Transform t = cachedTransform;
            for (int i = 0; i < 4; ++i) corners[i] = t.TransformPoint(corners[i]);
            return corners;
        }
    }

    /// <summary>Middles of the left, top, right and bottom sides in the space of relativeTo (world space when null).</summary>
    public virtual Vector3[] GetSides(Transform relativeTo)
    {
        Vector3[] c = worldCorners;
        Vector3[] sides = new Vector3[4];
        sides[0] = Vector3.Lerp(c[0], c[1], 0.5f);
        sides[1] = Vector3.Lerp(c[1], c[2], 0.5f);
        sides[2] = Vector3.Lerp(c[2], c[3], 0.5f);
        sides[3] = Vector3.Lerp(c[3], c[0], 0.5f);
        if (relativeTo != null)
        {
            for (int i = 0; i < 4; ++i) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
        }
        return sides;
    }

    /// <summary>Marks the rect (and the rects under it) as needing to be looked at again.</summary>
    public virtual void Invalidate(bool includeChildren)
    {
        if (includeChildren)
        {
            foreach (UIRect child in GetComponentsInChildren<UIRect>(true))
            {
                if (child != this) child.Invalidate(false);
            }
        }
    }

    /// <summary>Anchors every side to the target, filling it.</summary>
    public void SetAnchor(GameObject go)
    {
        SetAnchor(go, 0, 0, 0, 0);
    }

    public void SetAnchor(Transform t)
    {
        SetAnchor(t != null ? t.gameObject : null, 0, 0, 0, 0);
    }

    /// <summary>Anchors the sides to the target's sides, each moved in by the given pixels.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.Set(t, 0f, left);
        rightAnchor.Set(t, 1f, right);
        bottomAnchor.Set(t, 0f, bottom);
        topAnchor.Set(t, 1f, top);
        ResetAnchors();
        UpdateAnchors();
    }

    public void SetUnifiedAnchorsToZero(Transform t)
    {
        SetAnchor(t);
    }

    /// <summary>Forgets what the anchors were last placed against.</summary>
    public virtual void ResetAnchors()
    {
        Invalidate(false);
    }

    /// <summary>Places the rect against its anchor targets now.</summary>
    public void UpdateAnchors()
    {
        if (isAnchored) OnAnchor();
    }

    protected abstract void OnAnchor();

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    internal virtual void OnFrameDone()
    {
    }

    protected void Start()
    {
        mStarted = true;
        OnStart();
        UpdateAnchors();
    }

    public void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            OnStart();
        }
        UpdateAnchors();
        OnUpdate();
        OnFrameDone();
    }

    /// <summary>A point between two values: 0 gives a, 1 gives b.</summary>
    protected static float Between(float a, float b, float relative)
    {
        return a + (b - a) * relative;
    }
}

// Stand-in for the UI toolkit: a rectangle with a colour, depth, size and pivot, placed under a panel.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
        BasedOnHeight,
    }

    public delegate void OnDimensionsChanged();

    /// <summary>Called when the width or height changes.</summary>
    public OnDimensionsChanged onChange;

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    /// <summary>The part of the rectangle that is drawn, each edge from 0 to 1: left, bottom, right, top.</summary>
    [SerializeField] protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);

    [System.NonSerialized] public bool mChanged = true;
    [System.NonSerialized] protected UIPanel mPanel;
    [System.NonSerialized] protected UIDrawCall mDrawCall;

    bool mIsVisibleByAlpha = true;
    bool mIsVisibleByPanel = true;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor != value)
            {
                mColor = value;
                mChanged = true;
            }
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            if (mColor.a != value)
            {
                mColor.a = value;
                mChanged = true;
            }
        }
    }

    public int depth
    {
        get { return mDepth; }
        set
        {
            if (mDepth != value)
            {
                mDepth = value;
                mChanged = true;
            }
        }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot != value)
            {
                mPivot = value;
                mChanged = true;
            }
        }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            if (keepAspectRatio == AspectRatioSource.BasedOnWidth)
            {
                SetDimensions(value, Mathf.RoundToInt(value / aspectRatio));
            }
            else
            {
                SetDimensions(value, mHeight);
            }
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
            {
                SetDimensions(Mathf.RoundToInt(value * aspectRatio), value);
            }
            else
            {
                SetDimensions(mWidth, value);
            }
        }
    }

    /// <summary>Where the pivot sits in the rectangle: (0, 0) bottom-left to (1, 1) top-right.</summary>
    public Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(mPivot); }
    }

    /// <summary>The part of the rectangle that is drawn, each edge from 0 to 1: left, bottom, right, top.</summary>
    public Vector4 drawRegion
    {
        get { return mDrawRegion; }
        set
        {
            if (mDrawRegion != value)
            {
                mDrawRegion = value;
                mChanged = true;
            }
        }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    /// <summary>The drawn rectangle in local space: left, bottom, right, top.</summary>
    public virtual Vector4 drawingDimensions
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector3[]
            {
                new Vector3(x0, y0, 0f),
                new Vector3(x0, y1, 0f),
                new Vector3(x1, y1, 0f),
                new Vector3(x1, y0, 0f),
            };
        }
    }

    /// <summary>The panel that draws this widget.</summary>
    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(cachedGameObject);
            return mPanel;
        }
        set { mPanel = value; }
    }

    /// <summary>
    /// The batch its panel draws it with, made (hidden, as the panel's are) with the widget's material, or a blank one,
    /// when it is first asked for.
    /// </summary>
    public UIDrawCall drawCall
    {
        get
        {
            if (mDrawCall == null && panel != null)
            {
                var go = new GameObject("_UIDrawCall") { hideFlags = HideFlags.HideInHierarchy };
                mDrawCall = go.AddComponent<UIDrawCall>();
                mDrawCall.baseMaterial = material ?? new Material(Shader.Find("Unlit/Transparent Colored"));
            }
            return mDrawCall;
        }
    }

    public virtual Material material
    {
        get { return null; }
        set { }
    }

    public virtual Texture mainTexture
    {
        get
        {
            Material mat = material;
            return mat != null ? mat.mainTexture : null;
        }
        set { }
    }

    /// <summary>Records whether alpha and the panel let the widget show; true when that changed.</summary>
    public bool UpdateVisibility(bool visibleByAlpha, bool visibleByPanel)
    {
        if (mIsVisibleByAlpha != visibleByAlpha || mIsVisibleByPanel != visibleByPanel)
        {
            mChanged = true;
            mIsVisibleByAlpha = visibleByAlpha;
            mIsVisibleByPanel = visibleByPanel;
            return true;
        }
        return false;
    }

    public virtual void MarkAsChanged()
    {
        mChanged = true;
    }

    public override void Invalidate(bool includeChildren)
    {
        mChanged = true;
        base.Invalidate(includeChildren);
    }

    public void SetDimensions(int w, int h)
    {
        if (mWidth != w || mHeight != h)
        {
            mWidth = w;
            mHeight = h;
            mChanged = true;
            if (onChange != null) onChange();
        }
    }

    /// <summary>Finds the panel again after the widget moved under another parent.</summary>
    public void ParentHasChanged()
    {
        mPanel = null;
        mChanged = true;
    }

    /// <summary>Makes sure a panel is above the widget, adding one to the top object when there is none.</summary>
    public UIPanel CreatePanel()
    {
        if (panel == null)
        {
            Transform top = cachedTransform.root;
            mPanel = top.GetComponent<UIPanel>();
            if (mPanel == null) mPanel = top.gameObject.AddComponent<UIPanel>();
        }
        return mPanel;
    }

    public void RemoveFromPanel()
    {
        mPanel = null;
        mDrawCall = null;
    }

    /// <summary>Bounds of the rectangle in local space.</summary>
    public Bounds CalculateBounds()
    {
        return CalculateBounds(null);
    }

    /// <summary>Bounds of the rectangle in the space of relativeParent (local space when null).</summary>
    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector3[] corners = localCorners;
        if (relativeParent != null)
        {
            Transform t = cachedTransform;
            for (int i = 0; i < 4; ++i) corners[i] = relativeParent.InverseTransformPoint(t.TransformPoint(corners[i]));
        }
        Bounds b = new Bounds(corners[0], Vector3.zero);
        for (int i = 1; i < 4; ++i) b.Encapsulate(corners[i]);
        return b;
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = cachedTransform.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        cachedTransform.localPosition = pos;
    }

    /// <summary>Fills the geometry to draw; nothing is drawn here, so widgets add nothing.</summary>
    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
    }

    /// <summary>Puts each anchored side against its target's side, in the parent's space.</summary>
    protected override void OnAnchor()
    {
        Transform t = cachedTransform;
        Transform parentTrans = t.parent;
        Vector3 pos = t.localPosition;
        Vector2 offset = pivotOffset;

        float lt = pos.x - offset.x * mWidth;
        float rt = lt + mWidth;
        float bt = pos.y - offset.y * mHeight;
        float tt = bt + mHeight;

        Vector3[] sides = leftAnchor.GetSides(parentTrans);
        if (sides != null) lt = Between(sides[0].x, sides[2].x, leftAnchor.relative) + leftAnchor.absolute;
        sides = rightAnchor.GetSides(parentTrans);
        if (sides != null) rt = Between(sides[0].x, sides[2].x, rightAnchor.relative) + rightAnchor.absolute;
        sides = bottomAnchor.GetSides(parentTrans);
        if (sides != null) bt = Between(sides[3].y, sides[1].y, bottomAnchor.relative) + bottomAnchor.absolute;
        sides = topAnchor.GetSides(parentTrans);
        if (sides != null) tt = Between(sides[3].y, sides[1].y, topAnchor.relative) + topAnchor.absolute;

        int w = Mathf.FloorToInt(rt - lt + 0.5f);
        int h = Mathf.FloorToInt(tt - bt + 0.5f);
        if (keepAspectRatio == AspectRatioSource.BasedOnHeight) w = Mathf.RoundToInt(h * aspectRatio);
        else if (keepAspectRatio == AspectRatioSource.BasedOnWidth) h = Mathf.RoundToInt(w / aspectRatio);

        Vector3 newPos = new Vector3(Between(lt, rt, offset.x), Between(bt, tt, offset.y), pos.z);
        if (newPos != pos) t.localPosition = newPos;
        SetDimensions(w, h);
    }

    internal override void OnFrameDone()
    {
        mChanged = false;
    }
}

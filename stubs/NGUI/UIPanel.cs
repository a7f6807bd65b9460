// Stand-in for the UI toolkit: the area the widgets under it are drawn in, with its alpha, depth and clipping.
using UnityEngine;

public class UIPanel : UIRect
{
    public enum RenderQueue
    {
        Automatic,
        StartAt,
        Explicit,
    }

    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        // Setting the depth only stores it in this stub, whereas the toolkit's panel also re-sorts
        // its list of panels when the depth changes.
        set { mDepth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    /// <summary>Clipped area before the offset: centre x, centre y, width, height.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    /// <summary>The clipped area with the offset: centre x, centre y, width, height.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (mClipping != UIDrawCall.Clipping.None)
            {
                return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
            }
            return new Vector4(0f, 0f, size.x, size.y);
        }
    }

    public float width
    {
        get { return GetViewSize().x; }
    }

    public float height
    {
        get { return GetViewSize().y; }
    }

    /// <summary>The screen's size in the UI's units.</summary>
    public Vector2 GetWindowSize()
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(cachedGameObject);
        Vector2 size = new Vector2(Screen.width, Screen.height);
        if (root != null) size *= root.GetPixelSizeAdjustment(Screen.height);
        return size;
    }

    /// <summary>The size of the clipped area, or of the window when the panel does not clip.</summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        return GetWindowSize();
    }

    public override Vector3[] localCorners
    {
        get
        {
            if (mClipping != UIDrawCall.Clipping.None)
            {
                float x0 = mClipOffset.x + mClipRange.x - 0.5f * mClipRange.z;
                float y0 = mClipOffset.y + mClipRange.y - 0.5f * mClipRange.w;
                float x1 = x0 + mClipRange.z;
                float y1 = y0 + mClipRange.w;
                return new Vector3[]
                {
                    new Vector3(x0, y0, 0f),
                    new Vector3(x0, y1, 0f),
                    new Vector3(x1, y1, 0f),
                    new Vector3(x1, y0, 0f),
                };
            }

            // Unclipped, the panel covers the window, centred on the UI root.
            Vector2 size = GetWindowSize() * 0.5f;
            // The toolkit's panel takes its unclipped corners from its camera's view; this stub
            // builds them from the screen size, centred on the root, and uses no camera.
            Vector3[] corners = new Vector3[]
            {
                new Vector3(-size.x, -size.y, 0f),
                new Vector3(-size.x, size.y, 0f),
                new Vector3(size.x, size.y, 0f),
                new Vector3(size.x, -size.y, 0f),
            };
            UIRoot root = NGUITools.FindInParents<UIRoot>(cachedGameObject);
            if (root != null)
            {
                Transform t = cachedTransform;
                for (int i = 0; i < 4; ++i) corners[i] = t.InverseTransformPoint(root.transform.TransformPoint(corners[i]));
            }
            return corners;
        }
    }

    /// <summary>A clipping panel's anchors move and size its clipped area.</summary>
    protected override void OnAnchor()
    {
        if (mClipping == UIDrawCall.Clipping.None) return;
        Transform parentTrans = cachedTransform.parent;
        Vector3 pos = cachedTransform.localPosition;
        float cx = pos.x + mClipOffset.x + mClipRange.x;
        float cy = pos.y + mClipOffset.y + mClipRange.y;
        float lt = cx - 0.5f * mClipRange.z;
        float rt = cx + 0.5f * mClipRange.z;
        float bt = cy - 0.5f * mClipRange.w;
        float tt = cy + 0.5f * mClipRange.w;

        Vector3[] sides = leftAnchor.GetSides(parentTrans);
        if (sides != null) lt = Between(sides[0].x, sides[2].x, leftAnchor.relative) + leftAnchor.absolute;
        sides = rightAnchor.GetSides(parentTrans);
        if (sides != null) rt = Between(sides[0].x, sides[2].x, rightAnchor.relative) + rightAnchor.absolute;
        sides = bottomAnchor.GetSides(parentTrans);
        if (sides != null) bt = Between(sides[3].y, sides[1].y, bottomAnchor.relative) + bottomAnchor.absolute;
        sides = topAnchor.GetSides(parentTrans);
        if (sides != null) tt = Between(sides[3].y, sides[1].y, topAnchor.relative) + topAnchor.absolute;

        mClipRange = new Vector4((lt + rt) * 0.5f - pos.x - mClipOffset.x, (bt + tt) * 0.5f - pos.y - mClipOffset.y, rt - lt, tt - bt);
    }
}

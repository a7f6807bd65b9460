// Stand-in for the UI toolkit: what sprites and textures share: the kind of fill, flip and fill amount.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    public enum FillDirection
    {
        Horizontal,
        Vertical,
        Radial90,
        Radial180,
        Radial360,
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert = false;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public virtual Type type
    {
        get { return mType; }
        set
        {
            if (mType != value)
            {
                mType = value;
                MarkAsChanged();
            }
        }
    }

    public Flip flip
    {
        get { return mFlip; }
        set
        {
            if (mFlip != value)
            {
                mFlip = value;
                MarkAsChanged();
            }
        }
    }

    public FillDirection fillDirection
    {
        get { return mFillDirection; }
        set
        {
            if (mFillDirection != value)
            {
                mFillDirection = value;
                mChanged = true;
            }
        }
    }

    /// <summary>How much of a filled sprite shows, from 0 to 1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mFillAmount != val)
            {
                mFillAmount = val;
                mChanged = true;
            }
        }
    }

    public bool invert
    {
        get { return mInvert; }
        set
        {
            if (mInvert != value)
            {
                mInvert = value;
                mChanged = true;
            }
        }
    }

    /// <summary>Sizes of the left, bottom, right and top borders that a sliced sprite does not stretch.</summary>
    public virtual Vector4 border
    {
        get { return Vector4.zero; }
        set { }
    }

    public virtual float pixelSize
    {
        get { return 1f; }
    }

    /// <summary>One quad over the drawn rectangle with the outer texture rectangle, tinted by the final colour.</summary>
    protected void Fill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Rect outer, Rect inner)
    {
        Vector4 v = drawingDimensions;
        float x0 = Mathf.Lerp(v.x, v.z, mDrawRegion.x);
        float y0 = Mathf.Lerp(v.y, v.w, mDrawRegion.y);
        float x1 = Mathf.Lerp(v.x, v.z, mDrawRegion.z);
        float y1 = Mathf.Lerp(v.y, v.w, mDrawRegion.w);
        // This stub builds only one quad. The Sliced, Tiled and Advanced types are drawn as a
        // plain stretched quad, and the radial fill directions as an unfilled one. The toolkit's
        // sprites build borders, tiles and radial wedges for these cases.
        if (mType == Type.Filled)
        {
            if (mFillDirection == FillDirection.Horizontal)
            {
                if (mInvert) x0 = Mathf.Lerp(x1, x0, mFillAmount);
                else x1 = Mathf.Lerp(x0, x1, mFillAmount);
            }
            else if (mFillDirection == FillDirection.Vertical)
            {
                if (mInvert) y0 = Mathf.Lerp(y1, y0, mFillAmount);
                else y1 = Mathf.Lerp(y0, y1, mFillAmount);
            }
        }

        float u0 = outer.xMin, u1 = outer.xMax, w0 = outer.yMin, w1 = outer.yMax;
        if (mFlip == Flip.Horizontally || mFlip == Flip.Both)
        {
            float t = u0; u0 = u1; u1 = t;
        }
        if (mFlip == Flip.Vertically || mFlip == Flip.Both)
        {
            float t = w0; w0 = w1; w1 = t;
        }

        verts.Add(new Vector3(x0, y0));
        verts.Add(new Vector3(x0, y1));
        verts.Add(new Vector3(x1, y1));
        verts.Add(new Vector3(x1, y0));

        uvs.Add(new Vector2(u0, w0));
        uvs.Add(new Vector2(u0, w1));
        uvs.Add(new Vector2(u1, w1));
        uvs.Add(new Vector2(u1, w0));

        Color c = mColor;
        c.a = finalAlpha;
        Color32 col = c;
        for (int i = 0; i < 4; ++i) cols.Add(col);
    }
}

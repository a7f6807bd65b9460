// Stand-in for the UI toolkit: a widget showing a whole texture, or the part of it that uvRect picks.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;
    [SerializeField] Vector4 mBorder = Vector4.zero;

    public override Texture mainTexture
    {
        get
        {
            if (mTexture != null) return mTexture;
            if (mMat != null) return mMat.mainTexture;
            return null;
        }
        set
        {
            if (mTexture != value)
            {
                mTexture = value;
                MarkAsChanged();
            }
        }
    }

    public override Material material
    {
        get { return mMat; }
        set
        {
            // Swapping the material here only marks the widget as changed, whereas NGUI's
            // UITexture also takes the widget off its panel so that it is batched again with the
            // new material.
            if (mMat != value)
            {
                mMat = value;
                MarkAsChanged();
            }
        }
    }

    public override Vector4 border
    {
        get { return mBorder; }
        set
        {
            if (mBorder != value)
            {
                mBorder = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>The part of the texture shown, in texture coordinates.</summary>
    public Rect uvRect
    {
        get { return mRect; }
        set
        {
            if (mRect != value)
            {
                mRect = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>Sizes the widget to the texture's pixels (the shown part of them), rounded up to even.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mType == Type.Tiled) return;
        Texture tex = mainTexture;
        if (tex == null) return;
        if (mType == Type.Simple || mType == Type.Filled || border == Vector4.zero)
        {
            int w = Mathf.RoundToInt(tex.width * mRect.width);
            int h = Mathf.RoundToInt(tex.height * mRect.height);
            if ((w & 1) == 1) ++w;
            if ((h & 1) == 1) ++h;
            SetDimensions(w, h);
        }
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        Texture tex = mainTexture;
        if (tex == null) return;
        Rect outer = mRect;
        Vector4 br = border;
        Rect inner = new Rect(outer.x + br.x / tex.width, outer.y + br.y / tex.height,
            outer.width - (br.x + br.z) / tex.width, outer.height - (br.y + br.w) / tex.height);
        Fill(verts, uvs, cols, outer, inner);
    }
}

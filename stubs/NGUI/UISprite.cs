// Stand-in for the UI toolkit: a widget showing one sprite of an atlas, chosen by name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    [System.NonSerialized] protected UISpriteData mSprite;
    [System.NonSerialized] bool mSpriteSet = false;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas != value)
            {
                mAtlas = value;
                mSpriteSet = false;
                mSprite = null;
                if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0)
                {
                    SetAtlasSprite(mAtlas.spriteList[0]);
                }
                MarkAsChanged();
            }
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                if (string.IsNullOrEmpty(mSpriteName)) return;
                mSpriteName = "";
                mSprite = null;
                mChanged = true;
                mSpriteSet = false;
            }
            else if (mSpriteName != value)
            {
                mSpriteName = value;
                mSprite = null;
                mChanged = true;
                mSpriteSet = false;
            }
        }
    }

    public bool isValid
    {
        get { return GetAtlasSprite() != null; }
    }

    public override Material material
    {
        get { return mAtlas != null ? mAtlas.spriteMaterial : null; }
        set { }
    }

    public override Texture mainTexture
    {
        get
        {
            Material mat = mAtlas != null ? mAtlas.spriteMaterial : null;
            return mat != null ? mat.mainTexture : null;
        }
        set { }
    }

    public override Vector4 border
    {
        get
        {
            UISpriteData sp = GetAtlasSprite();
            if (sp == null) return base.border;
            return new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
        }
        set { }
    }

    public override float pixelSize
    {
        get { return mAtlas != null ? mAtlas.pixelSize : 1f; }
    }

    /// <summary>The atlas's sprite of this sprite's name; with no name, the atlas's first sprite (a blank atlas's is blank).</summary>
    public UISpriteData GetAtlasSprite()
    {
        if (!mSpriteSet) mSprite = null;
        if (mSprite == null && mAtlas != null)
        {
            if (!string.IsNullOrEmpty(mSpriteName))
            {
                UISpriteData sp = mAtlas.GetSprite(mSpriteName);
                if (sp == null) return null;
                SetAtlasSprite(sp);
            }
            // The toolkit gives null for an atlas with no sprites; this stub instead sets and
            // returns a new sprite with an empty name, so isValid is true for such an atlas.
            if (mSprite == null && mAtlas.spriteList.Count > 0)
            {
                UISpriteData sp = mAtlas.spriteList[0];
                if (sp == null) return null;
                SetAtlasSprite(sp);
            }
            else if (mSprite == null)
            {
                // A blank atlas's first sprite is a blank one.
                SetAtlasSprite(new UISpriteData { name = "" });
            }
        }
        return mSprite;
    }

    protected void SetAtlasSprite(UISpriteData sp)
    {
        mChanged = true;
        mSpriteSet = true;
        if (sp != null)
        {
            mSprite = sp;
            mSpriteName = sp.name;
        }
        else
        {
            mSpriteName = mSprite != null ? mSprite.name : "";
            mSprite = sp;
        }
    }

    /// <summary>Sizes the widget to its sprite (with padding), rounded up to even for a simple or filled sprite.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mType == Type.Tiled) return;
        UISpriteData sp = GetAtlasSprite();
        if (sp == null) return;
        if (mType == Type.Simple || mType == Type.Filled || !sp.hasBorder)
        {
            int x = Mathf.RoundToInt(pixelSize * (sp.width + sp.paddingLeft + sp.paddingRight));
            int y = Mathf.RoundToInt(pixelSize * (sp.height + sp.paddingTop + sp.paddingBottom));
            if ((x & 1) == 1) ++x;
            if ((y & 1) == 1) ++y;
            SetDimensions(x, y);
        }
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        Texture tex = mainTexture;
        if (tex == null) return;
        if (mSprite == null) mSprite = GetAtlasSprite();
        if (mSprite == null) return;

        Rect outer = new Rect(mSprite.x, mSprite.y, mSprite.width, mSprite.height);
        Rect inner = new Rect(mSprite.x + mSprite.borderLeft, mSprite.y + mSprite.borderTop,
            mSprite.width - mSprite.borderLeft - mSprite.borderRight,
            mSprite.height - mSprite.borderBottom - mSprite.borderTop);
        outer = NGUIMath.ConvertToTexCoords(outer, tex.width, tex.height);
        inner = NGUIMath.ConvertToTexCoords(inner, tex.width, tex.height);
        Fill(verts, uvs, cols, outer, inner);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (mChanged || !mSpriteSet)
        {
            mSpriteSet = true;
            mSprite = null;
        }
    }
}

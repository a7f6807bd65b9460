/*
 * Draws one quad whose shape and UVs come from a sprite in atlas A, and hands the rectangle of a
 * second sprite from atlas B to the material as "_TexBUV", with the two atlas textures set as
 * "_TexA" and "_TexB". Each atlas has its own name, cached sprite data and "set" flag. The setters
 * clear the cache, GetAtlasSpriteA/B look the sprite up again by name or fall back to the atlas's
 * first sprite, and OnUpdate drops both caches whenever the widget has changed or a flag is unset.
 * OnFill writes the geometry, then pushes colour and B's rectangle into the materials.
 */
using UnityEngine;

public class UIDoubleSprite : UIBasicSprite
{
    [HideInInspector][SerializeField] private UIAtlas mAtlasA;
    [SerializeField][HideInInspector] private string mSpriteNameA;
    /// <summary>
    /// Cached lookup of mSpriteNameA; GetAtlasSpriteA throws it away whenever mSpriteASet is false
    /// and resolves the name again.
    /// </summary>
    [System.NonSerialized] protected UISpriteData mSpriteA;
    [System.NonSerialized] private bool mSpriteASet = false;

    [HideInInspector][SerializeField] private UIAtlas mAtlasB;
    [SerializeField][HideInInspector] private string mSpriteNameB;
    [System.NonSerialized] protected UISpriteData mSpriteB;
    [System.NonSerialized] private bool mSpriteBSet = false;

    /// <summary>
    /// Returned by the material property; the atlas setters, ChangeColor and OnFill write textures,
    /// colour and "_TexBUV" into it directly.
    /// </summary>
    [SerializeField] private UnityEngine.Material mMaterial;

    /// <summary>
    /// Atlas used by the sprite.
    /// </summary>
    public UIAtlas atlasA
    {
        get { return mAtlasA; }
        set
        {
            // Assigning the same atlas does nothing; a different one removes the widget from its
            // panel before any state changes.
            if (mAtlasA != value)
            {
                RemoveFromPanel();

                mAtlasA = value;
                // A null atlas clears the material's texture.
                mMaterial.SetTexture("_TexA", value != null ? value.texture : null);
                // Dropping the cached sprite and its flag makes GetAtlasSpriteA look the current
                // name up again in the new atlas.
                mSpriteASet = false;
                mSpriteA = null;

                // Automatically choose the first sprite
                if (string.IsNullOrEmpty(mSpriteNameA))
                {
                    // An atlas with no sprites leaves the name empty; otherwise SetAtlasSpriteA
                    // caches the first sprite and also stores its name.
                    if (mAtlasA != null && mAtlasA.spriteList.Count > 0)
                    {
                        SetAtlasSpriteA(mAtlasA.spriteList[0]);
                        mSpriteNameA = mSpriteA.name;
                    }
                }

                // Re-link the sprite
                if (!string.IsNullOrEmpty(mSpriteNameA))
                {
                    string sprite = mSpriteNameA;
                    mSpriteNameA = "";
                    mSpriteNameA = sprite;
                    // Only reached when a name is known, so an empty atlas with no name is
                    // assigned without MarkAsChanged.
                    MarkAsChanged();
                }
            }
        }
    }

    /// <summary>
    /// Sprite within the atlas used to draw this widget.
    /// </summary>
    public string spriteNameA
    {
        get { return mSpriteNameA; }
        set
        {
            // Null or empty clears the name and cached sprite, unless the name is already empty,
            // in which case nothing changes.
            if (string.IsNullOrEmpty(value))
            {
                if (string.IsNullOrEmpty(mSpriteNameA)) return;
                mSpriteNameA = "";
                mSpriteA = null;
                mChanged = true;
                mSpriteASet = false;
            }
            else
            {
                // A new name only invalidates the cache; the atlas is searched on the next
                // GetAtlasSpriteA call, which returns null if the name is not in it.
                if (mSpriteNameA != value)
                {
                    mSpriteNameA = value;
                    mSpriteA = null;
                    mChanged = true;
                    mSpriteASet = false;
                }
            }
        }
    }

    /// <summary>
    /// Atlas used by the sprite.
    /// </summary>
    public UIAtlas atlasB
    {
        get { return mAtlasB; }
        set
        {
            // Follows the same steps as atlasA, writing "_TexB" and the B fields instead.
            if (mAtlasB != value)
            {
                RemoveFromPanel();

                mAtlasB = value;
                // Same as atlasA: a null atlas clears the material's texture.
                mMaterial.SetTexture("_TexB", value != null ? value.texture : null);
                mSpriteBSet = false;
                mSpriteB = null;

                // Automatically choose the first sprite
                if (string.IsNullOrEmpty(mSpriteNameB))
                {
                    if (mAtlasB != null && mAtlasB.spriteList.Count > 0)
                    {
                        SetAtlasSpriteB(mAtlasB.spriteList[0]);
                        mSpriteNameB = mSpriteB.name;
                    }
                }

                // Re-link the sprite
                if (!string.IsNullOrEmpty(mSpriteNameB))
                {
                    string sprite = mSpriteNameB;
                    mSpriteNameB = "";
                    mSpriteNameB = sprite;
                    MarkAsChanged();
                }
            }
        }
    }

    /// <summary>
    /// Sprite within the atlas used to draw this widget.
    /// </summary>
    public string spriteNameB
    {
        get { return mSpriteNameB; }
        set
        {
            // Same rules as spriteNameA, applied to the B name, cache and flag.
            if (string.IsNullOrEmpty(value))
            {
                if (string.IsNullOrEmpty(mSpriteNameB)) return;
                mSpriteNameB = "";
                mSpriteB = null;
                mChanged = true;
                mSpriteBSet = false;
            }
            else
            {
                if (mSpriteNameB != value)
                {
                    mSpriteNameB = value;
                    mSpriteB = null;
                    mChanged = true;
                    mSpriteBSet = false;
                }
            }
        }
    }

    /// <summary>
    /// Returns the quad as (left, bottom, right, top) in local space: the widget rectangle placed
    /// by its pivot, pulled in by sprite A's padding, then cut by mDrawRegion. For Simple and
    /// Filled the padding is scaled from sprite pixels to widget units; other non-tiled types
    /// subtract raw pixels because invW and invH stay 1. Example: width 100, pivot offset 0.5,
    /// sprite width 40 with 5 padding each side gives w = 50 and invW = 2, so x runs from -40 to 40
    /// instead of -50 to 50.
    /// </summary>
    public Vector4 drawingDimensionsA
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;

            if (GetAtlasSpriteA() != null && mType != Type.Tiled)
            {
                int padLeft = mSpriteA.paddingLeft;
                int padBottom = mSpriteA.paddingBottom;
                int padRight = mSpriteA.paddingRight;
                int padTop = mSpriteA.paddingTop;

                int w = mSpriteA.width + padLeft + padRight;
                int h = mSpriteA.height + padBottom + padTop;

                float invW = 1f;
                float invH = 1f;

                if (w > 0 && h > 0 && (mType == Type.Simple || mType == Type.Filled))
                {
                    // An odd padded size adds one padding pixel to the right or top, while invW
                    // and invH still use the odd size.
                    if ((w & 1) != 0) ++padRight;
                    if ((h & 1) != 0) ++padTop;

                    invW = 1f / w * mWidth;
                    invH = 1f / h * mHeight;
                }

                // Flipping swaps which padding applies to which side, so the padding follows the
                // mirrored image.
                if (mFlip == Flip.Horizontally || mFlip == Flip.Both)
                {
                    x0 += padRight * invW;
                    x1 -= padLeft * invW;
                }
                else
                {
                    x0 += padLeft * invW;
                    x1 -= padRight * invW;
                }

                if (mFlip == Flip.Vertically || mFlip == Flip.Both)
                {
                    y0 += padTop * invH;
                    y1 -= padBottom * invH;
                }
                else
                {
                    y0 += padBottom * invH;
                    y1 -= padTop * invH;
                }
            }

            // Sprite A's borders in atlas pixels, scaled by pixelSizeA; fw and fh are the total
            // horizontal and vertical border.
            Vector4 br = atlasA != null ? borderA * pixelSizeA : Vector4.zero;

            float fw = br.x + br.z;
            float fh = br.y + br.w;

            // mDrawRegion moves each edge between the padded rectangle and a point that still
            // leaves room for the borders; a region of (0, 0, 1, 1) returns the padded rectangle
            // unchanged.
            float cx0 = Mathf.Lerp(x0, x1 - fw, mDrawRegion.x);
            float cy0 = Mathf.Lerp(y0, y1 - fh, mDrawRegion.y);

            float fx2 = Mathf.Lerp(x0 + fw, x1, mDrawRegion.z);
            float fy2 = Mathf.Lerp(y0 + fh, y1, mDrawRegion.w);

            return new Vector4(cx0, cy0, fx2, fy2);
        }
    }

    public Vector4 borderA
    {
        get
        {
            UISpriteData sp = GetAtlasSpriteA();
            // Without a resolvable sprite A, the border inherited from the base widget is used.
            if (sp == null) return border;
            return new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop);
        }
    }

    public float pixelSizeA
    {
        get
        {
            return atlasA != null ? atlasA.pixelSize : 1f;
        }
    }
    override public Material material { get { return mMaterial; } set { mMaterial = value; } }

    /// <summary>
    /// Is there currently a valid sprite to work with?
    /// </summary>

    public bool isValid { get { return GetAtlasSpriteA() != null && GetAtlasSpriteB() != null; } }

    // Cached values
    private Color spriteColor = Color.white;

    /// <summary>
    /// Keeps only the rgb of changeColor and always takes alpha from finalAlpha, then writes the
    /// result as "_Color" on the draw call's dynamic material (when there is one) and on mMaterial.
    /// OnFill reuses this cached rgb on every rebuild.
    /// </summary>
    public void ChangeColor(Color changeColor)
    {
        spriteColor.r = changeColor.r;
        spriteColor.g = changeColor.g;
        spriteColor.b = changeColor.b;
        spriteColor.a = finalAlpha;

        if (drawCall != null)
            drawCall.dynamicMaterial.SetColor("_Color", spriteColor);
        mMaterial.SetColor("_Color", spriteColor);
    }

    /// <summary>
    /// Fill the widget's geometry.
    /// </summary>

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        // Sprite A's quad is written as bottom-left, top-left, top-right, bottom-right, with UVs
        // from A's atlas rect. Sprite B adds no geometry; only its UV rect reaches the material.
        // Without sprite A, nothing is added to verts, uvs or cols.
        if (GetAtlasSpriteA() != null)
        {
            Texture tex = mAtlasA.spriteMaterial.mainTexture;
            if (mSpriteA == null) mSpriteA = mAtlasA.GetSprite(spriteNameA);
            if (mSpriteA == null) return;

            Rect outer = new Rect(mSpriteA.x, mSpriteA.y, mSpriteA.width, mSpriteA.height);
            outer = NGUIMath.ConvertToTexCoords(outer, tex.width, tex.height);

            Vector4 v = drawingDimensionsA;
            Vector4 u = new Vector4(outer.xMin, outer.yMin, outer.xMax, outer.yMax);

            verts.Add(new Vector3(v.x, v.y));
            verts.Add(new Vector3(v.x, v.w));
            verts.Add(new Vector3(v.z, v.w));
            verts.Add(new Vector3(v.z, v.y));

            uvs.Add(new Vector2(u.x, u.y));
            uvs.Add(new Vector2(u.x, u.w));
            uvs.Add(new Vector2(u.z, u.w));
            uvs.Add(new Vector2(u.z, u.y));

            // With A alone the corners are white; with both sprites the corner colours are added
            // further down instead, so cols gets exactly four entries whenever A is drawn.
            if (GetAtlasSpriteB() == null)
            {
                for (int ii = 0; ii < 4; ii++)
                    cols.Add(Color.white);
            }
        }

        // This is the value "_TexBUV" receives when there is no sprite B.
        Vector4 uvB = Vector4.one;

        if (GetAtlasSpriteB() != null)
        {
            Texture tex = mAtlasB.spriteMaterial.mainTexture;
            if (mSpriteB == null) mSpriteB = mAtlasB.GetSprite(spriteNameB);
            if (mSpriteB != null)
            {
                float ofsX = 0.0f;
                float ofsY = 0.0f;
                float ofsZ = 0.0f;
                float ofsW = 0.0f;

                // A's padding is converted with the same scale and odd-size rule as in
                // drawingDimensionsA, and the results are used to shrink B's rectangle.
                if (mSpriteA != null)
                {
                    ofsX = mSpriteA.paddingLeft;
                    ofsY = mSpriteA.paddingBottom;
                    ofsZ = mSpriteA.paddingRight;
                    ofsW = mSpriteA.paddingTop;

                    int w = mSpriteA.width + (int)ofsX + (int)ofsZ;
                    int h = mSpriteA.height + (int)ofsY + (int)ofsW;

                    float invW = 1f;
                    float invH = 1f;

                    if (w > 0 && h > 0 && (mType == Type.Simple || mType == Type.Filled))
                    {
                        if ((w & 1) != 0) ++ofsZ;
                        if ((h & 1) != 0) ++ofsW;

                        invW = 1f / w * mWidth;
                        invH = 1f / h * mHeight;
                    }

                    ofsX *= invW;
                    ofsZ *= invW;
                    ofsW *= invH;
                    ofsY *= invH;
                }

                // B's pixel rect is pulled in by those amounts: x by the left value, y by the top,
                // and the width and height by both of their sides.
                Rect outerB = new Rect(mSpriteB.x + ofsX, mSpriteB.y + ofsW, mSpriteB.width - (ofsX + ofsZ), mSpriteB.height - (ofsW + ofsY));
                outerB = NGUIMath.ConvertToTexCoords(outerB, tex.width, tex.height);

                // Despite their names, xmin and ymin hold the width and height of B's rect in
                // texture coordinates, so uvB is (xMin, yMin, width, height).
                float xmin = outerB.xMax - outerB.xMin;
                float ymin = outerB.yMax - outerB.yMin;
                uvB = new Vector4(outerB.xMin, outerB.yMin, xmin, ymin);

                // Red and green mark each corner in vertex order: red is 0 on the left and 255 on
                // the right, and green is 0 at the bottom and 255 at the top.
                if (mSpriteA != null)
                {
                    cols.Add(new Color32(0, 0, 0, 255));
                    cols.Add(new Color32(0, 255, 0, 255));
                    cols.Add(new Color32(255, 255, 0, 255));
                    cols.Add(new Color32(255, 0, 0, 255));
                }
            }
        }

        // Alpha is refreshed from finalAlpha on every fill, while the rgb stays whatever
        // ChangeColor last set (white at first).
        spriteColor.a = finalAlpha;

        if (drawCall != null)
        {
            drawCall.dynamicMaterial.SetColor("_Color", spriteColor);
            drawCall.dynamicMaterial.SetVector("_TexBUV", uvB);
        }

        mMaterial.SetColor("_Color", spriteColor);
        mMaterial.SetVector("_TexBUV", uvB);
    }

    /// <summary>
    /// Retrieve the atlas sprite referenced by the spriteName field.
    /// </summary>

    public UISpriteData GetAtlasSpriteA()
    {
        // A cleared flag marks the cache as stale, so it is dropped first. The name is tried next,
        // and a name missing from the atlas returns null without any fallback. Only an empty name
        // falls back to the atlas's first sprite and takes its name. With no atlas A, whatever
        // remains cached is returned.
        if (!mSpriteASet) mSpriteA = null;

        if (mSpriteA == null && mAtlasA != null)
        {
            if (!string.IsNullOrEmpty(mSpriteNameA))
            {
                UISpriteData sp = mAtlasA.GetSprite(mSpriteNameA);
                if (sp == null) return null;
                SetAtlasSpriteA(sp);
            }

            if (mSpriteA == null && mAtlasA.spriteList.Count > 0)
            {
                UISpriteData sp = mAtlasA.spriteList[0];
                if (sp == null) return null;
                SetAtlasSpriteA(sp);

                if (mSpriteA == null)
                {
                    Debug.LogError(mAtlasA.name + " seems to have a null sprite!");
                    return null;
                }
                mSpriteNameA = mSpriteA.name;
            }
        }
        return mSpriteA;
    }

    /// <summary>
    /// Same resolution rules as GetAtlasSpriteA, applied to atlas B.
    /// </summary>
    public UISpriteData GetAtlasSpriteB()
    {
        if (!mSpriteBSet) mSpriteB = null;

        if (mSpriteB == null && mAtlasB != null)
        {
            if (!string.IsNullOrEmpty(mSpriteNameB))
            {
                UISpriteData sp = mAtlasB.GetSprite(mSpriteNameB);
                if (sp == null) return null;
                SetAtlasSpriteB(sp);
            }

            if (mSpriteB == null && mAtlasB.spriteList.Count > 0)
            {
                UISpriteData sp = mAtlasB.spriteList[0];
                if (sp == null) return null;
                SetAtlasSpriteB(sp);

                if (mSpriteB == null)
                {
                    Debug.LogError(mAtlasB.name + " seems to have a null sprite!");
                    return null;
                }
                mSpriteNameB = mSpriteB.name;
            }
        }
        return mSpriteB;
    }

    /// <summary>
    /// Make the sprite pixel-perfect.
    /// </summary>
    public override void MakePixelPerfect()
    {
        // Needs both sprites, and Tiled keeps the base sizing. A's padded size is applied first,
        // then B's overwrites width and height when B qualifies, so B's size wins. A missing A
        // texture returns before B is considered.
        if (!isValid) return;
        base.MakePixelPerfect();

        if (mType == Type.Tiled) return;

        UISpriteData sprA = GetAtlasSpriteA();
        if (sprA == null) return;

        Texture texA = mAtlasA.texture;

        if (texA == null) return;
        if (mType == Type.Simple || mType == Type.Filled || !sprA.hasBorder)
        {
            // Round to the nearest pixel
            if (texA != null)
            {
                // Padded size times the base pixelSize (not pixelSizeA), rounded, then bumped to
                // an even number: 45 pixels at pixelSize 1 becomes 46.
                int x = Mathf.RoundToInt(pixelSize * (sprA.width + sprA.paddingLeft + sprA.paddingRight));
                int y = Mathf.RoundToInt(pixelSize * (sprA.height + sprA.paddingTop + sprA.paddingBottom));

                if ((x & 1) == 1) ++x;
                if ((y & 1) == 1) ++y;
                width = x;
                height = y;
            }
        }

        UISpriteData sprB = GetAtlasSpriteB();
        if (sprB == null) return;

        Texture texB = mAtlasB.texture;

        if (texB == null) return;
        if (mType == Type.Simple || mType == Type.Filled || !sprB.hasBorder)
        {
            // Round to the nearest pixel
            if (texB != null)
            {
                int x = Mathf.RoundToInt(pixelSize * (sprB.width + sprB.paddingLeft + sprB.paddingRight));
                int y = Mathf.RoundToInt(pixelSize * (sprB.height + sprB.paddingTop + sprB.paddingBottom));

                if ((x & 1) == 1) ++x;
                if ((y & 1) == 1) ++y;
                width = x;
                height = y;
            }
        }
    }


    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Any change or unset flag clears both caches and marks both as set, so the next
        // GetAtlasSpriteA/B call looks each sprite up by name again and keeps the result.
        if (mChanged || !mSpriteASet || !mSpriteBSet)
        {
            mSpriteASet = true;
            mSpriteBSet = true;
            mSpriteA = null;
            mSpriteB = null;
            mChanged = true;
        }
    }

    /// <summary>
    /// Marks the widget changed and the cache valid. A non-null sprite also replaces the name; null
    /// keeps the previous sprite's name (or empty) and clears the cache.
    /// </summary>
    protected void SetAtlasSpriteA(UISpriteData sp)
    {
        mChanged = true;
        mSpriteASet = true;

        if (sp != null)
        {
            mSpriteA = sp;
            mSpriteNameA = mSpriteA.name;
        }
        else
        {
            mSpriteNameA = (mSpriteA != null) ? mSpriteA.name : "";
            mSpriteA = sp;
        }
    }

    protected void SetAtlasSpriteB(UISpriteData sp)
    {
        mChanged = true;
        mSpriteBSet = true;

        if (sp != null)
        {
            mSpriteB = sp;
            mSpriteNameB = mSpriteB.name;
        }
        else
        {
            mSpriteNameB = (mSpriteB != null) ? mSpriteB.name : "";
            mSpriteB = sp;
        }
    }

    /// <summary>
    /// Editor context-menu action that copies both atlas textures into the draw call's dynamic
    /// material, leaving mMaterial as it is; nothing is copied without a draw call.
    /// </summary>
    [ContextMenu("Update Material Textures")]
    public void UpdateMaterialTextures()
    {
        if (GetAtlasSpriteA() != null && drawCall != null)
            drawCall.dynamicMaterial.SetTexture("_TexA", mAtlasA.texture);
        if (GetAtlasSpriteB() != null && drawCall != null)
            drawCall.dynamicMaterial.SetTexture("_TexB", mAtlasB.texture);
        MarkAsChanged();
    }
}

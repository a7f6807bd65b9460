/*
 * Draws an atlas sprite through a two-texture mask material: the material supplies the mask
 * texture, OnUpdate keeps its main texture in step with the atlas, and OnFill builds the geometry.
 * For the Simple type it emits one quad whose vertex colours carry corner positions; other types
 * go through the base Fill.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/AOE/UI/Sprite Mask")]

public class UISpriteMask : UISprite
{
	public Material customMaterial;

	public override Material material
	{
		get
		{
			return CustomMaterial;
		}
	}
	public Material CustomMaterial
	{
		get
		{
			// Outside the editor the material is loaded from Resources on first access; in the
			// editor it stays whatever was assigned.
			if (!Application.isEditor && customMaterial == null)
			{
				customMaterial = Resources.Load("UI/Material/TwoTextureMask") as Material;
			}
			return customMaterial;
		}
	}

	public Texture2D Mask
	{
		get
		{
			// Checks the field rather than the property, so reading the mask never loads the
			// material.
			if (customMaterial)
			{
				return CustomMaterial.GetTexture("_Mask") as Texture2D;
			}
			return null;
		}
		set
		{
			// The setter goes through CustomMaterial, so the material is loaded on first use
			// outside the editor.
			if (value != CustomMaterial.GetTexture("_Mask"))
			{
				CustomMaterial.SetTexture("_Mask", value);
			}
		}
	}
	protected override void OnUpdate()
	{
		base.OnUpdate();
		// Only while the widget is flagged changed is the atlas texture copied into _MainTex, and
		// only if it differs.
		if(mChanged && atlas != null)
		{
			Texture tex = CustomMaterial.GetTexture("_MainTex");
			if(tex != atlas.texture)
			{
				CustomMaterial.SetTexture("_MainTex",atlas.texture);
			}
		}

	}
    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Texture tex = mainTexture;

		if (tex != null)
		{
			if (mSprite == null) mSprite = atlas.GetSprite(spriteName);
			if (mSprite == null) return;
			
			// inner is the whole sprite rectangle and outter the part inside its borders, both
			// turned into texture coordinates.
			Rect inner = new Rect(mSprite.x , mSprite.y , mSprite.width , mSprite.height);
			Rect outter = new Rect(mSprite.x + mSprite.borderLeft, mSprite.y + mSprite.borderTop, mSprite.width - mSprite.borderLeft - mSprite.borderRight ,
				mSprite.height - mSprite.borderBottom - mSprite.borderTop);
			
			inner = NGUIMath.ConvertToTexCoords(inner, tex.width, tex.height);
			outter = NGUIMath.ConvertToTexCoords(outter, tex.width, tex.height);
			
			if (type == Type.Simple)
			{
					NewSimpleFill(verts, uvs, cols, inner, outter);
					return;
			}
			base.Fill(verts, uvs, cols, inner,outter);
		}
	}
    private Vector4 drawingUV(Rect outter, Rect inner)
    {
        // Returns (left, bottom, right, top) UVs, swapping the x pair, the y pair or both for a
        // flipped sprite.
        switch (mFlip)
        {
            case Flip.Horizontally:
                return new Vector4(outter.xMax, outter.yMin, outter.xMin, outter.yMax);
            case Flip.Vertically:
                return new Vector4(outter.xMin, outter.yMax, outter.xMax, outter.yMin);
            case Flip.Both:
                return new Vector4(outter.xMax, outter.yMax, outter.xMin, outter.yMin);
            default:
                return new Vector4(outter.xMin, outter.yMin, outter.xMax, outter.yMax);
        }
    }
	
	protected void NewSimpleFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Rect outter, Rect inner)
	{
		// The UVs come from the first argument, which OnFill passes as the full sprite rectangle.
		Vector4 v = drawingDimensions;
        Vector4 u = drawingUV(outter, inner);
        verts.Add(new Vector3(v.x, v.y));
        verts.Add(new Vector3(v.x, v.w));
        verts.Add(new Vector3(v.z, v.w));
        verts.Add(new Vector3(v.z, v.y));

        uvs.Add(new Vector2(u.x, u.y));
        uvs.Add(new Vector2(u.x, u.w));
        uvs.Add(new Vector2(u.z, u.w));
        uvs.Add(new Vector2(u.z, u.y));

        // Each colour marks its corner with 0 or 255 in red for x and green for y, matching the
        // vertex order bottom-left, top-left, top-right, bottom-right.
        cols.Add(new Color32(0,0,0,0));
        cols.Add(new Color32(0,255,0,0));
        cols.Add(new Color32(255,255,0,0));
        cols.Add(new Color32(255,0,0,0));
	}
}

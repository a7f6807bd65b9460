/*
 * Crops a texture to a named trim rectangle looked up in HeroTrimming under the chosen category,
 * storing it as pixel clip edges that OnFill turns into UVs, with Flip swapping left and right.
 * Changing Key or Category, or running the context menu item, recomputes the clip. The mask
 * subclass draws the whole quad itself, writes corner-coding vertex colours, and loads a
 * two-texture mask material each time it is enabled.
 */
#pragma warning disable 0108
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/AOE/UI/NGUI Texture Advance")]
public class UITextureAdvance : UITexture
{
    public bool Flip = false;

    [SerializeField]
    private string key = null;
    [SerializeField]
    protected Type category;
	[HideInInspector,SerializeField]
    protected int clipLeft = 0;
	[HideInInspector,SerializeField]
    protected int clipRight = 0;
	[SerializeField,HideInInspector]
    protected int clipTop = 0;
	[HideInInspector,SerializeField]
    protected int clipBottom = 0;

    public enum Type{LevelUp, HeroDetail, DeckHero, BeforeBattle, CutIn};

    public Type Category
    {
        get
		{
			return this.category;
		}
        set
		{
            // Setting the same value skips the recompute.
            if(value != this.category)
			{
            	this.category = value;
            	this.OnKeyChanged();
			}
        }
    }

	public string Key
	{
		get
		{
			return this.key;
		}
		set
		{
			if(value != this.key)
			{
				this.key = value;
				this.OnKeyChanged();
			}
		}
	}

    [ContextMenu("UpdateTrimming")]
	public void OnKeyChanged()
	{
		// Nothing changes for an empty key or a missing texture, and a key that makes the lookup
		// throw KeyNotFoundException leaves the previous clip in place.
		if(!string.IsNullOrEmpty(key))
		{
			try
			{
				HeroTrimming.SelectCategory(category.ToString());
				Rect clip = HeroTrimming.Get(key);
				UITexture texture = this;
				if(texture != null && texture.mainTexture != null)
				{
	                this.clipLeft = (int)clip.xMin;
	                this.clipRight = (int)clip.xMax;
	                // Trim y is measured from the top and UVs from the bottom: with height 512 and
	                // a trim from y 100 to 400, clipTop is 412 and clipBottom 112.
	                this.clipTop = texture.mainTexture.height - (int)clip.yMin;
	                this.clipBottom = texture.mainTexture.height - (int)clip.yMax;
	                this.mChanged = true;
	            }
			}
			catch (System.Collections.Generic.KeyNotFoundException)
			{
			}
		}
	}

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Texture tex = mainTexture;
		base.OnFill(verts, uvs, cols);
		if (tex != null)
		{
			float l,r;
			if (Flip)
			{
				r = clipLeft ;
				l = clipRight ;
			}
			else
			{
				l = clipLeft ;
				r = clipRight ;
			}
			// The base UVs are replaced by four cropped ones: with width 512, clipLeft 100 and
			// clipRight 400, u runs from about 0.195 to 0.781 past uvRect.x, reversed when
			// flipped.
			uvs.Clear();
			uvs.Add(new Vector2(uvRect.x + l / tex.width, uvRect.y + ((float)clipBottom/(float)tex.height )));
			uvs.Add(new Vector2(uvRect.x + l / tex.width, uvRect.y + ((float)clipTop/(float)tex.height )));
			uvs.Add(new Vector2(uvRect.x + r / tex.width, uvRect.y + ((float)clipTop/(float)tex.height )));
			uvs.Add(new Vector2(uvRect.x + r / tex.width, uvRect.y + ((float)clipBottom/(float)tex.height )));
		}
	}
}

public class UITextureAdvanceMask : UITextureAdvance
{
    /// <summary>
    /// This Flip hides the inherited one, so the base fill reads its own field while this OnFill
    /// reads this one; warning 0108 is disabled for the file for this declaration.
    /// </summary>
    public bool Flip = false;

    public Texture2D Mask
    {
        get
        {
            if (this.material)
            {
                return this.material.GetTexture("_Mask") as Texture2D;
            }
            return null;
        }
        set
        {
			if (this.material != null && value != this.material.GetTexture("_Mask"))
            {
                this.material.SetTexture("_Mask", value);
            }
        }
    }

	/// <summary>
	/// Does not call the base fill; it writes vertices, colours and UVs itself and adds none when
	/// there is no texture.
	/// </summary>
	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Texture tex = mainTexture;

		if (tex != null)
		{
			float l, r;
			if (Flip)
			{
				r = clipLeft;
				l = clipRight;
			}
			else
			{
				l = clipLeft;
				r = clipRight;
			}
			
			Vector4 v = drawingDimensions;
			verts.Add(new Vector3(v.x, v.y)); // left bottom
			verts.Add(new Vector3(v.x, v.w)); // left top
			verts.Add(new Vector3(v.z, v.w)); // right top
			verts.Add(new Vector3(v.z, v.y)); // right bottom
			
			cols.Add(new Color32(0,0,0,0));
			cols.Add(new Color32(0,255,0,0));
			cols.Add(new Color32(255,255,0,0));
			cols.Add(new Color32(255,0,0,0));
			
			uvs.Add(new Vector2(uvRect.x + l / tex.width, uvRect.y + ((float)clipBottom/(float)tex.height ))); // left bottm
			uvs.Add(new Vector2(uvRect.x + l / tex.width, uvRect.y + ((float)clipTop/(float)tex.height ))); // left top
			uvs.Add(new Vector2(uvRect.x + r / tex.width, uvRect.y + ((float)clipTop/(float)tex.height ))); // right top 
			uvs.Add(new Vector2(uvRect.x + r / tex.width, uvRect.y + ((float)clipBottom/(float)tex.height ))); // right bottom
			
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// The material is requested synchronously with a lifetime ending at level change, then
		// fetched straight after and assigned.
		ResourceManager.AddLoadRequest<Material>(
            "UI/Material/TwoTextureMask",
            Daughters.PriorityEnum.Synchronous,
            Daughters.LifeTimeEnum.OnLevelChange);
		this.material = ResourceManager.Get<Material>("UI/Material/TwoTextureMask",Daughters.CategoryEnum.Default);
	}
}

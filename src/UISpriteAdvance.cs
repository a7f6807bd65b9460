/*
 * Draws a UISprite whose geometry and colours come from the base class but whose UVs are rebuilt
 * from pixel clip offsets measured from the sprite's origin in its texture.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/AOE/UI/NGUI Sprite Advance")]
public class UISpriteAdvance : UISprite
{
	public enum Category
	{
		LevelUp = 0,
		HeroDetail,
		Thumbnail,
		DeckHero,
		BeforeBattle,
		Gacha
	}

	[SerializeField]
	[HideInInspector]
	protected Category category;

	[SerializeField]
	[HideInInspector]
	public string key;

	[SerializeField]
	[HideInInspector]
	protected int clipLeft;

	[SerializeField]
	[HideInInspector]
	protected int clipRight;

	[SerializeField]
	[HideInInspector]
	protected int clipTop;

	[SerializeField]
	[HideInInspector]
	protected int clipBottom;

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		base.OnFill(verts, uvs, cols);

		Texture texture = mainTexture;
		// The base class's UVs are thrown away; with no main texture, none are written back.
		uvs.Release();

		if (texture != null)
		{
			Rect outer = new Rect(mSprite.x, mSprite.y, mSprite.width, mSprite.height);
			outer = NGUIMath.ConvertToTexCoords(outer, texture.width, texture.height);

			// Each clip value is in pixels, divided by the texture size and added to the sprite's
			// origin: in a 512-wide texture, clipLeft 64 adds 0.125. The corners follow the order
			// left-bottom, left-top, right-top, right-bottom.
			uvs.Add(new Vector2(outer.x + clipLeft / (float)texture.width, outer.y + clipBottom / (float)texture.height));
			uvs.Add(new Vector2(outer.x + clipLeft / (float)texture.width, outer.y + clipTop / (float)texture.height));
			uvs.Add(new Vector2(outer.x + clipRight / (float)texture.width, outer.y + clipTop / (float)texture.height));
			uvs.Add(new Vector2(outer.x + clipRight / (float)texture.width, outer.y + clipBottom / (float)texture.height));
		}
	}
}

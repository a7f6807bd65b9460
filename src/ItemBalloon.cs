/*
 * Fills an item tooltip. When no atlas is passed, it falls back to a shared item atlas loaded from
 * Resources.
 */
using UnityEngine;

public class ItemBalloon : BalloonBase
{
	[SerializeField]
	private UILabel name;
	[SerializeField]
	private UILabel description;
	[SerializeField]
	private UISprite thumbnail;

	private UIAtlas itemAtlas;

	public void Setup(string name, string description, UIAtlas atlas, string spriteName)
	{
		this.name.text = name;
		this.description.text = description;
		if (null != atlas)
		{
			thumbnail.atlas = atlas;
		}
		else
		{
			// The fallback atlas is loaded on first need and cached in this instance for later
			// calls.
			if (null == itemAtlas)
			{
				itemAtlas = Resources.Load<UIAtlas>("Prefabs/Atlas/ui-ItemAtlas");
			}
			thumbnail.atlas = itemAtlas;
		}
		thumbnail.spriteName = spriteName;
	}
}

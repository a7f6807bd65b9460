/*
 * Root cell that shows a root sprite, placed at RootCellPosition and named by the grid's category,
 * and hides it again along with the rest of the cell.
 */
using UnityEngine;
using Sisters;

public class TechnologyTreeCellRoot : TechnologyTreeCellBase
{
	[SerializeField]
	private UISprite rootSprite = null;
	
	protected override void HideObject()
	{
		base.HideObject();
		rootSprite.gameObject.SetActive(false);
	}

	// セル生成
	protected override void CreateCell()
	{
		base.CreateCell();
		rootSprite.gameObject.SetActive(true);
		rootSprite.transform.localPosition = RootCellPosition;
        rootSprite.spriteName = TechInfo.Grid.Category.GetRootSpriteName();
	}
}

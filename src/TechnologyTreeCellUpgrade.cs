/*
 * Builds an upgrade cell: a background at the normal position, a backlight chosen by category and
 * level, the technology icon, the class icon, the unlock-state display and the grade icons. When
 * the grid graphics are missing, it returns after the base setup. The main icon is set and shown
 * only when an atlas is found for the technology, and the cell area is finally matched to the
 * background sprite.
 */
using UnityEngine;
using Sisters;

public class TechnologyTreeCellUpgrade : TechnologyTreeCellClickUnlock
{
	[SerializeField] private UISprite mainLightSprite;		// メインスプライト 枠あたりを照らす
	[SerializeField] private UISprite mainSprite;			// メインスプライト
	
	[SerializeField] private GameObject goGladeIcon;		// グレードアイコン格納のルートオブジェクト
	[SerializeField] private UISprite[] gladeIcons;			// グレードアイコン群
	
	// セル生成
	protected override void CreateCell()
	{
		base.CreateCell();
		var techData = TechInfo.Technology;
		var graphics = techData.GetTechnologyGridGraphics();
		if(graphics == null)
		{
			// グラフィック情報不正
			return;
		}

        backgroundSprite.transform.localPosition = NormalCellPosition;
		
		backgroundSprite.gameObject.SetActive(true);
		backgroundSprite.spriteName = graphics.BackgroundGraphic;

        mainLightSprite.spriteName = TechInfo.Technology.Category.GetTechnologyBacklightName(TechInfo.Technology.Level);
		var atlas = TechnologyTreeScreen.GetTechnologyIconAtlas( TechInfo.Technology );
		if( atlas != null )
		{
			mainSprite.atlas = atlas;
			mainSprite.spriteName = TechInfo.Technology.Graphic;
			mainSprite.gameObject.SetActive(true);
		}
		
		// アイコン群
		commonObjects.gameObject.SetActive(true);
		classIcon.gameObject.SetActive(true);
        classIcon.spriteName = graphics.ClassIconGraphic;
		
		// This uses the same three unlock states as the strengthen cell: unlocked, AVAILABLE with
		// a pulse, or locked.
		if( TechInfo.Technology.IsUnlocked )
		{
			disableSprite.gameObject.SetActive(false);
			unlockIcon.gameObject.SetActive(false);
		}
		else if( TechInfo.Technology.UnlockStatus == DataModel.TechnologyUnlockStatus.AVAILABLE )
		{
			SetUnlockedCellAnim(true);
			unlockIcon.spriteName = "img-tech-unlockable";
			unlockIcon.gameObject.SetActive(true);
		}
		else
		{
			disableSprite.gameObject.SetActive(true);
			unlockIcon.spriteName = "img-tech-locked";
			unlockIcon.gameObject.SetActive(true);
		}
		
		/// グレード
		if( TechInfo.Technology.Level > 0 )
		{
            goGladeIcon.SetActive(true);
			
			int count = gladeIcons.Length;
			for( int i = 0; i < count; ++i )
			{
                gladeIcons[i].enabled = (i < TechInfo.Technology.Level);
			}
		}
		else
		{
			goGladeIcon.SetActive(false);
		}
		
		cellArea.center = backgroundSprite.transform.localPosition;
		cellArea.size = new Vector3(backgroundSprite.width, backgroundSprite.height, 1f);
	}
}

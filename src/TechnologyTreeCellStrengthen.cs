/*
 * Builds a strengthen cell from the technology's grid graphics: a background at the strengthen
 * position, the class icon, the unlock-state display and the effect factor split across two
 * labels. When the graphics are missing, it returns after the base setup and leaves the cell area
 * unchanged.
 */
using UnityEngine;
using Sisters;

public class TechnologyTreeCellStrengthen : TechnologyTreeCellClickUnlock
{
	[SerializeField] private UILabel leftValueLabel;	// 上限加算値
	[SerializeField] private UILabel rightValueLabel;	// 上限加算値
	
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
		
		backgroundSprite.transform.localPosition = StrenghenCellPosition;
		
		backgroundSprite.gameObject.SetActive(true);
        backgroundSprite.spriteName = graphics.BackgroundGraphic;

		// アイコン群
		commonObjects.gameObject.SetActive(true);
		classIcon.gameObject.SetActive(true);
        classIcon.spriteName = graphics.ClassIconGraphic;
		
		// Unlocked cells hide the overlay and the icon, AVAILABLE cells start the pulse and show
		// the unlockable icon, and all other cells show a static dark overlay with the locked
		// icon.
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
		
		// The formatted factor is split at the point; for example, "1.25" gives a left label of
		// "1" and a right label of ".25". The right label needs digits after the point.
		string[] prefixSub = DMUtility.UINumberFormatter(TechInfo.Technology.EffectFactor, true, 2, true, DMUtility.UINFSignPlusMinus.absolute, true).Split(new [] {"."},System.StringSplitOptions.RemoveEmptyEntries);
        rightValueLabel.text = "." + prefixSub[1];
        rightValueLabel.gameObject.SetActive(true);
        leftValueLabel.text = prefixSub[0];
		leftValueLabel.gameObject.SetActive(true);
		// The clickable cell area is matched to the background sprite's position and size.
		cellArea.center = backgroundSprite.transform.localPosition;
		cellArea.size = new Vector3(backgroundSprite.width, backgroundSprite.height, 1f);
	}
}

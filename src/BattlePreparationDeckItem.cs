/*
 * Shows one army slot in the deck. Setup fills the thumbnail, level title, level and soldier-type
 * icon when the slot has a hero, or disables them when it is empty. After each Setup, LateUpdate
 * refreshes the visibility of three widgets every frame while heroStatus fades in, and stops once
 * its alpha reaches 1.
 */
using UnityEngine;

public class BattlePreparationDeckItem : MonoBehaviour
{
	[SerializeField]
	private UISprite thumb;
	[SerializeField]
	private UISprite typeIcon;
	[SerializeField]
	private UILabel levelTitle;
	[SerializeField]
	private UILabel level;
	[SerializeField]
	private UISprite heroStatus;
	
	private DataModel.ActiveArmy.Slot slot;
	private BattlePreparationDeck.DisplayType type;

	private bool isUpdate;

	public void Setup(DataModel.ActiveArmy.Slot slot, BattlePreparationDeck.DisplayType type)
	{
		this.slot = slot;
		this.type = type;
		isUpdate = true;
		// When thumb has no atlas yet, its sprite name is cleared before Setup or SetupEmpty runs.
		if (thumb != null && thumb.atlas == null)
		{
			thumb.spriteName = string.Empty;
		}
		if (slot.hero != null)
		{
			Setup();
		}
		else
		{
			SetupEmpty();
		}
	}

	private void Setup()
	{
		var hero = slot.hero;
		if (thumb != null)
		{
			thumb.enabled = true;
			thumb.atlas = LoadThumbnailHelper.Get(hero.SpriteName, Daughters.CategoryEnum.PreBattle);
			thumb.spriteName = hero.SpriteName;
		}
		levelTitle.enabled = true;
		// Only the two async types use the skirmish level title key. Every other type gets the
		// campaign key.
		if (type == BattlePreparationDeck.DisplayType.AsyncEnemy ||
		    type == BattlePreparationDeck.DisplayType.AsyncPlayer)
		{
			levelTitle.text = DMUtility.GetDicMappedString("SKIRMISH_BATTLE_DATA_CHECK_HERO_LEVEL");
		}
		else
		{
			levelTitle.text = DMUtility.GetDicMappedString("CAMPAIGN_BATTLE_DATA_CHECK_LEVEL");
		}
		level.enabled = true;
		level.text = hero.Level.ToString();
		typeIcon.enabled = true;
		typeIcon.spriteName = slot.SoldierTypeIconRich;
	}

	private void SetupEmpty()
	{
		if (thumb != null)
		{
			thumb.enabled = false;
		}
		levelTitle.enabled = false;
		level.enabled = false;
		typeIcon.enabled = false;
	}
	
	private void LateUpdate()
	{
		// Nothing happens while heroStatus alpha is 0.01 or below. If heroStatus is null, isUpdate
		// stays true and the check repeats every frame without effect.
		if (isUpdate && heroStatus != null && heroStatus.alpha > 0.01f)
		{
			levelTitle.UpdateVisibility(true, false);
			level.UpdateVisibility(true, false);
			typeIcon.UpdateVisibility(true, false);
			if (heroStatus.alpha >= 1.0f)
			{
				isUpdate = false;
			}
		}
	}
}

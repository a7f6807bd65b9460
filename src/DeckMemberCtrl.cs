/*
 * Fills one deck slot's UI from a hero-and-soldier pair. Setup either shows the empty placeholder,
 * or loads the hero portrait and soldier icons and fills the basic and detail status panels, up to
 * three bonus rows and eight parameter rows. Blink tweens made during Setup are kept in
 * effectList. The filled path of Setup destroys the earlier tweens first, PlayClassIconEffect
 * restarts them, and the owner calls DisposeAllTweenEffects when the slot goes away. SwitchDisplay
 * picks which panel set is visible, and clicks report the deck and member indices stored by the
 * last Setup.
 */
using UnityEngine;
using System.Collections.Generic;
using Daughters;
using Sisters;

public class DeckMemberCtrl : MonoBehaviour {
	/// <summary>
	/// Blink timing shared by every tween made in SetBlinkAnimation: alpha moves between 0.2 and
	/// 1.0 over 0.8 seconds.
	/// </summary>
	private const float alphaStart = 0.2f;
	private const float alphaEnd = 1.0f;
	private const float duration = 0.8f;

	[SerializeField]
	private GameObject emptyObject;
	[SerializeField]
	private GameObject activeObject;
	[SerializeField]
	private UIButtonAOE emptyHeroButton;

	[SerializeField]
	private UITextureAdvance heroTexture;
	[SerializeField]
	private UIButtonAOE heroButton;

	[SerializeField]
	private UISprite soldierSprite;
	[SerializeField]
	private UISprite soldierLightSprite;
	[SerializeField]
	private UIButtonAOE soldierButton;

	#region 基本状態 表示
	[SerializeField]
	private GameObject basicHeroStatusObject;
	[SerializeField]
	private GameObject basicSoldierStatusObject;
	[SerializeField]
	private DeckHeroClassMatchingCtrl basicHeroClassMatchingCtrl;
	[SerializeField]
	private HeroRaritySimple basicHeroRarityIcons;
	[SerializeField]
	private UILabel basicHeroLevelLabel;
	[SerializeField]
	private UISprite basicHeroSkillIcon;
	[SerializeField]
	private UISprite basicHeroSkillIconFrame;
	[SerializeField]
	private UILabel basicSoldierCountLabel;
	[SerializeField]
	private UILabel basicSoldierAgeLevel;
	[SerializeField]
	private UISprite basicSoldierClassIcon;
	[SerializeField]
	private UIWidget basicSoldierClassEffect;

	#endregion

	#region 詳細ステータス 表示
	[SerializeField]
	private GameObject detailHeroStatusObject;
	[SerializeField]
	private GameObject detailSoldierStatusObject;
	[SerializeField]
	private DeckHeroClassMatchingCtrl detailHeroClassMatchingCtrl;
	[SerializeField]
	private HeroRaritySimple detailHeroRarityIcons;
	[SerializeField]
	private UILabel detailHeroLevelLabel;
	[SerializeField]
	private UISprite detailHeroSkillIcon;
	[SerializeField]
	private UISprite detailHeroSkillIconFrame;
	[SerializeField]
	private UILabel detailSoldierCountLabel;
	[SerializeField]
	private UILabel detailSoldierAgeLevel;
	[SerializeField]
	private UISprite detailSoldierClassIcon;
	[SerializeField]
	private UIWidget detailSoldierClassEffect;

	[SerializeField]
	private GameObject goBonus1;
	[SerializeField]
	private GameObject goBonus2;
	[SerializeField]
	private GameObject goBonus3;
	[SerializeField]
	private UISprite bonus1Sprite;
	[SerializeField]
	private UISprite bonus2Sprite;
	[SerializeField]
	private UISprite bonus3Sprite;
	[SerializeField]
	private UILabel bonusParam1;
	[SerializeField]
	private UILabel bonusParam2;
	[SerializeField]
	private UILabel bonusParam3;

	[SerializeField]
	private DeckStatusParameterCtrl costParameter;
	[SerializeField]
	private DeckStatusParameterCtrl healthParameter;
	[SerializeField]
	private DeckStatusParameterCtrl attackParameter;
	[SerializeField]
	private DeckStatusParameterCtrl defenseParameter;
	[SerializeField]
	private DeckStatusParameterCtrl rangeDefenseParameter;
	[SerializeField]
	private DeckStatusParameterCtrl moveSpeedParameter;
	[SerializeField]
	private DeckStatusParameterCtrl maxAttackRangeParameter;
	[SerializeField]
	private DeckStatusParameterCtrl attackSpeedParameter;

	#endregion
	[SerializeField]
	private GameObject matchingJoint;

	/// <summary>
	/// Both callbacks receive the deckIndex and memberIndex from the last Setup; when one is null,
	/// that click is ignored.
	/// </summary>
	public System.Action<int, int> OnHeroClickAction;
	public System.Action<int, int> OnSoldierClickAction;

	int deckIndex;
	int memberIndex;
	/// <summary>
	/// Sprite name from the latest filled Setup. The async texture callback compares against it, so
	/// a late load for an earlier hero cannot overwrite the current portrait.
	/// </summary>
	string pendingHeroSprite;

	/// <summary>
	/// Tweens owned by this slot. Each must be destroyed through DisposeAllTweenEffects, which the
	/// filled path of Setup calls before adding new ones so that repeated Setups do not pile up
	/// tweens.
	/// </summary>
	private List<GoTweenChain> effectList = new List<GoTweenChain>();

	public UIButtonAOE SoldierButton { get { return soldierButton; } }
	/// <summary>
	/// Empty state is read back from the placeholder's own active flag, which Setup sets.
	/// </summary>
	public bool IsEmptyMember { get { return emptyObject.activeSelf; } }

	/// <summary>
	/// Stores the indices before the null check so that even an empty slot reports its position on
	/// click. A null heroSoldier shows the placeholder and returns before any tween or label is
	/// touched.
	/// </summary>
	public void Setup(DataModel.IHeroSoldier heroSoldier, int deckIndex, int memberIndex) {
		this.deckIndex = deckIndex;
		this.memberIndex = memberIndex;

		// 武将のいないスロットは非アクティブにする
		if (heroSoldier == null) {
			activeObject.SetActive(false);
			emptyObject.SetActive(true);
			matchingJoint.SetActive(false);
			return;
		}

		activeObject.SetActive(true);
		emptyObject.SetActive(false);

		// データ取り出し
		DataModel.IHero currentHero = heroSoldier.GetHero();
		DataModel.ISoldier currentSoldier = heroSoldier.GetSoldier();

		var heroCategory = currentHero.SoldierCategory;
		var soldierCategory = currentSoldier.SoldierCategory;
		// Matching holds when the categories are equal or the hero accepts all; for example, a
		// cavalry hero with archers gives false, and an all hero with archers gives true.
		var isMatching = (heroCategory == soldierCategory)
						|| (heroCategory == Sisters.SoldierCategory.all);

		string heroSprite = currentHero.SpriteName;
		// The resource key is the asset bundle name and the sprite name joined by '|'.
		string heroKey = string.Format("{0}|{1}", DMUtility.HeroSpriteToAssetBundle(heroSprite), heroSprite);
		pendingHeroSprite = heroSprite;

		// When the key is already present the else branch assigns the texture at once; otherwise
		// an asynchronous load is queued and the callback assigns it later.
		if(!ResourceManager.ReserveIfContains(heroKey)) {
			ResourceManager.AddLoadRequest<Texture2D>(
				heroKey,
				PriorityEnum.Asynchronous,
				LifeTimeEnum.OnLevelChange,
				(type, name) => {
					// Drops the result if Setup has since run for a different hero sprite.
					if (pendingHeroSprite != heroSprite) {
						return;
					}
					this.heroTexture.mainTexture = ResourceManager.Get<Texture2D>(string.Format("{0}|{1}",
							DMUtility.HeroSpriteToAssetBundle(heroSprite), heroSprite), CategoryEnum.Deck);
					this.heroTexture.Key = heroSprite;
			});
		} else {
			this.heroTexture.mainTexture = ResourceManager.Get<Texture2D>(string.Format("{0}|{1}",
					DMUtility.HeroSpriteToAssetBundle(heroSprite), heroSprite), CategoryEnum.Deck);
			this.heroTexture.Key = heroSprite;

		}

		// 兵科のアイコンと魏剛枠の表示
		soldierSprite.atlas = ResourceManager.Get<GameObject>("ui-units.unity3d|units", CategoryEnum.Deck).GetComponent<UIAtlas>();
		soldierSprite.spriteName = currentSoldier.Graphic2d;
		// The glow sprite name ends with the required technology level; level 3 gives
		// bg-tech-thumb-light-lv3.
		soldierLightSprite.spriteName = "bg-tech-thumb-light-lv"+currentSoldier.RequiredTechnology.Level;

		// Clears tweens from a previous Setup before the new ones below are added.
		DisposeAllTweenEffects();

		#region 基本状態
		// 兵科アイコンの設定
		basicSoldierClassIcon.spriteName = soldierCategory.ToSpriteIconName(true);
		detailSoldierClassIcon.spriteName = soldierCategory.ToSpriteIconName(true);
		// The class glow is shown, and given a blink tween, only for a matching pair.
		basicSoldierClassEffect.gameObject.SetActive(isMatching);
		detailSoldierClassEffect.gameObject.SetActive(isMatching);

		if (isMatching) {
			effectList.Add(SetBlinkAnimation(basicSoldierClassEffect));
			effectList.Add(SetBlinkAnimation(detailSoldierClassEffect));
		}

		// レアリティの設定
		basicHeroRarityIcons.SetRarity(currentHero.Rarity);

		// 大将レベルの設定
		basicHeroLevelLabel.text = currentHero.Level.ToString();

		//　スキルアイコンと枠を設定
		if (currentHero.Skill != null) {
			basicHeroSkillIcon.spriteName = DMUtility.SkillIconName(currentHero.Skill);
			basicHeroSkillIconFrame.spriteName = DMUtility.SkillIconFrameName(currentHero.Skill);
		} else {
			basicHeroSkillIcon.spriteName = string.Empty;
			basicHeroSkillIconFrame.spriteName = string.Empty;
		}

		// 兵士
		basicSoldierCountLabel.text = string.Format("x {0} / {1}", heroSoldier.SoldierCount, heroSoldier.SoldierMaxCount);

		//　兵士時代
		basicSoldierAgeLevel.text = DMUtility.AgeToRomanNum(currentSoldier.RequiredTechnology.Age);
		// A non-null result is blinked like the class glow and kept in effectList; null adds no
		// tween.
		var tween = basicHeroClassMatchingCtrl.Setup(heroCategory, soldierCategory);
		// アニメーション
		if (tween != null) {
			effectList.Add(SetBlinkAnimation(tween));
		}
		#endregion
		#region ヒーロー詳細
		// レアリティの設定
		detailHeroRarityIcons.SetRarity(currentHero.Rarity);

		//　スキルアイコンと枠を設定
		if (heroSoldier.GetHero().Skill != null) {
			detailHeroSkillIcon.spriteName = DMUtility.SkillIconName(currentHero.Skill);
			detailHeroSkillIconFrame.spriteName = DMUtility.SkillIconFrameName(currentHero.Skill);
		} else {
			detailHeroSkillIcon.spriteName = string.Empty;
			detailHeroSkillIconFrame.spriteName = string.Empty;
		}

		// 大将レベルの設定
		detailHeroLevelLabel.text = currentHero.Level.ToString();

		// 兵士
		detailSoldierCountLabel.text = string.Format("x {0} / {1}",  heroSoldier.SoldierCount, heroSoldier.SoldierMaxCount);

		//　兵士時代
		detailSoldierAgeLevel.text = DMUtility.AgeToRomanNum(currentSoldier.RequiredTechnology.Age);

		tween = detailHeroClassMatchingCtrl.Setup(heroCategory, soldierCategory);
		// アニメーション
		if (tween != null) {
			effectList.Add(SetBlinkAnimation(tween));
		}
		#endregion
		// ボーナス
		if (currentHero.BonusParameter1 != 0) {
			goBonus1.SetActive(true);
			bonus1Sprite.spriteName = currentHero.BonusParameter1.ToSpriteIconName();
			bonusParam1.text = DMUtility.UINumberFormatter(currentHero.Parameter1AddRate.Value, true, 2, true, DMUtility.UINFSignPlusMinus.plusMinus);
			// When the bonus reports IsMinusDirection, the colour rule is inverted: a positive
			// rate shows the warning colour and a negative one the status-up colour.
			SetStatusColor(bonusParam1.GetComponent<UILabelAOE>(), currentHero.Parameter1AddRate, currentHero.BonusParameter1.IsMinusDirection());
		} else { goBonus1.SetActive(false); }
		if (currentHero.BonusParameter2 != 0) {
			goBonus2.SetActive(true);
			bonus2Sprite.spriteName = currentHero.BonusParameter2.ToSpriteIconName();
			bonusParam2.text = DMUtility.UINumberFormatter(currentHero.Parameter2AddRate.Value, true, 2, true, DMUtility.UINFSignPlusMinus.plusMinus);
			SetStatusColor(bonusParam2.GetComponent<UILabelAOE>(), currentHero.Parameter2AddRate, currentHero.BonusParameter2.IsMinusDirection());
		} else { goBonus2.SetActive(false); }
		if (currentHero.BonusParameter3 != 0) {
			goBonus3.SetActive(true);
			bonus3Sprite.spriteName = currentHero.BonusParameter3.ToSpriteIconName();
			bonusParam3.text = DMUtility.UINumberFormatter(currentHero.Parameter3AddRate.Value, true, 2, true, DMUtility.UINFSignPlusMinus.plusMinus);
			SetStatusColor(bonusParam3.GetComponent<UILabelAOE>(), currentHero.Parameter3AddRate, currentHero.BonusParameter3.IsMinusDirection());
		} else { goBonus3.SetActive(false); }

		// 兵士パラメータ
		costParameter.Setup(heroSoldier.Cost, heroSoldier.CostHeroFactor, heroSoldier.CostTechnologyFactor, true, 0);
		healthParameter.Setup(heroSoldier.Health, heroSoldier.HealthHeroFactor, heroSoldier.HealthTechnologyFactor, false, 0);
		attackParameter.Setup(heroSoldier.Attack, heroSoldier.AttackHeroFactor, heroSoldier.AttackTechnologyFactor, false, 0);
		defenseParameter.Setup(heroSoldier.Defense, heroSoldier.DefenseHeroFactor, heroSoldier.DefenseTechnologyFactor, false, 0);
		rangeDefenseParameter.Setup(heroSoldier.RangeDefense, heroSoldier.RangeDefenseHeroFactor, heroSoldier.RangeDefenseTechnologyFactor, false, 0);
		moveSpeedParameter.Setup(heroSoldier.MoveSpeed, heroSoldier.MoveSpeedHeroFactor, heroSoldier.MoveSpeedTechnologyFactor, false, 0);
		maxAttackRangeParameter.Setup(heroSoldier.MaxAttackRange, heroSoldier.MaxAttackRangeHeroFactor, heroSoldier.MaxAttackRangeTechnologyFactor, false, 0);
		attackSpeedParameter.Setup(heroSoldier.AttackSpeed, heroSoldier.AttackSpeedHeroFactor, heroSoldier.AttackSpeedTechnologyFactor, true, 2);

		// The joint between hero and soldier is visible only for a matching pair.
		matchingJoint.SetActive(isMatching);

	}

	/// <summary>
	/// Destroys each collected tween and empties the list; a second call finds the list empty and
	/// does nothing.
	/// </summary>
	public void DisposeAllTweenEffects() {
		foreach(var item in effectList) {
			item.destroy();
		}
		effectList.Clear();
	}

	/// <summary>
	/// Restarts each tween; does nothing when the slot is empty or no pair matched.
	/// </summary>
	public void PlayClassIconEffect() {
		foreach (var item in effectList) {
			item.restart(true);
		}
	}

	private GoTweenChain SetBlinkAnimation(UIWidget target) {

		// Passes the shared duration and alpha range so every blink in the slot looks the same.
		return UIAnimationUtil.BlinkAnimation(target, duration, 0f, alphaStart, alphaEnd, true);

	}

	/// <summary>
	/// パラメータがプラスなら‘緑’　マイナスなら‘赤’にする
	/// </summary>
	/// <param name="label"></param>
	/// <param name="param"></param>
	/// <param name="refrect">符号の判定結果を反転させる場合、true</param>
	private void SetStatusColor(UILabelAOE label, double? param, bool refrect = false) {

		// A null label or null rate leaves the current colour unchanged.
		if(null == label || !param.HasValue) {
			return;
		}

		// Example: a rate of 0.05 gives StatusUpLight, or WarningLight when refrect is true; -0.05
		// gives the reverse; exactly 0 resets to Default.
		if(param.HasValue && param.Value > 0) {
			if(refrect) {
				label.FontColor = UILabelAOE.FontColorType.WarningLight;
			} else {
				label.FontColor = UILabelAOE.FontColorType.StatusUpLight;
			}
		} else if(param.HasValue && param.Value < 0) {
			if(refrect) {
				label.FontColor = UILabelAOE.FontColorType.StatusUpLight;
			} else {
				label.FontColor = UILabelAOE.FontColorType.WarningLight;
			}
		} else {
			label.FontColor = UILabelAOE.FontColorType.Default;
		}
	}

	/// <summary>
	/// Any other display type matches no case and leaves both panel sets as they are.
	/// </summary>
	public void SwitchDisplay(DeckScreen.DeckDisplayType displayType) {
		switch (displayType) {
			case DeckScreen.DeckDisplayType.Basic:
				detailHeroStatusObject.SetActive(false);
				detailSoldierStatusObject.SetActive(false);
				basicHeroStatusObject.SetActive(true);
				basicSoldierStatusObject.SetActive(true);
				break;
			case DeckScreen.DeckDisplayType.Status:
				basicHeroStatusObject.SetActive(false);
				basicSoldierStatusObject.SetActive(false);
				detailHeroStatusObject.SetActive(true);
				detailSoldierStatusObject.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Includes the empty-slot button, so disabling also locks an empty slot.
	/// </summary>
	public void SetButtonsEnabled(bool isEnabled) {
		emptyHeroButton.isEnabled = isEnabled;
		heroButton.isEnabled = isEnabled;
		soldierButton.isEnabled = isEnabled;
	}

	public void OnHeroClick() {
		if (OnHeroClickAction != null) {
			OnHeroClickAction(deckIndex, memberIndex);
		}
	}

	public void OnSoldierClick() {
		if (OnSoldierClickAction != null) {
			OnSoldierClickAction(deckIndex, memberIndex);
		}
	}

	/// <summary>
	/// Returns the empty-slot button in any state; DeckPanelCtrl asks for it only from empty
	/// members.
	/// </summary>
	public UIButtonAOE GetTarget()
	{
		return emptyHeroButton;
	}
}

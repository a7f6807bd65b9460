/*
 * Wraps one owned hero's saved state (ids, level, total experience, cap-up count, creation time)
 * and exposes display and battle values derived from master data. Every constructor fills the
 * saved fields, then calls UpdateReferenceToMaster to fetch the hero master and the level master
 * for the current level, then SetVoiceEventName, which reads the hero master to build voice cue
 * names. Most getters read those two cached masters, while the level-cap, deck, new-hero and price
 * getters call into G on each access. The civilization id and age are either fixed at construction
 * or, when left null, read from the player's current civilization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sisters;
using DataModel;


namespace DataModelImplements
{
	/// <summary>IHero</summary>
	public class Hero : IHero
	{
		/// <summary>
		/// Both null means PersonCurrentCivId and PersonCurrentCivAge follow the player's current
		/// civilization on every read; both set fixes them to these values.
		/// </summary>
		private int? personCurrentCivId;
		private int? personCurrentCivAge;

		/// <param name="personCurrentCivId">nullならば現在の文明</param>
		/// <param name="personCurrentCivAge">nullならば現在の文明世紀</param>
		/// <returns></returns>
		public Hero(long id, int hero_m_id, int level, int exp, int levelCapUpCount, long CreatedAt=0, int? personCurrentCivId = null, int? personCurrentCivAge = null)
		{
			// Restores a hero from stored values; Level is taken as given, so levelMaster is
			// looked up for exactly this level.
			this.person_hero_id = id;
			this.hero_m_id = hero_m_id;
			this.Level = level;
			this.LevelCapUpCount = levelCapUpCount;
			// Experience is kept as a running total; Exp and NextLevelExp derive per-level values
			// from it and the level master.
			this.TotalExp = exp;
			this.CreatedAt = CreatedAt;

			if (personCurrentCivId == null || personCurrentCivAge == null)
			{
				this.personCurrentCivId = null;			// ここが現在の文明のキャッシュ
				this.personCurrentCivAge = null;
			}
			else
			{
				this.personCurrentCivId = personCurrentCivId.Value;	// ここが現在の文明のキャッシュ
				this.personCurrentCivAge = personCurrentCivAge.Value;
			}

			// これやらないとみんな死ぬ
			UpdateReferenceToMaster();

			// 一般ボイスのイベント名を取得
			SetVoiceEventName();
		}

		/// <param name="personCurrentCivId">nullならば現在の文明</param>
		/// <param name="personCurrentCivAge">nullならば現在の文明世紀</param>
		/// <returns></returns>
		public Hero(int hero_m_id, long CreatedAt = 0, int? personCurrentCivId = null, int? personCurrentCivAge = null)
		{
			// Creates a fresh level-1 hero with no experience; person_hero_id is not assigned here
			// and stays at its default 0.
			this.hero_m_id = hero_m_id;

			this.Level = 1;
			this.LevelCapUpCount = 0;
			this.TotalExp = 0;
			this.EnchantCount = 0;
			this.CreatedAt = CreatedAt;

			// As in the other constructors, a single null clears both, so the id and the age
			// resolve together.
			bool civFixed = personCurrentCivId != null && personCurrentCivAge != null;
			this.personCurrentCivId = civFixed ? personCurrentCivId : null;
			this.personCurrentCivAge = civFixed ? personCurrentCivAge : null;

			// これやらないとみんな死ぬ
			UpdateReferenceToMaster();

			// 一般ボイスのイベント名を取得
			SetVoiceEventName();
		}

		/// <summary>
		/// 新規登録用
		/// </summary>
		/// <param name="sister"></param>
		/// <param name="personCurrentCivId">nullならば現在の文明</param>
		/// <param name="personCurrentCivAge">nullならば現在の文明世紀</param>
		/// <returns></returns>
		public Hero(PersonHero sister, int? personCurrentCivId = null, int? personCurrentCivAge = null)
		{
			this.person_hero_id = sister.id;
			// The level master is fetched from the saved master id and level, and hero_m_id is
			// then copied from that master record rather than from sister.
			HeroLevelMaster levelMaster = G.unitMRepos.GetHeroLevelMaster(sister.hero_m_id, sister.level);
			this.hero_m_id = levelMaster.hero_m_id;

			// Level also comes from the master record, so it matches the key
			// UpdateReferenceToMaster uses.
			this.Level = levelMaster.level;
			this.LevelCapUpCount = sister.level_cap_up_count;
			this.TotalExp = sister.exp;
			this.CreatedAt = sister.created_at;

			if (personCurrentCivId == null || personCurrentCivAge == null)
			{
				this.personCurrentCivId = null;
				this.personCurrentCivAge = null;
			}
			else
			{
				this.personCurrentCivId = personCurrentCivId.Value;
				this.personCurrentCivAge = personCurrentCivAge.Value;
			}

			// これやらないとみんな死ぬ
			UpdateReferenceToMaster();

			// 一般ボイスのイベント名を取得
			SetVoiceEventName();
		}

		/// <summary>戦士専用マスタ </summary>
		public HeroMaster heroMaster { get; private set; }			// 戦士専用のマスタ

		/// <summary>戦士レベル専用マスタ</summary>
		public HeroLevelMaster levelMaster { get; private set; }						// 戦士LV専用のマスタ

		/// <summary>戦士id</summary>
		public long person_hero_id { get; private set; }		// 戦士id

		/// <summary>戦士マスタid</summary>
		public int hero_m_id { get; private set; }				// 戦士マスタid

		/// <summary>戦士LV</summary>
		public int Level { get; private set; }					// 戦士LV  - pHからのキャッシュ

		/// <summary>戦士作成日</summary>
		public long CreatedAt { get; private set; }				// 作成日

		/// <summary>限界突破O</summary>
		public int LevelCapUpCount { get; private set; }		// 限凸  - pHからのキャッシュ

		/// <summary>現在の経験値</summary>
		public int Exp													// 現在の経験値
		{
			get
			{
				// The experience gained in the level, at the level cap as below it.
				// Example: level_exp 1000, TotalExp 1200 gives 200.
				return TotalExp - levelMaster.level_exp;
			}
		}

		/// <summary>現在までの経験値合計値</summary>
		public int TotalExp { get; private set; }				// 現在までの経験値合計値

		/// <summary>次の戦士に必要な経験値</summary>
		public int NextLevelExp											// 次の戦士に必要な経験値
		{
			get
			{
				// This is the width of the current level, not what is still missing: a level
				// starting at 1000 with the next at 1500 gives 500 whatever TotalExp is.
				return levelMaster.NextLevelExp - levelMaster.level_exp;
			}
		}

		/// <summary>強化済みの回数</summary>
		/// <remarks>
		/// この戦士が超過済みの合計回数
		/// </remarks>
		[Obsolete("FIXME: omit")]
		public int MaxEnchantCount										// 強化済みの回数
		{
			get
			{
				return 1;
			}
		}


		/// <summary>強化数</summary>
		[Obsolete("FIXME: omit")]
		public int EnchantCount { get; private set; }					// 強化数

		/// <summary>ステータスアップ率</summary>
		public double StatusUpRate										// ステータスアップ率
		{
			get
			{
				return 1.0;
			}
		}


		/// <summary>戦士到着時の文明</summary>
		/// <remarks>
		/// このオブジェクトは主に自軍表示画面で使用されるのでGで保持している文明に固定する
		/// </remarks>
		public int PersonCurrentCivId
		{
			get
			{
				// A null cache means no civilization was fixed at construction, so the player's
				// current one is read now and can differ between calls.
				if (personCurrentCivId == null)
				{
					return G.playerCivilization.CurrentCivilization.CivilizationID;
				}
				else
				{
					return personCurrentCivId.Value;
				}
			}
		}


		/// <summary>戦士到着時の文明世紀</summary>
		public int PersonCurrentCivAge
		{
			get
			{
				if (personCurrentCivAge == null)
				{
					return G.playerCivilization.CurrentCivilization.Age;
				}
				else
				{
					return personCurrentCivAge.Value;
				}
			}
		}

		/// <summary>参照しているマスタを更新する</summary>
		/// <returns></returns>
		public void UpdateReferenceToMaster()
		{
			// Both lookups key on hero_m_id, and the level master also on Level; the
			// level-dependent getters (soldier kind, bonuses, soldier count, sortie time, Exp) all
			// read the levelMaster fetched here, so it has to be called again if either key
			// changes.
			this.heroMaster = G.unitMRepos.GetHeroMaster(this.hero_m_id);
			this.levelMaster = G.unitMRepos.GetHeroLevelMaster(this.hero_m_id, Level);
		}

		/// <summary>戦士ボイスイベント名称の設定</summary>
		/// <returns></returns>
		private void SetVoiceEventName()
		{
			// Reads heroMaster, so it has to run after UpdateReferenceToMaster; with no master
			// every voice name stays null.
			if (this.heroMaster == null)
			{
				return;
			}


			String cueNamePrefix;

			// 戦士マスタ参照IDを取得
			cueNamePrefix = this.heroMaster.voice_se;

			// 参照IDが取得できたら
			if (cueNamePrefix != null)
			{
				// nDigit固定にフォーマット
				cueNamePrefix = string.Format("{0:D4}",int.Parse(cueNamePrefix));

				// voice_se must hold an integer string, since int.Parse throws otherwise; it is
				// zero-padded to four digits, so "7" gives "0007" and a death cue of
				// Play_VO_HERO_DEATH_0007. A null voice_se leaves all names null.
				this.DeadVoice = "Play_VO_HERO_DEATH_" + cueNamePrefix;
				this.AISelectAttackVoice = "Play_VO_HERO_ATK_" + cueNamePrefix;
				this.AISelectDefenceVoice = "Play_VO_HERO_DEF_" + cueNamePrefix;
				this.AISelectOffVoice = "Play_VO_HERO_OFF_" + cueNamePrefix;
				this.AISelectSearchVoice = "Play_VO_HERO_SEARCH_" + cueNamePrefix;
				this.SkillVoice = "Play_VO_HERO_SKILL_" + cueNamePrefix;
				this.TapVoice = "Play_VO_HERO_TOUCH_" + cueNamePrefix;


			}	// ~if
		}




		// --------- Player情報表示用の情報
		/// <summary>戦士名</summary>
		public string Name															// 名前
		{
			get
			{
				return heroMaster.Name;
			}
		}

		/// <summary>戦士説明文</summary>
		public string Description												// 説明
		{
			get
			{
				return heroMaster.Description;
			}
		}

		/// <summary>戦士が所属する文明</summary>
		public int CivilizationMId
		{
			get
			{
				return heroMaster.civilization_m_id;
			}
		}


		/// <summary>初期の戦士限界LV</summary>
		public int FirstLevelCap
		{
			get
			{
				// The cap master is keyed by rarity and cap-up count; passing 0 gives the cap
				// before any cap-up, while CurrentLevelCap passes LevelCapUpCount.
				HeroLevelCapMaster levelCapMaster
					= G.unitMRepos.GetHeroLevelCapMaster(this.Rarity, 0);


				return levelCapMaster.level_cap;
			}
		}

		/// <summary>現在の戦士限界LV</summary>
		public int CurrentLevelCap
		{
			get
			{
				HeroLevelCapMaster levelCapMaster
					= G.unitMRepos.GetHeroLevelCapMaster(this.Rarity, LevelCapUpCount);


				return levelCapMaster.level_cap;
			}
		}

		/// <summary>戦士が到達し得る最大LV</summary>
		public int MaxLevelCap
		{
			get
			{
				return G.unitMRepos.GetHeroMaxLevelCapCount(this.Rarity);
			}
		}


		/// <summary>戦士が持つ基礎戦闘力</summary>
		[Obsolete("Omit")]
		public int BaseBattlePoint							// 基礎戦闘力
		{
			get
			{
				return 0;
			}
		}

		/// <summary>戦士の現在体力</summary>
		[Obsolete("Omit")]
		public int Health									// 現在体力
		{
			get
			{
				return 0;
			}
		}

		/// <summary>戦士の体力係数</summary>
		[Obsolete("Omit")]
		public int HealthFactor								// 体力係数
		{
			get
			{
				return 0;
			}
		}

		/// <summary>戦士の現在攻撃力</summary>
		[Obsolete("Omit")]
		public int Attack									// 現在攻撃力
		{
			get
			{
				return 0;
			}
		}

		/// <summary>戦士の攻撃力係数</summary>
		[Obsolete("Omit")]
		public int AttackFactor								// 攻撃力係数
		{
			get
			{
				return 0;
			}
		}

		/// <summary>戦士の現在防御力</summary>
		[Obsolete("Omit")]
		public int Defense									// 現在防御力
		{
			get
			{
				return 0;
			}
		}

		/// <summary>戦士の防御力係数</summary>
		[Obsolete("Omit")]
		public int DefenseFactor							// 防御力係数
		{
			get
			{
				return 0;
			}
		}

		/// <summary>戦士の現在遠隔攻撃力</summary>
		[Obsolete("Omit")]
		public int RangeDefense								// 現在遠隔攻撃力
		{
			get
			{
				return 0;
			}
		}

		/// <summary>戦士の遠隔攻撃力係数</summary>
		[Obsolete("Omit")]
		public int RangeDefenseFactor						// 遠隔攻撃力係数
		{
			get
			{
				return 0;
			}
		}


		/// <summary>バフアイコン名</summary>
		public string BonusTargetIcon											// アイコン名
		{
			get
			{
				// The icon follows the level master's soldier category, so it can change with
				// level.
				return this.SoldierCategory.ToSpriteIconName(true);
			}
		}


		/// <summary>出撃時に生成される兵士専用マスタのジャンル</summary>
		public SoldierCategory SoldierCategory										// 兵士ジャンル
		{
			get
			{
				return this.levelMaster.soldier_category;
			}
		}


		/// <summary>出撃時に生成される兵士専用マスタの種別</summary>
		public SoldierType SoldierType											// 兵士種別
		{
			get
			{
				return this.levelMaster.soldier_type;
			}
		}

		/// <summary>効果対象となる増減パラメーター１</summary>
		public HeroBonusParameterType BonusParameter1								// バフパラメータ１
		{
			get
			{
				return this.levelMaster.bonus_parameter1;
			}
		}

		/// <summary>パラメータ１に適用される増減率</summary>
		public double? Parameter1Rate											// 　  - 増減率が無い場合も考慮
		{
			get
			{
				// The master stores the rate as an integer in millionths, so 1200000 becomes 1.2;
				// a null rate means this slot carries no bonus and the result stays null.
				int? rate = this.levelMaster.parameter1_rate;

				double? result = null;


				// 有効な値が設定されている場合は倍率バフなので、実数値で返す
				if (rate != null)
				{
					result = rate.Value * 1e-06;
				}

				return result;
			}
		}


		/// <summary>パラメータ１に適用される増減率</summary>
		public double? Parameter1AddRate
		{
			get
			{
				// Turns the multiplier into an increase: 1.2 becomes 0.2, 1.0 becomes 0, 0.9
				// becomes -0.1; a missing rate stays null.
				double? attackPowerRate = this.Parameter1Rate;

				double? result = null;									// ボーナスでなければnull

				// 有効な値が設定されている場合
				if (attackPowerRate != null)
				{
					result = attackPowerRate.Value - 1.0;				// 100%時は0として扱う
				}

				return result;
			}
		}



		/// <summary>効果対象となる増減パラメーター２</summary>
		public HeroBonusParameterType BonusParameter2										// バフパラメータ２
		{
			get
			{
				return this.levelMaster.bonus_parameter2;
			}
		}

		/// <summary>パラメータ２に適用される増減率</summary>
		public double? Parameter2Rate											// バフ値２ 
		{
			get
			{
				// Same millionths conversion as Parameter1Rate, for slot 2.
				int? rate = this.levelMaster.parameter2_rate;

				double? result = null;


				// 有効な値が設定されている場合は倍率バフなので、実数値で返す
				if (rate != null)
				{
					result = rate.Value * 1e-06;
				}

				return result;
			}
		}

		/// <summary>パラメータ２に適用される増減率</summary>
		public double? Parameter2AddRate
		{
			get
			{
				double? attackPowerRate = this.Parameter2Rate;

				double? result = null;									// ボーナスでなければnull

				// 有効な値が設定されている場合
				if (attackPowerRate != null)
				{
					result = attackPowerRate.Value - 1.0;				// 100%時は0として扱う
				}

				return result;
			}
		}


		/// <summary>効果対象となる増減パラメーター３</summary>
		public HeroBonusParameterType BonusParameter3								// バフパラメータ３
		{
			get
			{
				return this.levelMaster.bonus_parameter3;
			}
		}

		/// <summary>パラメータ３に適用される増減率</summary>
		public double? Parameter3Rate											// バフ値３ 
		{
			get
			{
				// Same millionths conversion as Parameter1Rate, for slot 3.
				int? rate = this.levelMaster.parameter3_rate;

				double? result = null;


				// 有効な値が設定されている場合は倍率バフなので、実数値で返す
				if (rate != null)
				{
					result = rate.Value * 1e-06;
				}

				return result;
			}
		}

		/// <summary>パラメータ３に適用される増減率</summary>
		public double? Parameter3AddRate
		{
			get
			{
				double? attackPowerRate = this.Parameter3Rate;

				double? result = null;									// ボーナスでなければnull

				// 有効な値が設定されている場合
				if (attackPowerRate != null)
				{
					result = attackPowerRate.Value - 1.0;				// 100%時は0として扱う
				}

				return result;
			}
		}

		/// <summary>兵種</summary>
		public bool isEffectAllSoldierCategoty											// 全兵種への影響か？
		{
			get
			{
				return this.SoldierCategory == SoldierCategory.all;
			}
		}

		/// <summary>馬の最大サイズ~3D空間におけるスケール値に使う</summary>
		public HorseModelType HorseModelType
		{
			get
			{
				return heroMaster.horse_model_type;
			}
		}

		/// <summary>馬に乗っている英雄の服装</summary>
		public HorseTextureType HorseTextureType
		{
			get
			{
				return heroMaster.horse_texture_type;
			}
		}


		/// <summary>同時ボーナスアップ率の合計値</summary>
		public double TotalBonusParameterRate											// 増減パラメⅠ-Ⅲの合計値
		{
			get
			{
				// Empty slots count as 0 and filled ones add as multipliers, so rates of 1.2 and
				// 1.1 with slot 3 empty give 2.3, not an increase of 0.3.
				double
					a = (this.Parameter1Rate    != null) ? (double)this.Parameter1Rate : 0.0,
					b = (this.Parameter2Rate    != null) ? (double)this.Parameter2Rate : 0.0,
					c = (this.Parameter3Rate    != null) ? (double)this.Parameter3Rate : 0.0;

				return a + b + c;
			}
		}


		/// <summary>HP用係数</summary>
		public double EffectHpValue
		{
			get
			{
				// Slots are checked in order 1 to 3 and the first whose parameter is hp supplies
				// its multiplier; if no slot targets hp the neutral 1.0 is returned, so callers
				// can multiply by the result. The other Effect getters below follow the same rule
				// for their own parameter.
				if (this.BonusParameter1 == HeroBonusParameterType.hp)
					return (double)this.Parameter1Rate;
				else if (this.BonusParameter2 == HeroBonusParameterType.hp)
					return (double)this.Parameter2Rate;
				else if (this.BonusParameter3 == HeroBonusParameterType.hp)
					return (double)this.Parameter3Rate;
				else
					return 1.0;
			}
		}

		/// <summary>攻撃係数</summary>
		public double EffectAttackPowerValue
		{
			get
			{
				if (this.BonusParameter1 == HeroBonusParameterType.attack_power)
				{
					return (double)this.Parameter1Rate;
				}
				else if (this.BonusParameter2 == HeroBonusParameterType.attack_power)
				{
					return (double)this.Parameter2Rate;
				}
				else if (this.BonusParameter3 == HeroBonusParameterType.attack_power)
				{
					return (double)this.Parameter3Rate;
				}
				else
				{
					return 1.0;
				}
			}
		}

		/// <summary>防御力係数</summary>
		public double EffectDefensePowerValue
		{
			get
			{
				if (this.BonusParameter1 == HeroBonusParameterType.defense_power)
				{
					return (double)this.Parameter1Rate;
				}
				else if (this.BonusParameter2 == HeroBonusParameterType.defense_power)
				{
					return (double)this.Parameter2Rate;
				}
				else if (this.BonusParameter3 == HeroBonusParameterType.defense_power)
				{
					return (double)this.Parameter3Rate;
				}
				else
				{
					return 1.0;
				}
			}
		}

		/// <summary>遠隔防御力係数</summary>
		public double EffectRangeDefensePowerValue
		{
			get
			{
				if (this.BonusParameter1 == HeroBonusParameterType.range_defense_power)
				{
					return (double)this.Parameter1Rate;
				}
				else if (this.BonusParameter2 == HeroBonusParameterType.range_defense_power)
				{
					return (double)this.Parameter2Rate;
				}
				else if (this.BonusParameter3 == HeroBonusParameterType.range_defense_power)
				{
					return (double)this.Parameter3Rate;
				}
				else
				{
					return 1.0;
				}
			}
		}

		/// <summary>移動速度係数</summary>
		public double EffectMoveSpeedValue
		{
			get
			{
				if (this.BonusParameter1 == HeroBonusParameterType.move_speed)
				{
					return (double)this.Parameter1Rate;
				}
				else if (this.BonusParameter2 == HeroBonusParameterType.move_speed)
				{
					return (double)this.Parameter2Rate;
				}
				else if (this.BonusParameter3 == HeroBonusParameterType.move_speed)
				{
					return (double)this.Parameter3Rate;
				}
				else
				{
					return 1.0;
				}
			}
		}

		/// <summary>休息時間係数</summary>
		public double EffectAttackSpeedValue
		{
			get
			{
				// HeroSoldier.AttackSpeed multiplies the attack interval by this value, so a
				// multiplier above 1.0 lengthens the interval.
				if (this.BonusParameter1 == HeroBonusParameterType.attack_speed)
				{
					return (double)this.Parameter1Rate;
				}
				else if (this.BonusParameter2 == HeroBonusParameterType.attack_speed)
				{
					return (double)this.Parameter2Rate;
				}
				else if (this.BonusParameter3 == HeroBonusParameterType.attack_speed)
				{
					return (double)this.Parameter3Rate;
				}
				else
				{
					return 1.0;
				}
			}
		}

		/// <summary>出撃までの再出撃時間(秒)</summary>
		public int SortieTime														// 再出撃時間(秒)
		{
			get
			{
				return this.levelMaster.SortieTime;
			}
		}


		/// <summary>戦士画像の名称</summary>
		public string SpriteName										// 戦士画像の名称
		{
			get
			{
				return this.heroMaster.graphic;
			}
		}

		/// <summary>戦士のレア度 1～5</summary>
		public int Rarity													// レアリティ
		{
			get
			{
				return this.heroMaster.Rarity;
			}
		}

		/// <summary>戦士のスキルＩＤ</summary>
		public int? MainSkillId											// スキルID
		{
			get
			{
				return this.heroMaster.SkillID;
			}
		}

		/// <summary>戦士のスキルのモーション属性</summary>
		public string AnimationType								// モーション属性
		{
			get
			{
				return this.heroMaster.hero_animation;
			}
		}

		/// <summary>戦士に紐づくスキル情報</summary>
		/// <remarks>
		/// 常に固定された文明の情報を使う
		/// </remarks>
		public Skill Skill			// 戦士に紐づくスキル情報
		{
			get
			{
				// A new Skill is built on each access from the hero's civilization id and age,
				// fixed or current, with a last argument of 1; a hero without a skill id gives
				// null.
				if (this.MainSkillId == null)
				{
					return null;
				}


				return new Skill(
					this.MainSkillId.Value
					, this.PersonCurrentCivId
					, this.PersonCurrentCivAge
					, 1
				);
			}
		}

		/// <summary>兵士数  </summary>
		/// <remarks>
		/// 戦士に紐づく兵士数
		/// </remarks>
		public int NumberOfSoldier  // 兵士数
		{
			get
			{
				return this.levelMaster.MaxNumberOfSoldier;
			}
		}

		/// <summary>配置済みか</summary>
		public bool IsInDeck														// 現在配置済みか？
		{
			get
			{
				//デッキに登録されているか
				foreach (DataModel.IDeck deck in G.deckService.GetDecks())
				{
					foreach (DataModel.IHero hero in deck.GetHeroes())
					{
						if (hero == null)
						{
							continue;
						}

						if (this.person_hero_id == hero.person_hero_id)
						{
							return true;
						}
					}
				}

				return false;
			}
		}

		/// <summary>配置済みか</summary>
		public bool IsInActiveDeck														// 現在配置済みか？
		{
			get
			{
				//デッキに登録されているか
				foreach (DataModel.IHero hero in G.deckService.ActiveDeck.GetHeroes())
				{
					if (hero == null)
					{
						continue;
					}

					if (this.person_hero_id == hero.person_hero_id)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>未使用の戦士か</summary>
		public bool IsNew															// 未使用の戦士か？
		{
			get
			{
				List<long> list = G.personDataService.NewHeroes;

				// A null new-hero list counts as not new instead of throwing.
				return (list != null) && list.Contains(this.person_hero_id);
			}
		}

		/// <summary>売値</summary>
		public int Price															// 売値
		{
			get
			{
				// heroFactor is Rarity raised to B, with B, C, F and H read from constants stored
				// in millionths. The first term grows with the square of the level's progress
				// toward the current cap, the second with the cap-up count. At Level 1 the first
				// term is 0; with Level 21 and cap 41 the ratio is 20/40 and its square 0.25.
				var heroFactor								// 戦士係数
				= Math.Pow(this.Rarity, G.constant.HERO_SELL_CALC_B * 1e-06);

				double max = (double)this.CurrentLevelCap;

				var level01 = (this.Level - 1.0);
				var max01 = (max - 1.0);
				var levelPower2 = Math.Pow(level01 / max01, 2);		// ( (戦士LV-1)/(限凸LV-1) )^2


				var rc
				//  [戦士係数]×C×[(戦士LV-1)/(限凸LV-1)]^2×F+[戦士係数]×C×(1+M*限凸回数H)
				= heroFactor
						* (G.constant.HERO_SELL_CALC_C * 1e-06)
						* levelPower2
						* (G.constant.HERO_SELL_CALC_F * 1e-06)
					+
						heroFactor
						* (G.constant.HERO_SELL_CALC_C * 1e-06)
						* ( 1.0 + this.LevelCapUpCount * (G.constant.HERO_SELL_CALC_H * 1e-06))
				;

				// Math.Round with no mode rounds halves to even, so 12.5 gives 12 and 13.5 gives
				// 14.
				return (int)Math.Round(rc);
			}
		}


		// --------- 一般ボイス関連
		/// <summary>死亡時ボイスのイベント名称</summary>
		public string DeadVoice { get; private set; }

		/// <summary>攻撃音声のイベント名称</summary>
		public string AISelectAttackVoice { get; private set; }

		/// <summary>防衛音声のイベント名称</summary>
		public string AISelectDefenceVoice { get; private set; }

		/// <summary>出陣時ボイスのイベント名称</summary>
		public string AISelectOffVoice { get; private set; }

		/// <summary>敵を発見した時のボイスのイベント名称</summary>
		public string AISelectSearchVoice { get; private set; }

		/// <summary>スキル発動時のボイスのイベント名称</summary>
		public string SkillVoice { get; private set; }

		/// <summary>タップ時のボイスのイベント名称</summary>
		public string TapVoice { get; private set; }

	} //~Class

} //~Namespace

/*
 * Computes battle stats for one hero paired with one battle soldier master, combining the master's
 * base values, the hero's bonus multipliers and research-based strengthen factors. Every
 * constructor chains into the one taking a master object; the shorter ones read the unlocked
 * technologies and the player's current civilization id and age through G, while the six-argument
 * ones take them explicitly. A SoldierStrengthenFactor built there holds those inputs and supplies
 * the additional factors, and is re-targeted when SetSoldier picks a new master. Hero multipliers
 * apply only when DeckService.isEffectHeroSoldier allows the pairing; otherwise they are 1.0.
 */
using System;
using System.Collections.Generic;
using DataModel;
using Sisters;

namespace DataModelImplements
{
	/// <summary>
	/// HeroSoldierの実装クラス
	/// </summary>
	public class HeroSoldier : IHeroSoldier
	{
		IHero hero;
		BattleSoldierMaster soldierM;
		int soldierNum;
		/// <summary>
		/// Holds the techs, civilization and age passed in, plus the soldier type once a master is
		/// known; GetSoldier reads them back from here.
		/// </summary>
		SoldierStrengthenFactor streangthenFactor;	// 強化値。Soldierから取ってくる。




		#region コンストラクタ
		/// <summary>
		/// 兵士計算機生成before5.6仕様。
		/// 兵士マスタはセットしない。
		/// 汎性的に現在触れる戦士と現状の研究リストを利用する場合
		/// ※引数の戦士がもしnillの場合は、兵士の性能計算時に例外を発生させます。
		/// </summary>
		/// <returns></returns>
		public HeroSoldier()
			: this(
				null // hero
				, null // soldierM
				, 0 // soldierNum
				, G.city.TechnologyTree.UnlockedTechnologies		// 研究済みテクノロジー
				, G.playerCivilization.CurrentCivilization.CivilizationID
				, G.playerCivilization.CurrentCivilization.Age
			)
		{
		}


		/// <summary>
		/// 兵士計算機生成before5.6仕様。
		/// 兵士マスタはセットしない。
		/// 汎性的に現状の研究リストを利用する場合
		/// ※引数の戦士がもしnillの場合は、兵士の性能計算時に例外を発生させます。
		/// </summary>
		/// <param name="hero"></param>
		/// <returns></returns>
		public HeroSoldier(IHero hero)
			: this(
				hero   //hero
				, null // soldierM
				, 0 // soldierNum
				, G.city.TechnologyTree.UnlockedTechnologies		// 研究済みテクノロジー
				, G.playerCivilization.CurrentCivilization.CivilizationID
				, G.playerCivilization.CurrentCivilization.Age
			)
		{
		}

		/// <summary>
		/// 兵士計算機生成before5.6仕様。
		/// 汎性的に現状の研究リストを利用する場合
		/// ※引数の戦士がもしnillの場合は、兵士の性能計算時に例外を発生させます。
		/// </summary>
		/// <param name="hero"></param>
		/// <param name="soldierMId"></param>
		/// <returns></returns>
		public HeroSoldier(IHero hero, int soldierMId)
			: this(
				hero   //hero
				, G.unitMRepos.GetBattleSoldierMaster(soldierMId) // soldierM
				, hero.NumberOfSoldier // soldierNum
				, G.city.TechnologyTree.UnlockedTechnologies		// 研究済みテクノロジー
				, G.playerCivilization.CurrentCivilization.CivilizationID
				, G.playerCivilization.CurrentCivilization.Age
		  )
		{
		}

		/// <summary>
		/// 兵士計算機生成before5.6仕様。
		/// 汎性的に現状の研究リストを利用する場合
		/// 編成では、兵科込みのこのコンストラクタを利用すること
		/// ※引数の戦士がもしnillの場合は、兵士の性能計算時に例外を発生させます。
		/// </summary>
		/// <param name="hero"></param>
		/// <param name="soldierMId"></param>
		/// <param name="soldierNum"></param>
		/// <returns></returns>
		public HeroSoldier(IHero hero, int soldierMId, int soldierNum)
			: this(
				hero   //hero
				, G.unitMRepos.GetBattleSoldierMaster(soldierMId) // soldierM
				, soldierNum // soldierNum
				, G.city.TechnologyTree.UnlockedTechnologies		// 研究済みテクノロジー
				, G.playerCivilization.CurrentCivilization.CivilizationID
				, G.playerCivilization.CurrentCivilization.Age
			)
		{
		}


		/// <summary>
		/// 兵士計算機生成After5.6仕様
		/// </summary>
		/// <param name="hero">戦士</param>
		/// <param name="soldierMId">兵士マスタID</param>
		/// <param name="soldierNum">兵士数</param>
		/// <param name="techs">研究済みテクノロジーIDの配列</param>
		/// <param name="civzn">オーナー文明ID</param>
		/// <param name="age">参照する世紀値</param>
		/// <returns></returns>
		public HeroSoldier(
			  IHero hero
			, int soldierMId
			, int soldierNum
			, IList<int> techs
			, int civzn
			, int age
		)
			: this(
				hero   //hero
				, G.unitMRepos.GetBattleSoldierMaster(soldierMId) // soldierM
				, soldierNum // soldierNum
				, techs		// 研究済みテクノロジー
				, civzn	// オーナー文明ID
				, age // 参照する世紀値
			)
		{
		}




		/// <summary>
		/// HeroSoldierを生成する
		///
		/// 兵士マスタには、nullを設定することも出来るが
		/// 戦士兵士数は兵士マスタのsoldier_category, soldier_typeを
		/// 兵士マスタにセット(SetSoldier)した時点で、上書きにする処理を
		/// 実装するので、兵士マスタを無指定にしてる場合は、
		/// SetSoldier実行時に戦士兵士数に元々セットしてある値が使われるように実装すること
		/// </summary>
		/// <param name="hero"></param>
		/// <param name="soldierM"></param>
		/// <param name="soldierNum"></param>
		/// <param name="techs"></param>
		/// <param name="civzn"></param>
		/// <param name="age"></param>
		/// <returns></returns>
		public HeroSoldier(
			  IHero hero
			, BattleSoldierMaster soldierM
			, int soldierNum
			, IList<int> techs
			, int civzn
			, int age
		)
		{
			this.hero = hero;
			this.soldierM = soldierM;
			this.soldierNum = soldierNum;

			// Without a master the factor is built without a soldier type; SetSoldier supplies the
			// type later through SetSoldierType.
			if (soldierM == null)
			{
				this.streangthenFactor = new SoldierStrengthenFactor(techs, civzn, age);
			}
			else
			{
				this.streangthenFactor = new SoldierStrengthenFactor(this.soldierM.soldier_type, techs, civzn, age);
			}
		}
		#endregion コンストラクタ




		#region ユーザー操作系
		/// <summary>
		/// 戦士の設定
		/// </summary>
		/// <param name="hero"></param>
		public void SetHero(IHero hero)
		{
			this.hero = hero;

			// Changing the hero drops the soldier choice and count, so SetSoldier has to be called
			// again before the soldier-based stats can be computed.
			this.soldierM = null;
			this.soldierNum = 0;
		}

		/// <summary>
		/// 兵士マスタの設定
		/// </summary>
		/// <param name="soldierMId"></param>
		public void SetSoldier(int soldierMId)
		{
			// The hero must be set first because the soldier count is taken from it.
			if (this.hero == null)
				throw new Exception("First, Please set hero");

			soldierM = G.unitMRepos.GetBattleSoldierMaster(soldierMId);
			// The count is reset to the hero's maximum, replacing any count given to a
			// constructor.
			soldierNum = this.hero.NumberOfSoldier;

			this.streangthenFactor.SetSoldierType(this.soldierM.soldier_type);
		}

		/// <summary>
		/// 現在の戦士を返す
		/// </summary>
		/// <returns></returns>
		public IHero GetHero()
		{
			return hero;
		}

		/// <summary>
		/// 現在の兵士を返す
		/// </summary>
		/// <returns></returns>
		public ISoldier GetSoldier()
		{
			// Builds a new Soldier from the current master id and the same techs, civilization and
			// age the strengthen factor holds, so soldierM must already be set.
			return new Soldier(
				this.soldierM.id
				, this.streangthenFactor.Techs
				, this.streangthenFactor.Civzn
				, this.streangthenFactor.Age
			);
		}
		#endregion ユーザー操作系




		#region DataModel.IHeroSoldier実装


		/// <summary>兵数</summary>
		public int SoldierCount
		{
			get
			{
				return this.soldierNum;
			}
		}


		/// <summary>兵数最大値</summary>
		public int SoldierMaxCount
		{
			get
			{
				// The maximum comes from the hero's level master, while SoldierCount is the stored
				// count, which can be lower when a constructor passed one.
				return this.GetHero().NumberOfSoldier;
			}
		}

		/// <summary>ダメージ計算に使用する基礎ダメージ</summary>
		public int BaseDamage
		{
			get
			{
				// With no master chosen yet the base damage is 0 rather than an error.
				if (this.soldierM == null)
					return 0;

				return this.soldierM.base_battle_power;
			}
		}

		/// <summary>ヒーロー特性が反映されるか</summary>
		public bool isHeroBonusEffect
		{
			get
			{
				// The decision rests on the hero and master pairing; when false every hero factor
				// getter below returns 1.0.
				return DeckService.isEffectHeroSoldier(this.hero, this.soldierM);
			}
		}

		/// <summary>兵士のHP</summary>
		public double Health
		{
			get
			{
				// HP scales linearly with the count: Hp 100, hero factor 1.2, 10 soldiers and an
				// additional factor of 0.1 give 100 * 1.2 * 10 * 1.1 = 1320.
				return this.soldierM.Hp * this.HealthHeroFactor * this.soldierNum * (1.0 + this.streangthenFactor.HealthAdditionalFactor);
			}
		}

		/// <summary>HP用係数</summary>
		public double HealthHeroFactor
		{
			get
			{
				return this.isHeroBonusEffect ? this.GetHero().EffectHpValue : 1.0;
			}
		}

		/// <summary>技術によってHPにかかる係数</summary>
		public double HealthTechnologyFactor
		{
			get
			{
				// A separate value from techHp; Health uses HealthAdditionalFactor and not this
				// property, and the other technology factor getters stand apart from their stats
				// in the same way.
				return 1.0d + Permillion.ToRate(streangthenFactor.techHp);
			}
		}

		/// <summary>兵士の兵数から算出される攻撃力</summary>
		public double Attack
		{
			get
			{
				return this.GetAttack(this.soldierNum);
			}
		}

		/// <summary>攻撃力用係数</summary>
		public double AttackHeroFactor
		{
			get
			{
				return this.isHeroBonusEffect ? this.GetHero().EffectAttackPowerValue : 1.0;
			}
		}

		/// <summary>技術によって攻撃力にかかる係数</summary>
		public double AttackTechnologyFactor
		{
			get
			{
				return 1.0d + Permillion.ToRate(streangthenFactor.techAttackPower);
			}
		}

		/// <summary>
		/// 指定した兵数から算出される攻撃力
		/// </summary>
		/// <param name="soldierNum"></param>
		/// <returns></returns>
		public double GetAttack(int soldierNum)
		{
			if (this.soldierM == null)
				return 0;

			// Attack grows with the square root of the count, so 100 soldiers hit 10 times as hard
			// as one and 4 soldiers twice as hard; Defense and RangeDefense use the same shape.
			// The count is a parameter so callers can try a count other than the stored one.
			return this.soldierM.attack_power
				* this.AttackHeroFactor
				* Math.Sqrt(soldierNum)
				* (1.0 + this.streangthenFactor.AttackAdditionalFactor);
		}

		/// <summary>兵士の兵数から算出される防御力</summary>
		public double Defense
		{
			get
			{
				return this.GetDefense(this.soldierNum);
			}
		}

		/// <summary>防御力用係数</summary>
		public double DefenseHeroFactor
		{
			get
			{
				return this.isHeroBonusEffect ? this.GetHero().EffectDefensePowerValue : 1.0;
			}
		}

		/// <summary>技術によって防御力にかかる係数</summary>
		public double DefenseTechnologyFactor
		{
			get
			{
				return 1.0d + Permillion.ToRate(streangthenFactor.techDefensePower);
			}
		}

		/// <summary>
		/// 指定した兵数から算出される防御力
		/// </summary>
		/// <param name="soldierNum"></param>
		/// <returns></returns>
		public double GetDefense(int soldierNum)
		{
			if (this.soldierM == null)
				return 0;

			return this.soldierM.defense_power
				* this.DefenseHeroFactor
				* Math.Sqrt(soldierNum)
				* (1.0 + this.streangthenFactor.DefenseAdditionalFactor);
		}

		/// <summary>兵士の兵数から算出される遠隔攻撃力</summary>
		public double RangeDefense
		{
			get
			{
				return this.GetRangeDefense(this.soldierNum);
			}
		}

		/// <summary>遠隔攻撃力用係数</summary>
		public double RangeDefenseHeroFactor
		{
			get
			{
				return this.isHeroBonusEffect ? this.GetHero().EffectRangeDefensePowerValue : 1.0;
			}
		}

		/// <summary>技術によって遠隔攻撃力にかかる係数</summary>
		public double RangeDefenseTechnologyFactor
		{
			get
			{
				return 1.0d + Permillion.ToRate(streangthenFactor.techRangeDefense);
			}
		}

		/// <summary>
		/// 指定した兵数から算出される遠隔攻撃力
		/// </summary>
		/// <param name="soldierNum"></param>
		/// <returns></returns>
		public double GetRangeDefense(int soldierNum)
		{
			if (this.soldierM == null)
				return 0;

			return this.soldierM.range_defense_power
				* this.RangeDefenseHeroFactor
				* Math.Sqrt(soldierNum)
				* (1.0 + this.streangthenFactor.RangeDefenseAdditionalFactor);
		}

		/// <summary>出撃時間</summary>
		public double SortieTime
		{
			get
			{
				if (this.soldierM == null)
					return 0;

				// 兵士の出撃時間
				int time = this.soldierM.period_produce_sec;

				// period_produce_sec goes through Permillion.ToRate and is then shortened by the
				// tech reduction; with no master the time is 0.
				return Permillion.ToRate(time)
					* this.PrepTimeFactor;
			}
		}

		/// <summary>技術によって出撃時間にかかる係数</summary>
		public double PrepTimeFactor
		{
			get
			{
				// The tech value is a reduction: 0.2 gives 0.8 of the base time, and anything
				// above 1.0 makes the factor 0 instead of negative.
				if (streangthenFactor.PrepTimeAdditionalFactor > 1.0d)
					return 0.0d;

				return 1.0d - streangthenFactor.PrepTimeAdditionalFactor;
			}
		}

		/// <summary>移動速度</summary>
		public double MoveSpeed
		{
			get
			{
				if (this.soldierM == null)
					return 0.0d;

				// Speed multiplies base speed, the hero multiplier and 1 plus the tech addition,
				// with no count term.
				return this.soldierM.move_speed * this.MoveSpeedHeroFactor
					* (1.0d + streangthenFactor.MoveSpeedAdditionalFactor);
			}
		}

		/// <summary>移動速度用係数</summary>
		public double MoveSpeedHeroFactor
		{
			get
			{
				return this.isHeroBonusEffect ? this.GetHero().EffectMoveSpeedValue : 1.0;
			}
		}

		/// <summary>技術によって移動速度にかかる係数</summary>
		public double MoveSpeedTechnologyFactor
		{
			get
			{
				return 1.0d + Permillion.ToRate(streangthenFactor.techMoveSpeed);
			}
		}

		/// <summary>最大射程</summary>
		public double MaxAttackRange
		{
			get
			{
				if (this.soldierM == null)
					return 0;

				// Range takes no hero multiplier, in line with MaxAttackRangeHeroFactor's constant
				// 1.0.
				return this.soldierM.max_attack_range
					* (1.0d + streangthenFactor.MaxAttackRangeAdditionalFactor);
			}
		}

		/// <summary>最大射程用係数</summary>
		public double MaxAttackRangeHeroFactor
		{
			get
			{
				return 1.0;
			}
		}

		/// <summary>技術によって最大射程にかかる係数</summary>
		public double MaxAttackRangeTechnologyFactor
		{
			get
			{
				return 1.0d + Permillion.ToRate(streangthenFactor.techMaxAtkRange);
			}
		}

		/// <summary>攻撃間隔</summary>
		public double AttackSpeed
		{
			get
			{
				double
					adf = streangthenFactor.AttackSpeedAdditionalFactor;

				// Here a reduction above 1.0 is dropped entirely, unlike PrepTimeFactor, which
				// floors to 0: 0.3 gives 0.7 of the interval, but 1.2 gives the full interval.
				if (adf > 1.0d)
					adf = 0.0d;

				// attack_speed is converted with Permillion.ToRate, then scaled by the hero
				// multiplier, which lengthens the interval when above 1.0.
				return Permillion.ToRate(this.soldierM.attack_speed)
					* this.AttackSpeedHeroFactor
					* (1.0d - adf);
			}
		}

		/// <summary>攻撃間隔用係数</summary>
		public double AttackSpeedHeroFactor
		{
			get
			{
				return this.isHeroBonusEffect ? this.GetHero().EffectAttackSpeedValue : 1.0;
			}
		}

		/// <summary>技術によって攻撃間隔にかかる係数</summary>
		public double AttackSpeedTechnologyFactor
		{
			get
			{
				double
					a = Permillion.ToRate(streangthenFactor.techAttackSpeed);

				// Same clamp as AttackSpeed: a reduction above 1.0 counts as none and gives 1.0.
				if (a > 1.0d)
					a = 0.0d;

				return 1.0d - a;
			}
		}

		/// <summary>雇用費</summary>
		public double Cost
		{
			get
			{
				return this.soldierM.cost;
			}
		}

		/// <summary>雇用費用係数</summary>
		public double CostHeroFactor
		{
			get
			{
				return 1.0;
			}
		}

		/// <summary>技術によって雇用費にかかる係数</summary>
		public double CostTechnologyFactor
		{
			get
			{
				return 1.0;
			}
		}

		/// <summary>主人のないリソースの収集速度</summary>
		[System.Obsolete("オミットされました")]
		public double ResourceGatherPower
		{
			get
			{
				return 0d;
			}
		}

		/// <summary>
		/// 技術により主人のないリソースの収集速度にかかる係数
		/// (テクノロジー参照なし旧時代の町の遺物を旧文明用にそのまま移植)
		/// </summary>
		public double ResourceGatherPowerTotalFactor
		{
			 get
			 {
				return 1.1d;
			}
		}

		/// <summary>町の占領速度</summary>
		[System.Obsolete("オミットされました")]
		public int OccupationPower
		{
			get
			{
				return 0;
			}
		}

		/// <summary>スキルのチャージ時間係数</summary>
		public double SkillChargeTimeFactor
		{
			get
			{
				// A new Skill is built from the hero on each read, using the hero's civilization
				// id and age.
				return this.hero.Skill.SkillChargeTimeFactor;
			}
		}

		/// <summary>対人ダメージ倍率</summary>
		public double AttackAntiSoldierDamageRate
		{
			get
			{
				// An additional factor of 0.25 gives 1.25; 0 leaves the damage unchanged.
				return 1.0 + this.streangthenFactor.AttackAntiSoldierDamageRateAdditionalFactor;
			}
		}
		#endregion DataModel.IHeroSoldier実装
	} //~Class
}	// ~Namespace

/*
 * Turns one army deck slot into the combat parameters of a hero unit: HP, soldier count, skill
 * timing and uses, buffs and debuffs, and the score inputs the calculation base reads. The slot
 * comes from the battalion by group id and deck index, from either the reinforcement list or the
 * active one, and most properties forward to it. Update must run each frame to count down the
 * skill duration and then the reload time. UseSkill starts both timers, and ApplySkill turns the
 * slot's state-change rows into buffs, added-effect skills, heals, debuff clearing or a
 * self-destruct. When a hero damages this unit, the attacker's added-effect skills may each roll
 * to put a debuff on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sisters;
using DataModel;
using Battle;

namespace BattleModel
{
	public class BattleHeroParameterModel : BattleCalculationResourceBasic
	{
		public readonly string DataModelKey;	// 動的なのでマスタ以外で個々の部隊を識別するために必要.
		private bool reinforcementFlag;			// true:増援、false:通常
		/// <summary>
		/// Index into the battalion's reinforcement or active list, used to pick the slot and to
		/// find this unit's hero model in SelfDestruct and CheckTargetDistance.
		/// </summary>
		private int deckIndex;
		/// <summary>
		/// Seconds left of the running skill. Above zero it blocks new uses and pauses the reload
		/// countdown.
		/// </summary>
		private float skillEndTimeLimit;
		/// <summary>
		/// Seconds before the skill can be used again. UpdateSkillTimeCount only counts it down
		/// after the duration has ended.
		/// </summary>
		private float skillReloadTimeLimit;
		/// <summary>
		/// Callback from UseSkill, run once when the duration reaches zero and then cleared.
		/// </summary>
		private Action onUseSkillEnd;
		/// <summary>
		/// Source of nearly every stat. It is fetched again on each InitParameter, including on
		/// Respawn.
		/// </summary>
		private ActiveArmy.Slot slot;

		/// <summary>
		/// The group id and deck index must name an existing slot in that battalion, because
		/// InitParameter reads the slot at once.
		/// </summary>
		public BattleHeroParameterModel(int aGroupId, int aDeckIndex, string aDataModelKey, bool aReinforcementFlag = false)
		{
			groupId = aGroupId;
			deckIndex = aDeckIndex;
			DataModelKey = aDataModelKey;
			reinforcementFlag = aReinforcementFlag;
			InitParameter();
		}

		/// <summary>
		/// Receives the requested heal value, not the HP actually gained after clamping.
		/// </summary>
		public event Action<int> OnHealed;

		public int HeroId { get { return slot.hero_m_id; } }
		/// <summary>
		/// Recomputed by the slot from HP after each damage or heal, and reset to the slot's full
		/// soldier count by InitParameter.
		/// </summary>
		public int SoldierNum { get; private set; }

		public int MaxSoldierNum { get { return slot.s_num; } }

		public int SoldierId { get { return slot.s_battle_soldier_m_id; } }

		public bool HasSkill { get { return slot.skill != null; } }

		public bool HasAllTargetSkill { get; private set; }

		public string HeroAnimationType { get { return slot.hero.AnimationType; } }

		public float SkillEndTimeLimit		{ get { return skillEndTimeLimit; } }
		public float SkillReloadTimeLimit	{ get { return skillReloadTimeLimit; } }
		public int SkillCountLimit { get { return slot.skill != null ? slot.skill.SkillCountLimit : 0; } }
		/// <summary>
		/// Uses left. It is filled to the limit only on the first spawn, so a respawn does not
		/// refill it, and UseSkill lowers it by one.
		/// </summary>
		public int SkillRemainCount { get; private set; }

		public string DeadVoice { get { return slot.hero.DeadVoice; } }
		public string AISelectAttackVoice { get { return slot.hero.AISelectAttackVoice; } }
		public string AISelectDefenceVoice { get { return slot.hero.AISelectDefenceVoice; } }
		public string AISelectOffVoice { get { return slot.hero.AISelectOffVoice; } }
		public string AISelectSearchVoice { get { return slot.hero.AISelectSearchVoice; } }
		public string SkillVoice { get { return slot.hero.SkillVoice; } }
		public string TapVoice { get { return slot.hero.TapVoice; } }

		/// <summary>
		/// These three read slot.skill without a null check, so call them only when HasSkill is
		/// true.
		/// </summary>
		public bool IsSkillBuff { get { return slot.skill.HeroSkillCategory == HeroSkillCategory.buff; } }

		public bool IsSkillDeBuff { get { return slot.skill.HeroSkillCategory == HeroSkillCategory.debuff; } }

		public bool IsSkillHeal { get { return slot.skill.HeroSkillCategory == HeroSkillCategory.heal; } }

		public HorseModelType HorseModelType { get { return slot.hero.HorseModelType; } }
		public HorseTextureType HorseTextureType { get { return slot.hero.HorseTextureType; } }

		/// <summary>
		/// Skill timers advance only while uses remain or a skill is still running. Once the last
		/// use has ended, the timers stop, and the slot updates its own state every call.
		/// </summary>
		public void Update(float elapsedTime)
		{
			if (SkillRemainCount > 0 || IsSkillTimeRemain())
			{
				UpdateSkillTimeCount(elapsedTime);
			}

			slot.Update(elapsedTime);
		}

		/// <summary>
		/// Ignored while dead or while an invincible buff exists. HP is clamped, so 300 damage on
		/// 250 HP gives 0. On death the slot's respawn count goes up and no debuffs are rolled.
		/// </summary>
		public void Damaged(int damage, BattleHeroParameterModel attackerHeroParameter = null)
		{
			if (IsDead || CanInvalidateDamage()) return;

			HP -= damage;
			HP = Mathf.Clamp(HP, 0, MaxHP);
			SoldierNum = slot.SoldierCount(HP);

			if (IsDead)
			{
				// 死んだ分のリスポーンカウント追加
				slot.IncrementSpawnCount();
				return;
			}

			if (attackerHeroParameter != null)
			{
				// Each added-effect skill held by the attacker rolls its own rate. A success
				// creates a debuff command aimed at this unit and carries the attacker's key and
				// skill icon.
				foreach (var skill in attackerHeroParameter.AddSkillEffectSkills)
				{
					// A skill with null target types matches any target. Otherwise the attacker
					// checks this unit's basic model, found by DataModelKey.
					if (skill.TargetTypes != null && !attackerHeroParameter.EnableSkillTarget(BattleBasicModel.Get(DataModelKey), skill.TargetTypes)) continue;

					if (BattleRandom.ProbabilityCheck(skill.Rate))
					{
						new AddDebuffCommand(DataModelKey, attackerHeroParameter.DataModelKey, attackerHeroParameter.SkillGraphicName, skill);
					}
				}
			}
		}

		/// <summary>
		/// Dead units cannot be healed. HP is capped at MaxHP and the soldier count follows the new
		/// HP.
		/// </summary>
		public void Heal(int healValue)
		{
			if (IsDead) return;

			HP += healValue;
			HP = Mathf.Clamp(HP, 0, MaxHP);
			SoldierNum = slot.SoldierCount(HP);

			if (OnHealed != null)
			{
				OnHealed(healValue);
			}
		}

		public void AddBuff(string userModelKey, string graphicName, SkillStateChangeTarget target, SkillEffectType effectType, int effectValue, float effectTime, bool infinity = false)
		{
			slot.buffStatus.AddBuff(userModelKey, graphicName, target, effectType, effectValue, effectTime, infinity);
		}

		public void AddDebuff(string attackerModelKey, string graphicName, AddEffectSkill skill)
		{
			// The stored added-effect time goes through Permillion.ToRate to give the debuff
			// duration.
			float effectTime = (float)Permillion.ToRate(skill.AddEffectTime);
			slot.buffStatus.AddBuff(attackerModelKey, graphicName, skill.AddEffectTarget, skill.BuffEffectType, skill.AddEffectValue, effectTime);
		}

		public void RecoveryDebuff()
		{
			slot.buffStatus.RecoveryDebuff();
		}

		public void AddSkill(SkillStateChangeTarget target, SkillEffectType effectType, int rate, int addEffectValue, int addEffectTime, float timeLimit, bool infinity, List<SkillTargetType> targetTypes)
		{
			slot.addEffectSkillStatus.AddSkill(target, effectType, rate, addEffectValue, addEffectTime, timeLimit, infinity, targetTypes);
		}

		/// <summary>
		/// Passes false, so HP, soldiers, timers, buffs and added skills reset, but the remaining
		/// skill uses carry over.
		/// </summary>
		public void Respawn()
		{
			InitParameter(false);
		}

		public bool CanOperations()
		{
			return slot.buffStatus.CanOperations();
		}

		public bool CanMove()
		{
			return slot.buffStatus.CanMove();
		}

		public bool CanAttack()
		{
			return slot.buffStatus.CanAttack();
		}

		public bool IsSkillTimeRemain()
		{
			return skillEndTimeLimit > 0;
		}

		public bool EnableSkillTarget(BattleBasicModel target)
		{
			return EnableSkillTarget(target, slot.skill.SkillTargetTypes);
		}

		/// <summary>
		/// True as soon as one listed type matches. An empty list gives false.
		/// </summary>
		public bool EnableSkillTarget(BattleBasicModel target, List<SkillTargetType> targetTypes)
		{
			int loopMax = targetTypes.Count;
			for (int i = 0; i < loopMax; i++)
			{
				if (CheckSkillTarget(targetTypes[i], target))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Passive skills are usable whenever no added-effect skill is present; remaining uses and
		/// reload are not checked for them. Active skills are blocked while the duration runs or
		/// added effects exist, and they also need a use left and a finished reload.
		/// </summary>
		public bool CanUseSkill()
		{
			if (IsDead || !HasSkill || !slot.buffStatus.CanUseSkill()) return false;

			// スキルが発動中には使用不可
			if (slot.hero.Skill.SkillType == HeroSkillType.passive)
			{
				return AddSkillEffectSkills.Count == 0;
			}

			if (IsSkillTimeRemain() || AddSkillEffectSkills.Count != 0) return false;

			return SkillRemainCount > 0 && skillReloadTimeLimit <= 0;
		}

		/// <summary>
		/// Fraction of the charge time already passed. With a 20 s charge and 5 s left, 1 - 5/20 =
		/// 0.75, and it reaches 1 when ready. It returns 0 when the hero has no skill.
		/// </summary>
		public float GetSkillReloadProgress()
		{
			if (slot.hero.Skill != null)
			{
				return 1.0f - skillReloadTimeLimit / (float)slot.hero.Skill.SkillChargeTime;
			}
			return 0;
		}

		/// <summary>
		/// The skill is applied to this unit itself before the timers start. The reload only counts
		/// down after the duration, so a 10 s skill with a 30 s charge can be used again after
		/// about 40 s.
		/// </summary>
		public bool UseSkill(Action onUseSkillEnd)
		{
			if (!CanUseSkill()) return false;

			ApplySkill(this);

			this.onUseSkillEnd = onUseSkillEnd;
			skillEndTimeLimit = (float)slot.skill.SkillTime;
			skillReloadTimeLimit = (float)slot.hero.Skill.SkillChargeTime;
			SkillRemainCount--;
			return true;
		}

		/// <summary>スキルの適用先のモデルが条件を満たしているか</summary>
		public bool CanApplySkill(BattleHeroParameterModel target)
		{
			if (target == null) return false;
			if (IsDead) return false;
			return true;
		}

		/// <summary>
		/// Handles each state-change row of the slot in order on the given target. The effect time
		/// and the rule that passive skills last forever come from the skill itself. Row types not
		/// listed do nothing.
		/// </summary>
		public void ApplySkill(BattleHeroParameterModel target)
		{
			float effectTime = (float)slot.skill.SkillTime;
			bool infinity = slot.skill.SkillType == HeroSkillType.passive;
			SkillEffectType effectType = slot.skill.SkillEffectType;

			int loopMax = slot.skillStateChangeMaster.Count;
			for (int i = 0; i < loopMax; ++i)
			{
				SkillStateChangeMaster data = slot.skillStateChangeMaster[i];

				switch (data.effect_target)
				{
				case SkillStateChangeTarget.neglect_grassland_field:
				case SkillStateChangeTarget.neglect_ford_field:
				case SkillStateChangeTarget.neglect_river_field:
				case SkillStateChangeTarget.neglect_sea_field:
				case SkillStateChangeTarget.neglect_wasteland_field:
				case SkillStateChangeTarget.neglect_desert_field:
				case SkillStateChangeTarget.neglect_hill_field:
				case SkillStateChangeTarget.neglect_mount_field:
				case SkillStateChangeTarget.neglect_forest_field:
				case SkillStateChangeTarget.attack_power:
				case SkillStateChangeTarget.attack_speed:
				case SkillStateChangeTarget.defence:
				case SkillStateChangeTarget.move_speed:
					target.AddBuff(DataModelKey, SkillGraphicName, data.effect_target, effectType, data.effect_value, effectTime, infinity);
					break;

				case SkillStateChangeTarget.invincible:
					target.RecoveryDebuff(); // デバフ回復と併用
					target.AddBuff(DataModelKey, SkillGraphicName, data.effect_target, effectType, data.effect_value, effectTime, infinity);
					break;

				// These become added-effect skills on the target, with the row's rate, value and
				// time and the skill's target types. They are rolled in Damaged whenever the
				// target later hits another hero.
				case SkillStateChangeTarget.escape:
				case SkillStateChangeTarget.stun:
				case SkillStateChangeTarget.stop_moving:
				case SkillStateChangeTarget.slow:
				case SkillStateChangeTarget.poison:
				case SkillStateChangeTarget.confuse:
					target.AddSkill(data.effect_target, effectType, data.rate, data.effect_value, data.effect_time, effectTime, infinity, slot.skill.SkillTargetTypes);
					break;

				case SkillStateChangeTarget.repair_hp:
					// The heal is a share of the caster's MaxHP, not the target's, and it is
					// rounded down.
					int healValue = (int)Mathf.Floor((float)(MaxHP * Permillion.ToRate(data.effect_value)));
					target.Heal(healValue);
					break;

				case SkillStateChangeTarget.immunity:
					target.RecoveryDebuff();
					break;

				// Runs SelfDestruct on the target, which uses the target's own group, deck index
				// and HP.
				case SkillStateChangeTarget.final_strike:
					target.SelfDestruct();
					break;

				default:
					break;
				}
			}
		}

		public bool CanInvalidateDamage()
		{
			return slot.buffStatus.ExistBuff(SkillStateChangeTarget.invincible);
		}

		/// <summary>
		/// The slot must be fetched first, because every value after it reads the slot, including
		/// the thumbnail names built from the hero graphic name.
		/// </summary>
		private void InitParameter(bool isFirstSpawn = true)
		{
			var battalion = BattleBattalionModel.Get(groupId);
			slot = reinforcementFlag ? battalion.reinforcementArmy[deckIndex] : battalion.activeArmy[deckIndex];

			MaxHP = slot.Hp;
			HP = slot.Hp;

			SoldierNum = slot.s_num;
			skillReloadTimeLimit = 0;
			skillEndTimeLimit = 0;

			if (isFirstSpawn)
			{
				SkillRemainCount = SkillCountLimit;
			}

			slot.addEffectSkillStatus.Clear();

			slot.buffStatus.Clear();

			// A slot without a skill has no all-target skill.
			HasAllTargetSkill = slot.skill != null && slot.skill.ContainsAllTargetSkill;

			HeroThumbBundleFile = DMUtility.HeroThumbnailToAssetBundleFIle(HeroGraphicName, false);
			HeroThumbBundleName = DMUtility.HeroThumbnailToAssetBundle(HeroGraphicName, false);
		}

		/// <summary>
		/// The duration is counted before the reload. The frame in which the duration ends does not
		/// also reduce the reload.
		/// </summary>
		private void UpdateSkillTimeCount(float elapsedTime)
		{
			// スキルが使用起動中に経過時間分の差し引きをする.
			if (IsSkillTimeRemain())
			{
				skillEndTimeLimit -= elapsedTime;
				if (!IsSkillTimeRemain())
				{
					if (onUseSkillEnd != null)
					{
						onUseSkillEnd();
						onUseSkillEnd = null;
					}
				}
			}
			// スキルが再使用待機時間中に経過時間分の差し引きをする.
			else if (skillReloadTimeLimit > 0.0f)
			{
				// The clamp stops the reload at zero: 0.3 s left with 0.5 s elapsed gives 0.
				skillReloadTimeLimit = Mathf.Clamp(skillReloadTimeLimit - elapsedTime, 0f, skillReloadTimeLimit);
			}
		}

		/// <summary>
		/// Matches by the target's model class and its side. Heroes match battalion types,
		/// buildings match building types and weapons match weapon types. The side is found by
		/// comparing the group id with the enemy or player army. Any other model class never
		/// matches.
		/// </summary>
		private bool CheckSkillTarget(SkillTargetType type, BattleBasicModel target)
		{
			// 兵士タイプ
			if (target is BattleHeroModel)
			{
				if (type == SkillTargetType.all_enemy_battalion || type == SkillTargetType.enemy_battalion)
				{
					if (target.GroupId == BattleCondition.EnemyArmy.GroupID)
					{
						return true;
					}
				}

				if (type == SkillTargetType.all_player_battalion || type == SkillTargetType.player_battalion)
				{
					if (target.GroupId == BattleCondition.MyArmy.GroupID)
					{
						return true;
					}
				}

				return false;
			}

			// 建物
			if (target is BattleBuildingModel)
			{
				if (type == SkillTargetType.all_enemy_building || type == SkillTargetType.enemy_building)
				{
					if (target.GroupId == BattleCondition.EnemyArmy.GroupID)
					{
						return true;
					}
				}

				if (type == SkillTargetType.all_player_building || type == SkillTargetType.player_building)
				{
					if (target.GroupId == BattleCondition.MyArmy.GroupID)
					{
						return true;
					}
				}

				return false;
			}
			// 兵器
			if (target is BattleWeaponModel)
			{
				if (type == SkillTargetType.all_enemy_weapon || type == SkillTargetType.enemy_weapon)
				{
					if (target.GroupId == BattleCondition.EnemyArmy.GroupID)
					{
						return true;
					}
				}

				if (type == SkillTargetType.all_player_weapon || type == SkillTargetType.player_weapon)
				{
					if (target.GroupId == BattleCondition.MyArmy.GroupID)
					{
						return true;
					}
				}
			}

			return false;
		}

		public override float UnwalkableRadius { get { return 30f; } }
		public override double MaxAttackRange { get { return slot.MaxAttackRange(); } }

		public override float AttackSpeed
		{
			get { return slot.AttackSpeed(); }
		}

		public override double ProductionCost { get { return slot.Cost; } }

		public override double ProductionTime { get { return slot.SortieTime; } }

		public override double FieldView { get { return Model.Instance.D.Constant.BATTLE_EYESIGHT_EXTENT; } }

		/// <summary>
		/// Uses the grassland speed no matter what terrain the unit is on.
		/// </summary>
		public double MoveSpeed { get { return slot.MoveSpeed(FieldState.Grassland); } }
		public int OccupationPower { get { return slot.GetOccupationPower(); } }
		public string HeroGraphicName { get { return slot.h_graphic; } }
		public string SoldierGraphicName { get { return slot.s_graphic; } }
		public string SoldierGraphic2DName { get { return slot.s_graphic2D; } }
		public string SoldierTextureName { get { return slot.s_tex_name; } }
		public HorseModelType SoldierHorseModelType { get { return slot.s_horse_model_type; } }
		public HorseTextureType SoldierHorseTextureType { get { return slot.s_horse_texture_type; } }
		public string SoldierTypeIconName { get { return slot.SoldierTypeIcon; } }
		/// <summary>
		/// Without a skill this gives a fixed placeholder text instead of an empty string.
		/// </summary>
		public string SkillName { get { return slot.skill != null ? slot.skill.Name : "skill none."; } }
		public string SkillDescription { get { return slot.skill != null ? slot.skill.Description : string.Empty; } }
		public string SkillShortDescription { get { return slot.skill != null ? slot.skill.ShortDescription : string.Empty; } }
        public string SkillGraphicName { get { return slot.skill != null ? DMUtility.SkillIconName(slot.skill) : string.Empty; } }
		public bool IsSkillTimeZero { get { return slot.skill != null ? slot.skill.SkillTime == 0 : false; } }
		/// <summary>
		/// Gives -1 when there is no skill or the slot has no skill id.
		/// </summary>
		public int SkillID { get { return slot.skill != null ? (slot.skill_m_id.HasValue ? slot.skill_m_id.Value : -1) : -1; } }
		public HeroSkillCategory SkillCategory { get { return slot.skill != null ? slot.skill.HeroSkillCategory : 0; } }
		public BuffStatus BuffStatuses { get { return slot.buffStatus; } }
		public SoldierCategory SoldierCategory { get { return slot.SoldierCategory; } }
		public string SoldierName { get { return slot.s_Name; } }
		public SoldierType SoldierType { get { return slot.s_soldier_type; } }
		public SkillEffectType SkillEffectType { get { return slot.skill != null ? slot.skill.SkillEffectType : SkillEffectType.sk000; } }

		public HeroSkillType SkillType { get { return slot.skill != null ? slot.skill.SkillType : HeroSkillType.active; } }
		public List<AddEffectSkill> AddSkillEffectSkills { get { return slot.addEffectSkillStatus.GetSkillList(); } }
		public string ModelName { get { return slot.h_Name; } }
		public int Level { get { return slot.level; } }
		public int HeroMasterId { get { return slot.hero_m_id; } }
		public IMotionData HeroMotionEventData { get { return slot.h_motion_data; } }
		public IMotionData SoldierMotionEventData { get { return slot.s_motion_event; } }
		public string HeroThumbBundleFile { get; private set; }
		public string HeroThumbBundleName { get; private set; }

		public override double DamageSource()
		{
			return slot.OurDamageSource();
		}

		public override double AttackScore()
		{
			return slot.OurAttackScore(SoldierNum);
		}

		public override double DefenseScore(bool shortRangeFlag)
		{
			return slot.OurDefenseScore(SoldierNum, shortRangeFlag);
		}

		public override double AttackSkillFactor()
		{
			return slot.OurAttackSkillFactor();
		}

		public override double DefenseSkillFactor()
		{
			return slot.OurDefenseSkillFactor();
		}

		public override double AttackAntiSoldierDamageRate()
		{
			return slot.AttackAntiSoldierDamageRate;
		}

		public override bool ShortRangeAttackFlag() { return !slot.s_range_attack_flag; }
		public override BattleObjectType ObjectType() { return slot.battleObjectType; }

		/// <summary>
		/// Collects every other sortying hero, every sortying weapon, every completed building and
		/// every worker within range of this hero, on any side. Each of them takes damage, and then
		/// this hero takes its full HP as damage with no attacker.
		/// </summary>
		private void SelfDestruct()
		{
			BattleHeroModel heroModel = BattleBattalionModel.Get(groupId).GetHero(deckIndex);
			List<BattleBasicModel> targets = new List<BattleBasicModel>();

			List<BattleHeroModel> heroModels = BattleHeroModel.HeroModels;
			for (int i = 0, count = heroModels.Count; i < count; ++i)
			{
				BattleHeroModel hero = heroModels[i];
				if (CheckTargetDistance(hero))
				{
					if(!heroModel.Equals(hero) && hero.IsSortying())
					{
						targets.Add(hero);
					}
				}
			}

			List<BattleWeaponModel> weaponModels = BattleWeaponModel.WeaponModels;
			for (int i = 0, count = weaponModels.Count; i < count; ++i)
			{
				BattleWeaponModel weapon = weaponModels[i];
				if (CheckTargetDistance(weapon))
				{
					if (weapon.IsSortying())
					{
						targets.Add(weapon);
					}
				}
			}

			List<BattleBuildingModel> buildingModels = BattleBuildingModel.BuildingModels;
			for (int i = 0, count = buildingModels.Count; i < count; ++i)
			{
				BattleBuildingModel building = buildingModels[i];
				if (CheckTargetDistance(building))
				{
					if (building.IsCompletion())
					{
						targets.Add(building);
					}
				}
			}

			List<BattleWorkerModel> workerModels = BattleWorkerModel.WorkerModels;
			for (int i = 0, count = workerModels.Count; i < count; ++i)
			{
				BattleWorkerModel worker = workerModels[i];
				if (CheckTargetDistance(worker))
				{
					targets.Add(worker);
				}
			}

			// Stays 0 if no final_strike row exists. With several such rows, the last one wins.
			int damage = 0;
			foreach (var data in slot.skillStateChangeMaster)
			{
				if(data.effect_target == SkillStateChangeTarget.final_strike)
				{
					// The effect value is read as millionths of current HP: HP 400 and value
					// 500000 give 200 damage.
					damage = (int)(HP * (data.effect_value / 1000000f));
				}
			}

			foreach (BattleBasicModel unit in targets)
			{
				unit.Damaged(heroModel, damage);
			}
			
			targets.Clear();

			heroModel.Damaged(null, HP);
		}

		/// <summary>
		/// Compares squared distances against 110 squared, which is 12100, so no square root is
		/// needed. A unit exactly 110 away counts as in range.
		/// </summary>
		private bool CheckTargetDistance(BattleBasicModel basicModel)
		{
			float RANGE = 110f;
			BattleHeroModel heroModel = BattleBattalionModel.Get(groupId).GetHero(deckIndex);

			float dist = Vector3.SqrMagnitude(basicModel.Position - heroModel.Position);
			RANGE *= RANGE;

			if (dist <= RANGE)
			{
				return true;
			}
			return false;
		}
	}
}

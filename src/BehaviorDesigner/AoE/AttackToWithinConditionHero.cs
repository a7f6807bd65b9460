/*
 * Attacks only while the hero named by the current win condition is alive in the executor's group.
 * Targets are found without a base distance limit and are then kept only while one stays within
 * chase range of that hero. OnStart finds the hero; OnUpdate fails when the hero is missing, dead
 * or not in the executor's group.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	[TaskCategory("AoE"), TaskDescription("イベントポイントからの距離を見た攻撃する。攻撃対象と離れている場合は対象まで移動して攻撃する。")]
	public class AttackToWithinConditionHero : AttackToBase
	{
		[SerializeField] float maxChaseDistance = -1f;

		protected override BattleModel.BattleBasicModel DistanceBaseModel { get { return null; } }

		BattleModel.BattleHeroModel conditionHeroModel;

		public override void OnAwake()
		{
			base.OnAwake();
			// Raises the chase limit to at least EnemySearchDistance when both are set; a chase
			// value of -1 stays unlimited.
			if (this.EnemySearchDistance > -1f && -1f < this.maxChaseDistance && this.maxChaseDistance < this.EnemySearchDistance) { this.maxChaseDistance = this.EnemySearchDistance; }
		}

		public override void OnStart()
		{
			// Looks through the battalion whose group id is the enemy army's and picks the first
			// hero whose HeroId equals the win condition's target id. The lookup runs before
			// base.OnStart.
			BattleModel.BattleWinLoseCondition model = BattleModel.BattleWinLoseConditionModel.GetCurrentWinCondition();
			conditionHeroModel = null;
			BattleModel.BattleBattalionModel battalion = BattleModel.BattleBattalionModel.Get(DataModel.BattleCondition.EnemyArmy.GroupID);
			List<BattleModel.BattleHeroModel> lst = battalion.GetHeroes(true);
			for (int i = 0, count = lst.Count; i < count; i++)
			{
				BattleModel.BattleHeroModel hero = lst[i];
				if (hero == null) { continue; }
				if (hero.HeroId == model.TargetId)
				{
					conditionHeroModel = hero;
					break;
				}
			}
			base.OnStart();
		}

		public override TaskStatus OnUpdate()
		{
			// A dead hero is also cleared, so later checks fail quickly until the next OnStart.
			if (conditionHeroModel == null || conditionHeroModel.HeroParam.IsDead)
			{
				conditionHeroModel = null;
				return TaskStatus.Failure;
			}
			if (conditionHeroModel.GroupId != this.Executor.ModelAdaptor.GroupId)
			{
				return TaskStatus.Failure;
			}
			return base.OnUpdate();
		}

		protected override bool SearchTargets()
		{
			if (conditionHeroModel == null || conditionHeroModel.HeroParam.IsDead) { return false; }

			BattleModel.BattleBasicModel battleModel = this.Executor.ModelAdaptor.BattleDataModel;
			// The base search runs on every call. Because DistanceBaseModel is null, it applies no
			// distance filter, and its result is replaced by the checks below.
			base.SearchTargets();
			// If no held target is within chase range of the hero's center, all targets are
			// released and the search result becomes false.
			if (battleModel.AttackTargets.Count > 0 && this.EnemySearchDistance > -1)
			{
				List<BattleModel.BattleBasicModel> results = battleModel.AttackTargets.FindAll(target =>
				{
					return target.CheckDistance(this.conditionHeroModel.CenterPosition, maxChaseDistance);
				});
				if (results.Count > 0)
				{
					return true;
				}
				else
				{
					foreach (BattleModel.BattleBasicModel model in battleModel.AttackTargets)
					{
						model.RemoveFromFireEnemies(battleModel);
					}
					battleModel.AttackTargets.Clear();
				}

			}
			return battleModel.AttackTargets.Count > 0;
		}
	}
}

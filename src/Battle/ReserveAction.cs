/*
 * Keeps a static queue of pending hero sorties, each pairing a hero with the building it leaves
 * from. A new instance replaces the hero's earlier live reservation and appends itself, while
 * cancelling only flags entries. Update, called repeatedly, drops flagged entries, renumbers the
 * rest and lets only the head entry issue its sortie once its battalion allows it, so sorties go
 * out one at a time in reservation order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	public class ReserveAction
	{
		private BattleModel.BattleHeroModel spawnHero;
		private BattleModel.BattleBuildingModel spawnBuilding;
		private BattleModel.BattleBattalionModel battalionModel;

		private static List<ReserveAction> actionList = new List<ReserveAction>();

		/// <summary>
		/// This is a 1-based queue position that Update refreshes after removals. Until then
		/// cancelled entries keep their slots: with 1, 2, 3 and 2 cancelled, GetReserveIds returns
		/// 1 and 3 until Update renumbers to 1, 2.
		/// </summary>
		public int ReserveIndex { get; private set; }
		/// <summary>
		/// This is set by Cancel or after the sortie is issued, and the entry stays listed until
		/// the next Update.
		/// </summary>
		public bool Remove { get; private set; }

		public ReserveAction(BattleModel.BattleHeroModel spawnHero, BattleModel.BattleBuildingModel spawnBuilding)
		{
			// With a null argument the object is built but never queued, so it has no effect.
			if (spawnHero == null || spawnBuilding == null)
				return;

			this.spawnHero = spawnHero;
			this.spawnBuilding = spawnBuilding;

			// The hero's earlier live reservation is flagged first, so at most one live entry per
			// hero remains.
			Cancel(spawnHero);
			battalionModel = BattleModel.BattleBattalionModel.Get(spawnHero.GroupId);
			// Without a battalion the reservation is never queued, though any earlier one for the
			// hero stays cancelled.
			if (battalionModel == null)
				return;
			
			actionList.Add(this);
			// The count after the add equals this entry's 1-based position.
			ReserveIndex = actionList.Count;
		}

		public static void Initialize()
		{
			actionList.Clear();
		}

		public static ReserveAction CheckReserve(BattleModel.BattleHeroModel heroModel)
		{
			if (heroModel == null)
				return null;

			for (int i = 0, c = actionList.Count; i < c; i++)
			{
				// Returns the first match that is not already flagged for removal.
				if (actionList[i].spawnHero == heroModel && !actionList[i].Remove)
				{
					return actionList[i];
				}
			}
			return null;
		}

		public static void Cancel(BattleModel.BattleHeroModel removeModel)
		{
			ReserveAction action = CheckReserve(removeModel);
			if (action != null)
			{
				action.Remove = true;
			}
		}

		public static void CancelAll(BattleModel.BattleBuildingModel buildingModel)
		{
			for (int i = 0, c = actionList.Count; i < c; i++)
			{
				ReserveAction action = actionList[i];
				if (buildingModel == action.spawnBuilding)
				{
					Cancel(action.spawnHero);
				}
			}
		}

		public static List<int> GetReserveIds(BattleModel.BattleBasicModel buildingModel)
		{
			// spawn待機状態が一致するbuildingModelか
			bool same = false;
			if (buildingModel is BattleModel.BattleGarrisonModel || buildingModel is BattleModel.BattleFrontlineBaseModel)
				same = true;

			if (same == false)
				return null;
			
			var list = new List<int>();
			for (int i = 0, c = actionList.Count; i < c; i++)
			{
				ReserveAction action = actionList[i];
				if (action.Remove)
					continue;
				if (action.spawnBuilding != buildingModel)
					continue;

				list.Add(action.ReserveIndex);
			}
			return list;
		}

		public static void Update()
		{
			bool remove = false;
			// It walks backwards so RemoveAt does not shift entries not yet visited.
			for (int i = actionList.Count - 1; i >= 0; i--)
			{
				if (actionList[i].Remove)
				{
					actionList.RemoveAt(i);
					remove = true;
				}
			}

			if (remove)
			{
				for (int i = 0, c = actionList.Count; i < c; i++)
				{
					actionList[i].ReserveIndex = i + 1;
				}
			}

			// Only the head is tried, so entries behind it wait even if they could sortie now.
			if (actionList.Count > 0 && actionList[0].CanAction())
				actionList[0].Action();
		}

		private bool CanAction()
		{
			return battalionModel.CanSortieHero(spawnHero.ModelKey, spawnBuilding.ModelKey);
		}

		private void Action()
		{
			// HeroSortieCommand初期化でmodelにactiveArmyがセットされる。
			// battalionModel.SortieHeroでセットされた時点ではactiveArmyが不整合状態であるためここで実行
			new HeroSortieCommand(spawnHero, spawnBuilding);
			new ForceMoveCommand(spawnHero).TargetPosition = spawnBuilding.SortiePosition;
			Remove = true;
		}
	}
}

/*
 * Turns per-tick polling of the city state into callbacks. Per-building one-shot actions fire once
 * a building reaches a static status, and production actions fire at each soldier-production
 * period boundary and on completion. Callers register actions by building id, and registering
 * again for the same id replaces the earlier action. OnClock must be called repeatedly for
 * anything to fire. It also schedules and starts an autosave, keeping the pending deadline in
 * SaveTime between ticks until the save callback clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataModelImplements;

namespace DataModel
{
    public class DataModelObserver
    {
        // ビルディング処理
        readonly Dictionary<int, Action<int>> OnBuildingStatusChange = new Dictionary<int, Action<int>>();
        public void AddOnBuildingStatusChange(int buildingId, Action<int> action)
        {
            OnBuildingStatusChange[buildingId] = action;
        }
        public void RemoveOnBuildingStatusChange(int buildingId)
        {
            if (OnBuildingStatusChange.ContainsKey(buildingId))
            {
                OnBuildingStatusChange.Remove(buildingId);
            }
        }

        // 兵生産完了処理
        public event Action<int> OnProduceSoldier;

        // 兵生産処理
        readonly Dictionary<int, Action<int>> OnProduceSoldierBuilding = new Dictionary<int, Action<int>>();
        public void AddOnProduceSoldierBuilding(int buildingId, Action<int> action)
        {
            OnProduceSoldierBuilding[buildingId] = action;
        }
        public void RemoveOnProduceSoldierBuilding(int buildingId)
        {
            if (OnProduceSoldierBuilding.ContainsKey(buildingId))
            {
                OnProduceSoldierBuilding.Remove(buildingId);
            }
        }

        public bool Autosave;
        long SaveTime = long.MaxValue;

        /// <summary>
        /// Building actions are one-shot: each one is invoked with its building id and unregistered
        /// in the same pass, once that building reports a static status.
        /// </summary>
        public void OnClock()
        {
            foreach (var b in G.city.InternalBuilding)
            {
                if (OnBuildingStatusChange.ContainsKey(b.BuildingId) == false)
                {
                    continue;
                }

                if (b.IsStaticStatus == false)
                {
                    continue;
                }

                OnBuildingStatusChange[b.BuildingId](b.BuildingId);
                RemoveOnBuildingStatusChange(b.BuildingId);
            }

            foreach (var m in G.city.ProducingSoldiers.Values) {
                if (OnProduceSoldierBuilding.ContainsKey(m.BuildingId) == false) {
                    continue;
                }

                var remaining = m.RemainingTimeTotal;
                var period = m.GetPeriod();
                // Fires when production is done (remaining <= 0) or when remaining sits exactly on
                // a period boundary. With period 10, remaining 30 fires and 25 is skipped.
                if (remaining > 0 && (remaining % period) != 0) {
                    continue;
                }

                if (OnProduceSoldier != null) {
                    OnProduceSoldier(m.BuildingId);
                }

                OnProduceSoldierBuilding[m.BuildingId](m.BuildingId);

                // Production actions stay registered across period boundaries and are removed only
                // on completion.
                if (remaining <= 0) {
                    OnProduceSoldierBuilding.Remove(m.BuildingId);
                }
            }

            // No autosave is scheduled or started before the tutorial is cleared or while the
            // technology tutorial is in progress.
            if (G.playerService.IsTutorialClear == false || G.personDataService.TechnologyTutorialProgress == TechnologyTutorialProgress.Started) {
                return;
            }

            if (Autosave)
            {
                if (G.commandQueue.Count > 0 || G.objectiveService.Updated) {
                    // Schedules the save no sooner than AUTOSAVE_DELAY from now and no sooner than
                    // AUTOSAVE_PERIOD after the last save. Min keeps an already scheduled time
                    // from being pushed later. For example, now 100, delay 5, last save 90 and
                    // period 30 give max(105, 120) = 120.
                    SaveTime = Math.Min(SaveTime, Math.Max(G.Clock.Now + Constants.AUTOSAVE_DELAY, G.interiorServiceRemote.LastSaveTime + Constants.AUTOSAVE_PERIOD));
                }
                if (G.interiorServiceRemote.IsSaving == false && G.Clock.Now >= SaveTime) {
                    // SaveTime returns to long.MaxValue only in the save callback, so the deadline
                    // stays set until a save actually finishes.
                    G.interiorServiceRemote.Save(() => { SaveTime = long.MaxValue; }, false);
                }
            }
        }
    }
}

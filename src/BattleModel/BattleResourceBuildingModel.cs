/*
 * A resource-producing building that registers itself in a static list. Once built, and while
 * alive, it counts down a timer that sends a harvester to the nearest resource land that can still
 * be harvested. The first harvester waits BATTLE_WORKER_FIRST_INTERVAL and later ones wait
 * BATTLE_WORKER_INTERVAL, both converted from constants. When damaged, it first flags danger for
 * its own group on a harvestable land within 300 units, then passes the damage to the base class.
 * Entries leave the list through RemoveModels or when Initialize empties it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BattleModel
{
    public class BattleResourceBuildingModel : BattleBuildingModel
    {
        //--------------------------------------------------
        static private List<BattleResourceBuildingModel> resourceBuildings = new List<BattleResourceBuildingModel>();

        static public List<BattleResourceBuildingModel> ResourceBuildings
        {
            get { return resourceBuildings; }
        }

        private float harvesterSpawnInterval;
        private float harvesterSpawnIntervalCounter;

        //--------------------------------------------------
        public BattleResourceBuildingModel(int aGroupId, int aMasterId, Vector3 buildPosition,bool aInitialPlacement=false)
            : base(aGroupId, aMasterId, buildPosition, aInitialPlacement)
        {
            // オブジェクトリスト化
            resourceBuildings.Add(this);

            //
            harvesterSpawnIntervalCounter = (float)DataModel.Permillion.ToRate(Model.Instance.D.Constant.BATTLE_WORKER_FIRST_INTERVAL);
            harvesterSpawnInterval = (float)DataModel.Permillion.ToRate(Model.Instance.D.Constant.BATTLE_WORKER_INTERVAL);
        }

        //--------------------------------------------------
        static public void Initialize()
        {
            resourceBuildings.Clear();
        }

        //--------------------------------------------------
        public BattleResourceLandModel GetNearResourceLand(int filterRangeSqr = 0)
        {
            BattleResourceLandModel nearResourceLand = null;
            float sqrMagnitude = float.MaxValue;

            int count = BattleResourceLandModel.ResourceLands.Count;
            for (int i = 0; i < count; ++i)
            {
                BattleResourceLandModel model = BattleResourceLandModel.ResourceLands[i];
                var dist = Vector3.SqrMagnitude(model.CenterPosition - this.CenterPosition);
                if (filterRangeSqr > 0 && dist > filterRangeSqr)
                {
                    continue;
                }

                if (model.CanHarvest && sqrMagnitude > dist)
                {
                    sqrMagnitude = dist;
                    nearResourceLand = model;
                }
            }

            return nearResourceLand;
        }

        //--------------------------------------------------
        protected override void Step(float elapsedTime)
        {
            base.Step(elapsedTime);

            // The timer runs only after construction completes, and stops while the building is
            // dead.
            if (IsCompletion() && !ParameterModel.IsDead) 
            {
                harvesterSpawnIntervalCounter-= elapsedTime;
                if (harvesterSpawnIntervalCounter <= 0)
                {
                    SpawnHarvester();
                }
            }
        }

        //--------------------------------------------------
        protected override void RemoveModels()
        {
            base.RemoveModels();

            // オブジェクトリストから削除
            resourceBuildings.Remove(this);
        }

        //--------------------------------------------------
        // 攻撃通知を受け取る
        public override void Damaged(BattleBasicModel attacker, int damage)
        {
            // 90000 is a squared distance, so only lands within 300 units are considered.
            var nearResourceLand = GetNearResourceLand(90000);//300
            if (nearResourceLand != null)
            {
                nearResourceLand.UpdateDanger(GroupId, CenterPosition, true);
            }
            base.Damaged(attacker, damage);
        }

        //--------------------------------------------------
        void SpawnHarvester()
        {
            var nearResourceLand = GetNearResourceLand();
            // When there is no harvestable land the counter is not reset. It stays at or below
            // zero, so the spawn is tried again on every later Step.
            if (nearResourceLand == null)
            {
                return;
            }

            new Battle.HarvesterSortieCommand( GroupId,ModelKey,nearResourceLand.ModelKey);

            harvesterSpawnIntervalCounter = harvesterSpawnInterval;

        }
    }
}

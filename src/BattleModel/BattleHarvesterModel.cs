/*
 * Models a resource-gathering worker that moves to a resource land, harvests once, returns to a
 * building and is then removed. Step dispatches on Status: Move, Harvest and Return each run their
 * own method, and End removes the model. SetSpawnInfo has to be called before the first Step,
 * because Harvest reads SpawnBuilding and TargetResourceLand without null checks. The carried
 * amount is credited to the battalion by ObtainResources, and arrival home creates a
 * HarvestCommand.
 */
using System;
using System.Collections.Generic;
using Battle;
using Sisters;
using UnityEngine;

namespace BattleModel
{
    /// <summary>
    /// リソース採取兵
    /// </summary>
    public class BattleHarvesterModel : BattleBasicModel
    {
        /// <summary>
        /// 状態
        /// </summary>
        public enum HarvesterStatus
        {
            /// <summary>
            /// None is the default value of the status field, so the constructor's switch to Move
            /// is a real change that the setter stores.
            /// </summary>
            None = 0,
            /// <summary>
            /// 移動
            /// </summary>
            Move,
            /// <summary>
            /// 採取
            /// </summary>
            Harvest,
            /// <summary>
            /// 帰還中
            /// </summary>
            Return,
            /// <summary>
            /// 終了
            /// </summary>
            End,

            Max
        }
        
        private const float moveEndDistance = 15.0f;
        /// <summary>
        /// This is 15 squared; the return trip passes it to MoveTo while CheckDistance gets 15, and
        /// the outbound trip pairs 100 with 10 in the same way.
        /// </summary>
        private const float moveEndDistanceSqrt = 225.0f;

        private HarvesterStatus status;
        /// <summary>
        /// This is set once in the constructor and never reset, so each harvester harvests only
        /// once.
        /// </summary>
        private float harvestTimeCounter;
        private BattleHarvesterParameterModel harvesterParameterModel;
        /// <summary>
        /// Harvest sets this from what the land gives up, and ObtainResources credits it and sets
        /// it back to zero.
        /// </summary>
        private int carryingResourceAmount;

        public event Action<BattleHarvesterModel> OnHarvesterStatusChanged;

        /// <summary>
        /// 生成したハーベスタのリスト
        /// </summary>
        private static List<BattleHarvesterModel> harvesterModels = new List<BattleHarvesterModel>();

        /// <summary>
        /// ハーベスタモデルのリスト
        /// </summary>
        public static List<BattleHarvesterModel> HarvesterModels
        {
            get
            {
                return harvesterModels;
            }
        }

        /// <summary>
        /// リソース採取兵モデル
        /// </summary>
        /// <param name="aGroupId"></param>
        public BattleHarvesterModel(int aGroupId) : base(aGroupId)
        {
            harvesterModels.Add(this);
            ParameterModel = new BattleHarvesterParameterModel(aGroupId);
            harvesterParameterModel = ParameterModel as BattleHarvesterParameterModel;
            harvestTimeCounter = (float)DataModel.Permillion.ToRate(Model.Instance.D.Constant.BATTLE_RESOURCE_GET_WAIT_TIME);
            Status = HarvesterStatus.Move;
        }

        /// <summary>
        /// 状態
        /// </summary>
        public HarvesterStatus Status
        {
            get { return status; }
            private set
            {
                // Repeated assignments of the same state are ignored, so OnHarvesterStatusChanged
                // fires only on real changes.
                if (status == value)
                {
                    return;
                }
                status = value;
                if (OnHarvesterStatusChanged != null)
                {
                    OnHarvesterStatusChanged(this);
                }
            }
        }

        /// <summary>
        /// 移動先リソースランド
        /// </summary>
        public BattleResourceLandModel TargetResourceLand { get; set; }

        /// <summary>
        /// スポーン建造物
        /// </summary>
        public BattleBuildingModel SpawnBuilding { get; set; }

        public override string ModelName
        {
            get { return harvesterParameterModel.ModelName; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public static void Initialize()
        {
            harvesterModels.Clear();
        }

        public override bool IsMovableUnit()
        {
            return false;
        }

        public override bool IsMilitaryUnit()
        {
            return false;
        }

        /// <summary>
        /// 移動可能か
        /// </summary>
        public override bool CanMove()
        {
            return true;
        }

        /// <summary>
        /// 出現情報を設定
        /// </summary>
        /// <param name="spawnBuilding"></param>
        /// <param name="targetResourceLand"></param>
        public void SetSpawnInfo(BattleBuildingModel spawnBuilding, BattleResourceLandModel targetResourceLand)
        {
            TargetResourceLand = targetResourceLand;
            SpawnBuilding = spawnBuilding;
            Position = CalcWorkerSpawnPosition(spawnBuilding.CenterPosition, targetResourceLand.CenterPosition);
            // The order matters: the target is computed from the land center and the spawn
            // position just assigned.
            TargetPosition = CalcWorkerSpawnPosition(targetResourceLand.CenterPosition, Position);
            
        }

        /// <summary>
        /// 資源を採取せず帰還する変更
        /// </summary>
        public bool ForceReturnHome()
        {
            // A harvester that has already ended cannot be sent back; otherwise the return
            // building is chosen again, and any carried amount is kept.
            if (Status == HarvesterStatus.End)
            {
                return false;
            }
            SpawnBuilding = GetReturnBuilding();
            if (SpawnBuilding == null)
            {
                // With no building to return to, the harvester ends and is removed on its next
                // Step.
                Status = HarvesterStatus.End;
                return false;
            }
            TargetPosition = CalcWorkerSpawnPosition(SpawnBuilding.CenterPosition, Position);
            Status = HarvesterStatus.Return;
            return true;
        }

        /// <summary>
        /// 終了まで飛ばす
        /// </summary>
        public void Hide()
        {
            if (Status == HarvesterStatus.End)
            {
                return;
            }
            // The model is removed on the next Step, which handles End.
            Status = HarvesterStatus.End;
        }

        public override void Damaged(BattleBasicModel attacker, int damage)
        {
            //今は無敵
        }

        /// <summary>
        /// リソース取得
        /// </summary>
        /// <param name="target"></param>
        public void ObtainResources(BattleResourceLandModel target)
        {
            // An empty load returns without touching the battalion, and zeroing after the credit
            // means a second call adds nothing.
            if (carryingResourceAmount <= 0)
            {
                return;
            }

            BattleBattalionModel battle = BattleBattalionModel.Get(GroupId);
            battle.IncreaseResources(carryingResourceAmount);
            battle.HasHarvestedResources = true;
            carryingResourceAmount = 0;
        }
        
        
        /// <summary>
        /// 毎フレーム処理
        /// </summary>
        /// <param name="elapsedTime">経過時間</param>
        protected override void Step(float elapsedTime)
        {
            // None and Max have no case, so a harvester in either state does nothing.
            switch (Status)
            {
                case HarvesterStatus.Move:
                    MoveToResourceLand(elapsedTime);
                    break;
                case HarvesterStatus.Harvest:
                    Harvest(elapsedTime);
                    break;
                case HarvesterStatus.Return:
                    MoveToHome(elapsedTime);
                    break;
                case HarvesterStatus.End:
                    RemoveModels();
                    break;
            }
        }

        /// <summary>
        /// モデルを削除する
        /// </summary>
        protected override void RemoveModels()
        {
            base.RemoveModels();
            harvesterModels.Remove(this);
        }
        
        /// <summary>
        /// リソースランドに移動
        /// </summary>
        /// <param name="elapsedTime"></param>
        private void MoveToResourceLand(float elapsedTime)
        {
            if (TargetResourceLand == null)
            {
                // Without a land to go to, the harvester skips harvesting and heads home with
                // nothing.
                Status = HarvesterStatus.Return;
                return;
            }

            MoveTo(elapsedTime, harvesterParameterModel.MoveSpeed, TargetResourceLand.CenterPosition, 100.0f);
            //ターゲットリソース地点に近づいているか（いい感じの距離）
            if (TargetResourceLand.CheckDistance(this, 10.0f))
            {
                Status = HarvesterStatus.Harvest;
            }
        }

        /// <summary>
        /// 採取
        /// </summary>
        /// <param name="elapsedTime"></param>
        private void Harvest(float elapsedTime)
        {
            // Elapsed time counts down the wait set in the constructor.
            harvestTimeCounter -= elapsedTime;
            if (harvestTimeCounter <= 0)
            {
                // The return target is the building's Position, while MoveToHome steers toward its
                // CenterPosition.
                TargetPosition = SpawnBuilding.Position;
                // The carried amount is whatever ReduceResource returns for the requested
                // constant.
                carryingResourceAmount = TargetResourceLand.ReduceResource(Model.Instance.D.Constant.BATTLE_WORKER_BATTLERESOURCE_AMOUNT);
                Status = HarvesterStatus.Return;
            }
        }

        /// <summary>
        /// ホームに向かう
        /// </summary>
        /// <param name="elapsedTime"></param>
        private void MoveToHome(float elapsedTime)
        {
            if (SpawnBuilding == null)
            {
                // If the home building is gone, the harvester ends without its load being
                // credited.
                Status = HarvesterStatus.End;
                return;
            }

            MoveTo(elapsedTime, harvesterParameterModel.MoveSpeed, SpawnBuilding.CenterPosition, moveEndDistanceSqrt);
            //帰宅建物が近づいているか（いい感じの距離）
            if (SpawnBuilding.CheckDistance(this, moveEndDistance))
            {
                // The HarvestCommand is created before the status changes to End, while this
                // harvester and its land are still available.
                new HarvestCommand(this, TargetResourceLand);
                Status = HarvesterStatus.End;
            }
        }
        
        /// <summary>
        /// 戻るべき建物を取得
        /// </summary>
        /// <returns></returns>
        private BattleBuildingModel GetReturnBuilding()
        {
            BattleBuildingModel model = null;

            // The search picks the nearest completed resource building of the same group by
            // squared distance; on a tie, the first one in the list is kept.
            List<BattleResourceBuildingModel> buildingModels = BattleResourceBuildingModel.ResourceBuildings;
            float distance = float.MaxValue;
            Vector3 cityPos = Position;
            for (int i = 0, count = buildingModels.Count; i < count; i++)
            {
                var building = buildingModels[i];
                if (building.Status != BattleBuildingModel.BuildingStatus.Completion || !building.IsSameGroup(GroupId))
                    continue;

                float temp = Vector3.SqrMagnitude(building.CenterPosition - cityPos);

                if (distance > temp)
                {
                    model = building;
                    distance = temp;
                }
            }

            if (model != null)
            {
                return model;
            }
            else
            {
                // The garrison is the fallback and can be null, which ForceReturnHome treats as
                // having nowhere to go.
                return BattleGarrisonModel.Get(GroupId);
            }
        }
    }
}

/*
 * Models a worker that walks to a planned building, starts its construction and waits for it to
 * finish. It then walks back to the nearest completed base of its own group and removes itself.
 * Step drives this as a state machine: Move, BeginBuild, Build, Complete, Return, End, with both
 * Dead and End leading to RemoveModels. A building that reports breakage sends a worker home
 * unless it is already returning, ended or dead. The Status setter raises OnWorkerStatusChanged
 * only when the value differs. The building's construction cost is paid when the worker is
 * created.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BattleModel
{
    public class BattleWorkerModel : BattleBasicModel
    {
        /// <summary>
        /// ワーカーの状態
        /// </summary>
        public enum WorkerStatus
        {
            Move,           //移動中
            BeginBuild,     //建築開始
            Build,          //建築中
            Complete,       //建築完了
            Dead,           //死亡
            Return,         //帰還中
            End,            //帰還完了
            Hide,
            Max
        }

        //--------------------------------------------------
        private const float moveEndDistance = 13.0f;        //目標地到達と判定する距離
        /// <summary>
        /// Square of the arrival distance, 169, passed to the movement helper, while CheckDistance
        /// takes the plain 13.
        /// </summary>
        private const float moveEndDistanceSqrt = moveEndDistance * moveEndDistance;

        static private List<BattleWorkerModel> workerModels = new List<BattleWorkerModel>();
        public event System.Action<BattleWorkerModel> OnWorkerStatusChanged;

        //--------------------------------------------------
        public static List<BattleWorkerModel> WorkerModels
        {
            get { return workerModels; }
        }

        //ワーカーの状態
        private WorkerStatus status;
        public WorkerStatus Status
        {
            get { return status; }
            private set
            {
                // Setting the same value again raises no event.
                if (status != value)
                {
                    status = value;
                    if (OnWorkerStatusChanged != null)
                    {
                        OnWorkerStatusChanged(this);
                    }
                }
            }
        }

        public override string ModelName
        {
            get { return workerParameterModel.ModelName; }
        }
        //--------------------------------------------------

        //--------------------------------------------------
        //建物出現場所（戻る時の移動先はこの場所になる）
        public BattleBuildingModel SpawnBuilding { get; set; }

        //建設する建物モデル
        private BattleBuildingModel buildingModel;
        //--------------------------------------------------
        private BattleWorkerParameterModel workerParameterModel;

        public BattleWorkerModel(int aGroupId, BattleBuildingModel aBuildingModel)
            : base(aGroupId)
        {
            // Stored first, because SearchSpawnBuilding reads this building's centre.
            buildingModel = aBuildingModel;

            SpawnBuilding = SearchSpawnBuilding();
            Position = CalcWorkerSpawnPosition(SpawnBuilding.CenterPosition, aBuildingModel.CenterPosition);
            TargetPosition = CalcWorkerSpawnPosition(aBuildingModel.CenterPosition, Position);

            workerModels.Add(this);

            ParameterModel = new BattleWorkerParameterModel(aGroupId);
            workerParameterModel = ParameterModel as BattleWorkerParameterModel;

            ConsumeResources((int)System.Math.Round(buildingModel.ParameterModel.ProductionCost));
            // The status field already defaults to Move, the enum's first value, so this
            // assignment raises no event.
            Status = WorkerStatus.Move;
        }

        //--------------------------------------------------
        static public void Initialize()
        {
            workerModels.Clear();
        }

        //--------------------------------------------------
        // ユニットが移動ユニットか否か
        public override bool IsMovableUnit()
        {
            return false;
        }

        //--------------------------------------------------
        // ユニットがスキルターゲットとなる軍ユニットか否か
        public override bool IsMilitaryUnit()
        {
            return false;
        }

        //--------------------------------------------------
        public override bool CanMove()
        {
            return true;
        }
        
        //--------------------------------------------------
        // 攻撃通知を受け取る
        public override void Damaged(BattleBasicModel attacker, int damage)
        {
            // 既に死んでいる場合、なにもしない
            if (ParameterModel.IsDead)
            {
                return;
            }

            workerParameterModel.Damaged(damage);

            base.Damaged(attacker, damage);

            //
            if (ParameterModel.IsDead)
            {
                // On death the building is told it is broken and the reference is dropped. Step
                // still works afterwards, because its breakage check tests for Dead before it
                // touches buildingModel.
                if( buildingModel != null)
                {
                    buildingModel.SendBreakage();
                    buildingModel = null;
                }

                Status = WorkerStatus.Dead;
            }
        }
        
        //--------------------------------------------------
        public bool IsBuildCompelete()
        {
            return (Status == WorkerStatus.Complete);
        }

        //--------------------------------------------------
        public bool ForceReturnHome()
        {
            // An ended worker is left alone. If no spawn building is found, the worker is ended at
            // once. Otherwise it heads for the spawn building's point and the method returns true.
            if (Status == WorkerStatus.End)
            {
                return false;
            }
            SpawnBuilding = SearchSpawnBuilding();
            if (SpawnBuilding == null)
            {
                Status = WorkerStatus.End;
                return false;
            }

            TargetPosition = CalcWorkerSpawnPosition(SpawnBuilding.CenterPosition, Position);
            Status = WorkerStatus.Return;

            return true;
        }

        //--------------------------------------------------
        public void Hide()
        {
            if (Status == WorkerStatus.End)
            {
                return;
            }
            // Sets End rather than Hide, so the next Step removes the worker.
            Status = WorkerStatus.End;
        }

        //--------------------------------------------------
        public BattleBuildingModel SearchSpawnBuilding()
        {
            // Starts from the group's garrison and swaps in any completed frontline base of the
            // same group that is strictly closer, by squared distance, to the building under
            // construction. With the garrison 400 units away (160000) and a base 250 away (62500),
            // the base wins.
            BattleBuildingModel spawnbuilding = BattleGarrisonModel.Get(GroupId);

            List<BattleFrontlineBaseModel> frontlineBases = BattleFrontlineBaseModel.Frontlines;
            var buildingCenter = buildingModel.CenterPosition;
            var distance = (buildingCenter - spawnbuilding.CenterPosition).sqrMagnitude;

            for (int i = 0,count = frontlineBases.Count; i < count; ++i)
            {
                if( frontlineBases[i].Status != BattleBuildingModel.BuildingStatus.Completion || !frontlineBases[i].IsSameGroup(GroupId) )
                {
                    continue;
                }
                var dis = (buildingCenter - frontlineBases[i].CenterPosition).sqrMagnitude;
                if ( distance > dis)
                {
                    spawnbuilding = frontlineBases[i];
                    distance = dis;
                }
            }

            return spawnbuilding;
        }


        //--------------------------------------------------
        protected override void RemoveModels()
        {
            base.RemoveModels();

            // ワーカーリストから削除
            workerModels.Remove(this);
        }

        //--------------------------------------------------
        protected override void Step(float elapsedTime)
        {
            switch (Status)
            {
                case WorkerStatus.Move:
                    MoveTo(elapsedTime,buildingModel, WorkerStatus.BeginBuild);
                    break;
                case WorkerStatus.BeginBuild:
                    // The build command is sent once and the status moves to Build in the same
                    // step, so BeginBuild lasts exactly one step.
                    CreateBuilding();
                    Status = WorkerStatus.Build;
                    break;
                case WorkerStatus.Build:
                    if (buildingModel.IsCompletion())
                    {
                        Status = WorkerStatus.Complete;
                    }
                    break;
                case WorkerStatus.Complete:
                    // Complete lasts one step, during which IsBuildCompelete returns true, before
                    // the return trip starts.
                    Status = WorkerStatus.Return;
                    break;
                case WorkerStatus.Return:
                    MoveTo(elapsedTime,SpawnBuilding, WorkerStatus.End);
                    break;
                case WorkerStatus.End:
                    // End and Dead both remove the worker. RemoveModels runs on each Step for as
                    // long as the status stays there.
                    RemoveModels();
                    break;
                case WorkerStatus.Dead:
                    RemoveModels();
                    break;
            }

            //帰還中と死んだ状態は、「壊れてしまった、これ以上建築できない」フラグは立ってもスルーする。
            //そうしないと、帰りブロックするから。
            if (Status != WorkerStatus.End && Status != WorkerStatus.Return && Status != WorkerStatus.Dead && buildingModel.IsBreakeage())
            {
                Status = WorkerStatus.Return;
            }
        }

        //--------------------------------------------------
        private void MoveTo(float elapsedTime, BattleBasicModel targetModel ,WorkerStatus moveEndStatus)
        {
            // A missing target turns a moving worker into a returning one. A returning worker with
            // no spawn building stays in Return without moving.
            if (Status == WorkerStatus.Move && targetModel == null)
            {
                Status = WorkerStatus.Return;
                return;
            }
            if (Status == WorkerStatus.Return  && targetModel == null)
            {
                Status = WorkerStatus.Return;
                return;
            }

            MoveTo(elapsedTime, workerParameterModel.MoveSpeed, targetModel.CenterPosition, moveEndDistanceSqrt);

            // Arrival is decided after this step's move, by the target's own distance check
            // against 13 units.
            if (targetModel.CheckDistance( this, moveEndDistance))
            {
                Status = moveEndStatus;
            }
        }

        //--------------------------------------------------
        private void CreateBuilding()
        {
            new Battle.BuildCommand(buildingModel.ModelKey);
        }
    }
}

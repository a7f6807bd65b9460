/*
 * Shows a worker unit that walks between its battalion and the building it constructs. Create
 * builds the mesh from the battalion's civilization, attaches the Worker component and subscribes
 * to the model's status events. Start then adds the path components, snaps the worker onto the
 * graph, requests a path to its target and replays the current status. OnUpdate follows the path
 * while moving or returning, faces the target while building, and checks during return whether the
 * spawn building still stands. The End status and the destroy motion event both remove the pooled
 * mesh, the path components and the object.
 */
namespace Battle
{
	using BattleModel;
    using DataModel;
	using Pathfinding;
	using Sisters;
	using UnityEngine;

	public class Worker : MovableUnit
    {
        private AOEPath path;
        private Seeker seeker;

        private BattleWorkerModel workerModel;

        public static Worker Create(BattleWorkerModel battleModel)
        {
            var battalion = BattleBattalionModel.Get(battleModel.GroupId);
            // Both names come from the battalion's civilization and differ only in the last flag;
            // they fill the graphic and texture arguments of CreateUnitModel, with no team color.
            var skinName = DMUtility.CivilizationToWorkerBundleName(battalion.activeArmy.Civ, true, false, false);
            var jobName = DMUtility.CivilizationToWorkerBundleName(battalion.activeArmy.Civ, true, false, true);

            var gameObject = new GameObject(string.Format("Worker({0}_{1})", battleModel.GroupId, battleModel.ModelKey));
            var unitMaterialManager = UnitMaterialManager.Instance;
            unitMaterialManager.CreateUnitModel(skinName, jobName, HorseModelType.none, HorseTextureType.none, gameObject, UnitMaterialManager.ColorType.None);

            var worker = DisplayObject.GetSpecifiedComponent<Worker>(gameObject);
            worker.SetParent(gameObject, null);
            worker.LinkDataModel(battleModel);
            worker.InitGameObject();

            var motionData = Model.Instance.D.MotionEventService.GetWorkerMotionEventData(battalion.activeArmy.Civ, true, false);
            worker.InitAnimation(worker.CachedGameObject, motionData);
            // Subscribed here, but Start also calls the handler once itself so the status current
            // at that moment takes effect.
            battleModel.OnWorkerStatusChanged += worker.OnWorkerModelStatusChanged;

            Utility.SetLayerRecursively(gameObject, LayerConst.Character);
            return worker;
        }

        protected override void Start()
        {
            // Path, seeker and funnel modifier are added at runtime, with path start and end
            // points snapping to nodes.
            this.path = CachedGameObject.AddComponent<AOEPath>();
            this.seeker = CachedGameObject.AddComponent<Seeker>();
            this.path.Seeker = this.seeker;
            CachedGameObject.AddComponent<FunnelModifier>();
            this.path.Seeker.startEndModifier.exactStartPoint = StartEndModifier.Exactness.SnapToNode;
            this.path.Seeker.startEndModifier.exactEndPoint = StartEndModifier.Exactness.SnapToNode;
            this.SetWorkerPathConstraint();
            // Uses the constraint set by SetWorkerPathConstraint; model and display both take this
            // snapped point before the first path is requested from it.
            var nearestPosition = AOEPathFinder.Instance.GetNearestPosition(ModelAdaptor.Position, putableNnConstraint, true);
            ModelAdaptor.BattleDataModel.Position = nearestPosition;
            this.SetPosition(nearestPosition);
            this.SetMoveTargetPath();

            //最初の位置から移動開始する為にStatusを強制的に更新する
            this.workerModel = ModelAdaptor.BattleDataModel as BattleWorkerModel;
            OnWorkerModelStatusChanged(this.workerModel);
        }

        protected override void OnUpdate()
        {
            bool isMove = true;

            var currentPosition = ModelAdaptor.Position;
            // Move and Return follow the path, with Return first checking the spawn building;
            // Build faces the target without moving, and every other status stays still.
            switch (this.workerModel.Status)
            {
                case BattleWorkerModel.WorkerStatus.Move:
                    break;
                case BattleWorkerModel.WorkerStatus.Return:
                    DoReturn(this.workerModel);
                    break;
                case BattleWorkerModel.WorkerStatus.Build:
                    SetPosition(currentPosition);
                    if (ModelAdaptor.TargetPosition != currentPosition)
                    {
                        SetRotation(Quaternion.LookRotation(ModelAdaptor.TargetPosition - currentPosition));
                    }
                    isMove = false;
                    break;
                default:
                    isMove = false;
                    break;
            }

            // Steering pauses while a path search runs; otherwise the next point from the path
            // becomes TargetPosition and sets the facing, and the same zero-vector guard protects
            // LookRotation.
            if (isMove && this.path != null && this.path.IsNowScanning == false)
            {
                ModelAdaptor.TargetPosition = path.GetCurrentTargetPosition(currentPosition, 10f);

                SetPosition(currentPosition);
                if (ModelAdaptor.TargetPosition != currentPosition)
                {
                    SetRotation(Quaternion.LookRotation(ModelAdaptor.TargetPosition - currentPosition));
                }
            }
            UpdateWithinEyesightDraw();
        }

        protected override string GetMotionResourceName()
        {
            var battalion = BattleBattalionModel.Get(ModelAdaptor.BattleDataModel.GroupId);
            return DMUtility.GetWorkerAnimationControllerResourcePath(battalion.activeArmy.Civ, true, false);
        }

        protected override void OnDestroyFromMotionEvent()
        {
            this.OnCompleteFadeOut();
        }


        private void DoReturn(BattleWorkerModel workerModel)
        {
            //建設物に戻る前に配置した建設物が壊れたらそのまま本陣に戻って消える。
            var buildingModel = workerModel.SpawnBuilding;
            if (buildingModel == null || buildingModel.IsBreakeage() == true)
            {
                this.ChangeReturnHome();
            }
        }
        /// <summary>
        /// If ForceReturnHome returns false the worker is hidden; otherwise a new path is requested
        /// from the current position to TargetPosition.
        /// </summary>
        private void ChangeReturnHome()
        {
            if (workerModel.ForceReturnHome() == false)
            {
                workerModel.Hide();
            }
            else
            {
                SetMoveTargetPath();
            }
        }

        private void OnWorkerModelStatusChanged(BattleWorkerModel workerModel)
        {
            switch (workerModel.Status)
            {
                case BattleWorkerModel.WorkerStatus.Hide:
                    break;
                case BattleWorkerModel.WorkerStatus.Move:
                    this.unitMotion.PlayWalk();
                    break;
                case BattleWorkerModel.WorkerStatus.Return:
                    // The spawn building's center becomes the target and a path is requested
                    // before the walk animation starts.
                    ModelAdaptor.TargetPosition = workerModel.SpawnBuilding.CenterPosition;
                    this.SetMoveTargetPath();
                    this.unitMotion.PlayWalk();
                    break;
                case BattleWorkerModel.WorkerStatus.Build:
                    this.unitMotion.PlayBuilding();
                    break;
                case BattleWorkerModel.WorkerStatus.End:
                    this.OnCompleteFadeOut();
                    break;
                case BattleWorkerModel.WorkerStatus.Dead:
                    this.unitMotion.PlayDamage();
                    break;
            }
        }

        private void SetMoveTargetPath()
        {
            // Clears the old path before a new constrained search; does nothing until Start has
            // created the path.
            if (this.path != null)
            {
                this.path.Clear();
                this.path.StartConstraintAreaPath(ModelAdaptor.Position, ModelAdaptor.TargetPosition, this.seeker);
            }
        }

        private void OnCompleteFadeOut()
        {
            var unitTransform = CachedTransform.Find("unit(Clone)");
            if (unitTransform != null && unitTransform.gameObject != null && ResourceManager.IsPoolManaged(unitTransform.gameObject))
            {
                ResourceManager.Unspawn(unitTransform.gameObject);
            }
            // The model reference and path components are released before the object itself, whose
            // Destroy takes effect at the end of the frame.
            this.workerModel = null;
            Destroy(this.path);
            Destroy(this.seeker);
            Destroy(this.gameObject);
        }
    }
}

/*
 * Builds and drives the on-screen villager of a harvester model. Create makes a worker body of the
 * battalion's civilization, links the model and subscribes to its status events; Start then adds
 * the pathfinding parts, snaps the unit to the nearest placeable node and starts a path to its
 * target. Each frame OnUpdate follows that path while the model is moving or returning, and faces
 * the land while it harvests. Status events switch the animation and re-route a returning unit to
 * its spawn building. OnEnd unsubscribes, hands the pooled body back and destroys the path parts
 * and the object.
 */
namespace Battle
{
    using BattleModel;
    using DataModel;
    using Pathfinding;
    using Sisters;
    using UnityEngine;

    /// <summary>
    /// Display side of a harvester: a villager of the army's civilization who walks from a
    /// resource building to a resource land, gathers there, carries it home and goes away when
    /// its model ends.
    /// </summary>
    public class Harvester : MovableUnit
    {
        private AOEPath path;
        private Seeker seeker;

        private BattleHarvesterModel harvesterModel;

        /// <summary>
        /// Both bundle names come from the same civilization call and differ only in the last flag:
        /// the first is passed as the skin and the second as the job. The model, body and animation
        /// are all set up here, before Start runs.
        /// </summary>
        public static Harvester Create(BattleHarvesterModel battleModel)
        {
            var battalion = BattleBattalionModel.Get(battleModel.GroupId);
            int civ = battalion.activeArmy.Civ;
            var skinName = DMUtility.CivilizationToWorkerBundleName(civ, false, false, false);
            var jobName = DMUtility.CivilizationToWorkerBundleName(civ, false, false, true);

            var gameObject = new GameObject(string.Format("Harvester({0}_{1})", battleModel.GroupId, battleModel.ModelKey));
            UnitMaterialManager.Instance.CreateUnitModel(skinName, jobName, HorseModelType.none, HorseTextureType.none, gameObject, UnitMaterialManager.ColorType.None);

            var harvester = DisplayObject.GetSpecifiedComponent<Harvester>(gameObject);
            harvester.SetParent(gameObject, null);
            harvester.LinkDataModel(battleModel);
            harvester.InitGameObject();

            var motionData = Model.Instance.D.MotionEventService.GetWorkerMotionEventData(civ, false, false);
            harvester.InitAnimation(harvester.CachedGameObject, motionData);
            // Subscribed before Start runs, so an early Return event plays the walk but starts no
            // path, because SetMoveTargetPath skips a null path. OnEnd removes this handler.
            battleModel.OnHarvesterStatusChanged += harvester.OnHarvesterModelStatusChanged;

            Utility.SetLayerRecursively(gameObject, LayerConst.Character);
            return harvester;
        }

        protected override void Start()
        {
            // The seeker has to be given to the path before its startEndModifier is set; both path
            // ends snap to nodes.
            this.path = CachedGameObject.AddComponent<AOEPath>();
            this.seeker = CachedGameObject.AddComponent<Seeker>();
            this.path.Seeker = this.seeker;
            CachedGameObject.AddComponent<FunnelModifier>();
            this.path.Seeker.startEndModifier.exactStartPoint = StartEndModifier.Exactness.SnapToNode;
            this.path.Seeker.startEndModifier.exactEndPoint = StartEndModifier.Exactness.SnapToNode;
            this.SetWorkerPathConstraint();
            // The snapped position is written to the data model and to the view alike, so the path
            // that the next call starts begins where the unit is drawn.
            var nearestPosition = AOEPathFinder.Instance.GetNearestPosition(ModelAdaptor.Position, putableNnConstraint, true);
            ModelAdaptor.BattleDataModel.Position = nearestPosition;
            this.SetPosition(nearestPosition);
            this.SetMoveTargetPath();

            // harvesterModel is only set here, so OnUpdate does nothing until Start has run.
            // Calling the handler once applies the status the model already has; for example, Move
            // plays the walk.
            this.harvesterModel = ModelAdaptor.BattleDataModel as BattleHarvesterModel;
            OnHarvesterModelStatusChanged(this.harvesterModel);
        }

        /// <summary>
        /// Walks the path while going out and coming back; while gathering it stands facing the
        /// land.
        /// </summary>
        protected override void OnUpdate()
        {
            // Also null after OnEnd, which stops any further frame work.
            if (this.harvesterModel == null)
            {
                return;
            }
            var currentPosition = ModelAdaptor.Position;
            bool isMove = false;
            switch (this.harvesterModel.Status)
            {
                case BattleHarvesterModel.HarvesterStatus.Move:
                    isMove = true;
                    break;
                case BattleHarvesterModel.HarvesterStatus.Return:
                    // If the home building is gone or broken, ChangeReturnHome tries another way
                    // home or hides the model. The unit then keeps walking whatever path it has.
                    var home = this.harvesterModel.SpawnBuilding;
                    if (home == null || home.IsBreakeage())
                    {
                        ChangeReturnHome();
                    }
                    isMove = true;
                    break;
                case BattleHarvesterModel.HarvesterStatus.Harvest:
                    // A harvesting unit holds its position. The inequality check avoids asking
                    // LookRotation for a zero direction.
                    SetPosition(currentPosition);
                    if (ModelAdaptor.TargetPosition != currentPosition)
                    {
                        SetRotation(Quaternion.LookRotation(ModelAdaptor.TargetPosition - currentPosition));
                    }
                    break;
            }

            // While the path is still being scanned, neither the target nor the facing changes.
            // After that, the path's next point becomes TargetPosition, and the unit turns toward
            // it.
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
            return DMUtility.GetWorkerAnimationControllerResourcePath(battalion.activeArmy.Civ, false, false);
        }

        protected override void OnDestroyFromMotionEvent()
        {
            this.OnEnd();
        }

        /// <summary>
        /// If the model cannot force a return home, it is hidden. Otherwise a new path is planned
        /// from the current position to ModelAdaptor.TargetPosition.
        /// </summary>
        private void ChangeReturnHome()
        {
            if (harvesterModel.ForceReturnHome() == false)
            {
                harvesterModel.Hide();
            }
            else
            {
                SetMoveTargetPath();
            }
        }

        private void OnHarvesterModelStatusChanged(BattleHarvesterModel model)
        {
            switch (model.Status)
            {
                case BattleHarvesterModel.HarvesterStatus.Move:
                    this.unitMotion.PlayWalk();
                    break;
                case BattleHarvesterModel.HarvesterStatus.Harvest:
                    this.unitMotion.PlayBuilding();
                    break;
                case BattleHarvesterModel.HarvesterStatus.Return:
                    // A returning unit heads for the centre of its spawn building. The old path is
                    // replaced before the walk plays.
                    ModelAdaptor.TargetPosition = model.SpawnBuilding.CenterPosition;
                    this.SetMoveTargetPath();
                    this.unitMotion.PlayWalk();
                    break;
                case BattleHarvesterModel.HarvesterStatus.End:
                    this.OnEnd();
                    break;
            }
        }

        private void SetMoveTargetPath()
        {
            if (this.path != null)
            {
                // The old waypoints are cleared first, so the new path does not carry points from
                // the previous target.
                this.path.Clear();
                this.path.StartConstraintAreaPath(ModelAdaptor.Position, ModelAdaptor.TargetPosition, this.seeker);
            }
        }

        /// <summary>
        /// Reached from the End status and from the motion event. Unsubscribing and nulling
        /// harvesterModel stop the events and OnUpdate.
        /// </summary>
        private void OnEnd()
        {
            if (this.harvesterModel != null)
            {
                this.harvesterModel.OnHarvesterStatusChanged -= OnHarvesterModelStatusChanged;
            }
            var unitTransform = CachedTransform.Find("unit(Clone)");
            // The "unit(Clone)" child is only handed back when the pool manages it; otherwise it
            // goes with this object in the final Destroy.
            if (unitTransform != null && unitTransform.gameObject != null && ResourceManager.IsPoolManaged(unitTransform.gameObject))
            {
                ResourceManager.Unspawn(unitTransform.gameObject);
            }
            this.harvesterModel = null;
            Destroy(this.path);
            Destroy(this.seeker);
            Destroy(this.gameObject);
        }
    }
}

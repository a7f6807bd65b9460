/*
 * Drives one soldier that trails its hero: it follows a formation point, paths around blocked
 * ground, closes on an attack target and triggers its attack. Create builds the object from a
 * pooled model or a fresh one, registers fresh models with UnitPoolManager, adds a trigger capsule
 * and a pathfinder, and places the soldier at the hero. Each OnUpdate runs either AttackUpdate or
 * FollowUpdate, then StateChange applies the motion reserved through ReserveMotionState, so the
 * last accepted request of a frame wins. Path requests are asynchronous: pathStatus is None,
 * Create while a request is pending, and Success once OnPathCreated reports a route.
 */
namespace Battle
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>兵士</summary>
    public class Soldier : MilitaryUnit
    {
        /// <summary>
        /// Per-frame step length at or below which the soldier keeps its facing, so tiny nudges do
        /// not turn it.
        /// </summary>
        private static readonly float noRotateDistance = 0.99f;
        /// <summary>
        /// Half-size of the square around a building's center that CalcNearRectPosition uses as the
        /// approach point.
        /// </summary>
        private const float soldierBuildingSize = 40.8f;
        /// <summary>
        /// Range bias for odd-index soldiers attacking a building; they aim deeper than the others,
        /// so they stop at a different distance.
        /// </summary>
        private const int soldierBuildingOffset = 24;
        private Hero superior;
        private BattleModel.BattleHeroParameterModel superiorParameter;
        private BattleModel.BattleMilitaryModel.MotionState nextMotionState;
        /// <summary>
        /// Formation point being followed. It is null when there is nothing to follow, and then
        /// FollowUpdate does not run.
        /// </summary>
        private Vector3? targetPosition;
        /// <summary>
        /// Current attack target. While it is set, OnUpdate runs AttackUpdate instead of following,
        /// and AttackToTarget clears it after one attack.
        /// </summary>
        private DisplayObject attackTargetObject;
        /// <summary>
        /// Landing point of the thrown attack effect, set in AttackToTarget and read by
        /// ThrowEffectEmit.
        /// </summary>
        private Vector3 targetThrowEffectPosition;
        /// <summary>
        /// Destination of the last path requested toward the attack target. It is compared each
        /// frame to decide whether a new request is needed.
        /// </summary>
        private Vector3? attackTargetPosition;
        private Soldier targetSoldier;
        private bool isBuildingTarget = false;
        private const int colliderRadius = 6;
        private const float colliderAdjustDistance = 6.01f;
        private const float invalidDot = 0.001f;
        private AOEPath path;
        private PathCreateStatus pathStatus;
        /// <summary>
        /// Hero position from the previous live frame. A hero movement smaller than the formation
        /// neighbor distance since then counts as standing still.
        /// </summary>
        private Vector3 prevSuperiorPos;
        /// <summary>
        /// True while the soldier is moving toward an attack target, so SetMoveTarget knows to
        /// discard that path.
        /// </summary>
        private bool isAttackMove;
        /// <summary>
        /// Nearest-node constraint limited to walkable nodes in AOEPath.EnableArea. All soldiers
        /// share it; the first Create builds it and Clear resets it.
        /// </summary>
        private static Pathfinding.NNConstraint soldierConstraint;
        private enum PathCreateStatus
        {
            None,
            Create,
            Success,
        }

        public int Index { get; private set; }

		public BattleModel.BattleMilitaryModel.MotionState MotionState { get; private set; }

		public Sisters.SoldierType soldierType { get; private set; }

        /// <summary>
        /// Delay before an attack, 0.25 seconds per index, so soldier 4 strikes 1 second after
        /// soldier 0 decides to.
        /// </summary>
        public float motionDelay { get; private set; }

        public bool IsDead { get { return this.MotionState == BattleModel.BattleMilitaryModel.MotionState.Death; } }

        /// <summary>クリア</summary>
        public static void Clear()
        {
            // Drops the shared constraint so that the next Create rebuilds it.
            soldierConstraint = null;
        }

        public static UnitMaterialManager.CreateResult CreateSoldierModel(BattleModel.BattleHeroModel superiorModel, GameObject root)
        {
            var param = superiorModel.HeroParam;

            var soldierModelResourceName = param.SoldierGraphicName;
            var soldierTextureResourceName = param.SoldierTextureName;
            var soldierHorseModelType = param.SoldierHorseModelType;
            var soldierHorseTextureType = param.SoldierHorseTextureType;

            // 兵士モデル作成.
            return CreateUnitModel(
                soldierModelResourceName,
                soldierTextureResourceName,
                soldierHorseModelType,
                soldierHorseTextureType,
                root,
                superiorModel.GroupId
            );
        }

        /// <summary>生成</summary>
        public static Soldier Create(Hero aSuperior, int index, UnitMaterialManager.CreateResult poolModel, UnitMotion motion)
        {
            if (soldierConstraint == null)
            {
                soldierConstraint = Pathfinding.NNConstraint.Default;
                soldierConstraint.constrainArea = true;
                soldierConstraint.walkable = true;
                soldierConstraint.area = (int)AOEPath.EnableArea;
                soldierConstraint.constrainDistance = true;
                soldierConstraint.constrainWalkability = true;
            }

            var param = aSuperior.HeroModel.HeroParam;

            var root = new GameObject(string.Format("Soldier({0})", aSuperior.ModelAdaptor.BattleDataModel.GroupId));

            // A pooled model is reparented under the new root with zero offset and rotation.
            // Without one, CreateSoldierModel builds the model directly under root.
            var unitModel = poolModel.Unit;
            if (unitModel != null)
            {
                var unitTransform = unitModel.transform;
                unitTransform.parent = root.transform;
                unitTransform.localPosition = Vector3.zero;
                unitTransform.localRotation = Quaternion.identity;

                if (poolModel.Horse != null)
                {
                    var horseTransform = poolModel.Horse.transform;
                    horseTransform.parent = root.transform;
                    horseTransform.localPosition = Vector3.zero;
                    horseTransform.localRotation = Quaternion.identity;
                }
            }
            else
            {
                poolModel = CreateSoldierModel(aSuperior.HeroModel, root);
            }

            var soldier = DisplayObject.GetSpecifiedComponent<Soldier>(root);
            soldier.SetParent(root, null);
            soldier.superior = aSuperior;
            soldier.superiorParameter = param;
            // A motion that has animators is reused. Otherwise a new animation is built from the
            // model, and the model and motion are registered in the soldier pool under the hero's
            // pool key and this index.
            if (motion != null && motion.Animators != null)
            {
                soldier.InitAnimation(motion);
            }
            else
            {
                soldier.InitAnimation(poolModel.Unit, param.SoldierMotionEventData);
                UnitPoolManager.AddSoldierPool(aSuperior.HeroModel.PoolKey, index, poolModel, soldier.unitMotion);
            }

            soldier.InitGameObject();

            // Starts in state None at the hero's position, with the whole hierarchy on the
            // Invisible layer.
            soldier.MotionState = BattleModel.BattleMilitaryModel.MotionState.None;
            soldier.Index = index;
            soldier.CreateCharacterController(root);
            soldier.targetPosition = null;
            soldier.SetPosition(aSuperior.ModelAdaptor.Position);
            Utility.SetLayerRecursively(root, LayerConst.Invisible);
            soldier.soldierType = param.SoldierType;
            soldier.motionDelay = 0.25f * index;

            return soldier;
        }

        public void SortieCancel()
        {
            // Runs the full teardown: the soldier leaves the hero, releases its motion, returns
            // its pool slot and destroys its object.
            this.OnDestroyFromMotionEvent();
        }

        /// <summary>
        /// effectType is ignored; the effect goes from this soldier toward the point chosen in
        /// AttackToTarget.
        /// </summary>
        public override void ThrowEffectEmit(int effectType, Vector3 offsetPos)
        {
            DMUtility.AttackEffectEmit(this.soldierType, this.CachedTransform,  targetThrowEffectPosition, offsetPos);
        }
        public bool IsSuperiorWithinEyesight(int groupId)
        {
            if (this.superior == null || this.superior.HeroModel == null) {
                return false;
            }

            // The soldier's own group always sees it; for any other group, visibility follows the
            // hero's model.
            if (this.superior.HeroModel.IsSameGroup(groupId)) {
                return true;
            }

            return this.superior.HeroModel.IsWithinEyesight(groupId);
        }

        protected override void OnUpdate()
        {
            // When the hero's model is flagged for no soldier update, the soldier skips the whole
            // frame, including the state change and the visibility update.
            if (this.superior.HeroModel.IsNoSoldierUpdate)
            {
                return;
            }

            if (!this.IsDead)
            {
                if (this.attackTargetObject != null)
                {
                    this.AttackUpdate(Time.deltaTime);
                }
                else if (this.targetPosition != null)
                {
                    this.FollowUpdate(Time.deltaTime);
                }

                // When not attacking and the hero barely moved since the last frame, Idle is
                // reserved, even for a soldier that is still following.
                if (this.attackTargetObject == null && (this.superior.ModelPosition - this.prevSuperiorPos).sqrMagnitude < BattleConst.SOLDIER_FORMATION_NEIGHBOR_DISTANCE_SQR)
                {
                    if (this.MotionState != BattleModel.BattleMilitaryModel.MotionState.Idle)
                    {
                        this.ReserveMotionState(BattleModel.BattleMilitaryModel.MotionState.Idle);
                    }
                }

                // Updated every live frame, so both stillness checks compare against the previous
                // frame's hero position.
                this.prevSuperiorPos = this.superior.ModelPosition;
            }

            this.StateChange();
            this.UpdateWithinEyesightDraw();
        }

        protected override string GetMotionResourceName()
        {
            return DMUtility.GetAnimationControllerResourcePath(this.superiorParameter.SoldierGraphicName);
        }

        /// <summary>
        /// Removes itself from the hero's soldier list, releases its motion, returns pool slot
        /// Index under the hero's pool key, then destroys its object.
        /// </summary>
        protected override void OnDestroyFromMotionEvent()
        {
            base.OnDestroyFromMotionEvent();
            this.superior.RemoveSoldier(this);

            this.DestroyUnitMotion(true);

            UnitPoolManager.ReturnSoldier(this.superior.HeroModel.PoolKey, this.Index);
            UnityEngine.Object.Destroy(this.gameObject);
        }

        protected override void UpdateWithinEyesightDraw()
        {
            // Visibility follows the hero's position in the player army's eyesight, not the
            // soldier's own position; the renderer is switched only when visibility changes.
            var isVisible = BattleEyeSightModel.GetIsVisible(DataModel.BattleCondition.MyArmy.GroupID, superior.HeroModel.Position);
            if (this.inEyesight != isVisible)
            {
                this.inEyesight = isVisible;
                this.DisplayRenderer(this.inEyesight);
            }
        }

        private void StateChange()
        {
            if (this.IsDead)
            {
                return;
            }
            // While the hero is preparing, the soldier is pinned to the hero's position every
            // frame.
            if (this.superior.HeroModel.IsPreparing())
            {
                SetPosition(this.superior.HeroModel.Position);
            }

            // OnChangeMotionState is called every frame with the applied state, even when it did
            // not change.
            this.MotionState = this.nextMotionState;
            this.OnChangeMotionState(this.MotionState);
        }

        private void ReserveMotionState(BattleModel.BattleMilitaryModel.MotionState state)
        {
            // Requests are ignored once the soldier is dead or Death is reserved, so Death cannot
            // be replaced. A request equal to the applied state is also ignored, and a different
            // pending request then stays: with Idle applied and Run reserved, asking for Idle
            // leaves Run.
            if (this.IsDead || this.nextMotionState == BattleModel.BattleMilitaryModel.MotionState.Death || this.MotionState == state)
            {
                return;
            }

            this.nextMotionState = state;
        }

        /// <summary>キャラクターコントローラー生成</summary>
        private void CreateCharacterController(GameObject root)
        {
            // Trigger capsule, radius 6 and height 12, centered 8 units up. It feeds OnTriggerStay
            // without physical blocking.
            var collider = root.AddComponent<CapsuleCollider>();
            collider.radius = colliderRadius;
            collider.height = 12f;
            collider.center = new Vector3(0f, 8f, 0f);
            collider.isTrigger = true;

            this.path = root.AddComponent<AOEPath>();
            this.path.Seeker = root.AddComponent<Seeker>();
            // Paths start at the exact current position and end snapped to the nearest node.
            this.path.Seeker.startEndModifier.exactStartPoint = Pathfinding.StartEndModifier.Exactness.Original;
            this.path.Seeker.startEndModifier.exactEndPoint = Pathfinding.StartEndModifier.Exactness.SnapToNode;
        }

        /// <summary>移動目標設定(Following)</summary>
        public void SetMoveTarget(Vector3 target)
        {
            // A target farther from the hero than the ignore distance is dropped, and the current
            // target stays.
            if (Vector3.SqrMagnitude(target - superior.ModelPosition) > BattleConst.SOLDIER_IGNORE_TARGET_DISTANCE_SQR)
            {
                return;
            }

            // A new follow target cancels any attack target. A path built for an attack move is
            // discarded, while a follow path in progress is kept.
            this.targetPosition = target;
            this.attackTargetPosition = null;
            this.attackTargetObject = null;
            this.prevSuperiorPos = this.superior.ModelPosition;

            if (this.isAttackMove) {
                this.path.Clear();
                this.pathStatus = PathCreateStatus.None;
                this.isAttackMove = false;
            }
        }

        private void FollowUpdate(float elapsedTime)
        {
            // パス生成中.
            if (this.pathStatus == PathCreateStatus.Create)
            {
                // While a path request is pending, the soldier does not move.
                return;
            }

            // ご主君の近くなら動かす必要はない
            if ((this.superior.ModelPosition - this.prevSuperiorPos).sqrMagnitude < BattleConst.SOLDIER_FORMATION_NEIGHBOR_DISTANCE_SQR) {
                // Since prevSuperiorPos holds the previous frame's hero position, this branch runs
                // whenever the hero moved less than the neighbor distance in one frame, and it
                // drops the target and the path.
                this.ReserveMotionState(BattleModel.BattleMilitaryModel.MotionState.Idle);

                this.targetPosition = null;
                this.path.Clear();
                this.pathStatus = PathCreateStatus.None;
                return;
            }

            var position = this.ModelPosition;

            // 目的地と近いなら到着とする
            if ((position - this.targetPosition.Value).sqrMagnitude < BattleConst.SOLDIER_FORMATION_NEIGHBOR_DISTANCE_SQR)
            {
                this.targetPosition = null;
                this.path.Clear();
                this.pathStatus = PathCreateStatus.None;
                return;
            }

            // The target is tested against the shared walkable-area constraint. Only an unwalkable
            // target, with no path status and no scan running, starts a request, and the soldier
            // waits for it.
            bool isPutable = AOEPathFinder.Instance.IsPutable(this.targetPosition.Value, soldierConstraint);
            // 歩けないならパスは計算
            if (!isPutable && this.pathStatus == PathCreateStatus.None && !this.path.IsNowScanning)
            {
                this.pathStatus = PathCreateStatus.Create;
                this.path.Clear();
                this.path.StartPath(
                    this.ModelPosition,
                    this.targetPosition.Value,
                    this.OnPathCreated
                    );
                return;
            }

            this.ReserveMotionState(BattleModel.BattleMilitaryModel.MotionState.Run);

            // With a route, the soldier heads for the path point 10 units ahead; otherwise it
            // heads straight for the target.
            var vector = pathStatus == PathCreateStatus.Success
                ? path.GetCurrentTargetPosition(position, 10f) - position
                : this.targetPosition.Value - position;
            var distance = vector.magnitude;
            // Step length is speed times frame time, scaled when the squared distance to the
            // target exceeds SOLDIER_ACCELERATE_DISTANCE, then clamped to the waypoint distance.
            // With speed 60 and a frame of 0.02 the step is 1.2, but a waypoint 0.5 away gives a
            // step of 0.5, so the soldier never overshoots.
            float target = (float)superiorParameter.MoveSpeed * elapsedTime;
            if ((this.targetPosition.Value - position).sqrMagnitude > BattleConst.SOLDIER_ACCELERATE_DISTANCE)
            {
                target *= BattleConst.SOLDIER_ACCELERATE_SPEED;
            }
            target = Mathf.Clamp(target, 0.0f, distance);
            var velocity = Normalize(vector, distance) * target;
            var velocityDistance = velocity.sqrMagnitude;

            position += velocity;
            this.SetPosition(position);
            if (vector != Vector3.zero && target > noRotateDistance)
            {
                this.SetRotation(Quaternion.LookRotation(vector));
            }

            // A soldier moving straight without a path is done for this frame.
            if (this.pathStatus == PathCreateStatus.None)
            {
                return;
            }

            if (this.path.IsDeadEndSqrDistance(position, 100f))
            {
                // 経路なしの経路を辿ってしまったらリセットして強制右移動
                this.path.Clear();
                this.pathStatus = PathCreateStatus.None;

                // An unwalkable target already nearer than the disable-area distance is abandoned.
                // Otherwise a new path is requested only for a target beyond the force-move
                // distance, and pathStatus stays None meanwhile, so the soldier keeps stepping
                // straight until OnPathCreated sets Success.
                var targetDistance = (this.targetPosition.Value - position).sqrMagnitude;
                if (!isPutable && targetDistance < BattleConst.SOLDIER_DISABLE_AREA_DESTINATION_DISTANCE_SQR)
                {
                    this.targetPosition = null;
                }

                if (this.targetPosition == null)
                {
                    return;
                }

                // 目標地がご主君の近くなら経路は調査しない.
                if (targetDistance > BattleConst.SOLDIER_FORCE_MOVE_NEAR_HERO_DISTANCE_SQR && !this.path.IsNowScanning)
                {
                    this.path.StartPath(
                        this.ModelPosition,
                        this.targetPosition.Value,
                        this.OnPathCreated
                    );
                }
            }
        }

        /// <summary>攻撃目標設定</summary>
        public void SetAttackTarget(DisplayObject target, bool isBuilding = false)
        {
            // Clears the follow target and the path. targetSoldier is set only for a non-building
            // target that is a Soldier, so a hero target leaves it null. A null target reserves
            // Idle.
            this.targetPosition = null;
            this.attackTargetObject = target;
            this.isBuildingTarget = isBuilding;
            this.path.Clear();
            this.pathStatus = PathCreateStatus.None;
            if (!isBuildingTarget)
            {
                this.targetSoldier = this.attackTargetObject as Soldier;
            }
            else
            {
                this.targetSoldier = null;
            }

            if (target == null)
            {
                this.ReserveMotionState(BattleModel.BattleMilitaryModel.MotionState.Idle);
            }
        }

        private void AttackUpdate(float elapsedTime)
        {
            // Once in range, each frame has a one in two chance, since Range(0, 10) yields 0 to 9
            // and five of those are odd, of scheduling AttackToTarget after motionDelay. Later
            // frames can schedule more calls before the first runs; those return early after the
            // target is cleared.
            if (this.MoveToAttackTarget(elapsedTime) && UnityEngine.Random.Range(0, 10) % 2 != 0)
            {
                this.Invoke("AttackToTarget", this.motionDelay);
            }
        }

        /// <summary>攻撃目標へ向かって</summary>
        private bool MoveToAttackTarget(float elapsedTime)
        {
            Vector3 toVector;
            float bias;
            // A building is approached at the nearest point of a square of half-size 40.8 around
            // its center. Odd-index soldiers aim midway between that point and the center and get
            // a bias of 24.
            if (this.isBuildingTarget)
            {
                var center = this.attackTargetObject.ModelAdaptor.CenterPosition;
                var nearRect = Utility.CalcNearRectPosition(this.ModelPosition, center, soldierBuildingSize);
                nearRect.y = this.ModelPosition.y;
                toVector = nearRect - this.ModelPosition;
                bias = 0f;
                if ((Index + 1) % 2 == 0) {
                    toVector += (center - this.ModelPosition);
                    toVector *= 0.5f;
                    bias = soldierBuildingOffset;
                }
            }
            else
            {
                // A dead soldier target ends the approach with Idle. attackTargetObject stays set,
                // so later frames come back here.
                if (this.targetSoldier != null && this.targetSoldier.IsDead)
                {
                    this.ReserveMotionState(BattleModel.BattleMilitaryModel.MotionState.Idle);
                    this.pathStatus = PathCreateStatus.None;
                    return false;
                }
                toVector = this.attackTargetObject.ModelPosition - this.ModelPosition;
                bias = 5f;
            }

            // Separation: only soldiers at list positions above this soldier's Index push it, each
            // by 4 units away when closer than 4 units, so lower-index soldiers hold their line.
            var soldierCount = this.superior.soldierList.Count;
            var colliderVector = Vector3.zero;
            for (var i = 0; i < soldierCount; ++i) {
                if (i <= this.Index) {
                    continue;
                }
                var neighbor = this.superior.soldierList[i];
                var vector = (this.ModelPosition - neighbor.ModelPosition);
                var distance = vector.magnitude;
                if (distance < 4f) {
                    colliderVector += ((Normalize(vector, distance)) * 4f);
                }
            }

            toVector += colliderVector;
            var toDistance = toVector.magnitude;
            // The bias is subtracted before the range check. With toDistance 30, bias 5 and
            // MaxAttackRange 30, the result 25 is in range, so the soldier stops, clears its path
            // and returns true.
            var toTargetDistance = toDistance - bias;
            if (toTargetDistance < this.superiorParameter.MaxAttackRange)
            {
                this.ReserveMotionState(BattleModel.BattleMilitaryModel.MotionState.Idle);
                this.path.Clear();
                this.pathStatus = PathCreateStatus.None;
                this.attackTargetPosition = null;
                this.isAttackMove = false;
                return true;
            }

            this.ReserveMotionState(BattleModel.BattleMilitaryModel.MotionState.Run);

            var speed = (float)superiorParameter.MoveSpeed * elapsedTime;
            speed = Mathf.Clamp(speed, 0.0f, toTargetDistance);
            var normalizedVelocity = Normalize(toVector, toDistance);
            var position = this.ModelPosition;
            // Equals the current position plus toVector, separation push included.
            var destinationPosition = normalizedVelocity * toDistance + position;

            // A path is requested when no destination was recorded, or when the destination moved
            // while pathStatus is None. The soldier then does not move this frame.
            if (!this.attackTargetPosition.HasValue || (this.attackTargetPosition.Value != destinationPosition && this.pathStatus == PathCreateStatus.None))
            {
                if (!this.path.IsNowScanning) {
                    this.attackTargetPosition = destinationPosition;
                    this.pathStatus = PathCreateStatus.Create;
                    this.path.Clear();
                    this.path.StartPath(this.ModelPosition, destinationPosition, this.OnPathCreated);
                    return false;
                }
            }

            // With a route, the step goes toward the path point 10 units ahead; otherwise it goes
            // straight along toVector.
            var moveVector = pathStatus == PathCreateStatus.Success
                ? path.GetCurrentTargetPosition(position, 10f) - position
                : toVector;
            var moveNormalize = pathStatus == PathCreateStatus.Success
                ? moveVector.normalized
                : normalizedVelocity;
            var velocity = moveNormalize * speed;
            var velocityDistance = velocity.sqrMagnitude;

            position += velocity;
            if (moveVector != Vector3.zero && speed > noRotateDistance)
            {
                this.SetRotation(Quaternion.LookRotation(moveVector));
            }
            this.SetPosition(position);

            this.isAttackMove = true;

            return false;
        }

        /// <summary>攻撃目標へ攻撃</summary>
        private void AttackToTarget()
        {
            // Returns when the target was already cleared, for example by an earlier scheduled
            // call.
            if (this.attackTargetObject == null)
            {
                return;
            }

            this.ReserveMotionState(BattleModel.BattleMilitaryModel.MotionState.Attack);
            // A building is aimed at its center; any other target is aimed at its transform
            // position.
            var targetPosition = this.isBuildingTarget
                ? this.attackTargetObject.ModelAdaptor.CenterPosition
                : this.attackTargetObject.CachedTransform.position;
            var attackVector = targetPosition - this.ModelPosition;
            this.SetRotation(Quaternion.LookRotation(attackVector));

            this.targetThrowEffectPosition = targetPosition;
            // Against a hero that has soldiers, the effect lands on one of them chosen at random.
            // Against a MilitaryCenter, it lands within 20 units of the aim point on the XZ plane.
            var targetHero = this.attackTargetObject as Hero;
            if (targetHero != null && targetHero.soldierList.Count > 0) {
                var rand = UnityEngine.Random.Range(0, targetHero.soldierList.Count);
                this.targetThrowEffectPosition = targetHero.soldierList[rand].CachedTransform.position;
            } else if (this.attackTargetObject is MilitaryCenter) {
                float castleTargetBias = 20f;
                this.targetThrowEffectPosition += RandomExtra.insideUnitCircleXZ * castleTargetBias;
            }

            // With the target cleared, the next OnUpdate falls back to following, or does nothing
            // if there is no follow target.
            this.attackTargetObject = null;
        }

        private void OnTriggerStay(Collider col)
        {
            // Contact starts pathing only while following, not attacking, with no path status and
            // no scan running.
            if (this.targetPosition == null)
            {
                return;
            }

            if (this.attackTargetObject != null)
            {
                return;
            }

            if (this.pathStatus != PathCreateStatus.None)
            {
                return;
            }

            if (this.path.IsNowScanning)
            {
                return;
            }

            var bounds = col.bounds;
            var size = bounds.size;
            // The touched collider is treated as a square with half its x width. If its nearest
            // point lies sideways or behind the follow direction (dot below 0.001), no request is
            // made; otherwise a path to the follow target is requested.
            var radius = size.x * 0.5f;
            var colliderPosition = bounds.center;
            var nearRect = Utility.CalcNearRectPosition(this.ModelPosition, colliderPosition, radius);
            var distance = (nearRect - this.ModelPosition).magnitude;
            var nearRectVector = Normalize(nearRect - this.ModelPosition, distance);
            var followVector = Vector3.Normalize(this.targetPosition.Value - this.ModelPosition);
            if (Vector3.Dot(nearRectVector, followVector) < invalidDot)
            {
                path.Clear();
                pathStatus = PathCreateStatus.None;
                return;
            }

            this.pathStatus = PathCreateStatus.Create;
            this.path.Clear();
            this.path.StartPath(
                this.ModelPosition,
                this.targetPosition.Value,
                this.OnPathCreated
            );
        }

        private void OnPathCreated(bool isError, List<Vector3> pathList)
        {
            // A failed request returns the status to None so that movement can request again; the
            // returned point list is not used here.
            this.pathStatus = isError ? PathCreateStatus.None : PathCreateStatus.Success;
        }

        private static Vector3 Normalize(Vector3 value, float distance)
        {
	        // Divides by a length the caller already has, and returns zero for lengths up to
	        // 0.00001, so no division by zero occurs.
	        var epsilon = distance;

            if (epsilon > 0.00001f)
            {
                return value / epsilon;
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Only reserves Death. MotionState becomes Death at the next StateChange, and IsDead is
        /// true from then on.
        /// </summary>
        public void StartDeadProduction()
        {
            // 死亡モーションに移行.
            this.ReserveMotionState(BattleModel.BattleMilitaryModel.MotionState.Death);
        }
    }
}

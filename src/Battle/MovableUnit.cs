/*
 * Builds and tracks a unit's hand-drawn movement path, its manual attack target and its animation.
 * AddMoveAnchor clamps each touched point into the map and adds it to the drawn line. For a
 * reachable point, when no route is pending, it asks Path.StartPath for a route from the end of
 * the current path. OnPathCreate appends that route to movePathBase and points moveAnchor at the
 * same list. UpdateDisplayPath then redraws the line from the routed path and resets the status so
 * the next anchor can be routed. Setting a manual target clears the manual position and vice
 * versa, and UnitMotion carries the animators through init, pause and resume.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BattleModel;
using DataModel;
using Daughters;
using Pathfinding;
using UnityEngine;

namespace Battle
{
    public class MovableUnit : DisplayObject
    {
        /// <summary>
        /// Set by AddOpenEyesightTarget and kept in a nullable property, so null means no detection
        /// is running.
        /// </summary>
        public struct OpenEyesightTargetInfo
        {
            public Vector3 TargetPosition;
            public float EndDistance;
            public OpenEyesightTargetInfo(Vector3 targetPosition, float endDistance)
            {
                TargetPosition = targetPosition;
                EndDistance = endDistance;
            }
        }

        /// <summary>
        /// After a successful route this refers to the same list object as movePathBase, so
        /// removing items through either name shrinks both.
        /// </summary>
        private List<Vector3> moveAnchor;
        /// <summary>
        /// Replaced by a new list from SmoothSimple whenever displayMoveAnchorBase changes.
        /// </summary>
        private List<Vector3> displayMoveAnchor;

        /// <summary>
        /// Routed points accumulated across anchors; OnPathCreate appends each new route to the
        /// end.
        /// </summary>
        private List<Vector3> movePathBase;
        /// <summary>
        /// Raw points for the drawn line: touched anchors while a route is pending, then replaced
        /// wholesale by movePathBase when UpdateDisplayPath sees Success.
        /// </summary>
        private List<Vector3> displayMoveAnchorBase;
        /// <summary>
        /// Exclusive with manualMovePosition: each setter clears the other.
        /// </summary>
        private DisplayObject manualTarget;
        private Vector3? manualMovePosition;

        protected UnitMotion unitMotion = null;

        /// <summary>
        /// Create blocks new requests in AddMoveAnchor and RecreatePathList; UpdateDisplayPath is
        /// the only place that sets it back to None.
        /// </summary>
        private enum PathCreateStatus
        {
            None,
            Create,     // 生成中
            Success,    // 生成成功
            Error,      // 生成失敗
        }
        private PathCreateStatus pathStatus;
        /// <summary>
        /// Used by AddMoveAnchor to test whether an anchor lies on a placeable node;
        /// SetWorkerPathConstraint replaces it.
        /// </summary>
        protected NNConstraint putableNnConstraint = NNConstraint.Default;

        public List<Vector3> MoveAnchor
        {
            get { return this.moveAnchor; }
        }

        // 今現在の移動経路
        public List<Vector3> DisplayMoveAnchor
        {
            get { return displayMoveAnchor; }
        }

        public NNConstraint PutableNnConstraint
        {
            get { return putableNnConstraint; }
        }

        // 手動移動において、経路が固定されたかどうか
        public bool IsManualPathComplete { get; protected set; }

        /***
         * 手動操作による攻撃対象か
         **/
        public DisplayObject ManualTarget
        {
            get { return manualTarget; }
            // A ResourceLand is ignored and the previous target is kept.
            set
            {
                // 資源地はNG
                if (value is ResourceLand)
                {
                    return;
                }

                // 移動座標は破棄
                manualMovePosition = null;

                manualTarget = value;

                // 攻撃対象に決定
                value.DecideAttackedTarget();
            }
        }

        /***
         * 手動操作による経路座標か
         **/
        public Vector3? ManualMovePosition
        {
            get { return manualMovePosition; }
            // Removes the marker of the previously touched target before dropping it, and clamps a
            // non-null position into the map.
            set
            {
                // 直前にタッチしていた攻撃対象のマーカーは削除する
                if(manualTarget != null)
                {
                    manualTarget.CancelPickupAttackTarget();
                }

                // 座標で指定されていた場合は、攻撃対象の情報は消す
                manualTarget = null;
                manualMovePosition = value.HasValue ? ClampEnablePosition(value.Value) : value;
            }
        }

        /***
         * オブジェクト探知中か
         **/
        public OpenEyesightTargetInfo? OpenEyesightTarget { get; private set; }

        /***
         * 経路に座標を追加する
         * 
         * anchorPos: 座標
         * isHit: 敵と接触したかどうか
         **/
        public void AddMoveAnchor(Vector3 anchorPos, bool isHit)
        {
            // Example with a map 100 wide: x = 1 becomes 3 and x = 99 becomes 97; y is always set
            // to 0.
            anchorPos = ClampEnablePosition(anchorPos);

            // Adding a point reopens the path, so DecideMoveAnchor has to be called again before
            // RecreatePathList will accept results.
            IsManualPathComplete = false;
            // 接触できないポイントが指定されていた場合、接触したモードにする
            if (!isHit && !AOEPathFinder.Instance.IsPutable(anchorPos, this.putableNnConstraint)) isHit = true;

            // スタート地点を取得
            Vector3 prevPosition = this.ModelAdaptor.CenterPosition;
            // With an empty path the route starts at the unit's center; otherwise it starts at the
            // last routed point.
            int pointNum = movePathBase.Count;
            if (pointNum > 0)
            {
                Vector3 lastPoint = movePathBase[pointNum - 1];
                float dis = Vector3.SqrMagnitude(anchorPos - lastPoint);
                // Squared distance against 20 squared: a last point of (10,0,10) and an anchor at
                // (25,0,20) give 225 + 100 = 325 < 400, so the anchor is dropped and not even
                // drawn.
                if (dis > 20f * 20f)
                {
                    prevPosition = lastPoint;
                }
                else
                {
                    return;
                }
            }

            this.displayMoveAnchorBase.Add(anchorPos);
            this.displayMoveAnchor = AOEPathFinder.SmoothSimple(this.displayMoveAnchorBase);

            // A hit anchor stays only in the drawn line and is lost once a later route succeeds
            // and overwrites it.
            if (isHit) return;

            // Only one route at a time. An anchor added while a route is pending is only drawn.
            // The next routed anchor starts from the end of movePathBase, so the skipped point is
            // not on the route.
            if (pathStatus != PathCreateStatus.None) return;

            pathStatus = PathCreateStatus.Create;

            // 経路を生成する
            Path.StartPath(prevPosition, anchorPos, this.OnPathCreate);
        }

        /***
         * 経路を決定させる
         **/
        public void DecideMoveAnchor()
        {
            IsManualPathComplete = true;
        }

        /// <summary>
        /// Reroutes from the unit's current center to moveAnchor[index], then appends the anchors
        /// from index onward. For 5 anchors and index 2 the result is route(center to p2) followed
        /// by p2, p3, p4. Index 0, an out-of-range index, a busy seeker or a pending route makes
        /// the call report false without routing.
        /// </summary>
        public void RecreatePathList(int index, Action<bool> callback = null)
        {
            if( (moveAnchor == null) || (index == 0) || (moveAnchor.Count <= index) || !Path.Seeker.IsDone() || pathStatus == PathCreateStatus.Create )
            {
                if(callback != null)
                    callback.Invoke(false);
                return;
            }

            // 経路を生成する
            Path.StartPath(ModelAdaptor.CenterPosition, moveAnchor[index], (bool error, List<Vector3> pathList) => {
                // The route is applied only if the path is still fixed and still reaches index,
                // since anchors may have been cleared or added while it was computed. Setting
                // Success makes UpdateDisplayPath redraw from it.
                if (!error && IsManualPathComplete && moveAnchor.Count != 0 && moveAnchor.Count > index)
                {
                    pathList.AddRange(moveAnchor.GetRange(index, moveAnchor.Count - index));
                    this.moveAnchor = pathList;
                    movePathBase = moveAnchor;
                    pathStatus = PathCreateStatus.Success;
                }

                // The callback receives the route's error flag, which is false both on success and
                // when the result was not applied.
                if (callback != null)
                    callback.Invoke(error);
            });
        }

        /***
         * 経路を削除
         **/
        public void ClearMoveAnchor()
        {
            // Any route still being computed is marked as errored before the lists are emptied.
            var currentPath = this.Path.Seeker.GetCurrentPath();
            if (currentPath != null) currentPath.Error();

            IsManualPathComplete = false;

            // Lists are cleared in place rather than reassigned, since moveAnchor and movePathBase
            // may be the same object.
            movePathBase.Clear();

            this.moveAnchor.Clear();
            this.displayMoveAnchor.Clear();

            this.displayMoveAnchorBase.Clear();

            // Going through the property also cancels the touched target's marker and clears the
            // manual target.
            ManualMovePosition = null;
            this.Path.Clear();
        }

        /// <summary>
        /// Drops the first waypoint once the unit is close to it: within 3 units for the movement
        /// path and 20 for the drawn line. For example, a unit at the origin and a waypoint at
        /// (2,0,2) give 8 &lt; 9, so it is removed.
        /// </summary>
        public void RemoveCurrentMoveAnchor()
        {
            // 座標とのずれが大きかったら破棄する
            if (moveAnchor.Count > 0)
            {
                var diff = Vector3.SqrMagnitude(this.ModelAdaptor.BattleDataModel.CenterPosition - moveAnchor[0]);
                if (diff < 3f * 3f)
                {
                    moveAnchor.RemoveAt(0);
                }
            }

            if (displayMoveAnchor.Count > 0)
            {
                var diff = Vector3.SqrMagnitude(this.ModelAdaptor.BattleDataModel.CenterPosition - displayMoveAnchor[0]);
                if (diff < 20f * 20f)
                {
                    displayMoveAnchor.RemoveAt(0);
                }
            }
        }

        /***
         * オブジェクト探知を開始する
         **/
        public void AddOpenEyesightTarget(Vector3 targetPosition, float endDistance)
        {
            // Replaces any detection already running.
            OpenEyesightTarget = new OpenEyesightTargetInfo(targetPosition, endDistance);
        }

        /***
         * オブジェクト探知を停止する
         **/
        public void RemoveOpenEyesightTarget()
        {
            OpenEyesightTarget = null;
            // Stopping detection also clears the manual position and, through the setter, the
            // manual target.
            ManualMovePosition = null;
        }

        /***
         * 攻撃対象を指でタッチ
         **/
        public override void PickupAttackTarget()
        {
            // Prevents opening the target cursor a second time.
            if (IsPickupAttackTarget) return;

            IsPickupAttackTarget = true;

            OpenTargetCursor();
        }

        /***
         * 攻撃対象指定を解除
         **/
        public override void CancelPickupAttackTarget()
        {
            if (!IsPickupAttackTarget) return;

            IsPickupAttackTarget = false;

            CloseTargetCursor();
        }

        /***
         * 攻撃対象決定
         **/
        override public void DecideAttackedTarget()
        {
            DecidedTarget();
        }

        /***
         * スローエフェクト
         * 
         * effectType: ThrowTargetEffectType の番号で指定
         * offsetPos: エフェクト発生に加算して欲しい座標
         **/
        public virtual void ThrowEffectEmit(int effectType, Vector3 offsetPos)
        {
            // The base version only logs; subclasses that emit effects override it.
            Debug.LogWarning("not implements....");
        }

        override protected void SetParent(GameObject child, GameObject parent = null)
        {
            // Objects without an explicit parent go under UnitsRoot.
            if (parent == null) parent = this.UnitsRoot;

            child.transform.parent = parent.transform;
        }

        /***
         * ユニットのグラフィックボードのアセットバンドル名
         **/
        protected virtual string GetMotionResourceName()
        {
            // The base returns an empty name; subclasses supply their own resource.
            return string.Empty;
        }

        /// <summary>
        /// Destroys any existing motion, builds a new one over every child Animator and wires each
        /// animator's MilitaryUnitAnimation to OnDestroyFromMotionEvent.
        /// </summary>
        protected void InitAnimation(GameObject motionEventTarget, IMotionData motionEventData)
        {
            this.DestroyUnitMotion();

            this.unitMotion = new UnitMotion(this.GetComponentsInChildren<Animator>(), this.GetMotionResourceName(), motionEventTarget, motionEventData);
            for (int i = 0, l = this.unitMotion.Animators.Length; i < l; i++)
            {
                Animator animator = this.unitMotion.Animators[i];
                MilitaryUnitAnimation anim = GetSpecifiedComponent<MilitaryUnitAnimation>(animator.gameObject);
                anim.SetOnDestroyFromMotionEvent(this.OnDestroyFromMotionEvent);
            }
        }

        /// <summary>
        /// Adopts a motion built elsewhere without destroying the current one, then starts it.
        /// </summary>
        protected void InitAnimation(UnitMotion motion)
        {
            this.unitMotion = motion;
            for (int i = 0, l = this.unitMotion.Animators.Length; i < l; i++)
            {
                Animator animator = this.unitMotion.Animators[i];
                MilitaryUnitAnimation anim = GetSpecifiedComponent<MilitaryUnitAnimation>(animator.gameObject);
                anim.SetOnDestroyFromMotionEvent(this.OnDestroyFromMotionEvent);
            }

            // 生成時はアニメーションをスタートさせる
            this.unitMotion.Resume(-1);
        }

        // アニメーター情報から、アニメーションイベントを取れるようタグ付けしておく
        protected static void AddMilitaryUnitAnimation(Animator[] animators)
        {
            for (int i = 0, l = animators.Length; i < l; i++)
            {
                Animator animator = animators[i];
                // The return value is discarded; the call is made only for its effect on the
                // animator's GameObject.
                GetSpecifiedComponent<MilitaryUnitAnimation>(animator.gameObject);
            }
        }
        
        /***
         * UnitMotionを削除する
         **/
        protected void DestroyUnitMotion(bool isDeleteRef = false)
        {
            // Passing true drops the reference without destroying the motion, for motions still
            // used elsewhere.
            if (!isDeleteRef && this.unitMotion != null)
            {
                this.unitMotion.Destroy();
            }

            this.unitMotion = null;
        }

        protected override void Pause()
        {
            base.Pause();
            if(this.unitMotion != null)
            {
                this.unitMotion.Pause();
            }
        }

        protected override void Resume()
        {
            base.Resume();
            if(this.unitMotion != null)
            {
                this.unitMotion.Resume(-1);
            }
        }

        /// <summary>
        /// Must run regularly: until it resets Success or Error to None, AddMoveAnchor requests no
        /// further routes.
        /// </summary>
        protected void UpdateDisplayPath()
        {
            switch (pathStatus)
            {
                case PathCreateStatus.Success:
                    displayMoveAnchorBase.Clear();
                    displayMoveAnchorBase.AddRange(movePathBase);
                    displayMoveAnchor = AOEPathFinder.SmoothSimple(displayMoveAnchorBase);
                    pathStatus = PathCreateStatus.None;
                    break;
                case PathCreateStatus.Error:
                    pathStatus = PathCreateStatus.None;
                    break;
            }
        }

        /// <summary>
        /// For enemy units the four lists stay null.
        /// </summary>
        protected void InitManualMoveParameter()
        {
            // 敵の動的生成重すぎ
            if (ModelAdaptor.IsEnemyGroup()) return;

            this.movePathBase = new List<Vector3>();
            this.displayMoveAnchorBase = new List<Vector3>();
            this.moveAnchor = new List<Vector3>();
            this.displayMoveAnchor = new List<Vector3>();
        }

        protected void ClearManualMoveParameter()
        {
            this.movePathBase.Clear();
            this.displayMoveAnchorBase.Clear();
            this.moveAnchor.Clear();
            this.displayMoveAnchor.Clear();
        }

        /// <summary>
        /// Enemies are skipped because they never allocated the lists.
        /// </summary>
        protected void DisposeManualMoveParameter()
        {
            // 敵はNG
            if (ModelAdaptor.IsEnemyGroup()) return;

            if(this.movePathBase != null) this.movePathBase.Clear();
            if(this.displayMoveAnchorBase != null) this.displayMoveAnchorBase.Clear();
            if(this.moveAnchor != null) this.moveAnchor.Clear();
            if(this.displayMoveAnchor != null) this.displayMoveAnchor.Clear();

            this.movePathBase = null;
            this.displayMoveAnchorBase = null;
            this.moveAnchor = null;
            this.displayMoveAnchor = null;
        }
        
        /// <summary>
        /// Writes a static setting shared by every path request: 20 in FreeMode, 50 otherwise.
        /// </summary>
        protected void ChangeSegmentLength(Hero.HeroAIGroupID aiGroup)
        {
            int length = aiGroup == Hero.HeroAIGroupID.FreeMode ? 20 : 50;
            PathModifier.maxSegmentLength = length;
        }

        protected void SetWorkerPathConstraint()
        {
            // Accepts only walkable nodes in the AOEPath.EnableArea area and also checks tags
            // around the node.
            var constraint = new AreaNNConstraint(0f, true)
            {
                constrainWalkability = true,
                constrainAroundArea = false,
                constrainAroundWalkability = false,
                constrainAroundTags = true,
                walkable = true,
                constrainArea = true,
                area = (int)AOEPath.EnableArea
            };
            putableNnConstraint = constraint;
        }

        /***
         * 開けるエリアに座標を収める
         **/
        private Vector3 ClampEnablePosition(Vector3 gesturePos)
        {
            // Keeps a 3-unit margin from every map edge.
            float x = Mathf.Clamp(gesturePos.x, 3f, BattleCondition.MapWidth - 3f);
            float z = Mathf.Clamp(gesturePos.z, 3f, BattleCondition.MapHeight - 3f);
            return new Vector3(x, 0, z);
        }

        // 経路を生成された時のCallback
        private void OnPathCreate(bool isError, List<Vector3> pathList)
        {
            // On error movePathBase is left unchanged and only the status records the failure.
            if (isError)
            {
                pathStatus = PathCreateStatus.Error;
                return;
            }

            // ただの足止め地点の場合、前回で指定された座標と重複する場合があるので、重複する座標を消す
            if (movePathBase.Count > 0 && movePathBase[movePathBase.Count - 1] == pathList[0])
            {
                movePathBase.RemoveAt(movePathBase.Count - 1);
            }

            movePathBase.AddRange(pathList);
            // From here on moveAnchor and movePathBase name the same list.
            moveAnchor = movePathBase;

            pathStatus = PathCreateStatus.Success;
        }
    }
}

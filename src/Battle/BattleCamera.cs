/*
 * Drives the battle map camera from EasyTouch gestures. Taps select a building, character or build
 * area. Swipes drag a build area on a 10-unit grid, scroll the map, or steer the selected hero by
 * adding move anchors and choosing a target. Pinch deltas are scaled before the base camera
 * handles them. The selection lives in the static CurrentPickedupObject, which the tap and
 * swipe-start paths replace. While something is selected and no hero swipe is in progress, Update
 * keeps the camera following it with a vertical screen offset. Every gesture handler except touch
 * up returns early when the active BattleCtrl refuses input.
 */
using BattleModel;
using Battle.UI;
using UnityEngine;

namespace Battle
{
    public class BattleCamera : MapCamera
    {
        #region generic members

        // -------------------------------------------------- //
        // generic members
        // -------------------------------------------------- //

        private struct PickupDisplayObject
        {
            /// <summary>
            /// Nearest eligible DisplayObject that was hit, or null when nothing eligible was hit
            /// or when the nearest one refuses pickup.
            /// </summary>
            public DisplayObject Pickup;
            /// <summary>
            /// True when the ray also hit a Building or PathCollision collider that has no
            /// DisplayObject; SetManualMoving then only adds a plain move anchor.
            /// </summary>
            public bool IsHitOnly;

            public PickupDisplayObject(DisplayObject pickup, bool isHitOnly)
            {
                Pickup = pickup;
                IsHitOnly = isHitOnly;
            }
        }


        /// <summary>
        /// Holds the selection that the last change made through SendTapMessageToDisplayObject or
        /// SelectedPickupObject replaced.
        /// </summary>
        private static DisplayObject prevPickedupObject;
        /// <summary>
        /// Last object highlighted by SnapNearestTarget, kept so it can be deviated once a
        /// different nearest object is found.
        /// </summary>
        private static DisplayObject prevNearestTarget;
        /// <summary>
        /// Set when a swipe starts on a Hero; it pauses camera following in UpdateCameraPosition
        /// and makes SwipeEnd commit the hero's target and move anchors.
        /// </summary>
        private bool isSwipingHero = false;

        /// <summary>
        /// Static, so every BattleCamera shares one selection; null means nothing is selected, and
        /// swipes then scroll the map.
        /// </summary>
        public static DisplayObject CurrentPickedupObject { get; private set; }
        /// <summary>
        /// Zoom runs from 750 to 2500, and the default is fully zoomed out; GetMoveCameraOffset and
        /// the pinch rate set in Awake are both derived from Min and Max.
        /// </summary>
        public override float DefaultDistance { get { return 2500.0f; } }
        public override float MinDistance { get { return 750.0f; } }
        public override float MaxDistance { get { return 2500.0f; } }

        public override float DefaultShadowDistance { get { return 3000.0f; } }
        /// <summary>
        /// Evaluates to 2400.
        /// </summary>
        public override float MinShadowDistance { get { return 2900.0f - 500.0f; } }
        public override float MaxShadowDistance { get { return 3000.0f; } }

        /// <summary>
        /// True while inertia runs, while canUpdatePosition is set, or from the first pinch step
        /// until the next touch up or swipe end.
        /// </summary>
        public bool IsCameraMoving { get { return inertiaStatus != InertiaStatus.Stop || (canUpdatePosition) || isPinching; } }

        /// <summary>
        /// Speed handed to MoveForTarget when the camera follows the selection.
        /// </summary>
        private const int CAMERA_TRACING_SPEED = 200;
        private const float SCROLL_SPEED = 0.0375f;
        private const float CAMERA_FAR_CLIP = 5000f;
        protected override float CameraSpeedDown { get { return 0.875f; } }



        /// <summary>
        /// On first access this creates and caches a region spanning x from -1000 to 1000 and y
        /// from 0 to 2000 (Rect takes x, y, width, height).
        /// </summary>
        protected override Rect? GetMovableRegion
        {
            get
            {
                return movableRegion ?? (movableRegion = new Rect(-1000.0f, 0.0f, 2000.0f, 2000.0f));
            }
        }


        public bool CanReceiveInput()
        {
            // Requires the active controller to be a BattleCtrl; the gesture handlers gate on this
            // result.
            var ctrl = Game.ActiveCtrl as BattleCtrl;
            return ctrl.CanReceiveInput();
        }

        /// <summary>
        /// Clears the selection through the tap path, so the current object still receives
        /// OnDeviateOutOfSelect.
        /// </summary>
        public void SendDeviateMessageToDisplayObject()
        {
            SendTapMessageToDisplayObject(null);
        }

        /// <summary>
        /// Changes the selection to displayObject. Tapping the object that is already selected
        /// re-sends OnSimpleTap only to a Hero, and only while no hero ring menu is open. A dead
        /// object is ignored. Otherwise the old object is deviated and the new one is stored and
        /// then tapped.
        /// </summary>
        public void SendTapMessageToDisplayObject(DisplayObject displayObject)
        {
            // A null passed while nothing is selected also exits here, so deselecting twice does
            // nothing.
            if (displayObject == CurrentPickedupObject)
            {
                if (displayObject != null && displayObject is Hero && HeroRingMenu.Menu == null)
                    displayObject.OnSimpleTap();

                return;
            }

            // A dead object never becomes the selection; returning here leaves the old selection
            // in place.
            if (displayObject != null && displayObject.ModelAdaptor.BattleDataModel.ParameterModel.IsDead)
                return;

            prevPickedupObject = CurrentPickedupObject;

            if (prevPickedupObject != null)
                prevPickedupObject.OnDeviateOutOfSelect();

            // Assigned before OnSimpleTap runs, so CurrentPickedupObject already holds the new
            // object during that call.
            CurrentPickedupObject = displayObject;

            if (CurrentPickedupObject != null)
                CurrentPickedupObject.OnSimpleTap();
        }


        #endregion


        /// <summary>
        /// Offsets the camera so that target appears offsetPixel UI pixels off centre. The offset
        /// is converted from UIRoot manual-height units to real pixels, applied in screen space,
        /// mapped back to world space, reduced to the map diagonal and scaled. For example, a
        /// screen height of 1280 with a manualHeight of 640 turns an offset of 115 into 230 pixels.
        /// </summary>
        public void MoveForOverTarget(Vector3 target, float offsetPixel)
        {
            var UIRoot = NGUIToolsAOE.GetUIRoot().GetComponent<UIRoot>();
            offsetPixel *= (float)Screen.height / UIRoot.manualHeight;
            var dest = camera.WorldToScreenPoint(target); // ワールド座標→スクリーン座標
            dest += new Vector3(0, offsetPixel, 0);
            var destInWorld = camera.ScreenToWorldPoint(dest); // スクリーン座標→ワールド座標
            // Projecting onto (1,0,1) keeps only the component along the x = z diagonal and drops
            // height and the perpendicular part.
            Vector3 projectedDirection = Vector3.Project(destInWorld - target, new Vector3(1, 0, 1)); // ワールド座標のOffsetをマップ平面の方向でProjection
            projectedDirection *= 4f;


            MoveForTarget(target + projectedDirection, CAMERA_TRACING_SPEED, null, true, false);
        }

        /// <summary>
        /// t is 0 at MinDistance 750 and 1 at MaxDistance 2500. A MilitaryCenter gets 160 when
        /// zoomed in and 130 when zoomed out; anything else gets 130 down to 100. At distance 1625,
        /// t = 0.5, so a non-MilitaryCenter gets 115.
        /// </summary>
        public int GetMoveCameraOffset(DisplayObject displayObj)
        {
            float t = Mathf.InverseLerp(MinDistance, MaxDistance, CameraDistance);
            float unitOffset = displayObj is MilitaryCenter ? 160.0f : 130.0f;
            float roomOffset = displayObj is MilitaryCenter ? 130.0f : 100.0f;

            return Mathf.RoundToInt(Mathf.Lerp(unitOffset, roomOffset, t));
        }

        #region Unity methods

        // -------------------------------------------------- //
        // Unity methods
        // -------------------------------------------------- //


        public override void Awake()
        {
            // NOTE: 遠くの背景に見えてはいけないものまで見えているゆえ、暫定的にFarClipを小さくしている
            GetComponent<Camera>().farClipPlane = CAMERA_FAR_CLIP;
            // Starts with no build area being dragged.
            buildAreaObject = null;
            // With the current bounds this is (2500 - 750) / 300 ≈ 5.83; the pinch handlers
            // multiply each deltaPinch by it.
            pinchDeltaAdjustRate = (MaxDistance - MinDistance) / 300.0f;
            base.Awake();
        }

        public override void OnEnable()
        {
            AttachEasyTouchEvent();
        }

        /// <summary>
        /// Guards against subscribing the handlers twice, which would run each handler more than
        /// once per gesture.
        /// </summary>
        private bool isAttachedEasyTouchEvent;
        public void AttachEasyTouchEvent()
        {
            // OnEnable can fire repeatedly, so a second attach is skipped.
            if (isAttachedEasyTouchEvent)
                return;

            isAttachedEasyTouchEvent = true;
            EasyTouch.On_SimpleTap += HandleEasyTouchOn_SimpleTap;
            EasyTouch.On_TouchStart += HandleEasyTouchOn_TouchStart;
            EasyTouch.On_TouchUp += HandleEasyTouchOn_TouchUp;
            EasyTouch.On_PinchIn += HandleEasyTouchOn_PinchIn;
            EasyTouch.On_PinchOut += HandleEasyTouchOn_PinchOut;
            EasyTouch.On_SwipeStart += HandleEasyTouchOn_SwipeStart;
            EasyTouch.On_Swipe += HandleEasyTouchOn_Swipe;
            EasyTouch.On_SwipeEnd += HandleEasyTouchOn_SwipeEnd;
        }

        public override void OnDisable()
        {
            DetachEasyTouchEvent();
        }

        public void DetachEasyTouchEvent()
        {
            // Skipped when not attached, so the flag and the subscriptions stay in step.
            if (!isAttachedEasyTouchEvent)
                return;

            isAttachedEasyTouchEvent = false;
            EasyTouch.On_SimpleTap -= HandleEasyTouchOn_SimpleTap;
            EasyTouch.On_TouchStart -= HandleEasyTouchOn_TouchStart;
            EasyTouch.On_TouchUp -= HandleEasyTouchOn_TouchUp;
            EasyTouch.On_PinchIn -= HandleEasyTouchOn_PinchIn;
            EasyTouch.On_PinchOut -= HandleEasyTouchOn_PinchOut;
            EasyTouch.On_SwipeStart -= HandleEasyTouchOn_SwipeStart;
            EasyTouch.On_Swipe -= HandleEasyTouchOn_Swipe;
            EasyTouch.On_SwipeEnd -= HandleEasyTouchOn_SwipeEnd;
        }

        public override void Update()
        {
            base.Update();
            // Follows the selection each frame after the base camera update.
            if (CurrentPickedupObject != null)
            {
                UpdateCameraPosition();
            }
        }

        /// <summary>
        /// Unsubscribes without checking the flag; removing a C# event handler that is not attached
        /// has no effect.
        /// </summary>
        private void OnDestroy()
        {
            EasyTouch.On_SimpleTap -= HandleEasyTouchOn_SimpleTap;
            EasyTouch.On_TouchStart -= HandleEasyTouchOn_TouchStart;
            EasyTouch.On_TouchUp -= HandleEasyTouchOn_TouchUp;
            EasyTouch.On_PinchIn -= HandleEasyTouchOn_PinchIn;
            EasyTouch.On_PinchOut -= HandleEasyTouchOn_PinchOut;
            EasyTouch.On_SwipeStart -= HandleEasyTouchOn_SwipeStart;
            EasyTouch.On_Swipe -= HandleEasyTouchOn_Swipe;
            EasyTouch.On_SwipeEnd -= HandleEasyTouchOn_SwipeEnd;
        }

        #endregion

        #region EasyTouch event handlers

        // -------------------------------------------------- //
        // EasyTouch event handlers
        // -------------------------------------------------- //

        public void HandleEasyTouchOn_SimpleTap(Gesture gesture)
        {
            if (!CanReceiveInput())
                return;

            // A tap on a build area only records it in buildAreaObject and stops here, with no
            // selection change.
            if (TouchCheckBuildArea(gesture.startPosition))
                return;

            var pickupObject = PickupObject(LayerConst.BuildingMask | LayerConst.CharacterMask | LayerConst.BuildingAreaMask, gesture.startPosition);
            var pickup = pickupObject.Pickup;

            SendTapMessageToDisplayObject(pickup);
            // The touch effect shows for empty ground and for build-area hits, that is, whenever
            // the tap did not land on a Building or Character layer object.
            if (pickup == null || (pickup.gameObject.layer != LayerConst.Building && pickup.gameObject.layer != LayerConst.Character))
            {
                ShowTouchEffect(gesture.position);
            }

            BattleUIAllChangelAI.Hide();
        }

        public override void HandleEasyTouchOn_TouchUp(Gesture gesture)
        {
            // Cleared on every touch up so IsCameraMoving stops reporting a pinch.
            isPinching = false;
            base.HandleEasyTouchOn_TouchUp(gesture);
        }

        public override void HandleEasyTouchOn_SwipeEnd(Gesture gesture)
        {
            // Reset before the input gate so that it clears even while input is blocked.
            isPinching = false;
            if (!CanReceiveInput())
                return;

            // Outside auto mode, a pending PickupTarget becomes the ManualTarget, the hero decides
            // its move anchor, and the selection is cleared.
            if (isSwipingHero && !Battalion.IsAutoMode)
            {
                var hero = CurrentPickedupObject as Hero;
                if (hero != null)
                {
                    if (hero.PickupTarget != null)
                    {
                        hero.ManualTarget = hero.PickupTarget;
                        hero.DecideTarget();
                        hero.PickupTarget = null;
                    }

                    hero.DecideMoveAnchor();
                }
                isSwipingHero = false;
                SendDeviateMessageToDisplayObject();
            }
            // Reset again outside the branch so that an auto-mode swipe does not leave the flag
            // set.
            isSwipingHero = false;

            base.HandleEasyTouchOn_SwipeEnd(gesture);
        }

        public override void HandleEasyTouchOn_PinchIn(Gesture gesture)
        {
            if (!CanReceiveInput())
                return;

            // Scaled before the base zoom step; isPinching is set afterwards so IsCameraMoving
            // reports the pinch.
            gesture.deltaPinch *= pinchDeltaAdjustRate;
            base.HandleEasyTouchOn_PinchIn(gesture);
            isPinching = true;
        }

        public override void HandleEasyTouchOn_PinchOut(Gesture gesture)
        {
            if (!CanReceiveInput())
                return;

            gesture.deltaPinch *= pinchDeltaAdjustRate;
            base.HandleEasyTouchOn_PinchOut(gesture);
            isPinching = true;
        }


        public override void HandleEasyTouchOn_SwipeStart(Gesture gesture)
        {
            if (!CanReceiveInput())
                return;

            // The base swipe start runs even when the swipe begins on a build area.
            base.HandleEasyTouchOn_SwipeStart(gesture);

            if (TouchCheckBuildArea(gesture.startPosition))
                return;

            // Deviate prev swipe target
            if (CurrentPickedupObject != null)
            {
                CurrentPickedupObject.OnDeviateOutOfSelect();
            }

            // Pick up player characters only
            var pickupObject = PickupObject(LayerConst.CharacterMask, gesture.startPosition, true);
            var pickup = pickupObject.Pickup;

            // Unlike a tap, no OnSimpleTap is sent here; a swipe that starts on nothing clears the
            // selection, so Swipe then scrolls the map.
            SelectedPickupObject(pickup);

            // Only a Hero starts steering, and camera following pauses until SwipeEnd.
            if (pickup is Hero)
                isSwipingHero = true;

            if (CurrentPickedupObject != null)
            {
                var hero = CurrentPickedupObject as Hero;
                // In auto mode the hero is selected but never told that a swipe started.
                if (hero != null && !Battalion.IsAutoMode)
                    hero.StartSwipe();
            }

            BattleUIAllChangelAI.Hide();
        }

        /// <summary>
        /// Build area hit by the latest tap or swipe start; while it is set, swipes drag it instead
        /// of scrolling or steering.
        /// </summary>
        private BuildAreaObject buildAreaObject;
        /// <summary>
        /// Set once in Awake from the zoom bounds.
        /// </summary>
        private float pinchDeltaAdjustRate;
        /// <summary>
        /// True from the first pinch step until a touch up or swipe end.
        /// </summary>
        private bool isPinching;

        public override void HandleEasyTouchOn_Swipe(Gesture gesture)
        {
            if (!CanReceiveInput())
                return;

            // Multi-touch swipes are ignored so that a pinch does not also scroll, drag or steer.
            if (gesture.touchCount > 1)
                return;

            base.HandleEasyTouchOn_Swipe(gesture);

            // Dragging a build area takes priority over scrolling and hero steering.
            if (buildAreaObject != null)
            {
                SwipeBuildArea(ScreenPointToGroundPoint(gesture.position));
                return;
            }

            if (CurrentPickedupObject == null)
            {
                Scroll(gesture);
            }
            else
            {
                // Only a player-group selection can be steered; a selected enemy also blocks
                // scrolling, because this returns before Scroll.
                if (!BattleMainModel.Instance.IsPlayerGroup(CurrentPickedupObject.ModelAdaptor.GroupId))
                    return;

                if (Battalion.IsAutoMode)
                    return;

                SetManualMoving(gesture);
            }
        }

        #endregion

        #region Private methods

        // -------------------------------------------------- //
        // Private methods
        // -------------------------------------------------- //

        private void UpdateCameraPosition()
        {
            // Following pauses while a hero is being swiped, so the view stays put under the
            // finger.
            if (isSwipingHero)
                return;

            int offset = GetMoveCameraOffset(CurrentPickedupObject);
            MoveForOverTarget(CurrentPickedupObject.ModelAdaptor.Position, offset);
        }

        /// <summary>
        /// Highlights the targetable object nearest the ground point under the finger and deviates
        /// the previous highlight when it changes; an unchanged object is tapped again on every
        /// call.
        /// </summary>
        private void SnapNearestTarget(Gesture gesture)
        {
            Vector3 swipeUpperPosition = ScreenPointToGroundPoint(gesture.position);
            var nearest = DisplayObject.FindNearestTargetableObject(swipeUpperPosition, 40, false);
            if (prevNearestTarget != null && prevNearestTarget != nearest)
                prevNearestTarget.OnDeviateOutOfSelect();
            if (nearest != null) nearest.OnSimpleTap();

            prevNearestTarget = nearest;
        }

        /// <summary>
        /// Each swipe step sets ManualMovePosition to the ground point and adds a move anchor
        /// there. A visible enemy MilitaryCenter becomes the target and marks the anchor as
        /// standing. Another visible enemy is targeted only when the anchor lies near its centre;
        /// otherwise the target is dropped. An own-group or hidden pickup leaves the target
        /// unchanged.
        /// </summary>
        private void SetManualMoving(Gesture gesture)
        {
            var hero = CurrentPickedupObject as Hero;
            if (hero == null)
                return;

            var screenRay = Camera.main.ScreenPointToRay(new Vector3(gesture.position.x, gesture.position.y));

            var pickupObject = SelectCurrentPickedupObject(LayerConst.BuildingMask | LayerConst.CharacterMask | LayerConst.PathCollisionMask, screenRay);

            var swipeMoveAnchor = ScreenPointToGroundPoint(gesture.position);

            hero.ManualMovePosition = swipeMoveAnchor;

            // モデルに依存しないオブジェクトをPickupしている場合は単純にAnchorを追加
            if (pickupObject.IsHitOnly)
            {
                hero.AddMoveAnchor(swipeMoveAnchor, true);
                return;
            }

            // Becomes true only for a MilitaryCenter target.
            var standingTarget = false;
            var pickup = pickupObject.Pickup;

            // Swiping over nothing drops any pending target.
            if (pickup == null)
            {
                if (hero.PickupTarget != null)
                {
                    hero.PickupTarget = null;
                    hero.TargetOff();
                }
            }
            else
            {
                if (!pickup.ModelAdaptor.IsPlayerGroup() && pickup.ModelAdaptor.BattleDataModel.IsWithinEyesight(hero.ModelAdaptor.GroupId))
                {
                    if (pickup is MilitaryCenter)
                    {
                        hero.PickupTarget = pickup;
                        hero.ReadyTarget();
                        standingTarget = true;
                    }
                    else
                    {
                        var centerOfPickup = pickup.ModelAdaptor.CenterPosition;

                        var distanceFromPickup = Vector3.SqrMagnitude(swipeMoveAnchor - centerOfPickup);
                        // Squared distances are compared, so 2500 means within 50 units: an anchor
                        // 30 units from the centre (900) targets it, while one 60 units away
                        // (3600) drops the target.
                        if (distanceFromPickup < 2500.0f)
                        {
                            hero.PickupTarget = pickup;
                            hero.ReadyTarget();
                        }
                        else
                        {
                            hero.PickupTarget = null;
                            hero.TargetOff();
                        }
                    }
                }
            }

            hero.AddMoveAnchor(swipeMoveAnchor, standingTarget);
        }

        /// <summary>
        /// Casts a ray from the screen point through Camera.main and delegates the choice of the
        /// nearest object.
        /// </summary>
        private PickupDisplayObject PickupObject(int layerMask, Vector2 screenPoint, bool playerOnly = false)
        {
            var screenRay = Camera.main.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y));

            var pickupTarget = SelectCurrentPickedupObject(layerMask, screenRay, playerOnly);

            // 【メモ】ピック専用のレイヤーを作ることで、スワイプレイヤーとピックレイヤーを分離でき、
            //         スワイプレイヤーに移動不能な物を加えないことで期待するビヘイビアが実現できた。
            return pickupTarget;
        }

        /// <summary>
        /// Select current pickedup object.
        /// </summary>
        /// <returns>DisplayObject which you attempt touch.</returns>
        /// <param name="layerMask">Layer mask.</param>
        /// <param name="ray">Ray.</param>
        /// <param name="playerOnly">If set to <c>true</c> player only.</param>
        private PickupDisplayObject SelectCurrentPickedupObject(int layerMask, Ray ray, bool playerOnly = false)
        {
            DisplayObject selectDisplayObject = null;
            float minDistance = float.MaxValue;

            // RaycastAll returns hits in no guaranteed order, so the loop picks the nearest by its
            // own distance measure.
            var hitInfos = Physics.RaycastAll(ray, float.PositiveInfinity, layerMask);
            var isHitOnly = false;
            var groundLayerMask = LayerConst.BuildingMask | LayerConst.PathCollisionMask;

            foreach (var hitInfo in hitInfos)
            {
                var go = hitInfo.collider.gameObject;

                var displayObject = go.GetComponent<DisplayObject>();
                // A collider on a child object falls back to its direct parent's DisplayObject;
                // only one level up is checked.
                if (displayObject == null)
                {
                    var parentTransform = hitInfo.collider.gameObject.transform.parent;
                    if (parentTransform != null)
                    {
                        displayObject = parentTransform.gameObject.GetComponent<DisplayObject>();
                    }
                }

                if (displayObject == null)
                {
                    if (!isHitOnly)
                    {
                        // Once any Building or PathCollision hit without a DisplayObject is seen,
                        // the flag stays true for the rest of the loop.
                        isHitOnly = (groundLayerMask & (1 << go.layer)) != 0;
                    }
                    continue;
                }

                if (playerOnly && !displayObject.ModelAdaptor.IsPlayerGroup())
                    continue;

                // Distance is measured between the localPosition of the camera and that of the
                // object, not along the ray.
                var diff = transform.localPosition - displayObject.transform.localPosition;
                var distance = diff.sqrMagnitude;
                if (minDistance > distance)
                {
                    selectDisplayObject = displayObject;
                    minDistance = distance;
                }
            }

            if (selectDisplayObject != null)
            {
                // If the nearest object refuses pickup, null is returned with isHitOnly false,
                // even when ground was hit or a farther object could be picked.
                if (!selectDisplayObject.EnablePickup())
                    return new PickupDisplayObject(null, false);
            }

            return new PickupDisplayObject(selectDisplayObject, isHitOnly);
        }

        private bool TouchCheckBuildArea(Vector2 touchPoint)
        {
            // Reset on every call, so a tap or swipe start anywhere else ends any build-area drag.
            buildAreaObject = null;
            var screenRay = Camera.main.ScreenPointToRay(new Vector3(touchPoint.x, touchPoint.y));


            RaycastHit hitInfo;
            if (Physics.Raycast(screenRay, out hitInfo, float.PositiveInfinity, LayerConst.BuildingAreaMask))
            {
                buildAreaObject = hitInfo.collider.gameObject.GetComponent<BuildAreaObject>();
            }
            if (buildAreaObject != null)
            {
                return true;
            }

            // A touch that misses every build area also closes an open build ring menu.
            if (BuildRingMenu.Menu != null)
            {
                BuildRingMenu.Menu.Close();
            }
            return false;
        }

        private void SwipeBuildArea(Vector3 updatePosition)
        {
            // Snaps to a 10-unit grid; the int cast truncates toward zero, so x = 27 gives 20 and
            // x = -27 gives -20. World z is passed through as y, and height is forced to 0.
            int size = 10;
            int x = (int)(updatePosition.x / size) * size;
            int y = (int)(updatePosition.z / size) * size;

            buildAreaObject.UpdatePosition(new Vector3(x, 0, y));
        }

        /// <summary>
        /// Same rules as the tap path for the current and dead objects, but sends neither deviate
        /// nor tap messages; callers send those themselves.
        /// </summary>
        private void SelectedPickupObject(DisplayObject displayObject)
        {
            if (displayObject == CurrentPickedupObject)
                return;

            if (displayObject != null && displayObject.ModelAdaptor.BattleDataModel.ParameterModel.IsDead)
                return;

            prevPickedupObject = CurrentPickedupObject;
            CurrentPickedupObject = displayObject;
        }

        #endregion
    }
}

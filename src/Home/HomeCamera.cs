using System;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// The home's camera: it looks down on a point of the ground from a distance. A swipe moves the point, a pinch
    /// the distance, and the code moves and zooms it to a target over a time in milliseconds. A tap picks the
    /// building on the tapped tile; a long tap on one drags it to another tile, and a swipe that starts on a new
    /// building being placed drags that building instead of the view.
    /// </summary>
    public class HomeCamera : MonoBehaviour
    {
        [SerializeField] private float defaultDistance = 60f;
        [SerializeField] private float minDistance = 30f;
        [SerializeField] private float maxDistance = 90f;
        [SerializeField] private Vector3 viewAngles = new Vector3(45f, 45f, 0f);
        [SerializeField] private float pinchSpeed = 0.1f;

        private Vector3 groundPoint;
        private float distance;
        private bool attached;
        private Vector2 lastSwipePosition;
        private BuildingObject dragged;
        private BuildingObject swiped;
        private int draggedFromX;
        private int draggedFromY;

        private Vector3 moveFrom;
        private Vector3 moveTo;
        private float zoomFrom;
        private float zoomTo;
        private float moveStart;
        private float moveSeconds;
        private bool moving;
        private Action moveCallback;

        public float DefaultDistance { get { return defaultDistance; } }

        public float MinDistance { get { return minDistance; } }

        public float MaxDistance { get { return maxDistance; } }

        public float CameraDistance { get { return distance; } }

        /// <summary>The point of the ground at the centre of the screen.</summary>
        public Vector3 ScreenCenterGroundPoint { get { return groundPoint; } }

        void Awake()
        {
            distance = defaultDistance;
            Apply();
        }

        void OnEnable()
        {
            AttachEasyTouchEvent();
        }

        void OnDisable()
        {
            DetachEasyTouchEvent();
        }

        void Update()
        {
            if (!moving)
            {
                return;
            }
            float t = moveSeconds <= 0f ? 1f : Mathf.Clamp01((Time.time - moveStart) / moveSeconds);
            groundPoint = Vector3.Lerp(moveFrom, moveTo, t);
            distance = Mathf.Lerp(zoomFrom, zoomTo, t);
            Apply();
            if (t >= 1f)
            {
                moving = false;
                var callback = moveCallback;
                moveCallback = null;
                if (callback != null)
                {
                    callback();
                }
            }
        }

        public void AttachEasyTouchEvent()
        {
            if (attached)
            {
                return;
            }
            attached = true;
            EasyTouch.On_SimpleTap += OnSimpleTap;
            EasyTouch.On_LongTapStart += OnLongTapStart;
            EasyTouch.On_LongTap += OnLongTap;
            EasyTouch.On_LongTapEnd += OnLongTapEnd;
            EasyTouch.On_SwipeStart += OnSwipeStart;
            EasyTouch.On_Swipe += OnSwipe;
            EasyTouch.On_PinchIn += OnPinchIn;
            EasyTouch.On_PinchOut += OnPinchOut;
        }

        public void DetachEasyTouchEvent()
        {
            if (!attached)
            {
                return;
            }
            attached = false;
            EasyTouch.On_SimpleTap -= OnSimpleTap;
            EasyTouch.On_LongTapStart -= OnLongTapStart;
            EasyTouch.On_LongTap -= OnLongTap;
            EasyTouch.On_LongTapEnd -= OnLongTapEnd;
            EasyTouch.On_SwipeStart -= OnSwipeStart;
            EasyTouch.On_Swipe -= OnSwipe;
            EasyTouch.On_PinchIn -= OnPinchIn;
            EasyTouch.On_PinchOut -= OnPinchOut;
        }

        /// <summary>
        /// Moves the centre of the view to the target, taking over from a move under way. While the touch events are
        /// detached (the home asleep) it moves only with force; without keepDistance the zoom returns to the default
        /// distance on the way.
        /// </summary>
        public void MoveForTarget(Vector3 target, int time = 300, Action callback = null, bool force = false, bool keepDistance = true)
        {
            if (!attached && !force)
            {
                return;
            }
            StartMove(new Vector3(target.x, 0f, target.z), keepDistance ? distance : defaultDistance, time, callback);
        }

        public void ChangeZoom(float newDistance)
        {
            moving = false;
            distance = Mathf.Clamp(newDistance, minDistance, maxDistance);
            Apply();
        }

        /// <summary>Moves and zooms together, as MoveForTarget does.</summary>
        public void ChangeZoomMoveForTarget(Vector3 target, float newDistance, int time, Action callback = null, bool force = false)
        {
            if (!attached && !force)
            {
                return;
            }
            StartMove(new Vector3(target.x, 0f, target.z), Mathf.Clamp(newDistance, minDistance, maxDistance), time, callback);
        }

        private void StartMove(Vector3 target, float newDistance, int time, Action callback)
        {
            moveFrom = groundPoint;
            moveTo = target;
            zoomFrom = distance;
            zoomTo = newDistance;
            moveStart = Time.time;
            moveSeconds = time / 1000f;
            moveCallback = callback;
            moving = true;
            if (time <= 0)
            {
                Update();
            }
        }

        private void Apply()
        {
            var rotation = Quaternion.Euler(viewAngles);
            transform.rotation = rotation;
            transform.position = groundPoint - rotation * Vector3.forward * distance;
        }

        /// <summary>
        /// The player's own building on the tile under a screen point, while the town is idle and picking is on.
        /// </summary>
        private BuildingObject PickBuilding(Vector2 screenPosition)
        {
            if (!CanPick())
            {
                return null;
            }
            var point = Util.ConvScreenToMapPos(screenPosition, LayerConst.FieldMask, groundPoint);
            return HomeCtrl.Instance.ObjManager.GetBuilding(Mathf.FloorToInt(point.x / 10f), Mathf.FloorToInt(point.z / 10f));
        }

        private bool CanPick()
        {
            var home = HomeCtrl.Instance;
            return !moving && home.IsMyHome && home.IsPickObjectEnable && home.CanReceiveInput() &&
                (home.CurrentStatus == HomeCtrl.Status.Home || home.CurrentStatus == HomeCtrl.Status.SelectBuilding);
        }

        /// <summary>A tap on a building is the building's; a tap on the ground drops the selected one, closing its menu.</summary>
        private void OnSimpleTap(Gesture gesture)
        {
            var building = PickBuilding(gesture.position);
            if (building != null)
            {
                building.OnSimpleTap();
            }
            else if (CanPick() && HomeBuildMenuUI.IsShow())
            {
                HomeCtrl.Instance.ReleaseBuliding();
            }
        }

        private void OnLongTapStart(Gesture gesture)
        {
            dragged = PickBuilding(gesture.position);
            if (dragged == null)
            {
                return;
            }
            draggedFromX = dragged.TileX;
            draggedFromY = dragged.TileY;
            // The town's GUI rests while a building is dragged, as it does while a new one is placed.
            HomeCtrl.Instance.DisableAllGui();
            dragged.OnLongTapStart();
        }

        private void OnLongTap(Gesture gesture)
        {
            if (dragged != null)
            {
                dragged.OnLongTap();
            }
        }

        /// <summary>The dragged building stays where it may stand, saved by its data; else it goes back.</summary>
        private void OnLongTapEnd(Gesture gesture)
        {
            var building = dragged;
            dragged = null;
            if (building == null || !building.Ctrl.IsMove)
            {
                return;
            }
            if ((building.TileX != draggedFromX || building.TileY != draggedFromY) && !building.UpdateDataModelPos())
            {
                building.TileX = draggedFromX;
                building.TileY = draggedFromY;
                building.CachedTransform.position = Util.ConvTileToWorldPos(draggedFromX, draggedFromY);
            }
            building.Ctrl.SetBuildGuide(false, true, -1);
            building.OnMoveEnd();
            HomeCtrl.Instance.EnableAllGui();
        }

        /// <summary>The new building being placed, where the screen point is on its footprint.</summary>
        private BuildingObject PickPlacingBuilding(Vector2 screenPosition)
        {
            var target = HomeCtrl.Instance.ObjManager.GetMoveTargetObject();
            if (moving || target == null || HomeCtrl.Instance.CurrentStatus != HomeCtrl.Status.MoveBuilding)
            {
                return null;
            }
            var building = target.GetComponent<BuildingObject>();
            var point = Util.ConvScreenToMapPos(screenPosition, LayerConst.FieldMask, groundPoint) - building.CachedTransform.position;
            var size = building.CenterOffset * 2f;
            return building.Ctrl.IsMove && point.x >= 0f && point.z >= 0f && point.x <= size.x && point.z <= size.z ? building : null;
        }

        private void OnSwipeStart(Gesture gesture)
        {
            lastSwipePosition = gesture.position;
            swiped = PickPlacingBuilding(gesture.startPosition);
            if (swiped != null)
            {
                swiped.OnSwipeStart();
            }
        }

        /// <summary>
        /// The building being placed follows the finger that started on it; else the ground does: the further the
        /// camera, the further a pixel moves it.
        /// </summary>
        private void OnSwipe(Gesture gesture)
        {
            if (swiped != null)
            {
                swiped.OnSwipe();
                return;
            }
            if (moving || !HomeCtrl.Instance.CanReceiveInput())
            {
                return;
            }
            var delta = gesture.position - lastSwipePosition;
            lastSwipePosition = gesture.position;
            float perPixel = distance / Screen.height;
            var right = transform.right;
            var forward = Vector3.Cross(right, Vector3.up);
            groundPoint -= (right * delta.x + forward * delta.y) * perPixel;
            groundPoint.y = 0f;
            Apply();
        }

        private void OnPinchIn(Gesture gesture)
        {
            Pinch(gesture.deltaPinch);
        }

        private void OnPinchOut(Gesture gesture)
        {
            Pinch(-gesture.deltaPinch);
        }

        private void Pinch(float delta)
        {
            if (moving || !HomeCtrl.Instance.CanReceiveInput())
            {
                return;
            }
            ChangeZoom(distance + delta * pinchSpeed);
        }
    }
}

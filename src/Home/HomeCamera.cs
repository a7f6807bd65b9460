using System;
using UnityEngine;

namespace Home
{
    /// <summary>
    /// The home's camera: it looks down on a point of the ground from a distance. A swipe moves the point, a pinch
    /// the distance, and the code moves and zooms it to a target over a time in milliseconds.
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

        private void OnSwipeStart(Gesture gesture)
        {
            lastSwipePosition = gesture.position;
        }

        /// <summary>The ground follows the finger: the further the camera, the further a pixel moves it.</summary>
        private void OnSwipe(Gesture gesture)
        {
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

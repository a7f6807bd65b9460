using System;
using UnityEngine;

/// <summary>
/// Pans and zooms a map camera inside a rectangle: swipes move it (with inertia after the finger
/// lifts), pinches zoom it between MinScale and MaxScale, and every move is kept inside the bounds.
/// A scale of s shows the screen's UI size divided by s.
/// </summary>
public class CameraBaseCtrl : MonoBehaviour
{
    private const float MoveAnimDuration = 0.3f;

    private const float PinchScaleRate = 0.005f;

    private Vector3 areaCenter;
    private float areaWidth;
    private float areaHeight;
    private Vector2 minPosition;
    private Vector2 maxPosition;

    private Vector2 lastSwipePosition;
    private Vector2 inertiaVelocity;
    private float inertiaTime;
    private float pinchDirection = 1f;

    private bool isAnimating;
    private Vector3 animFrom;
    private Vector3 animTo;
    private float animScaleFrom;
    private float animScaleTo;
    private float animTime;
    private bool animEasing;
    private Action animCallback;

    private bool isEventSet;

    public virtual float MaxScale
    {
        get { return 1f; }
    }

    public virtual float MinScale
    {
        get { return 1f; }
    }

    public virtual float CameraPosZ
    {
        get { return 0f; }
    }

    /// <summary>How long, in seconds, a swipe keeps gliding after the finger lifts.</summary>
    public virtual float InertiaAnimDuration
    {
        get { return 1f; }
    }

    public bool IsSetUp { get; private set; }

    public float scale { get; private set; } = 1f;

    public Vector3 position
    {
        get { return transform.localPosition; }
    }

    /// <summary>True from a touch until it turns into a swipe.</summary>
    protected bool isTouchStart { get; private set; }

    /// <summary>UI units per screen pixel.</summary>
    protected float rootScale
    {
        get
        {
            var root = NGUITools.FindInParents<UIRoot>(gameObject);
            if (root == null)
            {
                root = UnityEngine.Object.FindObjectOfType<UIRoot>();
            }
            return root != null ? root.pixelSizeAdjustment : 1f;
        }
    }

    /// <summary>The size of the view at MaxScale.</summary>
    public Vector2 MaxViewSize
    {
        get { return ViewSize(MaxScale); }
    }

    /// <summary>The size of the view at MinScale.</summary>
    public Vector2 MinViewSize
    {
        get { return ViewSize(MinScale); }
    }

    /// <summary>Sets the area the camera may show, centred on center, and starts listening to gestures.</summary>
    public void SetUp(float width, float height, Vector3 center, float initScale)
    {
        areaWidth = width;
        areaHeight = height;
        areaCenter = center;
        scale = Mathf.Clamp(initScale, MinScale, MaxScale);
        IsSetUp = true;
        CalulateBounds();
        SetUpEvent(true);
    }

    public void SetUpEvent(bool enable)
    {
        if (enable == isEventSet)
        {
            return;
        }
        isEventSet = enable;
        if (enable)
        {
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchUp += OnTouchUp;
            EasyTouch.On_SwipeStart += OnSwipeStart;
            EasyTouch.On_Swipe += OnSwipe;
            EasyTouch.On_SwipeEnd += OnSwipeEnd;
            EasyTouch.On_PinchIn += OnPinchIn;
            EasyTouch.On_PinchOut += OnPinchOut;
        }
        else
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
            EasyTouch.On_TouchUp -= OnTouchUp;
            EasyTouch.On_SwipeStart -= OnSwipeStart;
            EasyTouch.On_Swipe -= OnSwipe;
            EasyTouch.On_SwipeEnd -= OnSwipeEnd;
            EasyTouch.On_PinchIn -= OnPinchIn;
            EasyTouch.On_PinchOut -= OnPinchOut;
        }
    }

    public virtual void Remove()
    {
        SetUpEvent(false);
        IsSetUp = false;
        isAnimating = false;
        inertiaTime = 0f;
    }

    /// <summary>A camera that goes stops listening to gestures.</summary>
    protected virtual void OnDestroy()
    {
        SetUpEvent(false);
    }

    /// <summary>
    /// Moves to pos at scale scl, both kept inside the bounds. False when the camera is already there.
    /// </summary>
    public bool Move(Vector3 pos, float scl, bool immediate, bool isEasing = false)
    {
        return MoveTo(pos, scl, immediate, isEasing, null);
    }

    /// <summary>Zooms out to MinScale; with isMove the camera also returns to the centre of the area.</summary>
    public void ZoomOut(bool immediate, bool isMove = false, Action callback = null)
    {
        var pos = isMove ? areaCenter : position;
        if (!MoveTo(pos, MinScale, immediate, true, callback) && callback != null)
        {
            callback();
        }
    }

    protected virtual void Update()
    {
        if (!IsSetUp)
        {
            return;
        }
        if (isAnimating)
        {
            animTime += Time.deltaTime;
            float t = Mathf.Clamp01(animTime / MoveAnimDuration);
            if (animEasing)
            {
                t = t * t * (3f - 2f * t);
            }
            scale = Mathf.Lerp(animScaleFrom, animScaleTo, t);
            Apply(Vector3.Lerp(animFrom, animTo, t));
            if (animTime >= MoveAnimDuration)
            {
                isAnimating = false;
                var callback = animCallback;
                animCallback = null;
                if (callback != null)
                {
                    callback();
                }
            }
            return;
        }
        if (inertiaTime > 0f)
        {
            inertiaTime = Mathf.Max(0f, inertiaTime - Time.deltaTime);
            float rate = InertiaAnimDuration > 0f ? inertiaTime / InertiaAnimDuration : 0f;
            var step = inertiaVelocity * (rate * Time.deltaTime);
            Apply(new Vector3(position.x - step.x, position.y - step.y, position.z));
        }
    }

    /// <summary>
    /// Works out where the camera may stand at the given scale so that the view stays inside an
    /// area of the given size (the set-up area by default).
    /// </summary>
    protected virtual void CalulateBounds(float? baseScale = null, float? baseWidth = null, float? baseHeight = null)
    {
        var view = ViewSize(baseScale ?? scale);
        float w = baseWidth ?? areaWidth;
        float h = baseHeight ?? areaHeight;
        float halfX = Mathf.Max(0f, (w - view.x) / 2f);
        float halfY = Mathf.Max(0f, (h - view.y) / 2f);
        minPosition = new Vector2(areaCenter.x - halfX, areaCenter.y - halfY);
        maxPosition = new Vector2(areaCenter.x + halfX, areaCenter.y + halfY);
    }

    protected virtual void OnTouchStart(Gesture gesture)
    {
        isTouchStart = true;
        inertiaTime = 0f;
    }

    protected virtual void OnTouchUp(Gesture gesture)
    {
    }

    protected virtual void OnSwipeStart(Gesture gesture)
    {
        isTouchStart = false;
        isAnimating = false;
        inertiaTime = 0f;
        inertiaVelocity = Vector2.zero;
        lastSwipePosition = gesture.position;
    }

    protected virtual void OnSwipe(Gesture gesture)
    {
        OnSwipeCore(gesture, null);
    }

    protected virtual void OnSwipeEnd(Gesture gesture)
    {
        inertiaTime = InertiaAnimDuration;
    }

    /// <summary>Drags the view with the finger, unless canSwipe says no.</summary>
    protected void OnSwipeCore(Gesture gesture, Func<bool> canSwipe)
    {
        if (!IsSetUp || (canSwipe != null && !canSwipe()))
        {
            return;
        }
        isTouchStart = false;
        var delta = (gesture.position - lastSwipePosition) * (rootScale / scale);
        lastSwipePosition = gesture.position;
        Apply(new Vector3(position.x - delta.x, position.y - delta.y, position.z));
        inertiaVelocity = Time.deltaTime > 0f ? delta / Time.deltaTime : Vector2.zero;
    }

    protected virtual void OnPinch(Gesture gesture)
    {
        if (!IsSetUp)
        {
            return;
        }
        isTouchStart = false;
        inertiaTime = 0f;
        float scl = Mathf.Clamp(scale + pinchDirection * gesture.deltaPinch * PinchScaleRate, MinScale, MaxScale);
        MoveTo(position, scl, true, false, null);
    }

    private void OnPinchIn(Gesture gesture)
    {
        pinchDirection = -1f;
        OnPinch(gesture);
    }

    private void OnPinchOut(Gesture gesture)
    {
        pinchDirection = 1f;
        OnPinch(gesture);
    }

    private bool MoveTo(Vector3 pos, float scl, bool immediate, bool isEasing, Action callback)
    {
        scl = Mathf.Clamp(scl, MinScale, MaxScale);
        CalulateBounds(scl);
        var target = Clamp(pos);
        if (Mathf.Approximately(scl, scale) && Mathf.Approximately(target.x, position.x) && Mathf.Approximately(target.y, position.y))
        {
            return false;
        }
        inertiaTime = 0f;
        if (immediate)
        {
            isAnimating = false;
            scale = scl;
            Apply(target);
            if (callback != null)
            {
                callback();
            }
            return true;
        }
        isAnimating = true;
        animFrom = position;
        animTo = target;
        animScaleFrom = scale;
        animScaleTo = scl;
        animTime = 0f;
        animEasing = isEasing;
        animCallback = callback;
        return true;
    }

    private Vector2 ViewSize(float scl)
    {
        float s = rootScale / Mathf.Max(scl, 0.0001f);
        return new Vector2(Screen.width * s, Screen.height * s);
    }

    private Vector3 Clamp(Vector3 pos)
    {
        return new Vector3(Mathf.Clamp(pos.x, minPosition.x, maxPosition.x), Mathf.Clamp(pos.y, minPosition.y, maxPosition.y), CameraPosZ);
    }

    /// <summary>Places the camera at pos (kept in bounds) and sets its view to the current scale.</summary>
    private void Apply(Vector3 pos)
    {
        CalulateBounds();
        transform.localPosition = Clamp(pos);
        var cam = GetComponent<Camera>();
        if (cam != null)
        {
            cam.orthographicSize = ViewSize(scale).y / 2f;
        }
    }
}

// Stand-in for EasyTouch: a component, made on first subscription, whose Update turns the engine's touch input into gesture events.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    /// <summary>How far, in pixels, a finger must move before a touch becomes a swipe.</summary>
    private const float SwipeTolerance = 10f;

    /// <summary>How long, in seconds, a finger must rest before a touch becomes a long tap (EasyTouch's default).</summary>
    private const float LongTapTime = 1f;

    private static EasyTouch instance;
    private static Action<Gesture> onTouchStart;
    private static Action<Gesture> onTouchUp;
    private static Action<Gesture> onSimpleTap;
    private static Action<Gesture> onLongTapStart;
    private static Action<Gesture> onLongTap;
    private static Action<Gesture> onLongTapEnd;
    private static Action<Gesture> onSwipeStart;
    private static Action<Gesture> onSwipe;
    private static Action<Gesture> onSwipeEnd;
    private static Action<Gesture> onPinchIn;
    private static Action<Gesture> onPinchOut;

    private readonly List<Vector2> points = new List<Vector2>();
    private bool down;
    private bool swiping;
    private bool longTapping;
    private float downTime;
    private bool multiTouch;
    private Vector2 startPosition;
    private Vector2 lastPosition;
    private float lastPinchDistance;

    public static event Action<Gesture> On_TouchStart
    {
        add { Ensure(); onTouchStart += value; }
        remove { onTouchStart -= value; }
    }

    public static event Action<Gesture> On_TouchUp
    {
        add { Ensure(); onTouchUp += value; }
        remove { onTouchUp -= value; }
    }

    /// <summary>A touch released without having swiped or pinched.</summary>
    public static event Action<Gesture> On_SimpleTap
    {
        add { Ensure(); onSimpleTap += value; }
        remove { onSimpleTap -= value; }
    }

    /// <summary>A finger that rested a long tap's time without swiping; then On_LongTap each frame until it lifts.</summary>
    public static event Action<Gesture> On_LongTapStart
    {
        add { Ensure(); onLongTapStart += value; }
        remove { onLongTapStart -= value; }
    }

    public static event Action<Gesture> On_LongTap
    {
        add { Ensure(); onLongTap += value; }
        remove { onLongTap -= value; }
    }

    public static event Action<Gesture> On_LongTapEnd
    {
        add { Ensure(); onLongTapEnd += value; }
        remove { onLongTapEnd -= value; }
    }

    public static event Action<Gesture> On_SwipeStart
    {
        add { Ensure(); onSwipeStart += value; }
        remove { onSwipeStart -= value; }
    }

    public static event Action<Gesture> On_Swipe
    {
        add { Ensure(); onSwipe += value; }
        remove { onSwipe -= value; }
    }

    public static event Action<Gesture> On_SwipeEnd
    {
        add { Ensure(); onSwipeEnd += value; }
        remove { onSwipeEnd -= value; }
    }

    /// <summary>Two fingers moving together.</summary>
    public static event Action<Gesture> On_PinchIn
    {
        add { Ensure(); onPinchIn += value; }
        remove { onPinchIn -= value; }
    }

    /// <summary>Two fingers moving apart.</summary>
    public static event Action<Gesture> On_PinchOut
    {
        add { Ensure(); onPinchOut += value; }
        remove { onPinchOut -= value; }
    }

    private static void Ensure()
    {
        if (instance == null)
        {
            var gameObject = new GameObject("EasyTouch");
            DontDestroyOnLoad(gameObject);
            instance = gameObject.AddComponent<EasyTouch>();
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Update()
    {
        if (instance != this)
        {
            return;
        }
        bool released = ReadPoints();
        if (points.Count == 0)
        {
            if (down)
            {
                Release(lastPosition, 0);
            }
            return;
        }

        Vector2 position = points[0];
        if (!down)
        {
            if (released)
            {
                return;
            }
            down = true;
            swiping = false;
            longTapping = false;
            downTime = Time.time;
            multiTouch = false;
            lastPinchDistance = 0f;
            startPosition = position;
            lastPosition = position;
            Raise(onTouchStart, position, points.Count, 0f);
        }

        if (released)
        {
            Release(position, points.Count);
            return;
        }

        if (points.Count >= 2)
        {
            multiTouch = true;
            float distance = Distance(points[0], points[1]);
            if (lastPinchDistance > 0f && distance != lastPinchDistance)
            {
                Raise(distance < lastPinchDistance ? onPinchIn : onPinchOut, position, points.Count, Math.Abs(distance - lastPinchDistance));
            }
            lastPinchDistance = distance;
        }
        else
        {
            lastPinchDistance = 0f;
            if (!multiTouch && !swiping && !longTapping && Time.time - downTime >= LongTapTime)
            {
                longTapping = true;
                Raise(onLongTapStart, position, 1, 0f);
            }
            else if (longTapping)
            {
                Raise(onLongTap, position, 1, 0f);
            }
            else if (!multiTouch)
            {
                if (!swiping && Distance(position, startPosition) > SwipeTolerance)
                {
                    swiping = true;
                    Raise(onSwipeStart, position, 1, 0f);
                }
                if (swiping && Distance(position, lastPosition) > 0f)
                {
                    Raise(onSwipe, position, 1, 0f);
                }
            }
        }
        lastPosition = position;
    }

    /// <summary>Collects the fingers on the screen; true when they have all lifted this frame.</summary>
    private bool ReadPoints()
    {
        points.Clear();
        bool released = true;
        // Only Input touches are read, so mouse clicks raise no gestures in this stub, unlike
        // EasyTouch, which can simulate a finger with the mouse.
        int count = Input.touchCount;
        for (int i = 0; i < count; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                released = false;
            }
            points.Add(touch.position);
        }
        return released;
    }

    private void Release(Vector2 position, int touchCount)
    {
        down = false;
        Raise(onTouchUp, position, touchCount, 0f);
        if (longTapping)
        {
            Raise(onLongTapEnd, position, touchCount, 0f);
        }
        else if (swiping)
        {
            Raise(onSwipeEnd, position, touchCount, 0f);
        }
        else if (!multiTouch)
        {
            Raise(onSimpleTap, position, touchCount, 0f);
        }
        swiping = false;
        longTapping = false;
    }

    private void Raise(Action<Gesture> handler, Vector2 position, int touchCount, float deltaPinch)
    {
        if (handler != null)
        {
            handler(new Gesture { position = position, startPosition = startPosition, touchCount = touchCount, deltaPinch = deltaPinch });
        }
    }

    private static float Distance(Vector2 a, Vector2 b)
    {
        float x = a.x - b.x;
        float y = a.y - b.y;
        return (float)Math.Sqrt(x * x + y * y);
    }
}

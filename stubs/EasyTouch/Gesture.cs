// Stand-in for EasyTouch's Gesture: what a touch gesture event tells its handlers.
using UnityEngine;

public class Gesture
{
    /// <summary>Where the finger is now, in screen pixels.</summary>
    public Vector2 position;

    /// <summary>Where the finger first touched.</summary>
    public Vector2 startPosition;

    /// <summary>For a pinch: how far, in pixels, the two fingers moved together or apart since the last frame.</summary>
    public float deltaPinch;

    /// <summary>How many fingers are on the screen.</summary>
    public int touchCount;
}

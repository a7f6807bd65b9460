// Stand-in for the UI toolkit: time that the game's time scale does not slow or stop.
using UnityEngine;

public static class RealTime
{
    public static float time
    {
        get { return Time.unscaledTime; }
    }

    /// <summary>Seconds of real time that the last frame took.</summary>
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}

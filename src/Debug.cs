using UnityEngine;

/// <summary>
/// The game's log, used in place of the engine's: every call goes on to UnityEngine.Debug.
/// </summary>
public static class Debug
{
    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }

    /// <summary>A trace line, written like Log.</summary>
    public static void Trace(string message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
        UnityEngine.Debug.DrawLine(start, end, color);
    }
}

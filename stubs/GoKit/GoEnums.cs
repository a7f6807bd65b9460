// Stand-in for GoKit's enums: ease types, loop types, tween states and shake types.

public enum GoEaseType
{
    Linear,
    QuadIn,
    QuadOut,
    QuadInOut,
    CubicIn,
    CubicOut,
    QuartOut,
    QuintOut,
    ExpoIn,
    ExpoOut,
    CircIn,
    CircOut,
    BackOut,
    ElasticOut,
}

/// <summary>How a tween with more than one iteration starts each new one.</summary>
public enum GoLoopType
{
    RestartFromBeginning,
    PingPong,
}

public enum GoTweenState
{
    Running,
    Paused,
    Complete,
    Destroyed,
}

public enum GoShakeType
{
    Position,
}

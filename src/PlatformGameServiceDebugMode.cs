/// <summary>
/// Debug outcome setting for the platform game service: Success 0, Fail 1.
/// </summary>
public enum PlatformGameServiceDebugMode
{
    Success = 0,
    Fail
}

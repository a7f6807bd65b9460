/// <summary>
/// Marks a piece of UI that fades in and out.
/// </summary>
public interface IUIFadeSupport
{
}

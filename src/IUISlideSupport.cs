/// <summary>
/// Marks a piece of UI that slides between two positions.
/// </summary>
public interface IUISlideSupport
{
}

/// <summary>
/// Marks a piece of UI that the iTween helpers (UITweenSupport, UISlideSupport) animate.
/// </summary>
public interface IUITweenSupport
{
}

/// <summary>
/// Marks a piece of UI that scales up or down.
/// </summary>
public interface IUIScalingSupport
{
}

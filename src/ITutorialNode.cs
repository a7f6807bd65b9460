/// <summary>
/// Exposes an untyped target object for a tutorial step.
/// </summary>
public interface ITutorialNode
{
	object GetTarget();
}

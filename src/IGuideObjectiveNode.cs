/// <summary>
/// Exposes an untyped object as the guide target for an objective.
/// </summary>
public interface IGuideObjectiveNode
{
	object GetGuideTarget();
}

/// <summary>
/// Transition states valued 0 to 3: A, Forward, Reverse, B.
/// </summary>
public enum TransitionState
{
	A			= 0,
	Forward		= 1,
	Reverse		= 2,
	B			= 3,
}

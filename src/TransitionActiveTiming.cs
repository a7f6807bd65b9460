public enum TransitionActiveTiming
{
	/// <summary>
	/// Forward shares its name and value with TransitionState.Forward.
	/// </summary>
	Immediate	= 0,
	Forward		= 1,
}

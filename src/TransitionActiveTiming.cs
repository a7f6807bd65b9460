public enum TransitionActiveTiming
{
	/// <summary>
	/// Shares the names A and Forward with TransitionState, where they are also 0 and 1.
	/// </summary>
	A			= 0,
	Forward		= 1,
}

/// <summary>
/// Pair of calls to put an object to sleep and wake it.
/// </summary>
public interface ISleeper
{
	void Sleep();

	void WakeUp();
}

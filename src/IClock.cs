/// <summary>
/// Source of the current time as a long through Now.
/// </summary>
public interface IClock
{
	long Now { get; }
}

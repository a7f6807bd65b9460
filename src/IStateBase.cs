/// <summary>
/// Marks an object whose state can be watched through IState.
/// </summary>
public interface IStateBase
{
}

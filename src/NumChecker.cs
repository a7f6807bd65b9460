/// <summary>
/// The bits of the state a spinner's number check returns.
/// </summary>
public class NumChecker
{
    public enum Flag
    {
        SoldierPoolFull = 1,
        ResourceNotEnough = 2,
    }
}

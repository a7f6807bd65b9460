/// <summary>
/// Loading-indicator task that asks the player's civilization to switch to the given ID; isDone
/// becomes true once the change callback has fired exactly once.
/// </summary>
public class ChangeCivilizationLoadingIndicatorCommand : ILoadingIndicatorCommand
{
    private int count;
    private int targetCivID;
    private int required = 1;

    public ChangeCivilizationLoadingIndicatorCommand(int civID)
    {
        targetCivID = civID;
    }

    public bool isDone
    {
        get
        {
            return required == count;
        }
    }

    public void Process()
    {
        Model.Instance.D.City.PlayerCivilization.ChangeCivilization(targetCivID, () => { count++; });
    }
}

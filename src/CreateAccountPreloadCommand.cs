/// <summary>
/// Loading-indicator task that asks PreDataModel to create an account; it is done once its callback
/// fires once.
/// </summary>
public class CreateAccountPreloadCommand : ILoadingIndicatorCommand
{
    private int count;
    private int required = 1;

    public bool isDone
    {
        get
        {
            return required == count;
        }
    }

    public void Process()
    {
        Model.Instance.PreDataModel.CreateAccount(() => { count++; });
    }
}

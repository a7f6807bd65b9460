namespace UnityOps
{
    /// <summary>The base of what an operation reports through its error event.</summary>
    public abstract class OperationErrors
    {
    }
}

namespace UnityOps
{
    /// <summary>The base of what an operation reports through its success event.</summary>
    public abstract class OperationOutputs
    {
    }
}

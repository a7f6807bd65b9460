namespace UnityOps
{
    /// <summary>The base of what an operation reports through its progress event.</summary>
    public abstract class OperationProgress
    {
    }
}

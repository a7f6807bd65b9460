/*
 * Delegate for progress events; its payload type must derive from OperationProgress.
 */
namespace UnityOps
{
    public delegate void ProgressEventHandler<TProgress>(
        object sender, ProgressEventArgs<TProgress> e) where TProgress : OperationProgress;
}

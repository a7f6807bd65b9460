/*
 * Delegate for success events; its payload type must derive from OperationOutputs.
 */
namespace UnityOps
{
    public delegate void SuccessEventHandler<TOutputs>(
        object sender, SuccessEventArgs<TOutputs> e) where TOutputs : OperationOutputs;
}

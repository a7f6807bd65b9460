/*
 * Delegate for error events; its payload type must derive from OperationErrors.
 */
namespace UnityOps
{
    public delegate void ErrorEventHandler<TErrors>(
        object sender, ErrorEventArgs<TErrors> e) where TErrors : OperationErrors;
}

/*
 * Event argument carrying an operation's TOutputs; only the constructor sets them, as the setter
 * is private.
 */
using System;

namespace UnityOps
{
    public class SuccessEventArgs<TOutputs> : EventArgs where TOutputs : OperationOutputs
    {
        public SuccessEventArgs(TOutputs outputs)
        {
            Outputs = outputs;
        }

        public TOutputs Outputs { get; private set; }
    }
}

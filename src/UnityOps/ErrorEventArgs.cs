/*
 * Event argument carrying an operation's TErrors; only the constructor sets them, as the setter is
 * private.
 */
using System;

namespace UnityOps
{
    public class ErrorEventArgs<TErrors> : EventArgs where TErrors : OperationErrors
    {
        public ErrorEventArgs(TErrors errors)
        {
            Errors = errors;
        }

        public TErrors Errors { get; private set; }
    }
}

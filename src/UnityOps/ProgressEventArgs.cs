/*
 * Event argument carrying an operation's TProgress report; only the constructor sets it, as the
 * setter is private.
 */
using System;

namespace UnityOps
{
    public class ProgressEventArgs<TProgress> : EventArgs where TProgress : OperationProgress
    {
        public ProgressEventArgs(TProgress progress)
        {
            Progress = progress;
        }

        public TProgress Progress { get; private set; }
    }
}

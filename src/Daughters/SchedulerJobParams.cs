namespace Daughters
{
    /// <summary>
    /// The parameters an IFamily is given to make one SchedulerJob.
    /// </summary>
    public class SchedulerJobParams
    {
    }
}

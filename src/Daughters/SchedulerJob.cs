namespace Daughters
{
    /// <summary>
    /// A job that an IFamily makes for the scheduler.
    /// </summary>
    public class SchedulerJob
    {
    }
}

/*
 * Builds a SchedulerJob from a SchedulerJobParams object through CreateJob.
 */
namespace Daughters
{
    public interface IFamily
    {
        // サービスに渡すinterfaceを定義したいので、先にinterfaceを定義しました。
        SchedulerJob CreateJob(SchedulerJobParams jobParams);
    }
}

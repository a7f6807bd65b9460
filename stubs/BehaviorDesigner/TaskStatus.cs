// Stand-in for Behavior Designer's runtime: the status a task returns from an update.
namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Failure,
        Success,
        Running,
    }
}

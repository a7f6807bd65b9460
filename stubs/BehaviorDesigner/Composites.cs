// Stand-in for Behavior Designer's runtime: the library's own composite tasks that a tree may be built of.
namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>Runs its children in order until one succeeds; succeeds with it, or fails when all have failed.</summary>
    public class Selector : Composite
    {
        private int currentChildIndex;
        private TaskStatus executionStatus = TaskStatus.Failure;

        public override bool CanExecute()
        {
            return currentChildIndex < children.Count && executionStatus != TaskStatus.Success;
        }

        public override int CurrentChildIndex()
        {
            return currentChildIndex;
        }

        public override void OnChildExecuted(TaskStatus childStatus)
        {
            currentChildIndex++;
            executionStatus = childStatus;
        }

        public override void OnConditionalAbort(int childIndex)
        {
            currentChildIndex = childIndex;
            executionStatus = TaskStatus.Failure;
        }

        public override TaskStatus OnUpdate()
        {
            return executionStatus;
        }

        public override void OnEnd()
        {
            currentChildIndex = 0;
            executionStatus = TaskStatus.Failure;
        }
    }
}

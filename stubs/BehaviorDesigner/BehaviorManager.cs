// Stand-in for Behavior Designer's runtime: the manager that runs the enabled behaviour trees.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Runs the enabled trees, one pass each time Tick is called. A tree whose root has finished
    /// starts over on the next tick, for as long as it stays enabled.
    /// </summary>
    public class BehaviorManager : MonoBehaviour
    {
        private static BehaviorManager current;

        private readonly List<Behavior> enabledBehaviors = new List<Behavior>();
        private readonly HashSet<Behavior> awakened = new HashSet<Behavior>();
        // Bumped when a tree is disabled, so a pass that is still inside that tree stops at once.
        private readonly Dictionary<Behavior, int> generations = new Dictionary<Behavior, int>();

        public static BehaviorManager instance
        {
            get
            {
                if (current == null)
                {
                    current = new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
                }
                return current;
            }
        }

        void Awake()
        {
            if (current == null)
            {
                current = this;
            }
        }

        public void EnableBehavior(Behavior behavior)
        {
            if (behavior == null || enabledBehaviors.Contains(behavior))
            {
                return;
            }
            enabledBehaviors.Add(behavior);
            if (awakened.Add(behavior) && behavior.RootTask != null)
            {
                AwakeTasks(behavior, behavior.RootTask);
            }
        }

        public void DisableBehavior(Behavior behavior)
        {
            if (!enabledBehaviors.Remove(behavior))
            {
                return;
            }
            int generation;
            generations.TryGetValue(behavior, out generation);
            generations[behavior] = generation + 1;
            if (behavior.RootTask != null)
            {
                AbortTask(behavior.RootTask);
            }
        }

        public bool IsBehaviorEnabled(Behavior behavior)
        {
            return behavior != null && enabledBehaviors.Contains(behavior);
        }

        /// <summary>
        /// Nothing in this stub calls Tick, so a tree advances only when other code calls it.
        /// Behavior Designer's own manager ticks its trees every frame from its own Update by
        /// default.
        /// </summary>
        public void Tick()
        {
            var behaviors = enabledBehaviors.ToArray();
            for (int i = 0; i < behaviors.Length; i++)
            {
                var behavior = behaviors[i];
                if (behavior == null)
                {
                    // Destroyed with its object.
                    enabledBehaviors.Remove(behavior);
                    continue;
                }
                if (!enabledBehaviors.Contains(behavior) || !behavior.enabled || !behavior.gameObject.activeInHierarchy || behavior.RootTask == null)
                {
                    continue;
                }
                int generation;
                generations.TryGetValue(behavior, out generation);
                RunTask(behavior, generation, behavior.RootTask);
            }
        }

        private static void AwakeTasks(Behavior behavior, Task task)
        {
            task.owner = behavior;
            task.OnAwake();
            var composite = task as Composite;
            if (composite != null)
            {
                for (int i = 0; i < composite.children.Count; i++)
                {
                    AwakeTasks(behavior, composite.children[i]);
                }
            }
        }

        private bool IsStale(Behavior behavior, int generation)
        {
            int now;
            generations.TryGetValue(behavior, out now);
            return now != generation;
        }

        private TaskStatus RunTask(Behavior behavior, int generation, Task task)
        {
            var composite = task as Composite;
            if (!task.isRunning)
            {
                task.isRunning = true;
                if (composite != null)
                {
                    composite.runningChild = -1;
                    composite.childExecuted = false;
                }
                task.OnStart();
            }

            TaskStatus status = composite != null ? RunComposite(behavior, generation, composite) : task.OnUpdate();
            if (IsStale(behavior, generation))
            {
                return TaskStatus.Running;
            }
            if (status != TaskStatus.Running)
            {
                task.isRunning = false;
                task.OnEnd();
            }
            return status;
        }

        private TaskStatus RunComposite(Behavior behavior, int generation, Composite composite)
        {
            while (true)
            {
                int index = composite.runningChild;
                if (index < 0)
                {
                    if (!composite.CanExecute())
                    {
                        break;
                    }
                    index = composite.CurrentChildIndex();
                    if (index < 0 || index >= composite.children.Count)
                    {
                        break;
                    }
                }

                // Marked before it runs, so a tree disabled from inside the child is aborted there.
                composite.runningChild = index;
                TaskStatus childStatus = RunTask(behavior, generation, composite.children[index]);
                if (IsStale(behavior, generation) || childStatus == TaskStatus.Running)
                {
                    return TaskStatus.Running;
                }
                composite.runningChild = -1;
                composite.childExecuted = true;
                composite.lastChildStatus = childStatus;
                composite.OnChildExecuted(childStatus);
            }
            return composite.childExecuted ? composite.lastChildStatus : composite.OnUpdate();
        }

        private static void AbortTask(Task task)
        {
            if (!task.isRunning)
            {
                return;
            }
            var composite = task as Composite;
            if (composite != null && composite.runningChild >= 0)
            {
                int index = composite.runningChild;
                AbortTask(composite.children[index]);
                composite.runningChild = -1;
                composite.OnConditionalAbort(index);
            }
            task.isRunning = false;
            task.OnEnd();
        }
    }
}

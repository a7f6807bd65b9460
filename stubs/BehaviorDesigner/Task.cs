// Stand-in for Behavior Designer's runtime: the task classes a behaviour tree is built from.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// A node of a behaviour tree. The tree that owns it gives it its game object; BehaviorManager
    /// calls OnAwake once when the tree is first enabled, OnStart when the task begins a run,
    /// OnUpdate each tick until it stops returning Running, and OnEnd when the run is over.
    /// </summary>
    public abstract class Task
    {
        internal Behavior owner;
        internal bool isRunning;

        public GameObject gameObject
        {
            get { return owner != null ? owner.gameObject : null; }
        }

        public Transform transform
        {
            get { return owner != null ? owner.transform : null; }
        }

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }
    }

    /// <summary>A leaf task that does the work.</summary>
    public abstract class Action : Task
    {
    }

    /// <summary>
    /// A task with children. While CanExecute is true the runner runs the child at
    /// CurrentChildIndex to its end and reports the status to OnChildExecuted; a running child is
    /// resumed on the next tick. When CanExecute turns false the composite ends with the status of
    /// the last child it ran, or with its own OnUpdate when it ran none. A composite whose tree is
    /// disabled while a child runs gets OnConditionalAbort with that child's index before OnEnd.
    /// </summary>
    public abstract class Composite : Task
    {
        public List<Task> children = new List<Task>();

        internal int runningChild = -1;
        internal bool childExecuted;
        internal TaskStatus lastChildStatus;

        public virtual bool CanExecute()
        {
            return false;
        }

        public virtual int CurrentChildIndex()
        {
            return 0;
        }

        public virtual void OnChildExecuted(TaskStatus childStatus)
        {
        }

        public virtual void OnConditionalAbort(int childIndex)
        {
        }
    }
}

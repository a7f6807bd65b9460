// Stand-in for Behavior Designer's runtime: the component that holds a behaviour tree.
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// A behaviour tree on a game object. Its tasks come with the tree's asset (the root task and
    /// the group number are serialised data); it runs while BehaviorManager has it enabled and the
    /// component is enabled and active.
    /// </summary>
    public abstract class Behavior : MonoBehaviour
    {
        [SerializeField]
        private int group;

        [SerializeField]
        private Task rootTask;

        public int Group
        {
            get { return group; }
            set { group = value; }
        }

        public Task RootTask
        {
            get { return rootTask; }
            set { rootTask = value; }
        }
    }

    public class BehaviorTree : Behavior
    {
    }
}

// Stand-in for Behavior Designer's runtime: the component that holds a behaviour tree.
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// A behaviour tree on a game object. Its tasks come with the tree's asset, serialised as JSON
    /// (the group, whether it starts by itself, and the root task with its fields and children),
    /// and are made for each copy of the tree the first time it is asked for them; it runs while
    /// BehaviorManager has it enabled and the component is enabled and active.
    /// </summary>
    public abstract class Behavior : MonoBehaviour
    {
        [SerializeField]
        private int group;

        [SerializeField]
        private bool startWhenEnabled;

        [SerializeField]
        private string serialization;

        private Task rootTask;
        private bool deserialized;

        public int Group
        {
            get { CheckForSerialization(); return group; }
            set { group = value; }
        }

        public Task RootTask
        {
            get { CheckForSerialization(); return rootTask; }
            set { rootTask = value; deserialized = true; }
        }

        void Start()
        {
            CheckForSerialization();
            if (startWhenEnabled)
            {
                BehaviorManager.instance.EnableBehavior(this);
            }
        }

        void CheckForSerialization()
        {
            if (deserialized || string.IsNullOrEmpty(serialization))
            {
                return;
            }
            deserialized = true;
            TaskSerialization.Load(serialization, out group, out startWhenEnabled, out rootTask);
        }
    }

    public class BehaviorTree : Behavior
    {
    }
}

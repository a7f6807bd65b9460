// Stand-in for the Unity engine: the argument an animation clip passes to the method it calls.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }
}

// Stand-in for the Unity engine: the argument an animation clip passes to the method it calls.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public AnimationEvent()
        {
            functionName = string.Empty;
            stringParameter = string.Empty;
        }

        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
    }
}

// Stand-in for the Unity engine: animators (the state played and its normalised time, running at one clip-length per second;
// the events of the state's clip call their methods on the animator's object as the state plays), particle systems.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        /// <summary>The clips of the states, each named as its state: those of the assets that are here (none but what the start hands in).</summary>
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        public float length = 1f;

        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            eventList.Add(evt);
        }
    }

    public class Animator : Behaviour
    {
        int stateHash;
        float startNormalizedTime;
        float startTime;
        float speedValue = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed
        {
            get { return speedValue; }
            set
            {
                startNormalizedTime = NormalizedTime;
                startTime = Time.time;
                speedValue = value;
            }
        }

        float NormalizedTime
        {
            get { return startNormalizedTime + (Time.time - startTime) * speedValue; }
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(Animator.StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            stateHash = stateNameHash;
            startNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            startTime = Time.time;
            var clips = runtimeAnimatorController == null ? new AnimationClip[0] : runtimeAnimatorController.animationClips;
            foreach (var clip in clips)
            {
                if (StringToHash(clip.name) != stateNameHash)
                {
                    continue;
                }
                foreach (var evt in clip.events)
                {
                    Runtime.SendMessageAfter(gameObject, evt.functionName, (evt.time / clip.length - startNormalizedTime) / speedValue);
                }
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateHash, 1f, NormalizedTime);
        }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }
    }

    public partial class ParticleSystem : Component
    {
        Particle[] live = new Particle[0];

        public int maxParticles { get; set; } = 1000;

        public int particleCount
        {
            get { return live.Length; }
        }

        public int GetParticles(Particle[] particles)
        {
            int n = System.Math.Min(particles.Length, live.Length);
            System.Array.Copy(live, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            live = new Particle[System.Math.Min(size, particles.Length)];
            System.Array.Copy(particles, live, live.Length);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}

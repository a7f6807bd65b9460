// Stand-in for the Unity engine: animators (the state played and its normalised time, running at one clip-length per second
// times the speed, a controller set starting at its first state; the events of the state's clip call their methods on the
// animator's object as the state plays past them), particle systems.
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
        RuntimeAnimatorController controller;
        List<object> pendingEvents = new List<object>();

        /// <summary>A controller set starts at its first state (the entry state).</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                if (value != null && value.animationClips.Length > 0)
                {
                    Play(value.animationClips[0].name, 0, 0f);
                }
            }
        }

        public float speed
        {
            get { return speedValue; }
            set
            {
                startNormalizedTime = NormalizedTime;
                startTime = Time.time;
                speedValue = value;
                ScheduleEvents();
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
            ScheduleEvents();
        }

        /// <summary>The events of the state's clip still ahead, due as the state plays on at its speed (none while stopped).</summary>
        void ScheduleEvents()
        {
            Runtime.CancelInvokes(pendingEvents);
            pendingEvents = new List<object>();
            var clips = controller == null || speedValue <= 0f ? new AnimationClip[0] : controller.animationClips;
            foreach (var clip in clips)
            {
                if (StringToHash(clip.name) != stateHash)
                {
                    continue;
                }
                foreach (var evt in clip.events)
                {
                    float ahead = evt.time / clip.length - NormalizedTime;
                    if (ahead >= 0f)
                    {
                        pendingEvents.AddRange(Runtime.SendMessageAfter(gameObject, evt.functionName, ahead / speedValue));
                    }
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

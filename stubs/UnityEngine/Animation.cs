// Stand-in for the Unity engine: animators (the state played and its normalised time, running at one clip-length per second), particle systems.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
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

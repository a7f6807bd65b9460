// Stand-in for the Unity engine: one particle of a ParticleSystem (the rest of the class is a partial beside it).
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
        }
    }
}

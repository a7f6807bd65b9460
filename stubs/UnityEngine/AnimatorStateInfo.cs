// Stand-in for the Unity engine: the state an Animator layer is playing.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int m_NameHash;
        private readonly float m_Length;
        private readonly float m_NormalizedTime;

        internal AnimatorStateInfo(int nameHash, float length, float normalizedTime)
        {
            m_NameHash = nameHash;
            m_Length = length;
            m_NormalizedTime = normalizedTime;
        }

        public int nameHash { get { return m_NameHash; } }

        /// <summary>Length of the state in seconds.</summary>
        public float length { get { return m_Length; } }

        /// <summary>Played time in loops of the state: 1 at the end of the first pass.</summary>
        public float normalizedTime { get { return m_NormalizedTime; } }
    }
}

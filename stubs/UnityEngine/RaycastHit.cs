// Stand-in for the Unity engine: what a physics ray cast hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Collider collider
        {
            get { return m_Collider; }
        }

        /// <summary>
        /// Unity prefers the hit rigidbody's transform; this stub takes only the collider's.
        /// </summary>
        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }
    }
}

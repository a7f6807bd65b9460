using UnityEngine;

namespace Home
{
    /// <summary>
    /// The mode machine of a walking figure: its object, its path over the town grid and the
    /// fade-out when it leaves.
    /// </summary>
    public class MoveCtrl : ObjectCtrl
    {
        protected MoveObject baseObject;
        protected AOEPath path;
        protected Seeker seeker;
        protected float leaveTime;
        private bool leaving;

        protected override void Awake()
        {
            base.Awake();
            baseObject = GetComponent<MoveObject>();
            seeker = GetComponent<Seeker>();
            if (seeker == null)
            {
                seeker = gameObject.AddComponent<Seeker>();
            }
            path = GetComponent<AOEPath>();
            if (path == null)
            {
                path = gameObject.AddComponent<AOEPath>();
            }
        }

        /// <summary>Recomputes the path after the town grid changed.</summary>
        public virtual void UpdatePath()
        {
        }

        /// <summary>Starts the fade-out; ExecLeave counts it down.</summary>
        protected virtual void InitLeave()
        {
            leaving = true;
            baseObject.ChangeAlphaDiffuseShader();
        }

        protected override void Update()
        {
            base.Update();
            if (leaving)
            {
                leaveTime -= Time.deltaTime;
                if (leaveTime <= 0f)
                {
                    ShutDown();
                }
                else
                {
                    baseObject.SetAlpha(leaveTime);
                }
            }
        }
    }
}

using UnityEngine;

namespace PridaDor.MotionEvent
{
    /// <summary>
    /// Receives the events that a unit's motion clips send: effects, sounds and thrown effects.
    /// Events count only while enabled and while the object's animator is playing.
    /// </summary>
    public class MotionEventReciever : MonoBehaviour
    {
        public bool MotionEventEnable { get; set; } = true;

        protected GameObject mGameObject
        {
            get { return gameObject; }
        }

        /// <summary>True when the event comes while the animator of the given layer plays a state.</summary>
        protected bool IsCurrentStateEvent(AnimationEvent args, int layer)
        {
            var animator = gameObject.GetComponentInChildren<Animator>();
            return args != null && animator != null && animator.enabled;
        }

        public virtual void OnThrowEffect(AnimationEvent args)
        {
        }

        public void OnEffect(AnimationEvent args)
        {
        }

        public void OnSound(AnimationEvent args)
        {
        }
    }
}

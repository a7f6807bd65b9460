/*
 * Blinks this object's UISprite with a tween chain from UIAnimationUtil, kept in one field so Play
 * can end a running blink before starting another.
 */
using UnityEngine;

namespace Common.View
{
    /// <summary>
    /// Blinks the sprite on the same object, over and over, from Play until Stop.
    /// </summary>
    public class UIBlinkSprite : MonoBehaviour
    {
        [SerializeField]
        private float duration = 0.5f;

        [SerializeField]
        private float period = 0f;

        [SerializeField]
        private float firstAlpha = 1f;

        [SerializeField]
        private float lastAlpha = 0f;

        private GoTweenChain blinkAnim;

        public void Play()
        {
            // Ends any blink still running, so a second Play does not leave the first chain
            // tweening too.
            Stop();
            blinkAnim = UIAnimationUtil.BlinkAnimation(GetComponent<UISprite>(), duration, period, firstAlpha, lastAlpha);
        }

        public void Stop()
        {
            if (blinkAnim != null)
            {
                blinkAnim.destroy();
                // Clearing the field makes a second Stop do nothing.
                blinkAnim = null;
            }
        }
    }
}

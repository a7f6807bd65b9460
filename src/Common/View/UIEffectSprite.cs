using System;
using UnityEngine;

namespace Common.View
{
    /// <summary>
    /// A sprite with an effect sprite over it, such as the result screens' window title; Play shows
    /// the effect sprite with the base sprite's picture and runs the subclass's tween on it.
    /// </summary>
    public class UIEffectSprite : MonoBehaviour
    {
        /// <summary>Called each time the effect has finished.</summary>
        public Action HandleEffectFinish;

        [SerializeField]
        private UISprite baseSprite;

        [SerializeField]
        protected UISprite effectSprite;

        public UISprite BaseSprite
        {
            get { return baseSprite; }
        }

        public virtual void Play()
        {
            Play(BaseSprite.spriteName);
        }

        protected void Play(string spriteName)
        {
            effectSprite.spriteName = spriteName;
            effectSprite.gameObject.SetActive(true);
            TweenEffect();
        }

        /// <summary>Starts the effect's tweens; they end by calling OnEffectFinished.</summary>
        protected virtual void TweenEffect()
        {
            OnEffectFinished();
        }

        protected virtual void OnEffectFinished()
        {
            effectSprite.gameObject.SetActive(false);
            HandleEffectFinish?.Invoke();
        }
    }
}

using System;
using UnityEngine;

namespace Common.View
{
    /// <summary>
    /// A panel that fades in and out and slides into place. HandleCompleteSlide is called once it
    /// has slid in, HandleFinish once its content has finished updating.
    /// </summary>
    public class UIEffectPanel : MonoBehaviour
    {
        private const float FadeDuration = 0.5f;

        public Action HandleCompleteSlide;

        public Action HandleFinish;

        private GoTween fadeAnim;

        private UIRect Panel
        {
            get { return GetComponent<UIRect>(); }
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            PanelFadeOut();
        }

        /// <summary>Ends a running fade at once.</summary>
        public virtual void SkipAnimation()
        {
            if (fadeAnim != null)
            {
                fadeAnim.complete();
                fadeAnim.destroy();
                fadeAnim = null;
            }
        }

        protected virtual void PanelSlide()
        {
            OnCompleteSlide();
        }

        protected void PanelFadeIn()
        {
            var panel = Panel;
            if (panel == null)
            {
                return;
            }
            panel.alpha = 0f;
            fadeAnim = UIAnimationUtil.FadeIn(panel, FadeDuration, 0f, GoEaseType.Linear, () => fadeAnim = null);
        }

        protected void PanelFadeOut()
        {
            var panel = Panel;
            if (panel == null)
            {
                OnCompleteFadeOut();
                return;
            }
            fadeAnim = UIAnimationUtil.FadeOut(panel, FadeDuration, 0f, GoEaseType.Linear, () =>
            {
                fadeAnim = null;
                OnCompleteFadeOut();
            });
        }

        protected virtual void OnCompleteSlide()
        {
            HandleCompleteSlide?.Invoke();
        }

        protected virtual void OnCompleteFadeOut()
        {
            gameObject.SetActive(false);
        }

        protected void OnCompleteUpdate()
        {
            HandleFinish?.Invoke();
        }
    }
}

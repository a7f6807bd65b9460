using System;
using UnityEngine;

namespace Common.View
{
    /// <summary>
    /// A panel that fades in and out and slides into place; subclasses start the slide and react
    /// when the fade-out or the slide has finished. HandleCompleteSlide is called once it has slid
    /// in, HandleFinish once its content has finished updating.
    /// </summary>
    public class UIEffectPanel : UIObject, IUIFadeSupport, IUISlideSupport
    {
        public Action HandleCompleteSlide;

        public Action HandleFinish;

        private GoTween fadeAnim;

        public override void SkipAnimation()
        {
            base.SkipAnimation();
            if (fadeAnim != null)
            {
                // Ends the fade where it would have ended, so its completion still runs.
                GoTween anim = fadeAnim;
                fadeAnim = null;
                anim.complete();
                anim.destroy();
            }
        }

        protected void PanelFadeIn()
        {
            StopFade();
            fadeAnim = UIAnimationUtil.FadeIn(GetComponent<UIRect>(), AnimationConst.BattleResultPanelFadeInDuration, AnimationConst.BattleResultPanelFadeInDelayTime, GoEaseType.Linear, OnCompleteFadeIn);
        }

        protected void PanelFadeOut()
        {
            StopFade();
            fadeAnim = UIAnimationUtil.FadeOut(GetComponent<UIRect>(), AnimationConst.BattleResultPanelFadeInDuration, OnCompleteFadeOut);
        }

        protected virtual void PanelSlide()
        {
        }

        protected virtual void OnCompleteFadeIn()
        {
            fadeAnim = null;
        }

        protected virtual void OnCompleteFadeOut()
        {
            fadeAnim = null;
        }

        protected virtual void OnCompleteSlide()
        {
            HandleCompleteSlide?.Invoke();
        }

        /// <summary>Called by a subclass when its content has finished updating.</summary>
        protected void OnCompleteUpdate()
        {
            HandleFinish?.Invoke();
        }

        private void StopFade()
        {
            if (fadeAnim != null)
            {
                fadeAnim.destroy();
                fadeAnim = null;
            }
        }
    }
}

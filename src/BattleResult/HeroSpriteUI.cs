/*
 * Animates a hero portrait on the battle result screen. Show fades the sprite in, slides it from
 * 80 units left to its rest position and scales the background from half to full size, each as a
 * separate tween. Hide fades the whole object out. SkipAnimation completes and destroys whichever
 * tweens exist, then forces the final alpha, position and scale, so it works whether or not Show
 * or Hide ran.
 */
#region

using System;
using Extensions;
using UI.Common;
using UnityEngine;
using Common.View;

#endregion

namespace BattleResult
{
    public class HeroSpriteUI : UIObject, IUIFadeSupport, IUIScalingSupport, IUISlideSupport, IUITweenSupport {
        private const float SlideEffectDuration = 1.0f;
        private const float SlideEffectDelayTime = 0.0f;
        private const float FadeInDuration = 0.4f;
        private const float FadeInDelayTime = 0.1f;
        private const float FadeOutDuration = 0.2f;
        private const float FadeOutDelayTime = 0.0f;
        private const float StartScale = 0.5f;
        private const float FinishScale = 1.0f;
        private const float TweenScaleDuration = 1.0f;
        private const float TweenScaleDelayTime = 0.0f;
        private const string AlphaUpdateMethod = "OnUpdateAlpha";
        private static readonly Vector3 OutPosition = new Vector3(-80.0f, 0.0f, 0.0f);
        private static readonly Vector3 InPosition = new Vector3(0.0f, 0.0f, 0.0f);

        [SerializeField] private UITextureAdvance heroSprite;
        [SerializeField] private UITexture background;

        private GoTween fadeInAnim;
        private GoTween fadeOutAnim;
        private GoTween slideAnim;
        private GoTween scaleAnim;
        /// <summary>
        /// Show reads this event's delegate at the moment it runs and passes it to the slide tween,
        /// so handlers added after Show are not part of that call.
        /// </summary>
        public event Action OnComplete;

        public override void Show () {
            var tr = transform;
            fadeInAnim = UIAnimationUtil.FadeIn(heroSprite, FadeInDuration, FadeInDelayTime, GoEaseType.CubicOut, null);
            // Position and scale are reset before each tween, so a repeated Show starts again from
            // the left and at half size.
            heroSprite.transform.localPosition = OutPosition;
            slideAnim = UIAnimationUtil.MoveToTarget(heroSprite.transform, InPosition, SlideEffectDuration, SlideEffectDelayTime, null, OnComplete, null, GoEaseType.CircOut);
            background.transform.localScale = Vector3.one * StartScale;
            scaleAnim = UIAnimationUtil.ScaleTo(background.gameObject.GetComponent<UIWidget>(), Vector3.one * FinishScale, TweenScaleDuration, TweenScaleDelayTime, GoEaseType.Linear, null);
        }

        public override void Hide () {
            fadeOutAnim = UIAnimationUtil.FadeOut(gameObject.GetComponent<UIRect>(), FadeOutDuration, FadeOutDelayTime, GoEaseType.Linear, null);
        }

        public override void SkipAnimation () {
            // Each field is cleared after skipping, so a later skip never touches a tween that was
            // already destroyed.
            SkipAnim(fadeInAnim);
            fadeInAnim = null;
            SkipAnim(slideAnim);
            slideAnim = null;
            SkipAnim(scaleAnim);
            scaleAnim = null;
            SkipAnim(fadeOutAnim);
            fadeOutAnim = null;

            // Final values are written directly in case a tween never started; they match where
            // Show's tweens end.
            heroSprite.alpha = 1.0f;
            background.alpha = 1.0f;
            heroSprite.transform.localPosition = InPosition;
            background.transform.localScale = Vector3.one * 1.0f;
        }

        public void SetTexture(Texture2D texture) {
            heroSprite.mainTexture = texture;
        }

        public void ClearTexture() {
            heroSprite.mainTexture = null;
        }


        public void SetKey(string key) {
            heroSprite.Key = key;
        }


        private void OnUpdateAlpha (float value) {
            heroSprite.alpha = value;
            background.alpha = value;
        }


        private void SkipAnim(GoTween anim)
        {
            // Null means the tween was never started or was already skipped.
            if (anim != null)
            {
                anim.complete();
                anim.destroy();
            }
        }
    }
}

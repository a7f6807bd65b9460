/*
 * Plays a one-shot level-up flash and then hands over to looping blink and frame effects. Play
 * activates the object and starts the base sprite effect, whose TweenEffect override grows the
 * effect sprite while fading its alpha up and back down. When the grow tween ends, iTween sends
 * OnEffectFinished to this object, which starts blinkEffect and the optional frameEffect. Blink
 * skips the flash and starts those two directly.
 */
using System.Collections;
using UnityEngine;
using Sisters;

namespace BattleResult
{
	public class LvUpEffectUI : Common.View.UIEffectSprite
	{
		[SerializeField] private Common.View.UIBlinkSprite blinkEffect;
		[SerializeField] private LvUpFrameEffectUI frameEffect;
		[SerializeField] private float effectTime = 0.3f;
		[SerializeField] private float effectScale = 1.3f;
		[SerializeField] private float effectMaxAlpha = 0.3f;

		private const float EffectMinAlpha = 0f;
		private const float EffectBaseScale = 1f;
		private const string AlphaUpdateMethod = "OnUpdateAlpha";
		private const string CompleteMethod = "OnEffectFinished";

		public override void Play()
		{
			gameObject.SetActive(true);
			base.Play(BaseSprite.spriteName);
		}

		public void Blink()
		{
			gameObject.SetActive(true);
			blinkEffect.Play();
			if (frameEffect != null) {
				frameEffect.Play();
			}
		}

		public void Stop()
		{
			blinkEffect.Stop();
			// frameEffect is optional, as in Blink and OnEffectFinished.
			if (frameEffect != null) {
				frameEffect.Stop();
			}
			gameObject.SetActive(false);
		}

		protected override void TweenEffect()
		{
			TweenScale();
			TweenAlpha();
		}

		private void TweenScale()
		{
			// Resetting to base scale first makes every play grow from 1 to effectScale, e.g. 1 to
			// 1.3 over 0.3 s, rather than from where a previous tween stopped.
			effectSprite.transform.localScale = Vector3.one * EffectBaseScale;

			Hashtable hash = new Hashtable();
			hash["scale"] = Vector3.one * EffectBaseScale * effectScale;
			hash["time"] = effectTime;
			hash["oncomplete"] = CompleteMethod;
			hash["oncompletetarget"] = gameObject;
			iTween.ScaleTo(effectSprite.gameObject, hash);
		}

		private void TweenAlpha()
		{
			// The fade is split into two halves: with effectTime 0.3, alpha rises linearly from 0
			// to 0.3 over 0.15 s, then falls back to 0 with easeOutCubic over the next 0.15 s.
			float time = effectTime * .5f;
			Hashtable hash = new Hashtable();
			hash["from"] = EffectMinAlpha;
			hash["to"] = effectMaxAlpha;
			hash["time"] = time;
			hash["onupdate"] = AlphaUpdateMethod;
			hash["easetype"] = iTween.EaseType.linear;
			iTween.ValueTo(gameObject, hash);

			// The same table is reused, so the onupdate entry set above stays in it and this tween
			// also drives OnUpdateAlpha; the delay starts it as the first half ends.
			hash["from"] = effectMaxAlpha;
			hash["to"] = EffectMinAlpha;
			hash["time"] = time;
			hash["delay"] = time;
			hash["easetype"] = iTween.EaseType.easeOutCubic;
			iTween.ValueTo(gameObject, hash);
		}

		private void OnUpdateAlpha(float value)
		{
			effectSprite.alpha = value;
		}

		protected override void OnEffectFinished()
		{
			base.OnEffectFinished();
			blinkEffect.Play();
			if (frameEffect != null) {
				frameEffect.Play();
			}
		}
	}
}

/*
 * Loops a pulsing frame until it is stopped. Play starts the mask and frame blinks and the base
 * sprite effect, and marks state Enabled so repeated calls are ignored. Each cycle grows the
 * effect sprite and fades it from effectMaxAlpha to zero. The grow tween's completion calls
 * OnEffectFinished, which starts the next cycle while state is still Enabled. Stop sets Disabled,
 * so a completion arriving afterwards starts no new cycle.
 */
using System.Collections;
using UnityEngine;
using Sisters;

namespace BattleResult
{
	public class LvUpFrameEffectUI : Common.View.UIEffectSprite
	{
		[SerializeField] private Common.View.UIBlinkSprite mask;
		[SerializeField] private Common.View.UIBlinkSprite blinkFrame;
		[SerializeField] private float effectTime = 1.5f;
		[SerializeField] private float effectScale = 1.2f;
		[SerializeField] private float effectMaxAlpha = 0.7f;

		private EffectState state = EffectState.Disabled;

		private const float EffectMinAlpha = 0f;
		private const float EffectBaseScale = 1f;
		private const string AlphaUpdateMethod = "OnUpdateAlpha";
		private const string CompleteMethod = "OnEffectFinished";

		public enum EffectState
		{
			Disabled,
			Enabled,
		}

		[ContextMenu("Play")]
		public override void Play()
		{
			if (state == EffectState.Enabled) {
				return;
			}

			blinkFrame.Play();
			mask.Play();
			gameObject.SetActive(true);
			base.Play(BaseSprite.spriteName);
			state = EffectState.Enabled;
		}

		public void Stop()
		{
			blinkFrame.Stop();
			mask.Stop();
			state = EffectState.Disabled;
			gameObject.SetActive(false);
		}

		protected override void TweenEffect()
		{
			TweenScale();
			TweenAlpha();
		}

		private void TweenScale()
		{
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
			BaseSprite.alpha = effectMaxAlpha;

			Hashtable hash = new Hashtable();
			hash["from"] = effectMaxAlpha;
			hash["to"] = EffectMinAlpha;
			hash["time"] = effectTime;
			hash["onupdate"] = AlphaUpdateMethod;
			hash["easetype"] = iTween.EaseType.linear;
			iTween.ValueTo(gameObject, hash);
		}

		private void OnUpdateAlpha(float value)
		{
			effectSprite.alpha = value;
		}

		protected override void OnEffectFinished()
		{
			// With the defaults each cycle takes 1.5 s, scaling 1 to 1.2 while alpha falls
			// linearly from 0.7 to 0; TweenScale resets the scale to 1 so every cycle restarts
			// from the base size.
			if (state == EffectState.Disabled) {
				return;
			}

			TweenEffect();
		}

	}
}

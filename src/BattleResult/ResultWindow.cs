/*
 * Holds the shared state of a battle result panel: the results given to Initialize with their win
 * and allied flags, and a skip flag that Show sets and SkipAnimation clears. PanelSlide animates
 * the panel in and passes OnCompleteSlide as the completion callback.
 */
using UnityEngine;
using Common.Log;
using Common.Utils;
using DataModel;

namespace BattleResult
{
	public class ResultWindow : Common.View.UIEffectPanel
	{
		protected BattleResults results;
		protected bool isWin;
		protected bool isAllied;
		protected bool canAnimationSkip = true;

		private GoTween slideAnim;

		public virtual bool CanAnimationSkip {
			get {
				return canAnimationSkip;
			}
		}

		public virtual void Initialize(BattleResults results)
		{
			this.results = results;
			isWin = results.DidWin;
			isAllied = results.IsAllied;
		}

		public override void Show()
		{
			base.Show();
			canAnimationSkip = true;
		}

		public override void SkipAnimation()
		{
			base.SkipAnimation();
			canAnimationSkip = false;
			// The slide is completed before it is destroyed, then the reference is dropped so a
			// later skip finds nothing to end.
			if (slideAnim != null) {
				slideAnim.complete();
				slideAnim.destroy();
				slideAnim = null;
			}
		}

		public virtual void PanelSlide(Vector3 inPosition, Vector3 outPosition)
		{
			transform.localPosition = outPosition;
			slideAnim = UIAnimationUtil.MoveToTarget(transform, inPosition, 1f, 0f, null, OnCompleteSlide, null);
		}
	}
}

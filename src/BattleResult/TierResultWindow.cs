/*
 * Shows the tier point result after a battle: the panel fades and slides in, then
 * HonorPointAnimator plays, and its finish handler, set in Awake, calls OnCompleteUpdate. Skipping
 * is passed on to the animator, and the panel counts as skippable only while both it and the
 * animator allow it.
 */
using UnityEngine;
using Sisters;
using DataModel;

namespace BattleResult
{
	public class TierResultWindow : ResultWindow
	{
		[SerializeField] private HonorPointAnimator anim;

		private static readonly Vector3 OutPosition = new Vector3(110f, 1f, 0);
		private static readonly Vector3 InPosition = new Vector3(110f, -29f, 0);

		public override bool CanAnimationSkip {
			get {
				return anim.CanAnimationSkip && base.CanAnimationSkip;
			}
		}

		public override void Initialize(BattleResults results)
		{
			base.Initialize(results);
			anim.Initialize(results.TierResults);
		}

		public override void Show()
		{
			base.Show();
			gameObject.SetActive(true);
			PanelFadeIn();
			PanelSlide();
		}

		public override void Hide()
		{
			PanelFadeOut();
		}

		public override void SkipAnimation()
		{
			base.SkipAnimation();
			// A true return re-enables skipping, which the base call has just cleared, so a later
			// skip can reach anim.Skip.
			if (anim.SkipTierEffect()) {
				canAnimationSkip = true;
				return;
			}
			anim.Skip();
		}

		private void Awake()
		{
			// The handler clears itself before calling on, so a second finish does not run
			// OnCompleteUpdate again.
			anim.HandleFinish = () => {
				anim.HandleFinish = null;
				OnCompleteUpdate();
			};
		}

		protected override void PanelSlide()
		{
			PanelSlide(CalcInPosition(isWin), CalcOutPosition(isWin));
		}

		protected override void OnCompleteSlide()
		{
			base.OnCompleteSlide();
			anim.Show();
		}

		protected override void OnCompleteFadeOut()
		{
			base.OnCompleteFadeOut();
			gameObject.SetActive(false);
		}

		private Vector3 CalcInPosition(bool isWin)
		{
			return isWin ? InPosition : (InPosition - Vector3.right * InPosition.x);
		}

		private Vector3 CalcOutPosition(bool isWin)
		{
			return isWin ? OutPosition : (OutPosition - Vector3.right * OutPosition.x);
		}
	}
}

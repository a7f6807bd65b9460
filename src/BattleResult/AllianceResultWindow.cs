/*
 * Fills the three labels as "after(+gain)"; for example, AfterExp 1200 and RewardExp 50 give
 * "1200(+50)".
 */
using UnityEngine;
using DataModel;

namespace BattleResult
{
	/// <summary>
	/// Panel that slides in with what the battle brought the player's alliance: its experience, level
	/// and points, each as after and gain.
	/// </summary>
	public class AllianceResultWindow : ResultWindow
	{
		[SerializeField] private UILabel exp;
		[SerializeField] private UILabel level;
		[SerializeField] private UILabel point;

		private static readonly Vector3 OutPosition = new Vector3(110f, 1f, 0);
		private static readonly Vector3 InPosition = new Vector3(110f, -29f, 0);

		public override void Initialize(BattleResults results)
		{
			base.Initialize(results);
			AllianceResults alliance = results.AllianceResults;
			exp.text = string.Format("{0}(+{1})", alliance.AfterExp, alliance.RewardExp);
			level.text = string.Format("{0}(+{1})", alliance.AfterLevel, alliance.RewardLevel);
			point.text = string.Format("{0}(+{1})", alliance.AfterPoint, alliance.RewardPoint);
		}

		/// <summary>
		/// Show activates the panel, then fades it in and slides it.
		/// </summary>
		public override void Show()
		{
			base.Show();
			gameObject.SetActive(true);
			PanelFadeIn();
			PanelSlide();
		}

		/// <summary>
		/// Hide only starts the fade; the panel is deactivated when the fade-out completes.
		/// </summary>
		public override void Hide()
		{
			PanelFadeOut();
		}

		protected override void PanelSlide()
		{
			// Slides between y -29 and y 1 at the same x.
			PanelSlide(InPosition, OutPosition);
		}

		protected override void OnCompleteSlide()
		{
			base.OnCompleteSlide();
			OnCompleteUpdate();
		}

		protected override void OnCompleteFadeOut()
		{
			base.OnCompleteFadeOut();
			// Runs after the base handler, so its work is done before the panel is deactivated.
			gameObject.SetActive(false);
		}
	}
}

/*
 * Result window that hosts the exp panel and the heroes panel. Initialize passes the battle
 * results to both, and Show fades and slides the window in. The two panels are shown only after
 * the slide completes and only while CanAnimationSkip is true. Skipping reaches both panels, and
 * the exp panel reports its finish through OnCompleteUpdate.
 */
using System;
using Common.View;
using DataModel;
using Extensions;
using Localize;
using LocalizeProject;
using Logic;
using UI.Common;
using UnityEngine;



namespace BattleResult {
    public class ExpResultWindow : ResultWindow {
        [SerializeField] private ExpPanelUI expPanel;
        [SerializeField] private HeroesPanelUI heroesPanel;

        private static readonly Vector3 OutPosition = new Vector3(110.0f, 1.0f, 0.0f);
        private static readonly Vector3 InPosition = new Vector3(110.0f, -29.0f, 0.0f);

        private void Awake() {
            // Wired in Awake, so the finish handler is set before Initialize or Show can run the
            // panel.
            expPanel.HandleFinish = OnCompleteUpdate;
        }

        public override void Initialize(BattleResults results) {
            base.Initialize(results);
            expPanel.Initialize(results);
            heroesPanel.Initialize(results);
        }

        public override void Show () {
            base.Show();
            gameObject.SetActive(true);
            PanelFadeIn ();
            PanelSlide ();
        }

        public override void Hide () {
            expPanel.Hide();
            PanelFadeOut ();
        }

        public override void SkipAnimation () {
            base.SkipAnimation();
            expPanel.SkipAnimation();
            heroesPanel.SkipAnimation();
        }

        public void SetTransitionBackgroundAction(Action handler) 
        {
            expPanel.SetBeforeTransitionBackgroundAction(handler);
        }

        protected override void PanelSlide () {
            PanelSlide (CalcInPosition (isWin), CalcOutPosition (isWin));
        }

        protected override void OnCompleteFadeOut () {
            base.OnCompleteFadeOut ();
            gameObject.SetActive (false);
        }

        protected override void OnCompleteSlide () {
            base.OnCompleteSlide ();
            if (!CanAnimationSkip) {
                return;
            }
            expPanel.Show();
            heroesPanel.Show();
        }

        private Vector3 CalcInPosition (bool isWin) {
            // A win keeps the x offset of 110. Otherwise x is removed, so the in position becomes
            // (0, -29, 0) and the out position (0, 1, 0).
            return isWin ? InPosition : InPosition - (Vector3.right * InPosition.x);
        }

        private Vector3 CalcOutPosition (bool isWin) {
            return isWin ? OutPosition : OutPosition - (Vector3.right * OutPosition.x);
        }
    }
}

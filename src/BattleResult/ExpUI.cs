/*
 * One exp row: an earned-exp label, a level label and, for the gauge type, a slider with current
 * and next text. The owner calls Initialize with exp inside the current level, then feeds exp
 * through AddExp. When the ratio reaches 1, the bar subtracts the requirement, plays the level-up
 * effect and calls HandleEffectStart, where the owner raises Level and sets the next requirement
 * through SetNextExp. SetImmediate jumps to final values without that effect.
 */
#region

using System;
using Extensions;
using UnityEngine;

#endregion

namespace BattleResult
{
    public class ExpUI : MonoBehaviour {
        [SerializeField] private UISlider sliderScript;
        [SerializeField] private UILabel expValue;
        [SerializeField] private UILabel nextValue;
        [SerializeField] private LvUpEffectUI levelUp;
        [SerializeField] private UILabelAOE levelValue;
        [SerializeField] private ExpUI.ExpType type;

        public Action HandleEffectStart;
        public Action HandleEffectFinish;

        private int level;
        private int earnedExp;
        private int currentExp;
        private int nextExp;

        public int Level {
            get { return level; }
            set { level = value; }
        }

        public int NeedExp {
            // Exp still needed to fill the bar, or 0 when either value is negative. For example,
            // next 120 and current 45 give 75.
            get { return nextExp < 0 || currentExp < 0 ? 0 : nextExp - currentExp; }
        }

        private void Start () {
            if (sliderScript == null) {
                sliderScript = GetComponentInChildren<UISlider> ();
            }
            // Gauge rows start empty, while value-only rows leave the slider untouched.
            if (type != ExpType.Value) {
                sliderScript.value = 0.0f;
            }
            if (levelUp != null) {
                levelUp.HandleEffectFinish = OnEffectFinished;
            }
        }

        public void Initialize(int earned, int level, int current, int next) {
            earnedExp = earned;
            this.level = level;
            currentExp = current;
            nextExp = next;
            SetRatio();
            SetValue();
        }

        public void AddExp (int value) {
            currentExp += value;
            levelValue.Label.text = level.ToString ();
            SetRatio ();
            SetValue ();
        }

        public void SetNextExp(int value) {
            nextExp = value;
        }

        public void SetImmediate(int earned, int current, int next, bool isLvup) {
            // Only gauge rows respond to this overload; value-only rows use the single-argument
            // one.
            if (type != ExpType.ValueAndGauge) {
                return;
            }
            earnedExp = earned;
            currentExp = current;
            nextExp = next;
            SetRatioImmediate();
            SetValue();
            if (isLvup) {
                levelUp.Blink();
            }
        }

        public void SetImmediate(int earned) {
            if (type != ExpType.Value) {
                return;
            }
            earnedExp = earned;
            SetValue();
        }

        private void SetRatio () {
            if (type == ExpType.Value) {
                return;
            }
            // Once currentExp reaches nextExp the ratio clamps to exactly 1 and the overflow
            // becomes the new current amount, so 103 of 100 becomes 3. nextExp is not changed
            // here; the HandleEffectStart handler supplies the next requirement.
            var nowRatio = Mathf.Clamp((float)currentExp / nextExp, 0, 1);
            if (sliderScript != null) {
                sliderScript.value = nowRatio;
            }

            if (nowRatio == 1.0f) {
                currentExp -= nextExp;
                levelValue.FontColor = UILabelAOE.FontColorType.StatusUpLight;
                if (type != ExpType.Value) {
                    levelUp.Play ();
                }
                if (HandleEffectStart != null) {
                    HandleEffectStart();
                }
            }
        }

        /// <summary>
        /// Sets the slider only, without the carry-over and effect of SetRatio, because immediate
        /// values are already final.
        /// </summary>
        private void SetRatioImmediate() {
            var nowRatio = Mathf.Clamp((float)currentExp / nextExp, 0, 1);
            if (sliderScript != null) {
                sliderScript.value = nowRatio;
            }
        }

        private void SetValue () {
            // Earned exp is shown with a leading plus, so 250 appears as "+250".
            expValue.text = string.Format ("+{0}", earnedExp);
            levelValue.Label.text = level.ToString ();
            if (type == ExpType.ValueAndGauge)
            {
                nextValue.text = string.Format(
                    DMUtility.GetDicMappedString("BATTLE_WIN_RESULT_REWARD_NEXT_BUTTON"), NeedExp);
                nextValue.text = string.Format ("{0} / {1}", currentExp, nextExp);
            }
        }


        private void OnEffectFinished () {
            if (HandleEffectFinish != null) {
                HandleEffectFinish();
            }
        }

        public enum ExpType {
            Value,
            ValueAndGauge
        }
    }
}

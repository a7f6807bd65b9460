/*
 * Animates in two phases, both driven by Update. Show starts counting, or finishes at once when
 * there is no data. Counting interpolates the shown points from start to end over CountDuration.
 * StepClass then applies any promotion or demotion to the TierResults held in the HPAnimData. If
 * the class changed and a tier effect object exists, the effect plays for TierEffectDuration
 * seconds before HandleFinish runs. Skip and SkipTierEffect cut these phases short.
 */
using System;
using DataModel;
using UnityEngine;

namespace BattleResult
{
    /// <summary>
    /// Counts the honor points of a battle result from their value before the battle to the one
    /// after, then shows the tier promotion or demotion effect and the class reached when the tier changed.
    /// HandleFinish is called once all of it is over.
    /// </summary>
    public class HonorPointAnimator : MonoBehaviour
    {
        private const float CountDuration = 1f;

        private const float TierEffectDuration = 2f;

        [SerializeField] private UILabel pointLabel;
        [SerializeField] private UILabel classLabel;
        [SerializeField] private GameObject tierEffect;

        public Action HandleFinish;

        private HPAnimData data;
        private bool isCounting;
        private bool isTierEffect;
        private float time;

        public bool CanAnimationSkip
        {
            get { return isCounting || isTierEffect; }
        }

        public void Initialize(TierResults results)
        {
            // Null results leave data null, so UpdateLabels changes nothing and Show invokes
            // HandleFinish straight away.
            data = results == null ? null : new HPAnimData(results.BeforePoint, results.AfterPoint, results.Clone());
            isCounting = false;
            isTierEffect = false;
            if (tierEffect != null)
            {
                tierEffect.SetActive(false);
            }
            // Shows whatever point value and class the new HPAnimData starts with, before Show is
            // called.
            UpdateLabels();
        }

        /// <summary>Starts counting the points.</summary>
        public void Show()
        {
            // Even with nothing to count, HandleFinish still fires, so the caller's sequence moves
            // on.
            if (data == null)
            {
                Finish();
                return;
            }
            time = 0f;
            isCounting = true;
        }

        /// <summary>Cuts a running tier effect short; false when none is running.</summary>
        public bool SkipTierEffect()
        {
            if (!isTierEffect)
            {
                return false;
            }
            EndTierEffect();
            return true;
        }

        /// <summary>Jumps to the end: the final points, the tier effect left out.</summary>
        public void Skip()
        {
            if (data != null)
            {
                // The points jump to the end value even when no phase is running.
                data.CurrentPoint = data.EndPoint;
            }
            // StepClass runs only while counting. Once counting has ended normally, Update has
            // already stepped the class, and a skip during the tier effect must not step it a
            // second time.
            if (isCounting)
            {
                StepClass();
            }
            UpdateLabels();
            // HandleFinish is invoked only if a phase was running. A Skip before Show or after the
            // end therefore fires nothing, and a running tier effect finishes through
            // EndTierEffect.
            bool wasRunning = isCounting || isTierEffect;
            isCounting = false;
            if (isTierEffect)
            {
                EndTierEffect();
            }
            else if (wasRunning)
            {
                Finish();
            }
        }

        private void Update()
        {
            if (isCounting)
            {
                time += Time.deltaTime;
                // Example: with StartPoint 100, EndPoint 300 and time 0.5, t is 0.5 and the shown
                // value is 200; t is clamped, so the last frame lands exactly on EndPoint.
                float t = Mathf.Clamp01(time / CountDuration);
                data.CurrentPoint = Mathf.RoundToInt(Mathf.Lerp(data.StartPoint, data.EndPoint, t));
                UpdateLabels();
                if (t >= 1f)
                {
                    isCounting = false;
                    // If the class changed but no effect object is set, the new class is already
                    // on the label and the animation finishes at once.
                    if (StepClass() && tierEffect != null)
                    {
                        isTierEffect = true;
                        time = 0f;
                        tierEffect.SetActive(true);
                    }
                    else
                    {
                        Finish();
                    }
                }
            }
            else if (isTierEffect)
            {
                time += Time.deltaTime;
                // time was reset to zero when the effect started, so this measures the effect's
                // own duration.
                if (time >= TierEffectDuration)
                {
                    EndTierEffect();
                }
            }
        }

        private void EndTierEffect()
        {
            isTierEffect = false;
            if (tierEffect != null)
            {
                tierEffect.SetActive(false);
            }
            Finish();
        }

        /// <summary>Moves the class shown to the one promoted or demoted to; false when the class stays.</summary>
        private bool StepClass()
        {
            var results = data.TierResults;
            // Promotion is checked before demotion, and tier changes are handled the same way as
            // class changes.
            if (results.IsClassPromote || results.IsTierPromote)
            {
                results.PromoteMasterData();
            }
            else if (results.IsClassDemote || results.IsTierDemote)
            {
                results.DemoteMasterData();
            }
            else
            {
                return false;
            }
            // Refreshes the class label to the class the results now hold.
            UpdateLabels();
            return true;
        }

        private void UpdateLabels()
        {
            if (data == null)
            {
                return;
            }
            if (pointLabel != null)
            {
                pointLabel.text = data.CurrentPoint.ToString();
            }
            if (classLabel != null)
            {
                classLabel.text = data.TierResults.CurrentClassName;
            }
        }

        private void Finish()
        {
            HandleFinish?.Invoke();
        }
    }
}

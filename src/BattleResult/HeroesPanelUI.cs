/*
 * Fills one slot per deck position from the battle results and sets the panel's alpha to zero, so
 * Show can fade it in over FadeInDuration seconds. For each slot it shows the hero's name, the
 * level reached after the battle and the level-up mark. SkipAnimation ends a running fade and
 * forces full opacity.
 */
using DataModel;
using UnityEngine;

namespace BattleResult
{
    /// <summary>
    /// The deck's heroes on the experience result: name, level reached and a level-up mark per
    /// deck slot. The panel fades in when shown.
    /// </summary>
    public class HeroesPanelUI : MonoBehaviour
    {
        private const float FadeInDuration = 0.2f;

        [SerializeField] private GameObject[] heroSlots;
        [SerializeField] private UILabel[] nameLabels;
        [SerializeField] private UILabel[] levelLabels;
        [SerializeField] private GameObject[] levelUpMarks;

        private GoTween fadeAnim;

        public void Initialize(BattleResults results)
        {
            var heroResults = results.HeroResults ?? new HeroResults[0];
            // Slots past the end of the results are hidden, and results past the last slot are
            // ignored; a null heroSlots array skips the loop.
            for (int i = 0; heroSlots != null && i < heroSlots.Length; i++)
            {
                var result = i < heroResults.Length ? heroResults[i] : null;
                heroSlots[i].SetActive(result != null);
                if (result == null)
                {
                    continue;
                }
                SetText(nameLabels, i, result.Name);
                SetText(levelLabels, i, result.AfterLevel.ToString());
                // The label and mark arrays may be shorter than heroSlots, so each index is
                // bounds-checked and a missing entry is skipped.
                if (levelUpMarks != null && i < levelUpMarks.Length)
                {
                    levelUpMarks[i].SetActive(result.IsLevelUp);
                }
            }
            var rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = 0f;
            }
        }

        public void Show()
        {
            var rect = GetComponent<UIRect>();
            if (rect != null)
            {
                // The completion callback clears fadeAnim, so SkipAnimation only acts on a tween
                // that is still running.
                fadeAnim = UIAnimationUtil.FadeIn(rect, FadeInDuration, 0f, GoEaseType.Linear, () => fadeAnim = null);
            }
        }

        public void SkipAnimation()
        {
            if (fadeAnim != null)
            {
                // Completing before destroying jumps the tween to its end state before it is
                // released; the alpha is then forced to 1 in any case.
                fadeAnim.complete();
                fadeAnim.destroy();
                fadeAnim = null;
            }
            var rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = 1f;
            }
        }

        /// <summary>
        /// Does nothing when labels is null or index is past its end.
        /// </summary>
        private static void SetText(UILabel[] labels, int index, string text)
        {
            if (labels != null && index < labels.Length)
            {
                labels[index].text = text;
            }
        }
    }
}

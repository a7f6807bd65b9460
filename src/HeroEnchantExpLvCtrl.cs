using System;
using System.Collections;
using DataModel;
using UnityEngine;

/// <summary>
/// The level and experience part of the enchant screen: the hero's level, experience towards the next level, the
/// experience the chosen items give and the level it leads to, the bar that fills as the enchant is played, and
/// the time left of an experience event.
/// </summary>
public class HeroEnchantExpLvCtrl : MonoBehaviour
{
    private const float LEVEL_FILL_TIME = 0.5f;

    [SerializeField] private UILabel levelLabel;
    [SerializeField] private UILabel nextLevelLabel;
    [SerializeField] private UILabel expLabel;
    [SerializeField] private UILabel getExpLabel;
    [SerializeField] private UIProgressBar expBar;
    [SerializeField] private UILabel eventTimeLabel;

    public void Setup(IHero hero)
    {
        Clear();
        ShowHero(hero);
        getExpLabel.text = "+0";
        nextLevelLabel.text = hero.Level.ToString();
        UpdateForEvent();
    }

    /// <summary>Shows the level and experience the selected items lead to.</summary>
    public void UpdateExpLvLabel(HeroExpLevelData data)
    {
        levelLabel.text = data.BaseLevel.ToString();
        nextLevelLabel.text = data.HeroNextLevel.ToString();
        expLabel.text = string.Format("{0}/{1}", data.HeroExp, data.HeroNextExp);
        getExpLabel.text = "+" + data.GetExp;
        expBar.value = Fill(data.HeroExp, data.HeroNextExp);
    }

    /// <summary>Shows the enchanted hero at once, with no animation.</summary>
    public void SetHeroExpInfoDirectly(IHero before, IHero after)
    {
        ShowHero(after);
        getExpLabel.text = "+" + Math.Max(0, after.TotalExp - before.TotalExp);
        nextLevelLabel.text = after.Level.ToString();
    }

    /// <summary>Fills the bar from the hero before the enchant to the hero after it, a level at a time, then calls back.</summary>
    public void PlayAni(IHero before, IHero after, Action onFinished)
    {
        StopAllCoroutines();
        StartCoroutine(Animate(before, after, onFinished));
    }

    public void Clear()
    {
        StopAllCoroutines();
        levelLabel.text = string.Empty;
        nextLevelLabel.text = string.Empty;
        expLabel.text = string.Empty;
        getExpLabel.text = string.Empty;
        expBar.value = 0f;
    }

    /// <summary>Refreshes the time left of the experience event, while one runs.</summary>
    public void UpdateForEvent()
    {
        if (eventTimeLabel == null)
        {
            return;
        }
        bool eventNow = Model.Instance.D.DeckService.IsMergeExpEventNow;
        eventTimeLabel.gameObject.SetActive(eventNow);
        if (eventNow)
        {
            eventTimeLabel.text = TimeFormat.RemainTime(Model.Instance.D.DeckService.GetMergeExpEventRate().RemainingTime);
        }
    }

    private void ShowHero(IHero hero)
    {
        levelLabel.text = hero.Level.ToString();
        expLabel.text = string.Format("{0}/{1}", hero.Exp, hero.NextLevelExp);
        expBar.value = Fill(hero.Exp, hero.NextLevelExp);
    }

    private IEnumerator Animate(IHero before, IHero after, Action onFinished)
    {
        int level = before.Level;
        float from = Fill(before.Exp, before.NextLevelExp);
        while (level <= after.Level)
        {
            float to = level < after.Level ? 1f : Fill(after.Exp, after.NextLevelExp);
            float elapsed = 0f;
            while (elapsed < LEVEL_FILL_TIME)
            {
                elapsed += RealTime.deltaTime;
                expBar.value = Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / LEVEL_FILL_TIME));
                yield return null;
            }
            levelLabel.text = level.ToString();
            from = 0f;
            ++level;
        }
        ShowHero(after);
        if (onFinished != null)
        {
            onFinished();
        }
    }

    private static float Fill(int exp, int nextExp)
    {
        return nextExp > 0 ? Mathf.Clamp01((float)exp / nextExp) : 1f;
    }
}

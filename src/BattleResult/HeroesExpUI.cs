using DataModel;
using UnityEngine;

namespace BattleResult
{
    /// <summary>
    /// The experience gauges of the deck's heroes on the result screen, one row per deck slot.
    /// All rows fill together from one shared counter; each stops at its own hero's reward.
    /// </summary>
    public class HeroesExpUI : MonoBehaviour
    {
        [SerializeField] private ExpUI[] heroRows;

        private HeroResults[] heroResults;
        private int[] remain;
        private ILevelUpService levelUpService;

        /// <summary>
        /// The smallest amount any still-filling row needs to reach its next level; with no row filling, no bound, so
        /// the panel's shared hero counter still runs out.
        /// </summary>
        public int NeedExp
        {
            get
            {
                int need = int.MaxValue;
                for (int i = 0; i < RowCount; i++)
                {
                    if (heroResults[i] != null && remain[i] > 0)
                    {
                        need = Mathf.Min(need, heroRows[i].NeedExp);
                    }
                }
                return need;
            }
        }

        private int RowCount
        {
            get { return heroRows == null || heroResults == null ? 0 : Mathf.Min(heroRows.Length, heroResults.Length); }
        }

        public void Initialize(BattleResults results)
        {
            levelUpService = Model.Instance.D.LevelUpService;
            heroResults = results.HeroResults ?? new HeroResults[0];
            remain = new int[heroResults.Length];
            for (int i = 0; heroRows != null && i < heroRows.Length; i++)
            {
                var result = i < heroResults.Length ? heroResults[i] : null;
                heroRows[i].gameObject.SetActive(result != null);
                if (result == null)
                {
                    continue;
                }
                remain[i] = result.RewardExp;
                var row = heroRows[i];
                var hero = result.Before;
                int level = result.BeforeLevel;
                row.Initialize(result.RewardExp, level, hero.TotalExp - levelUpService.AccumHeroExp(hero, level), levelUpService.NeedHeroExp(hero, level));
                row.HandleEffectStart = () => row.SetNextExp(levelUpService.NeedHeroExp(hero, ++row.Level));
            }
        }

        /// <summary>Adds up to value to every row that has reward left.</summary>
        public void AddExp(int value)
        {
            for (int i = 0; i < RowCount; i++)
            {
                if (heroResults[i] == null || remain[i] <= 0)
                {
                    continue;
                }
                int amount = Mathf.Min(value, remain[i]);
                remain[i] -= amount;
                heroRows[i].AddExp(amount);
            }
        }

        /// <summary>Shows every row at its final values at once.</summary>
        public void SetImmediate()
        {
            for (int i = 0; i < RowCount; i++)
            {
                var result = heroResults[i];
                if (result == null)
                {
                    continue;
                }
                remain[i] = 0;
                var after = result.After;
                int level = result.AfterLevel;
                heroRows[i].Level = level;
                heroRows[i].SetImmediate(result.RewardExp, after.TotalExp - levelUpService.AccumHeroExp(after, level), levelUpService.NeedHeroExp(after, level), result.IsLevelUp);
            }
        }
    }
}

/*
 * Turns a server battle reward response into read-only result objects for display. BattleResults
 * reads the global battle condition to choose its early exits and the battle type. It copies hero,
 * person, civilization and alliance experience and level changes into smaller result classes,
 * collects loot, items and limit breaks, and builds tier results for async battles. HeroResults
 * looks up each deck hero in the deck service to build snapshots of the hero before and after the
 * battle. CreateHeroResults needs the response to contain an entry for every hero in the active
 * deck.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModelImplements;
using Sisters;
using UnityEngine;

namespace DataModel
{
    /// <summary>
    /// Alliance experience, level, rank and point changes; each property reads the before, after or
    /// delta value of the stored Changes.
    /// </summary>
    public class AllianceResults
    {
        public AllianceResults(Changes exp, Changes level, Changes rank, Changes point)
        {
            this.exp = exp;
            this.level = level;
            this.rank = rank;
            this.point = point;
        }

        private Changes exp;
        private Changes level;
        private Changes rank;
        private Changes point;

        public int RewardExp { get { return this.exp.delta; } }
        public int BeforeExp { get { return this.exp.before; } }
        public int AfterExp { get { return this.exp.after; } }
        public int RewardLevel { get { return this.level.delta; } }
        public int AfterLevel { get { return this.level.after; } }
        public int BeforeLevel { get { return this.level.before; } }
        public int RewardPoint { get { return this.point.delta; } }
        public int BeforePoint { get { return this.point.before; } }
        public int AfterPoint { get { return this.point.after; } }
        public int RewardRank { get { return this.rank.delta; } }
        public int AfterRank { get { return this.rank.after; } }
        public int BeforeRank { get { return this.rank.before; } }
        /// <summary>
        /// Reports a rise in level, not in rank.
        /// </summary>
        public bool IsLevelUp { get { return this.level.didIncrease; } }
    }

    /// <summary>
    /// Battle result built once in the constructor; every property has a private setter.
    /// </summary>
    public class BattleResults
    {
        public BattleResults(BattleResultRewards results, bool didWin = true, bool didAttackEnemyGarrison = false, AsyncBattleResults asyncResults = null)
        {
            this.DidWin = didWin;

            // A lost campaign sets only DidWin; every other property keeps its default value of
            // null, zero or false.
            if (BattleCondition.IsCampaign && !didWin)
            {
                return;
            }

            // In a rob battle, or when there is no response, a loss fills only RewardResources
            // from the looted resource set and returns. A win continues and reads results.
            if (BattleCondition.IsRob || results == null)
            {
                if (!didWin)
                {
                    var set = G.battleRobService.GetLootedResourceSet();
                    this.RewardResources = new ResourceSet(set.Food, set.Wood, set.Stone, set.Gold);
                    return;
                }
            }

            // Everything below reads results, so it must be non-null on this path.
            this.DidAttackEnemyGarrison = didAttackEnemyGarrison;

            this.RepatriatedSoldiersCount = 0;
            // Counts soldier units, not entries: each entry adds its amount.
            foreach (BattleDecreaseSoldier soldier in results.repatriated_soldiers)
            {
                RepatriatedSoldiersCount += soldier.amount;
            }
            // hero rewards
            this.RewardHeroExp = results.reward_hero_exp;
            this.HeroResults = this.CreateHeroResults(results.hero_exp, results.hero_level);

            // civilization rewards
            this.RewardCivilizationExp = results.reward_civilization_exp;
            this.CivilizationResults = new CivilizationResults(results.civilization_exp, results.civilization_level);

            // Flags only a first level-up from level 1; starting at level 2 or above leaves the
            // flag false.
            if (results.civilization_level.before == 1 && results.civilization_level.didIncrease)
            {
                IsFirstCivLvUp = true;
            }

            this.RewardPersonExp = results.reward_person_exp;
            this.PersonResults = new PersonResults(results.person_exp, results.person_level);

            if (results.person_level.before == 1 && results.person_level.didIncrease)
            {
                IsFirstPersonLvUp = true;
            }

            // alliance reward
            this.RewardAllianceExp = results.reward_alliance_exp;
            // A negative alliance level after the battle, such as -1, marks the player as not in
            // an alliance; zero counts as allied.
            this.IsAllied = results.alliance_level.after >= 0;

            if (this.IsAllied)
            {
                this.AllianceResults = new AllianceResults(results.alliance_exp, results.alliance_level, results.alliance_rank, results.alliance_point);
            }
            else
            {
                this.AllianceResults = null;
            }
            // loot
            this.Food = results.food;
            this.Wood = results.wood;
            this.Stone = results.stone;
            this.Gold = results.gold;

            // other  part
            this.OtherRewardResults = null;
            List<OtherRewardResults.RewardItem> rewardItems = new List<OtherRewardResults.RewardItem>();
            // Copies each item reward's master id and amount into a RewardItem.
            for (int i = 0, size = results.item_rewards.Count; i < size; i++)
            {
                var rewardItem = results.item_rewards[i];
                rewardItems.Add(new OtherRewardResults.RewardItem(rewardItem.item_m_id, rewardItem.amount));
            }
            // Gem and social point use the deltas of their changes; civilization point is passed
            // as it is.
            this.OtherRewardResults = new OtherRewardResults(results.money.delta,
                                                             results.hero_rewards,
                                                             results.technologies,
                                                             results.social_point.delta,
                                                             results.civilization_point,
                                                             rewardItems);

            this.LimitBreaks = new List<IHeroLimitBreak>();
            foreach (LimitBreakResult result in results.limit_break_results)
            {
                // Only limit-break and social-point results become HeroLimitBreak entries; other
                // result types are skipped.
                if (result.result_type == LimitBreakResultType.limit_break
                     || result.result_type == LimitBreakResultType.social_point)
                {
                    this.LimitBreaks.Add(new HeroLimitBreak(result));
                }
            }

            this.TierResults = null;
            // Campaign is checked before rob and revenge, so a condition with several flags set
            // takes the first match. Any other battle counts as async.
            if (BattleCondition.IsCampaign)
            {
                this.BattleType = global::BattleType.Campaign;
                EventParameter = 0;
            }
            else if (BattleCondition.IsRob)
            {
                this.BattleType = global::BattleType.Rob;
                EventParameter = G.playerService.TierResourcesBonus;
            }
            else if (BattleCondition.IsRevenge)
            {
                this.BattleType = global::BattleType.Revenge;
                EventParameter = G.playerService.TierResourcesBonus;
            }
            else
            {
                this.BattleType = global::BattleType.Async;
                // Only the async branch reads asyncResults, so it must be supplied there.
                // Before-master data is loaded before the class resource bonus is read.
                this.TierResults = new TierResults(asyncResults.honor_points, asyncResults.tire_class_m_id, asyncResults.tier_promotion_counter, 0);
                this.TierResults.SetBeforeMasterData();
                EventParameter = this.TierResults.CurrentClassResourceBonus;
            }
        }

        // private methods
        private HeroResults[] CreateHeroResults(List<HeroChanges> exp, List<HeroChanges> level)
        {
            HeroResults[] results = new HeroResults[Constants.DECK_MEMBER_COUNT];
            IHero[] units = G.deckService.ActiveDeck.GetHeroes();
            for (int i = 0; i < Constants.DECK_MEMBER_COUNT; i++)
            {
                IHero unit = units[i];
                if (unit == null)
                {
                    results[i] = null;
                    continue;
                }
                long id = unit.person_hero_id;
                // Matches on person hero id and skips null entries in the response list.
                HeroChanges expChg = exp.FirstOrDefault(t => t != null && t.person_hero_id == id);
                if (expChg == null)
                {
                    throw new Exception("couldnt find matching hero exp chg in server response");
                }
                HeroChanges levelChg = level.FirstOrDefault(t => t != null && t.person_hero_id == id);
                if (levelChg == null)
                {
                    throw new Exception("couldnt find matching hero level chg in server response");
                }
                results[i] = new HeroResults(expChg, levelChg);
                // MainHero is set only once, so the first filled slot wins.
                if (this.MainHero == null)
                {
                    this.MainHero = unit;
                }
            }
            return results;
        }

        public BattleType BattleType { get; private set; }

        public bool DidWin { get; private set; }
        public bool DidAttackEnemyGarrison { get; private set; }
        public bool IsAllied { get; private set; }
        public IHero MainHero { get; private set; }

        public PersonResults PersonResults { get; private set; }
        public CivilizationResults CivilizationResults { get; private set; }
        public AllianceResults AllianceResults { get; private set; }
        public HeroResults[] HeroResults { get; private set; }
        public int RewardHeroExp { get; private set; }
        public int RewardPersonExp { get; private set; }
        public int RewardAllianceExp { get; private set; }
        public int RewardCivilizationExp { get; private set; }

        public ResourceSet RewardResources { get; private set; }
        public ChangesExt Food { get; private set; }
        public ChangesExt Wood { get; private set; }
        public ChangesExt Stone { get; private set; }
        public ChangesExt Gold { get; private set; }

        public OtherRewardResults OtherRewardResults { get; private set; }
        public IList<IHeroLimitBreak> LimitBreaks { get; private set; }
        public int EventParameter { get; private set; }

        public TierResults TierResults { get; private set; }
        public int RepatriatedSoldiersCount { get; private set; }

        public bool IsAsyncBattle { get { return this.BattleType == global::BattleType.Async; } }
        public bool IsBattleRob { get { return this.BattleType == global::BattleType.Rob; } }
        public bool IsCampaignBattle { get { return this.BattleType == global::BattleType.Campaign; } }

        public bool IsRevengeBattle { get { return this.BattleType == global::BattleType.Revenge; } }

        /// <summary>
        /// True when the chosen bonus is positive; campaigns set 0, so they never count as events.
        /// </summary>
        public bool IsEvent { get { return this.EventParameter > 0; } }
        public bool IsFirstPersonLvUp { get; private set; }
        public bool IsFirstCivLvUp { get; private set; }

        /// <summary>
        /// False when there are no other rewards, as after an early return, or when no technology
        /// ids came back.
        /// </summary>
        public bool IsGetTechnology { get { return this.OtherRewardResults != null && this.OtherRewardResults.TechnologyIds.Count > 0; } }
    }

    /// <summary>
    /// Civilization experience and level changes, exposed as before, after and delta values.
    /// </summary>
    public class CivilizationResults
    {
        public CivilizationResults(Changes exp, Changes level)
        {
            this.exp = exp;
            this.level = level;
        }

        private Changes exp;
        private Changes level;

        public int RewardExp { get { return this.exp.delta; } }
        public int BeforeLevel { get { return this.level.before; } }
        public int AfterLevel { get { return this.level.after; } }
        public int BeforeExp { get { return this.exp.before; } }
        public int AfterExp { get { return this.exp.after; } }
        public bool IsLevelUp { get { return this.level.didIncrease; } }
    }

    /// <summary>
    /// Keeps a hero's exp and level changes and two Hero snapshots for its state before and after
    /// the battle.
    /// </summary>
    public class HeroResults
    {
        public HeroResults(HeroChanges exp, HeroChanges level)
        {
            this.exp = exp;
            this.level = level;

            // befor
            int unique_id = (int)exp.person_hero_id;
            var other = (Hero)G.deckService.GetHeroByID(unique_id);
            // Both snapshots share the id, the master id and the level cap count of the current
            // deck hero, and differ only in level and exp.
            Hero before = new Hero(
                                  unique_id,
                                  other.hero_m_id,
                                  level.before,
                                  exp.before,
                                  other.LevelCapUpCount);
            Hero after = new Hero(
                                 unique_id,
                                 other.hero_m_id,
                                 level.after,
                                 exp.after,
                                 other.LevelCapUpCount);

            this.before = before;
            this.after = after;
        }

        private HeroChanges exp;
        private HeroChanges level;
        private IHero before;
        private IHero after;

        public long Id { get { return this.before.person_hero_id; } }
        /// <summary>
        /// Name and sprite are read from the before snapshot.
        /// </summary>
        public string Name { get { return this.Before.Name; } }
        public string SpriteName { get { return this.Before.SpriteName; } }
        public IHero Before { get { return this.before; } }
        public IHero After { get { return this.after; } }
        public int BeforeLevel { get { return this.level.before; } }
        public int AfterLevel { get { return this.level.after; } }
        public bool IsLevelUp { get { return this.level.didIncrease; } }
        public int RewardExp { get { return this.exp.delta; } }
    }

    /// <summary>
    /// Non-resource rewards. The lists are stored as passed, and RewardItems is null when the
    /// constructor gets none.
    /// </summary>
    public class OtherRewardResults
    {
        public OtherRewardResults(int gem, List<int> heroIds, List<int> technologyIds, int socialPoint, int civilizationPoint, List<RewardItem> rewardItems = null)
        {
            this.Gem = gem;
            this.HeroIds = heroIds;
            this.TechnologyIds = technologyIds;
            this.SocialPoint = socialPoint;
            this.CivilizationPoint = civilizationPoint;
            this.RewardItems = rewardItems;
        }

        public int Gem { get; private set; }
        public List<int> HeroIds { get; private set; }
        public List<int> TechnologyIds { get; private set; }
        public int SocialPoint { get; private set; }
        public int CivilizationPoint { get; private set; }
        public List<RewardItem> RewardItems { get; private set; }

        /// <summary>
        /// Pairs an item master id with an amount; as a value type, each copy is independent.
        /// </summary>
        public struct RewardItem
        {
            public int Id;
            public int Amount;

            public RewardItem(int id, int amount)
            {
                this.Id = id;
                this.Amount = amount;
            }
        }
    }
}

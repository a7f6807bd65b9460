/*
 * Fronts the remote reward calls for the inbox. The unreceived list is fetched once, then served
 * from notOpened and paged with Skip and Take until ClearRewardListCache drops it.
 * SetNotOpenedList and AddNotOpenedList let other code fill or extend that cache. Retrieve applies
 * a reply to the player, deck and item services, then removes the received rewards from the cache
 * so later pages skip them. The opened history is fetched on every call and is kept only so that
 * its count can be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// The reward inbox: the unreceived list is cached until cleared; the history is fetched each time.
    /// </summary>
    public class RewardService : IRewardService
    {
        /// <summary>
        /// Null means not fetched yet; GetCountNotOpenedList then reports 0.
        /// </summary>
        private List<PersonReward> notOpened;
        private List<PersonReward> opened;

        /// <summary>
        /// Set only in SetNotOpenedList, which the fetch path also goes through.
        /// </summary>
        public long LastFetchTime { get; private set; }

        public void ClearRewardListCache()
        {
            notOpened = null;
        }

        public void GetNotOpenedList(Action<List<IRewardElement>> callback, int limit = int.MaxValue, int offset = 0)
        {
            // On a cache hit the callback runs synchronously, before this method returns.
            if (notOpened != null)
            {
                callback(Page(notOpened, limit, offset));
                return;
            }
            G.rewardServiceRemote.NotOpenedList(r =>
            {
                SetNotOpenedList(r.rewards);
                callback(Page(notOpened, limit, offset));
            });
        }

        public int GetCountNotOpenedList()
        {
            return notOpened == null ? 0 : notOpened.Count;
        }

        public void GetOpenedHistory(Action<List<IRewardElement>> callback, int limit = int.MaxValue, int offset = 0)
        {
            G.rewardServiceRemote.OpenedHistory(r =>
            {
                // Replaced by each reply, so GetCountOpenedHistory stays null until the first
                // history fetch completes.
                opened = r.rewards;
                callback(Page(opened, limit, offset));
            });
        }

        public int? GetCountOpenedHistory()
        {
            return opened == null ? (int?)null : opened.Count;
        }

        /// <summary>
        /// Receives the rewards; what the reply grants is applied to the player, the heroes and the items.
        /// </summary>
        public void Retrieve(IList<long> rewardIDs, Action<IRewardRetrieveResult> callback)
        {
            // The pre-achieved objective ids are sent along with the reward ids.
            G.rewardServiceRemote.Retrieve(rewardIDs, G.objectiveService.PreAchievedIds, r =>
            {
                if (r.possession != null)
                {
                    G.playerService.UpdatePossession(r.possession);
                }
                // Heroes already in the deck are skipped, so the same hero is not added twice.
                foreach (var hero in r.heroes.Where(h => G.deckService.GetHeroByID(h.id) == null))
                {
                    G.deckService.AddHero(hero);
                }
                G.itemService.UpdateItems(r.items);
                // Titles among the received rewards are merged into the owned list; Union drops
                // ids that are already owned.
                G.playerService.SetOwningTitleMId(G.playerService.OwningTitleMId.Union(r.rewards
                    .Where(x => x.GameElementType == GameElementType.person_title).Select(x => x.ElementId)).ToList());
                var limitBreaks = new List<IHeroLimitBreak>();
                foreach (var result in r.limit_break_results)
                {
                    G.deckService.UpdateMergeHeroAndSocialPoint(result);
                    limitBreaks.Add(new HeroLimitBreak(result));
                }
                // Example: asking for 1, 2 and 3 with a reply holding 1 and 3 removes 1 and 3 from
                // the cache, and FailedExistence becomes true because 2 is missing.
                var retrievedIds = new HashSet<long>(r.rewards.Select(x => x.id));
                if (notOpened != null)
                {
                    notOpened.RemoveAll(x => retrievedIds.Contains(x.id));
                }
                callback(new RewardRetrieveResult(r.rewards.Cast<IRewardElement>().ToList(), rewardIDs.Any(id => !retrievedIds.Contains(id)), limitBreaks));
            });
        }

        public int? GetCivilizationIdOfRewardBuilding(int element_m_id)
        {
            var master = G.buildingMRepos.GetBuildingClassMaster(element_m_id);
            // Null when no building class master exists for the id.
            return master == null ? null : master.civilization_m_id;
        }

        public void SetNotOpenedList(List<PersonReward> rewards)
        {
            // A copy, so later changes to the caller's list do not alter the cache.
            notOpened = new List<PersonReward>(rewards);
            LastFetchTime = G.Clock.Now;
        }

        public void AddNotOpenedList(List<PersonReward> rewards)
        {
            if (notOpened == null)
            {
                // Nothing is added before the first fetch, so a partial list never stands in for
                // the full inbox.
                return;
            }
            // Rewards whose id is already cached are skipped.
            notOpened.AddRange(rewards.Where(x => !notOpened.Any(n => n.id == x.id)));
        }

        private static List<IRewardElement> Page(List<PersonReward> list, int limit, int offset)
        {
            // Example: 25 rewards with limit 10 and offset 20 give the last 5.
            return list.Skip(offset).Take(limit).Cast<IRewardElement>().ToList();
        }

        private class RewardRetrieveResult : IRewardRetrieveResult
        {
            public RewardRetrieveResult(IList<IRewardElement> retrieved, bool failedExistence, IList<IHeroLimitBreak> limitBreaks)
            {
                Retrieved = retrieved;
                FailedExistence = failedExistence;
                HeroLimitBreakList = limitBreaks;
            }

            public IList<IRewardElement> Retrieved { get; private set; }

            public bool FailedExistence { get; private set; }

            public IList<IHeroLimitBreak> HeroLimitBreakList { get; private set; }
        }
    }
}

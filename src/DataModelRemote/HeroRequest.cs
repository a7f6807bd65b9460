/*
 * Defines request types for hero operations, each storing its constructor arguments as given.
 * MergeEnchantRequest pairs a base hero id with item ids, an event flag and pre-achieved ids.
 * MergeTranscendenceRequest is marked Obsolete, so any use raises a compiler warning.
 * SellHeroRequest holds the ids of the heroes to sell. The lists are assigned rather than copied,
 * so later changes by the caller show through.
 */
using System.Collections;
using System.Collections.Generic;
using Sisters;
using DataModelRemote;
using System;

namespace DataModelRemote
{

    public class MergeEnchantRequest
    {
        public readonly long BaseHeroId;
        public readonly IList<int> ItemIds;
        public readonly bool IsEventNow;
        public readonly List<int> preAchievedIds;

        public MergeEnchantRequest(long baseHeroId, IList<int> itemIds, bool isEventNow, List<int> preAchievedIds)
        {
            BaseHeroId = baseHeroId;
            ItemIds = itemIds;
            IsEventNow = isEventNow;
            this.preAchievedIds = preAchievedIds;
        }
    }

    [Obsolete("FIXME: omit")]
    public class MergeTranscendenceRequest
    {
        public long BaseHeroId;
        public long BoosterHeroId;
 
        public MergeTranscendenceRequest(long baseHeroId, long boosterHeroId)
        {
            BaseHeroId = baseHeroId;
            BoosterHeroId = boosterHeroId;
        }
    }

    public class SellHeroRequest
    {
        public IList<long> PersonHeroIds;
  
        public SellHeroRequest(IList<long> PersonHeroIds)
        {
            this.PersonHeroIds = PersonHeroIds;
        }
    }
}

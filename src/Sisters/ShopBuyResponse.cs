/*
 * Unpacks a shop purchase reply: possession, items, rewards, per-person and per-alliance limited
 * commodity counters, the alliance and objective statistics. Lists are built element by element
 * from Dictionary<string, object> values, while possession and alliance are the two single objects
 * and stay null when their items are null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class ShopBuyResponse : IDLiteBase
    {
        public PersonPossession possession;
        public List<PersonItem> items;
        public List<PersonReward> rewards;
        public List<PersonLimitedCommodityCounter> limited_commodity_counters;
        public List<AllianceLimitedCommodityCounter> alliance_limited_commodity_counters;
        public PrivateAlliance alliance;
        public List<PersonObjectiveStatistic> objective_statistics;

        public ShopBuyResponse(Dictionary<string, object> dict)
        {
            possession = GetItem(dict, "possession") == null ? null : new PersonPossession((Dictionary<string, object>)GetItem(dict, "possession"));
            items = GetList(dict, "items", o => new PersonItem((Dictionary<string, object>)o));
            rewards = GetList(dict, "rewards", o => new PersonReward((Dictionary<string, object>)o));
            limited_commodity_counters = GetList(dict, "limited_commodity_counters", o => new PersonLimitedCommodityCounter((Dictionary<string, object>)o));
            alliance_limited_commodity_counters = GetList(dict, "alliance_limited_commodity_counters", o => new AllianceLimitedCommodityCounter((Dictionary<string, object>)o));
            // A non-null alliance item that is not a Dictionary<string, object> makes this cast
            // throw InvalidCastException.
            alliance = GetItem(dict, "alliance") == null ? null : new PrivateAlliance((Dictionary<string, object>)GetItem(dict, "alliance"));
            objective_statistics = GetList(dict, "objective_statistics", o => new PersonObjectiveStatistic((Dictionary<string, object>)o));
        }
    }
}

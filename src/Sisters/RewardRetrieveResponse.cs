/*
 * Unpacks a reward retrieval reply into the rewards list, the possession, and the heroes, items
 * and limit break results lists. Each list element is cast to Dictionary<string, object> and
 * passed to its type's constructor; possession is the one single object and stays null when its
 * item is null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class RewardRetrieveResponse : IDLiteBase
    {
        public List<PersonReward> rewards;

        public PersonPossession possession;

        public List<PersonHero> heroes;

        public List<PersonItem> items;

        public List<LimitBreakResult> limit_break_results;

        public RewardRetrieveResponse(Dictionary<string, object> dict)
        {
            rewards = GetList(dict, "rewards", o => new PersonReward((Dictionary<string, object>)o));
            possession = GetItem(dict, "possession") == null ? null : new PersonPossession((Dictionary<string, object>)GetItem(dict, "possession"));
            heroes = GetList(dict, "heroes", o => new PersonHero((Dictionary<string, object>)o));
            items = GetList(dict, "items", o => new PersonItem((Dictionary<string, object>)o));
            limit_break_results = GetList(dict, "limit_break_results", o => new LimitBreakResult((Dictionary<string, object>)o));
        }
    }
}

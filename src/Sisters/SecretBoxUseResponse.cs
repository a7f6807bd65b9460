/*
 * Reads the reply to using a secret box: one hero, one limit break result, the possession, and the
 * items and objective statistics lists.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class SecretBoxUseResponse : IDLiteBase
    {
        public PersonHero person_hero;

        public LimitBreakResult limit_break_result;

        public PersonPossession possession;

        public List<PersonItem> items;

        public List<PersonObjectiveStatistic> objective_statistics;

        public SecretBoxUseResponse(Dictionary<string, object> dict)
        {
            // Each single object follows one pattern: a null item gives a null field, otherwise
            // the value is cast to Dictionary<string, object> and handed to that type's
            // constructor.
            person_hero = GetItem(dict, "person_hero") == null ? null : new PersonHero((Dictionary<string, object>)GetItem(dict, "person_hero"));
            limit_break_result = GetItem(dict, "limit_break_result") == null ? null : new LimitBreakResult((Dictionary<string, object>)GetItem(dict, "limit_break_result"));
            possession = GetItem(dict, "possession") == null ? null : new PersonPossession((Dictionary<string, object>)GetItem(dict, "possession"));
            items = GetList(dict, "items", o => new PersonItem((Dictionary<string, object>)o));
            objective_statistics = GetList(dict, "objective_statistics", o => new PersonObjectiveStatistic((Dictionary<string, object>)o));
        }
    }
}

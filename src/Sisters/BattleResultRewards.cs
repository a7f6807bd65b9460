/*
 * Collects battle result data in one object: Changes values for person, civilization and alliance
 * level and experience, per-hero change lists, four resource ChangesExt values, money and point
 * changes, reward lists and flat reward totals. The dictionary constructor reads every key,
 * building a nested object from each dictionary value and building list values element by element.
 * Serialize writes the same keys in the same order and turns nested objects back into
 * dictionaries, so the two methods must be kept in step when a field is added or renamed.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleResultRewards : IDLiteBase
    {
        /// <summary>
        /// These six level and experience fields are each a nested Changes object, read from and
        /// written to a nested dictionary under a key of the same name.
        /// </summary>
        public Changes person_level;
        public Changes person_exp;
        public Changes civilization_level;
        public Changes civilization_exp;
        public Changes alliance_level;
        public Changes alliance_exp;
        /// <summary>
        /// Per-hero entries, one HeroChanges per list element, built element by element on read and
        /// passed through SerializeList on write.
        /// </summary>
        public List<HeroChanges> hero_level;
        public List<HeroChanges> hero_exp;
        /// <summary>
        /// The four resource fields use ChangesExt rather than Changes, so their nested
        /// dictionaries are parsed by a different type than money and the point fields below.
        /// </summary>
        public ChangesExt food;
        public ChangesExt gold;
        public ChangesExt wood;
        public ChangesExt stone;
        public Changes money;
        public Changes social_point;
        /// <summary>
        /// civilization_point is a plain int, unlike the neighbouring point fields, which are
        /// Changes objects; it is parsed with ParseInt and written directly.
        /// </summary>
        public int civilization_point;
        public Changes alliance_point;
        public Changes alliance_rank;
        /// <summary>
        /// technologies and hero_rewards hold plain ints: on read each element goes through
        /// ParseInt, but on write the same List instance is placed in the dictionary instead of
        /// going through SerializeList.
        /// </summary>
        public List<int> technologies;
        public List<LimitBreakResult> limit_break_results;
        public List<int> hero_rewards;
        public List<BattleRewardItem> item_rewards;
        public List<PersonResourceBonus> resource_bonuses;
        /// <summary>
        /// Flat integer totals kept beside the Changes fields; nothing in this class derives one
        /// from the other.
        /// </summary>
        public int reward_person_exp;
        public int reward_hero_exp;
        public int reward_alliance_exp;
        public int reward_civilization_exp;
        public List<PersonObjectiveStatistic> objective_statistics;
        public List<BattleDecreaseSoldier> repatriated_soldiers;

        /// <summary>
        /// Stores each argument as given, including null references; lists and nested objects are
        /// assigned by reference, so the caller's instances are shared with this object.
        /// </summary>
        public BattleResultRewards(
            Changes person_level,
            Changes person_exp,
            Changes civilization_level,
            Changes civilization_exp,
            Changes alliance_level,
            Changes alliance_exp,
            List<HeroChanges> hero_level,
            List<HeroChanges> hero_exp,
            ChangesExt food,
            ChangesExt gold,
            ChangesExt wood,
            ChangesExt stone,
            Changes money,
            Changes social_point,
            int civilization_point,
            Changes alliance_point,
            Changes alliance_rank,
            List<int> technologies,
            List<LimitBreakResult> limit_break_results,
            List<int> hero_rewards,
            List<BattleRewardItem> item_rewards,
            List<PersonResourceBonus> resource_bonuses,
            int reward_person_exp,
            int reward_hero_exp,
            int reward_alliance_exp,
            int reward_civilization_exp,
            List<PersonObjectiveStatistic> objective_statistics,
            List<BattleDecreaseSoldier> repatriated_soldiers)
        {
            this.person_level = person_level;
            this.person_exp = person_exp;
            this.civilization_level = civilization_level;
            this.civilization_exp = civilization_exp;
            this.alliance_level = alliance_level;
            this.alliance_exp = alliance_exp;
            this.hero_level = hero_level;
            this.hero_exp = hero_exp;
            this.food = food;
            this.gold = gold;
            this.wood = wood;
            this.stone = stone;
            this.money = money;
            this.social_point = social_point;
            this.civilization_point = civilization_point;
            this.alliance_point = alliance_point;
            this.alliance_rank = alliance_rank;
            this.technologies = technologies;
            this.limit_break_results = limit_break_results;
            this.hero_rewards = hero_rewards;
            this.item_rewards = item_rewards;
            this.resource_bonuses = resource_bonuses;
            this.reward_person_exp = reward_person_exp;
            this.reward_hero_exp = reward_hero_exp;
            this.reward_alliance_exp = reward_alliance_exp;
            this.reward_civilization_exp = reward_civilization_exp;
            this.objective_statistics = objective_statistics;
            this.repatriated_soldiers = repatriated_soldiers;
        }

        /// <summary>
        /// Every nested field is built unconditionally, unlike the null-checked fields in
        /// BattleRobFinishResponse. Each value is cast to a dictionary first, so a value of another
        /// type throws InvalidCastException at that field and construction stops there.
        /// </summary>
        public BattleResultRewards(Dictionary<string, object> dict)
        {
            person_level = new Changes((Dictionary<string, object>)GetItem(dict, "person_level"));
            person_exp = new Changes((Dictionary<string, object>)GetItem(dict, "person_exp"));
            civilization_level = new Changes((Dictionary<string, object>)GetItem(dict, "civilization_level"));
            civilization_exp = new Changes((Dictionary<string, object>)GetItem(dict, "civilization_exp"));
            alliance_level = new Changes((Dictionary<string, object>)GetItem(dict, "alliance_level"));
            alliance_exp = new Changes((Dictionary<string, object>)GetItem(dict, "alliance_exp"));
            // List fields go through GetList with a lambda that turns one raw element into the
            // target type; for object lists the lambda casts the element to a dictionary and
            // passes it to that type's constructor.
            hero_level = GetList(dict, "hero_level", (o) => new HeroChanges((Dictionary<string, object>)o));
            hero_exp = GetList(dict, "hero_exp", (o) => new HeroChanges((Dictionary<string, object>)o));
            food = new ChangesExt((Dictionary<string, object>)GetItem(dict, "food"));
            gold = new ChangesExt((Dictionary<string, object>)GetItem(dict, "gold"));
            wood = new ChangesExt((Dictionary<string, object>)GetItem(dict, "wood"));
            stone = new ChangesExt((Dictionary<string, object>)GetItem(dict, "stone"));
            money = new Changes((Dictionary<string, object>)GetItem(dict, "money"));
            social_point = new Changes((Dictionary<string, object>)GetItem(dict, "social_point"));
            civilization_point = ParseInt(GetItem(dict, "civilization_point"));
            alliance_point = new Changes((Dictionary<string, object>)GetItem(dict, "alliance_point"));
            alliance_rank = new Changes((Dictionary<string, object>)GetItem(dict, "alliance_rank"));
            // Integer lists apply ParseInt to each element instead of calling a constructor.
            technologies = GetList(dict, "technologies", (o) => ParseInt(o));
            limit_break_results = GetList(dict, "limit_break_results", (o) => new LimitBreakResult((Dictionary<string, object>)o));
            hero_rewards = GetList(dict, "hero_rewards", (o) => ParseInt(o));
            item_rewards = GetList(dict, "item_rewards", (o) => new BattleRewardItem((Dictionary<string, object>)o));
            resource_bonuses = GetList(dict, "resource_bonuses", (o) => new PersonResourceBonus((Dictionary<string, object>)o));
            // These four totals come from their own keys, separate from the Changes fields above,
            // and are read as plain ints.
            reward_person_exp = ParseInt(GetItem(dict, "reward_person_exp"));
            reward_hero_exp = ParseInt(GetItem(dict, "reward_hero_exp"));
            reward_alliance_exp = ParseInt(GetItem(dict, "reward_alliance_exp"));
            reward_civilization_exp = ParseInt(GetItem(dict, "reward_civilization_exp"));
            objective_statistics = GetList(dict, "objective_statistics", (o) => new PersonObjectiveStatistic((Dictionary<string, object>)o));
            repatriated_soldiers = GetList(dict, "repatriated_soldiers", (o) => new BattleDecreaseSoldier((Dictionary<string, object>)o));
        }

        /// <summary>
        /// Nested objects are appended through their own ToString, and a null one adds nothing.
        /// List fields are appended through List&lt;T&gt;.ToString, which gives the list's type
        /// name rather than its elements.
        /// </summary>
        public override string ToString()
        {
            return "BattleResultRewards(person_level=" + person_level +
                ", person_exp=" + person_exp +
                ", civilization_level=" + civilization_level +
                ", civilization_exp=" + civilization_exp +
                ", alliance_level=" + alliance_level +
                ", alliance_exp=" + alliance_exp +
                ", hero_level=" + hero_level +
                ", hero_exp=" + hero_exp +
                ", food=" + food +
                ", gold=" + gold +
                ", wood=" + wood +
                ", stone=" + stone +
                ", money=" + money +
                ", social_point=" + social_point +
                ", civilization_point=" + civilization_point +
                ", alliance_point=" + alliance_point +
                ", alliance_rank=" + alliance_rank +
                ", technologies=" + technologies +
                ", limit_break_results=" + limit_break_results +
                ", hero_rewards=" + hero_rewards +
                ", item_rewards=" + item_rewards +
                ", resource_bonuses=" + resource_bonuses +
                ", reward_person_exp=" + reward_person_exp +
                ", reward_hero_exp=" + reward_hero_exp +
                ", reward_alliance_exp=" + reward_alliance_exp +
                ", reward_civilization_exp=" + reward_civilization_exp +
                ", objective_statistics=" + objective_statistics +
                ", repatriated_soldiers=" + repatriated_soldiers +
                ")";
        }

        /// <summary>
        /// Serialize is called on each nested Changes and ChangesExt field with no null check, so
        /// every one of them must be set or a NullReferenceException is thrown. Object lists go
        /// through SerializeList, while technologies and hero_rewards are stored as the live list
        /// references, so changing those lists in the returned dictionary also changes this object.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "person_level", person_level.Serialize()
                }
                ,
                {
                    "person_exp", person_exp.Serialize()
                }
                ,
                {
                    "civilization_level", civilization_level.Serialize()
                }
                ,
                {
                    "civilization_exp", civilization_exp.Serialize()
                }
                ,
                {
                    "alliance_level", alliance_level.Serialize()
                }
                ,
                {
                    "alliance_exp", alliance_exp.Serialize()
                }
                ,
                {
                    "hero_level", SerializeList(hero_level)
                }
                ,
                {
                    "hero_exp", SerializeList(hero_exp)
                }
                ,
                {
                    "food", food.Serialize()
                }
                ,
                {
                    "gold", gold.Serialize()
                }
                ,
                {
                    "wood", wood.Serialize()
                }
                ,
                {
                    "stone", stone.Serialize()
                }
                ,
                {
                    "money", money.Serialize()
                }
                ,
                {
                    "social_point", social_point.Serialize()
                }
                ,
                {
                    "civilization_point", civilization_point
                }
                ,
                {
                    "alliance_point", alliance_point.Serialize()
                }
                ,
                {
                    "alliance_rank", alliance_rank.Serialize()
                }
                ,
                {
                    "technologies", technologies
                }
                ,
                {
                    "limit_break_results", SerializeList(limit_break_results)
                }
                ,
                {
                    "hero_rewards", hero_rewards
                }
                ,
                {
                    "item_rewards", SerializeList(item_rewards)
                }
                ,
                {
                    "resource_bonuses", SerializeList(resource_bonuses)
                }
                ,
                {
                    "reward_person_exp", reward_person_exp
                }
                ,
                {
                    "reward_hero_exp", reward_hero_exp
                }
                ,
                {
                    "reward_alliance_exp", reward_alliance_exp
                }
                ,
                {
                    "reward_civilization_exp", reward_civilization_exp
                }
                ,
                {
                    "objective_statistics", SerializeList(objective_statistics)
                }
                ,
                {
                    "repatriated_soldiers", SerializeList(repatriated_soldiers)
                }
            };
        }
    }
}

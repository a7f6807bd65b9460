/*
 * Holds four resource Changes values (food, gold, wood, stone) and an OtherPerson. Reading and
 * Serialize use the same five keys, each holding a nested dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleRobLootedResult : IDLiteBase
    {
        /// <summary>
        /// These are Changes, whereas the same four resources in BattleResultRewards are
        /// ChangesExt, so the nested dictionaries of the two classes are parsed by different types.
        /// </summary>
        public Changes food;
        public Changes gold;
        public Changes wood;
        public Changes stone;
        public OtherPerson person;

        public BattleRobLootedResult(
            Changes food,
            Changes gold,
            Changes wood,
            Changes stone,
            OtherPerson person)
        {
            this.food = food;
            this.gold = gold;
            this.wood = wood;
            this.stone = stone;
            this.person = person;
        }

        public BattleRobLootedResult(Dictionary<string, object> dict)
        {
            // There are no null checks here: each nested value is cast and passed straight to its
            // constructor, while BattleRobFinishResponse checks this whole object for null before
            // building it.
            food = new Changes((Dictionary<string, object>)GetItem(dict, "food"));
            gold = new Changes((Dictionary<string, object>)GetItem(dict, "gold"));
            wood = new Changes((Dictionary<string, object>)GetItem(dict, "wood"));
            stone = new Changes((Dictionary<string, object>)GetItem(dict, "stone"));
            person = new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
        }

        public override string ToString()
        {
            return "BattleRobLootedResult(food=" + food +
                ", gold=" + gold +
                ", wood=" + wood +
                ", stone=" + stone +
                ", person=" + person +
                ")";
        }

        /// <summary>
        /// All five fields must be set, since each one's Serialize is called directly.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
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
                    "person", person.Serialize()
                }
            };
        }
    }
}

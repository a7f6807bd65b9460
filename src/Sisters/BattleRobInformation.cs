/*
 * Assembles the state for one battle: a disrupt flag, the other person, that person's deck
 * details, heroes, technologies and soldier decreases, the full loot set, and a remaining time
 * value. The dictionary constructor builds each nested object from its own nested dictionary with
 * no null checks. Serialize turns each back with that object's Serialize, so every nested field
 * must be set for a round trip. BattleRobInfoResponse carries one of these as an optional field.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleRobInformation : IDLiteBase
    {
        public bool is_disrupt;
        public OtherPerson battle_rob_person;
        /// <summary>
        /// Despite the similar names, battle_rob_deck_heroes is a BattleDeckDetails and
        /// battle_rob_heroes is a BattleHeroes list wrapper; each is read and written through its
        /// own type.
        /// </summary>
        public BattleDeckDetails battle_rob_deck_heroes;
        public BattleHeroes battle_rob_heroes;
        public BattleTechnologies battle_rob_technologies;
        /// <summary>
        /// Holds a single BattleDecreaseSoldiers object, while BattleResultRewards keeps a list of
        /// BattleDecreaseSoldier under repatriated_soldiers.
        /// </summary>
        public BattleDecreaseSoldiers battle_rob_decrease_soldier;
        public BattleRobLootFullSet loot_full_set;
        /// <summary>
        /// A plain int with no unit given in this class; it is copied through as read.
        /// </summary>
        public int remaining_time;

        /// <summary>
        /// Stores the given references as they are; nested objects passed in are shared with the
        /// caller, not copied.
        /// </summary>
        public BattleRobInformation(
            bool is_disrupt,
            OtherPerson battle_rob_person,
            BattleDeckDetails battle_rob_deck_heroes,
            BattleHeroes battle_rob_heroes,
            BattleTechnologies battle_rob_technologies,
            BattleDecreaseSoldiers battle_rob_decrease_soldier,
            BattleRobLootFullSet loot_full_set,
            int remaining_time)
        {
            this.is_disrupt = is_disrupt;
            this.battle_rob_person = battle_rob_person;
            this.battle_rob_deck_heroes = battle_rob_deck_heroes;
            this.battle_rob_heroes = battle_rob_heroes;
            this.battle_rob_technologies = battle_rob_technologies;
            this.battle_rob_decrease_soldier = battle_rob_decrease_soldier;
            this.loot_full_set = loot_full_set;
            this.remaining_time = remaining_time;
        }

        public BattleRobInformation(Dictionary<string, object> dict)
        {
            // Fields are filled in declaration order; if a cast throws InvalidCastException,
            // construction stops there and no object is returned.
            is_disrupt = ParseBool(GetItem(dict, "is_disrupt"));
            battle_rob_person = new OtherPerson((Dictionary<string, object>)GetItem(dict, "battle_rob_person"));
            battle_rob_deck_heroes = new BattleDeckDetails((Dictionary<string, object>)GetItem(dict, "battle_rob_deck_heroes"));
            battle_rob_heroes = new BattleHeroes((Dictionary<string, object>)GetItem(dict, "battle_rob_heroes"));
            battle_rob_technologies = new BattleTechnologies((Dictionary<string, object>)GetItem(dict, "battle_rob_technologies"));
            battle_rob_decrease_soldier = new BattleDecreaseSoldiers((Dictionary<string, object>)GetItem(dict, "battle_rob_decrease_soldier"));
            loot_full_set = new BattleRobLootFullSet((Dictionary<string, object>)GetItem(dict, "loot_full_set"));
            remaining_time = ParseInt(GetItem(dict, "remaining_time"));
        }

        public override string ToString()
        {
            return "BattleRobInformation(is_disrupt=" + is_disrupt +
                ", battle_rob_person=" + battle_rob_person +
                ", battle_rob_deck_heroes=" + battle_rob_deck_heroes +
                ", battle_rob_heroes=" + battle_rob_heroes +
                ", battle_rob_technologies=" + battle_rob_technologies +
                ", battle_rob_decrease_soldier=" + battle_rob_decrease_soldier +
                ", loot_full_set=" + loot_full_set +
                ", remaining_time=" + remaining_time +
                ")";
        }

        /// <summary>
        /// Each nested Serialize is called directly, so a null nested field throws
        /// NullReferenceException; is_disrupt and remaining_time are the only fields written as
        /// plain values.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "is_disrupt", is_disrupt
                }
                ,
                {
                    "battle_rob_person", battle_rob_person.Serialize()
                }
                ,
                {
                    "battle_rob_deck_heroes", battle_rob_deck_heroes.Serialize()
                }
                ,
                {
                    "battle_rob_heroes", battle_rob_heroes.Serialize()
                }
                ,
                {
                    "battle_rob_technologies", battle_rob_technologies.Serialize()
                }
                ,
                {
                    "battle_rob_decrease_soldier", battle_rob_decrease_soldier.Serialize()
                }
                ,
                {
                    "loot_full_set", loot_full_set.Serialize()
                }
                ,
                {
                    "remaining_time", remaining_time
                }
            };
        }
    }
}

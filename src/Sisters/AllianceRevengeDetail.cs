/*
 * Gathers what a revenge battle needs about the rival: the rival as a person, the deck, heroes,
 * technologies, soldier losses and a resource set. Each part is its own serializable type. The
 * dictionary constructor builds each part from a nested dictionary, and Serialize calls each
 * part's Serialize, so the whole detail travels as one nested dictionary tree.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// The rival's army of a revenge battle.
    /// </summary>
    [Serializable]
    public class AllianceRevengeDetail : IDLiteBase
    {
        public OtherPerson as_other_person;
        public BattleDeckDetails rival_deck_heroes;
        public BattleHeroes rival_heroes;
        public BattleTechnologies rival_technologies;
        /// <summary>
        /// The rival's soldier losses, held as a list wrapper rather than as a bare list.
        /// </summary>
        public BattleDecreaseSoldiers rival_battle_decrease_soldier;
        public ResourceSet resource_set;

        public AllianceRevengeDetail(OtherPerson as_other_person, BattleDeckDetails rival_deck_heroes, BattleHeroes rival_heroes, BattleTechnologies rival_technologies, BattleDecreaseSoldiers rival_battle_decrease_soldier, ResourceSet resource_set)
        {
            this.as_other_person = as_other_person;
            this.rival_deck_heroes = rival_deck_heroes;
            this.rival_heroes = rival_heroes;
            this.rival_technologies = rival_technologies;
            this.rival_battle_decrease_soldier = rival_battle_decrease_soldier;
            this.resource_set = resource_set;
        }

        /// <summary>
        /// Every part follows the same rule: an entry that GetItem returns as null gives a null
        /// field, and any other value must be a Dictionary&lt;string, object&gt; or the cast throws
        /// InvalidCastException.
        /// </summary>
        public AllianceRevengeDetail(Dictionary<string, object> dict)
        {
            as_other_person = GetItem(dict, "as_other_person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "as_other_person"));
            rival_deck_heroes = GetItem(dict, "rival_deck_heroes") == null ? null : new BattleDeckDetails((Dictionary<string, object>)GetItem(dict, "rival_deck_heroes"));
            rival_heroes = GetItem(dict, "rival_heroes") == null ? null : new BattleHeroes((Dictionary<string, object>)GetItem(dict, "rival_heroes"));
            rival_technologies = GetItem(dict, "rival_technologies") == null ? null : new BattleTechnologies((Dictionary<string, object>)GetItem(dict, "rival_technologies"));
            rival_battle_decrease_soldier = GetItem(dict, "rival_battle_decrease_soldier") == null ? null : new BattleDecreaseSoldiers((Dictionary<string, object>)GetItem(dict, "rival_battle_decrease_soldier"));
            resource_set = GetItem(dict, "resource_set") == null ? null : new ResourceSet((Dictionary<string, object>)GetItem(dict, "resource_set"));
        }

        /// <summary>
        /// Null parts are written as null values under their keys, so the dictionary always has all
        /// six keys; the dictionary constructor turns those nulls back into null fields.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "as_other_person", as_other_person == null ? null : as_other_person.Serialize() },
                { "rival_deck_heroes", rival_deck_heroes == null ? null : rival_deck_heroes.Serialize() },
                { "rival_heroes", rival_heroes == null ? null : rival_heroes.Serialize() },
                { "rival_technologies", rival_technologies == null ? null : rival_technologies.Serialize() },
                { "rival_battle_decrease_soldier", rival_battle_decrease_soldier == null ? null : rival_battle_decrease_soldier.Serialize() },
                { "resource_set", resource_set == null ? null : resource_set.Serialize() }
            };
        }
    }
}

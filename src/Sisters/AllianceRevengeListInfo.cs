/*
 * Bundles one row of the revenge list: the revenge entry, the rival person and alliance, and a
 * challenging person. Both constructors and Serialize handle the four parts the same way, each
 * nested as its own dictionary and any null part kept as null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AllianceRevengeListInfo : IDLiteBase
    {
        public AllianceRevenge revenge;
        public OtherPerson rival_person;
        public OtherAlliance rival_alliance;
        /// <summary>
        /// A second OtherPerson besides rival_person; keep the two keys distinct, because both hold
        /// the same type and the compiler would not catch a swap.
        /// </summary>
        public OtherPerson challenge_person;

        /// <summary>
        /// The arguments come in the order revenge, rival person, rival alliance, challenge person.
        /// </summary>
        public AllianceRevengeListInfo(AllianceRevenge revenge, OtherPerson rival_person, OtherAlliance rival_alliance, OtherPerson challenge_person)
        {
            this.revenge = revenge;
            this.rival_person = rival_person;
            this.rival_alliance = rival_alliance;
            this.challenge_person = challenge_person;
        }

        public AllianceRevengeListInfo(Dictionary<string, object> dict)
        {
            revenge = GetItem(dict, "revenge") == null ? null : new AllianceRevenge((Dictionary<string, object>)GetItem(dict, "revenge"));
            rival_person = GetItem(dict, "rival_person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "rival_person"));
            rival_alliance = GetItem(dict, "rival_alliance") == null ? null : new OtherAlliance((Dictionary<string, object>)GetItem(dict, "rival_alliance"));
            challenge_person = GetItem(dict, "challenge_person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "challenge_person"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "revenge", revenge == null ? null : revenge.Serialize() },
                { "rival_person", rival_person == null ? null : rival_person.Serialize() },
                { "rival_alliance", rival_alliance == null ? null : rival_alliance.Serialize() },
                { "challenge_person", challenge_person == null ? null : challenge_person.Serialize() }
            };
        }
    }
}

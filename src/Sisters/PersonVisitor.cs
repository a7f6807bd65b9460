/*
 * One visitor of the town: the visiting player's OtherPerson and a nullable explore_end, read from
 * and written to a dictionary under the same two keys; the other part of this partial class
 * exposes target_person as Person.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A visit of another player to the town.
    /// </summary>
    [Serializable]
    public partial class PersonVisitor : IDLiteBase
    {
        public OtherPerson target_person;
        public long? explore_end;

        public PersonVisitor(OtherPerson target_person, long? explore_end)
        {
            this.target_person = target_person;
            this.explore_end = explore_end;
        }

        public PersonVisitor(Dictionary<string, object> dict)
        {
            // A null target_person in the reply gives a null field, and Serialize writes it back
            // as null.
            target_person = GetItem(dict, "target_person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "target_person"));
            explore_end = ParseNullableLong(GetItem(dict, "explore_end"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "target_person", target_person == null ? null : target_person.Serialize() },
                { "explore_end", explore_end }
            };
        }
    }
}

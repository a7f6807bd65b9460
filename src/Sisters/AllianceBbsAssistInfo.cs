/*
 * Converts one assist record between its fields and a string-keyed dictionary. The dictionary
 * constructor reads id, person and assisted_at, and Serialize writes them back under the same
 * keys, nesting the person as its own dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Help given for the assist request with the same id on the alliance board.
    /// </summary>
    [Serializable]
    public class AllianceBbsAssistInfo : IDLiteBase
    {
        public long id;
        public OtherPerson person;
        public long assisted_at;

        public AllianceBbsAssistInfo(long id, OtherPerson person, long assisted_at)
        {
            this.id = id;
            this.person = person;
            this.assisted_at = assisted_at;
        }

        public AllianceBbsAssistInfo(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            // A null person entry stays null instead of reaching the cast; the lookup runs twice,
            // once for the test and once for the value.
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            assisted_at = ParseLong(GetItem(dict, "assisted_at"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "person", person == null ? null : person.Serialize() },
                { "assisted_at", assisted_at }
            };
        }
    }
}

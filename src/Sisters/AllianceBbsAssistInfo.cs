using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Help given for an assist request on the alliance board.
    /// </summary>
    [Serializable]
    public class AllianceBbsAssistInfo : IDLiteBase
    {
        public long id;
        public long message_id;
        public OtherPerson person;
        public long assisted_at;

        public AllianceBbsAssistInfo(long id, long message_id, OtherPerson person, long assisted_at)
        {
            this.id = id;
            this.message_id = message_id;
            this.person = person;
            this.assisted_at = assisted_at;
        }

        public AllianceBbsAssistInfo(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            message_id = ParseLong(GetItem(dict, "message_id"));
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            assisted_at = ParseLong(GetItem(dict, "assisted_at"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "message_id", message_id },
                { "person", person == null ? null : person.Serialize() },
                { "assisted_at", assisted_at }
            };
        }
    }
}

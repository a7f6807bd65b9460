/*
 * Carries one alliance board message both ways between typed fields and a string-keyed dictionary.
 * The dictionary constructor parses each of the six keys, and Serialize writes the same keys back,
 * turning enums into ints and nesting the sender's person record as its own dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A message on the alliance board.
    /// </summary>
    [Serializable]
    public class AllianceBbsWithPersonInfo : IDLiteBase
    {
        public long id;
        public OtherPerson person;
        public AllianceActivity activity_id;
        public string message;
        public GameElementType? game_element_type;
        public long sent_at;

        public AllianceBbsWithPersonInfo(long id, OtherPerson person, AllianceActivity activity_id, string message, GameElementType? game_element_type, long sent_at)
        {
            this.id = id;
            this.person = person;
            this.activity_id = activity_id;
            this.message = message;
            this.game_element_type = game_element_type;
            this.sent_at = sent_at;
        }

        public AllianceBbsWithPersonInfo(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            // The int is cast without a range check, so a number outside AllianceActivity, such as
            // 9, is kept as an unnamed enum value.
            activity_id = (AllianceActivity)ParseInt(GetItem(dict, "activity_id"));
            message = ParseString(GetItem(dict, "message"));
            // A null entry leaves the field null; any other value, say 2, becomes
            // (GameElementType)2.
            game_element_type = GetItem(dict, "game_element_type") == null ? (GameElementType?)null : (GameElementType)ParseInt(GetItem(dict, "game_element_type"));
            sent_at = ParseLong(GetItem(dict, "sent_at"));
        }

        /// <summary>
        /// The nullable type is written as its int or as null; the (object) cast lets both branches
        /// of the conditional share one type.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "person", person == null ? null : person.Serialize() },
                { "activity_id", (int)activity_id },
                { "message", message },
                { "game_element_type", game_element_type.HasValue ? (object)(int)game_element_type.Value : null },
                { "sent_at", sent_at }
            };
        }
    }
}

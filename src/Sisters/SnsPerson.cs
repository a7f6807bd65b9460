/*
 * Pairs another player with an SNS id, readable from a dictionary and written back by Serialize
 * under the same two keys.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Another player found by an SNS id.
    /// </summary>
    [Serializable]
    public class SnsPerson : IDLiteBase
    {
        public OtherPerson person;
        public string sns_id;

        public SnsPerson(OtherPerson person, string sns_id)
        {
            this.person = person;
            this.sns_id = sns_id;
        }

        public SnsPerson(Dictionary<string, object> dict)
        {
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            sns_id = ParseString(GetItem(dict, "sns_id"));
        }

        /// <summary>
        /// A null person is written as a null entry, and a set one as its own serialized form,
        /// which the dictionary constructor casts to Dictionary&lt;string, object&gt; on reading.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "person", person == null ? null : person.Serialize() },
                { "sns_id", sns_id }
            };
        }
    }
}

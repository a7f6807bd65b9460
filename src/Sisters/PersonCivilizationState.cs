/*
 * Holds the main civilization id, the nullable time of the last change and a list of
 * PersonCivilization, read from a reply and written back under the same keys.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class PersonCivilizationState : IDLiteBase
    {
        public int main_civilization_id;
        /// <summary>
        /// Read with ParseNullableLong rather than ParseLong. Serialize writes the long? as it is,
        /// and a boxed long? with no value is a null reference, so a missing time goes out as null.
        /// </summary>
        public long? changed_civilization_at;
        public List<PersonCivilization> civilizations;

        public PersonCivilizationState(int main_civilization_id, long? changed_civilization_at, List<PersonCivilization> civilizations)
        {
            this.main_civilization_id = main_civilization_id;
            this.changed_civilization_at = changed_civilization_at;
            this.civilizations = civilizations;
        }

        public PersonCivilizationState(Dictionary<string, object> dict)
        {
            main_civilization_id = ParseInt(GetItem(dict, "main_civilization_id"));
            changed_civilization_at = ParseNullableLong(GetItem(dict, "changed_civilization_at"));
            civilizations = GetList(dict, "civilizations", o => new PersonCivilization((Dictionary<string, object>)o));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "main_civilization_id", main_civilization_id },
                { "changed_civilization_at", changed_civilization_at },
                { "civilizations", SerializeList(civilizations) }
            };
        }
    }
}

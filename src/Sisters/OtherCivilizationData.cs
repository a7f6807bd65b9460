/*
 * Holds another player's civilizations as a list of PersonCivilization, built from a list in hand
 * or from a reply dictionary; Serialize writes the list back under "civilizations_age_data", the
 * key the dictionary constructor reads, so its output can be parsed again.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Another player's civilizations.
    /// </summary>
    [Serializable]
    public class OtherCivilizationData : IDLiteBase
    {
        public List<PersonCivilization> civilizations_age_data;

        /// <summary>
        /// Keeps the caller's list itself, not a copy.
        /// </summary>
        public OtherCivilizationData(List<PersonCivilization> civilizations_age_data)
        {
            this.civilizations_age_data = civilizations_age_data;
        }

        public OtherCivilizationData(Dictionary<string, object> dict)
        {
            civilizations_age_data = GetList(dict, "civilizations_age_data", o => new PersonCivilization((Dictionary<string, object>)o));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "civilizations_age_data", SerializeList(civilizations_age_data) }
            };
        }
    }
}

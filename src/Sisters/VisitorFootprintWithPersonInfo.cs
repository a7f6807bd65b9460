/*
 * Holds one visit: the visiting player's data and the visit time as a long. The dictionary
 * constructor and Serialize use the same keys, person and visited_at.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A visit of another player to the player's town.
    /// </summary>
    [Serializable]
    public class VisitorFootprintWithPersonInfo : IDLiteBase
    {
        public OtherPerson person;
        public long visited_at;

        public VisitorFootprintWithPersonInfo(OtherPerson person, long visited_at)
        {
            this.person = person;
            this.visited_at = visited_at;
        }

        public VisitorFootprintWithPersonInfo(Dictionary<string, object> dict)
        {
            // A missing or null person entry leaves person null instead of building an
            // OtherPerson. Serialize writes null back for it, so the absence survives a round
            // trip.
            person = GetItem(dict, "person") == null ? null : new OtherPerson((Dictionary<string, object>)GetItem(dict, "person"));
            visited_at = ParseLong(GetItem(dict, "visited_at"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "person", person == null ? null : person.Serialize() },
                { "visited_at", visited_at }
            };
        }

        /// <summary>
        /// Read-only access to visited_at, returned unchanged.
        /// </summary>
        public long VisitTime { get { return visited_at; } }
    }
}

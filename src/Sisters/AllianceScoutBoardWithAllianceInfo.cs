/*
 * Holds one scouting board entry, its id and the alliance, and converts it to and from a
 * string-keyed dictionary under the keys id and alliance.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// An alliance looking for members.
    /// </summary>
    [Serializable]
    public class AllianceScoutBoardWithAllianceInfo : IDLiteBase
    {
        public long id;
        public OtherAlliance alliance;

        public AllianceScoutBoardWithAllianceInfo(long id, OtherAlliance alliance)
        {
            this.id = id;
            this.alliance = alliance;
        }

        public AllianceScoutBoardWithAllianceInfo(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            // A null alliance entry stays null.
            alliance = GetItem(dict, "alliance") == null ? null : new OtherAlliance((Dictionary<string, object>)GetItem(dict, "alliance"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "alliance", alliance == null ? null : alliance.Serialize() }
            };
        }

        /// <summary>
        /// ScoutID exposes the entry's own id, not the alliance's; both properties are read-only
        /// views of the public fields.
        /// </summary>
        public long ScoutID { get { return id; } }
        public OtherAlliance Alliance { get { return alliance; } }
    }
}

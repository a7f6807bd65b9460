/*
 * Holds the player's join application, with the target alliance and the send time, and round-trips
 * it through a string-keyed dictionary under the keys id, alliance and sent_at.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// The player's application to join an alliance.
    /// </summary>
    [Serializable]
    public class AllianceJoinAppWithAllianceInfo : IDLiteBase
    {
        public long id;
        public OtherAlliance alliance;
        public long sent_at;

        public AllianceJoinAppWithAllianceInfo(long id, OtherAlliance alliance, long sent_at)
        {
            this.id = id;
            this.alliance = alliance;
            this.sent_at = sent_at;
        }

        public AllianceJoinAppWithAllianceInfo(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            // A null alliance entry stays null rather than reaching the cast.
            alliance = GetItem(dict, "alliance") == null ? null : new OtherAlliance((Dictionary<string, object>)GetItem(dict, "alliance"));
            sent_at = ParseLong(GetItem(dict, "sent_at"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "alliance", alliance == null ? null : alliance.Serialize() },
                { "sent_at", sent_at }
            };
        }

        /// <summary>
        /// Read-only views over the public fields; setting those fields directly changes what these
        /// return.
        /// </summary>
        public OtherAlliance TargetAlliance { get { return alliance; } }
        public long SentAt { get { return sent_at; } }
    }
}

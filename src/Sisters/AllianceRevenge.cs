/*
 * Holds one revenge entry's id, status and expiry time and round-trips them through a string-keyed
 * dictionary, storing the status as its int value.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// A revenge right against a rival, held by the alliance.
    /// </summary>
    [Serializable]
    public class AllianceRevenge : IDLiteBase
    {
        public long id;
        public RevengeStatus revenge_status;
        public long expired_at;

        public AllianceRevenge(long id, RevengeStatus revenge_status, long expired_at)
        {
            this.id = id;
            this.revenge_status = revenge_status;
            this.expired_at = expired_at;
        }

        public AllianceRevenge(Dictionary<string, object> dict)
        {
            id = ParseLong(GetItem(dict, "id"));
            // The status int is cast without a check, so an unknown number is kept as an unnamed
            // RevengeStatus value and Serialize writes it back unchanged.
            revenge_status = (RevengeStatus)ParseInt(GetItem(dict, "revenge_status"));
            expired_at = ParseLong(GetItem(dict, "expired_at"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "id", id },
                { "revenge_status", (int)revenge_status },
                { "expired_at", expired_at }
            };
        }
    }
}

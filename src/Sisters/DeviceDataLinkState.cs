using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Which outside services the account is linked to.
    /// </summary>
    [Serializable]
    public class DeviceDataLinkState : IDLiteBase
    {
        public bool game_center;
        public bool google_play;
        public List<int> reported_achievements;

        public DeviceDataLinkState(bool game_center, bool google_play, List<int> reported_achievements)
        {
            this.game_center = game_center;
            this.google_play = google_play;
            this.reported_achievements = reported_achievements;
        }

        public DeviceDataLinkState(Dictionary<string, object> dict)
        {
            game_center = ParseBool(GetItem(dict, "game_center"));
            google_play = ParseBool(GetItem(dict, "google_play"));
            reported_achievements = GetList(dict, "reported_achievements", o => ParseInt(o));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "game_center", game_center },
                { "google_play", google_play },
                { "reported_achievements", reported_achievements }
            };
        }
    }
}

using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetLatestRewardAndInformationResponse : IDLiteBase
    {
        public int reward_count;

        public int information_count;

        public OperationMaintenanceNews maintenance_news;

        public GetLatestRewardAndInformationResponse(Dictionary<string, object> dict)
        {
            reward_count = ParseInt(GetItem(dict, "reward_count"));
            information_count = ParseInt(GetItem(dict, "information_count"));
            maintenance_news = GetItem(dict, "maintenance_news") == null ? null : new OperationMaintenanceNews((Dictionary<string, object>)GetItem(dict, "maintenance_news"));
        }
    }
}

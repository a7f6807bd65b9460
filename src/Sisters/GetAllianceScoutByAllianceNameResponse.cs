using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetAllianceScoutByAllianceNameResponse : IDLiteBase
    {
        public List<AllianceScoutBoardWithAllianceInfo> alliance_scout_board;

        public GetAllianceScoutByAllianceNameResponse(Dictionary<string, object> dict)
        {
            alliance_scout_board = GetList(dict, "alliance_scout_board", o => new AllianceScoutBoardWithAllianceInfo((Dictionary<string, object>)o));
        }
    }
}

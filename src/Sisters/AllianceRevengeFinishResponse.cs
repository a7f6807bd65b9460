/*
 * Reads the revenge result rewards from a response dictionary, leaving the field null when the
 * entry is null.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class AllianceRevengeFinishResponse : IDLiteBase
    {
        public BattleResultRewards revenge_result;

        public AllianceRevengeFinishResponse(Dictionary<string, object> dict)
        {
            revenge_result = GetItem(dict, "revenge_result") == null ? null : new BattleResultRewards((Dictionary<string, object>)GetItem(dict, "revenge_result"));
        }
    }
}

/*
 * Holds the inputs for using a secret box: the box MId, the GameElementType that pays for it (sent
 * as its int value), and the pre-achieved ids (sent as JSON).
 */
using System.Collections.Generic;
using Sisters;
using DataModelRemote;
using DataModelImplements;
using MiniJSON;

namespace DataModelRemote
{
    public class SecretBoxUseRequest
    {
        public readonly int SecretBoxMId;
        public readonly GameElementType CostType;
        public readonly List<int> PreAchievedIds;

        public SecretBoxUseRequest(int secretBoxMId, GameElementType costType, List<int> preAchievedIds)
        {
            SecretBoxMId = secretBoxMId;
            CostType = costType;
            PreAchievedIds = preAchievedIds;
        }
    }
}

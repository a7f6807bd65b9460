/*
 * Wraps one ResourceSet under the key "resource_set", building it from a nested dictionary on read
 * and turning it back into one on Serialize.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class BattleRobLootFullSet : IDLiteBase
    {
        public ResourceSet resource_set;

        public BattleRobLootFullSet(
            ResourceSet resource_set)
        {
            this.resource_set = resource_set;
        }

        public BattleRobLootFullSet(Dictionary<string, object> dict)
        {
            // The value is cast to a dictionary, so a value of another type throws
            // InvalidCastException.
            resource_set = new ResourceSet((Dictionary<string, object>)GetItem(dict, "resource_set"));
        }

        public override string ToString()
        {
            return "BattleRobLootFullSet(resource_set=" + resource_set +
                ")";
        }

        /// <summary>
        /// resource_set must be set here, because its Serialize is called without a null check.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                {
                    "resource_set", resource_set.Serialize()
                }
            };
        }
    }
}

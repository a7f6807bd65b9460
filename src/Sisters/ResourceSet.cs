/*
 * Holds four integer resource amounts that can be set directly or read from a dictionary, and that
 * Serialize writes back out under the same four keys the dictionary constructor reads.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Four resource amounts as a reply carries them.
    /// </summary>
    [Serializable]
    public class ResourceSet : IDLiteBase
    {
        public int food;
        public int wood;
        public int stone;
        public int gold;

        public ResourceSet(int food, int wood, int stone, int gold)
        {
            this.food = food;
            this.wood = wood;
            this.stone = stone;
            this.gold = gold;
        }

        /// <summary>
        /// Each amount goes through ParseInt, keyed by its own field name.
        /// </summary>
        public ResourceSet(Dictionary<string, object> dict)
        {
            food = ParseInt(GetItem(dict, "food"));
            wood = ParseInt(GetItem(dict, "wood"));
            stone = ParseInt(GetItem(dict, "stone"));
            gold = ParseInt(GetItem(dict, "gold"));
        }

        /// <summary>
        /// These key names must stay in step with the dictionary constructor, or a serialized set
        /// would not read back into the same fields.
        /// </summary>
        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "food", food },
                { "wood", wood },
                { "stone", stone },
                { "gold", gold }
            };
        }
    }
}

/*
 * Holds soldiers in training in one building: the building id, the soldier master id, number and
 * remaining_number, a period, the ready_at stamp and four resource amounts. Both constructors set
 * the same ten fields, and Serialize writes them under the keys the dictionary constructor reads;
 * Interior takes a list of these as producing_soldiers.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// Soldiers being trained in one building.
    /// </summary>
    [Serializable]
    public class PersonSoldierProduce : IDLiteBase
    {
        public int building_id;
        public int soldier_m_id;
        public int number;
        public int remaining_number;
        public int period;
        /// <summary>
        /// ready_at is the only long and is read with ParseLong; period and all the other fields
        /// are ints.
        /// </summary>
        public long ready_at;
        public int food;
        public int wood;
        public int stone;
        public int gold;

        /// <summary>
        /// The ten parameters follow the field order, so food, wood, stone and gold come last, in
        /// that order, each as an int.
        /// </summary>
        public PersonSoldierProduce(int building_id, int soldier_m_id, int number, int remaining_number, int period, long ready_at, int food, int wood, int stone, int gold)
        {
            this.building_id = building_id;
            this.soldier_m_id = soldier_m_id;
            this.number = number;
            this.remaining_number = remaining_number;
            this.period = period;
            this.ready_at = ready_at;
            this.food = food;
            this.wood = wood;
            this.stone = stone;
            this.gold = gold;
        }

        public PersonSoldierProduce(Dictionary<string, object> dict)
        {
            building_id = ParseInt(GetItem(dict, "building_id"));
            soldier_m_id = ParseInt(GetItem(dict, "soldier_m_id"));
            number = ParseInt(GetItem(dict, "number"));
            remaining_number = ParseInt(GetItem(dict, "remaining_number"));
            period = ParseInt(GetItem(dict, "period"));
            ready_at = ParseLong(GetItem(dict, "ready_at"));
            food = ParseInt(GetItem(dict, "food"));
            wood = ParseInt(GetItem(dict, "wood"));
            stone = ParseInt(GetItem(dict, "stone"));
            gold = ParseInt(GetItem(dict, "gold"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "building_id", building_id },
                { "soldier_m_id", soldier_m_id },
                { "number", number },
                { "remaining_number", remaining_number },
                { "period", period },
                { "ready_at", ready_at },
                { "food", food },
                { "wood", wood },
                { "stone", stone },
                { "gold", gold }
            };
        }
    }
}

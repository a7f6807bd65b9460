/*
 * Collects per-civilization records keyed by ID, starting with civilization 1, and hands them out
 * as a list.
 */
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    public class CivilizationDataFactory
    {
        private Dictionary<int, PersonCivilization> civilizationData;
        public CivilizationDataFactory()
        {
            civilizationData = new Dictionary<int, PersonCivilization>();
            civilizationData.Add(1, new PersonCivilization(1, 1, 0L, 1, 0));
        }

        public void SetCivilizationData(int id, int level, int exp, int age, long increaseAgeTime)
        {
            // Parameters are reordered for the constructor, so SetCivilizationData(2, 3, 40, 1,
            // 0L) builds PersonCivilization(2, 1, 0L, 3, 40).
            var newData = new PersonCivilization(id, age, increaseAgeTime, level, exp);
            // A repeated ID, including 1, replaces the earlier record.
            if (civilizationData.ContainsKey(id))
            {
                civilizationData[id] = newData;
            }
            else
            {
                civilizationData.Add(id, newData);
            }
        }

        public List<PersonCivilization> Create()
        {
            // Each call returns a new list.
            var result = new List<PersonCivilization>();
            foreach (var data in civilizationData.Values)
            {
                result.Add(data);
            }
            return result;
        }
    }
}

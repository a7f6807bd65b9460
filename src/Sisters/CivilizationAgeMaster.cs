/*
 * Holds one civilization_age_m row per object: a civilization id, an age, an increase_age_level
 * and increase_age_period, and a food, wood, stone and gold cost. LoadAll reads rows lazily by
 * column ordinal. The class is partial, and its IncreaseAgeResource property packs the four cost
 * fields into a new DataModel.ResourceSet on every read. IncreaseAgeLevel and IncreaseAgePeriod
 * expose two of the readonly fields as properties.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of civilization_age_m.
    /// </summary>
    public partial class CivilizationAgeMaster
    {
        /// <summary>
        /// The last four columns fill increase_age_food through increase_age_gold at ordinals 4 to
        /// 7. IncreaseAgeResource passes these same fields to ResourceSet in food, wood, stone,
        /// gold order, so a reorder must keep both places consistent.
        /// </summary>
        private const string SELECT_STMT = "SELECT civilization_m_id, age, increase_age_level, increase_age_period, increase_age_food, increase_age_wood, increase_age_stone, increase_age_gold FROM civilization_age_m";

        public readonly int civilization_m_id;

        public readonly int age;

        public readonly int increase_age_level;

        public readonly int increase_age_period;

        public readonly int increase_age_food;

        public readonly int increase_age_wood;

        public readonly int increase_age_stone;

        public readonly int increase_age_gold;

        public CivilizationAgeMaster(
                int civilization_m_id,
                int age,
                int increase_age_level,
                int increase_age_period,
                int increase_age_food,
                int increase_age_wood,
                int increase_age_stone,
                int increase_age_gold)
        {
            // The constructor only copies its arguments and does no range or consistency checks.
            // Because every field is readonly, the values are fixed after this point.
            this.civilization_m_id = civilization_m_id;
            this.age = age;
            this.increase_age_level = increase_age_level;
            this.increase_age_period = increase_age_period;
            this.increase_age_food = increase_age_food;
            this.increase_age_wood = increase_age_wood;
            this.increase_age_stone = increase_age_stone;
            this.increase_age_gold = increase_age_gold;
        }

        /// <summary>
        /// Nothing is read until the caller enumerates. A filter such as "civilization_m_id = 1"
        /// narrows the rows to one civilization, while the empty default loads every civilization
        /// and age.
        /// </summary>
        public static IEnumerable<CivilizationAgeMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }

                // The reader is disposed before the command, either when the loop ends or when the
                // enumerator is disposed early, for example after LINQ's First().
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return new CivilizationAgeMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4),
                            reader.GetInt32(5),
                            reader.GetInt32(6),
                            reader.GetInt32(7));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the field unchanged. Since the field is readonly, the property and the field
        /// always agree.
        /// </summary>
        public int IncreaseAgeLevel { get { return this.increase_age_level; } }

        /// <summary>
        /// Returns increase_age_period as loaded, with no conversion applied.
        /// </summary>
        public int IncreaseAgePeriod { get { return this.increase_age_period; } }

        public override string ToString()
        {
            // Prints all eight fields in SELECT order, with the four costs last.
            return "CivilizationAgeMaster(civilization_m_id=" + civilization_m_id + ", age=" + age + ", increase_age_level=" + increase_age_level + ", increase_age_period=" + increase_age_period + ", increase_age_food=" + increase_age_food + ", increase_age_wood=" + increase_age_wood + ", increase_age_stone=" + increase_age_stone + ", increase_age_gold=" + increase_age_gold + ")";
        }
    }
}

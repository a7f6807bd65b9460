/*
 * Loads civilization_effect_age_m rows, each tying a civilization id and an age to an effect_id
 * and an integer effect_rate. All four fields are readonly and set only by the constructor.
 * LoadAll yields one object per row as it is enumerated.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of civilization_effect_age_m.
    /// </summary>
    public class CivilizationEffectAgeMaster
    {
        /// <summary>
        /// The reader ordinals follow this order: civilization_m_id is 0, age is 1, effect_id is 2
        /// and effect_rate is 3.
        /// </summary>
        private const string SELECT_STMT = "SELECT civilization_m_id, age, effect_id, effect_rate FROM civilization_effect_age_m";

        public readonly int civilization_m_id;

        public readonly int age;

        public readonly int effect_id;

        /// <summary>
        /// This field is readonly and kept as the raw integer. No ratio conversion like
        /// CivilizationEffectMaster.EffectRatio is applied in this class.
        /// </summary>
        public readonly int effect_rate;

        public CivilizationEffectAgeMaster(
                int civilization_m_id,
                int age,
                int effect_id,
                int effect_rate)
        {
            this.civilization_m_id = civilization_m_id;
            this.age = age;
            this.effect_id = effect_id;
            this.effect_rate = effect_rate;
        }

        /// <summary>
        /// The query is deferred until enumeration. A filter such as "civilization_m_id = 1 AND age
        /// = 2" narrows the results, and the empty default loads every row.
        /// </summary>
        public static IEnumerable<CivilizationEffectAgeMaster> LoadAll(IDbConnection conn, string whereClause = "")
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

                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return new CivilizationEffectAgeMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "CivilizationEffectAgeMaster(civilization_m_id=" + civilization_m_id + ", age=" + age + ", effect_id=" + effect_id + ", effect_rate=" + effect_rate + ")";
        }
    }
}

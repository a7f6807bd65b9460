/*
 * Maps rows of technology_interior_production_m to objects with readonly fields set only by the
 * constructor. LoadAll runs the SELECT on the caller's connection and yields one object per row,
 * casting the resource column to ResourceType; ToString prints all three fields.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of technology_interior_production_m.
    /// </summary>
    public class TechnologyInteriorProductionMaster
    {
        /// <summary>
        /// The reader indices in LoadAll depend on this order: 0 technology_m_id, 1 resource_type,
        /// 2 effect_rate.
        /// </summary>
        private const string SELECT_STMT = "SELECT technology_m_id, resource_type, effect_rate FROM technology_interior_production_m";

        public readonly int technology_m_id;

        public readonly ResourceType resource_type;

        public readonly int effect_rate;

        public TechnologyInteriorProductionMaster(
                int technology_m_id,
                ResourceType resource_type,
                int effect_rate)
        {
            this.technology_m_id = technology_m_id;
            this.resource_type = resource_type;
            this.effect_rate = effect_rate;
        }

        /// <summary>
        /// As an iterator it does no work until enumerated, so conn must be open then and until the
        /// loop ends; every enumeration repeats the query, and leaving early still disposes the
        /// reader and command.
        /// </summary>
        public static IEnumerable<TechnologyInteriorProductionMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // The default empty string reads all rows; other text follows WHERE, so
                // "resource_type = 1" gives "... FROM technology_interior_production_m WHERE
                // resource_type = 1".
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
                        // The ResourceType cast accepts any int, so a number with no named member
                        // still loads and shows as a number in ToString.
                        yield return new TechnologyInteriorProductionMaster(
                            reader.GetInt32(0),
                            (ResourceType)reader.GetInt32(1),
                            reader.GetInt32(2));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TechnologyInteriorProductionMaster(technology_m_id=" + technology_m_id + ", resource_type=" + resource_type + ", effect_rate=" + effect_rate + ")";
        }
    }
}

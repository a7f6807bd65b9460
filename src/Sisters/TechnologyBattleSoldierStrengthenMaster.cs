/*
 * Maps rows of technology_battle_soldier_strengthen_m to objects with readonly fields set only by
 * the constructor. LoadAll runs the SELECT on the caller's connection and yields one object per
 * row, turning the two enum columns into SoldierCategory and SoldierAbilityType; ToString prints
 * all four fields.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of technology_battle_soldier_strengthen_m.
    /// </summary>
    public class TechnologyBattleSoldierStrengthenMaster
    {
        /// <summary>
        /// The reader indices in LoadAll follow this column order: 0 technology_m_id, 1
        /// soldier_category, 2 ability_type, 3 effect_rate.
        /// </summary>
        private const string SELECT_STMT = "SELECT technology_m_id, soldier_category, ability_type, effect_rate FROM technology_battle_soldier_strengthen_m";

        public readonly int technology_m_id;

        public readonly SoldierCategory soldier_category;

        public readonly SoldierAbilityType ability_type;

        public readonly int effect_rate;

        public TechnologyBattleSoldierStrengthenMaster(
                int technology_m_id,
                SoldierCategory soldier_category,
                SoldierAbilityType ability_type,
                int effect_rate)
        {
            this.technology_m_id = technology_m_id;
            this.soldier_category = soldier_category;
            this.ability_type = ability_type;
            this.effect_rate = effect_rate;
        }

        /// <summary>
        /// Being an iterator, this runs nothing until enumeration starts, so conn must be open then
        /// and for the whole loop; each enumeration reruns the query, and breaking off early still
        /// disposes the reader and command.
        /// </summary>
        public static IEnumerable<TechnologyBattleSoldierStrengthenMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // An empty whereClause loads all rows; any other text is appended after " WHERE ",
                // e.g. "soldier_category = 2" filters to that category.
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
                        // Enum casts take any int, so a stored number with no named
                        // SoldierCategory or SoldierAbilityType member still loads, and ToString
                        // then shows it as a number.
                        yield return new TechnologyBattleSoldierStrengthenMaster(
                            reader.GetInt32(0),
                            (SoldierCategory)reader.GetInt32(1),
                            (SoldierAbilityType)reader.GetInt32(2),
                            reader.GetInt32(3));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TechnologyBattleSoldierStrengthenMaster(technology_m_id=" + technology_m_id + ", soldier_category=" + soldier_category + ", ability_type=" + ability_type + ", effect_rate=" + effect_rate + ")";
        }
    }
}

/*
 * Maps rows of technology_battle_soldier_strengthen_all_m to objects whose readonly fields are set
 * only by the constructor. LoadAll runs the SELECT on a given connection and yields one object per
 * row as the reader advances; ToString prints all three fields.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of technology_battle_soldier_strengthen_all_m.
    /// </summary>
    public class TechnologyBattleSoldierStrengthenAllMaster
    {
        /// <summary>
        /// Column order here fixes the reader indices in LoadAll: 0 is technology_m_id, 1
        /// ability_type, 2 effect_rate.
        /// </summary>
        private const string SELECT_STMT = "SELECT technology_m_id, ability_type, effect_rate FROM technology_battle_soldier_strengthen_all_m";

        public readonly int technology_m_id;

        public readonly SoldierAbilityType ability_type;

        public readonly int effect_rate;

        public TechnologyBattleSoldierStrengthenAllMaster(
                int technology_m_id,
                SoldierAbilityType ability_type,
                int effect_rate)
        {
            this.technology_m_id = technology_m_id;
            this.ability_type = ability_type;
            this.effect_rate = effect_rate;
        }

        /// <summary>
        /// As an iterator, this runs nothing until enumeration starts, so conn must be open then
        /// and stay open until the loop ends; every new enumeration runs the query again, and
        /// stopping early still disposes the reader and command.
        /// </summary>
        public static IEnumerable<TechnologyBattleSoldierStrengthenAllMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // The default empty string reads every row; other text follows WHERE, so
                // "technology_m_id = 3" gives "... FROM technology_battle_soldier_strengthen_all_m
                // WHERE technology_m_id = 3".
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
                        yield return new TechnologyBattleSoldierStrengthenAllMaster(
                            reader.GetInt32(0),
                            (SoldierAbilityType)reader.GetInt32(1),
                            reader.GetInt32(2));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TechnologyBattleSoldierStrengthenAllMaster(technology_m_id=" + technology_m_id + ", ability_type=" + ability_type + ", effect_rate=" + effect_rate + ")";
        }
    }
}

/*
 * Maps rows of technology_battle_weapon_strengthen_m to objects with readonly fields set only by
 * the constructor. LoadAll queries the caller's connection and yields one object per row, casting
 * the category and ability columns to WeaponSiegeCategory and WeaponSiegeAbilityType; ToString
 * prints all four fields.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of technology_battle_weapon_strengthen_m.
    /// </summary>
    public class TechnologyBattleWeaponStrengthenMaster
    {
        /// <summary>
        /// LoadAll reads columns by position, so this order must match its indices: 0
        /// technology_m_id, 1 weapon_siege_category, 2 ability_type, 3 effect_rate.
        /// </summary>
        private const string SELECT_STMT = "SELECT technology_m_id, weapon_siege_category, ability_type, effect_rate FROM technology_battle_weapon_strengthen_m";

        public readonly int technology_m_id;

        public readonly WeaponSiegeCategory weapon_siege_category;

        public readonly WeaponSiegeAbilityType ability_type;

        public readonly int effect_rate;

        public TechnologyBattleWeaponStrengthenMaster(
                int technology_m_id,
                WeaponSiegeCategory weapon_siege_category,
                WeaponSiegeAbilityType ability_type,
                int effect_rate)
        {
            this.technology_m_id = technology_m_id;
            this.weapon_siege_category = weapon_siege_category;
            this.ability_type = ability_type;
            this.effect_rate = effect_rate;
        }

        /// <summary>
        /// Nothing runs until the result is enumerated, so conn must be open at that point and
        /// until the loop finishes; enumerating twice queries twice, and an early stop still
        /// disposes the reader and command through the using blocks.
        /// </summary>
        public static IEnumerable<TechnologyBattleWeaponStrengthenMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // With the default empty string every row is read; otherwise the text follows
                // WHERE, so "technology_m_id = 7" gives "... FROM
                // technology_battle_weapon_strengthen_m WHERE technology_m_id = 7".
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
                        // The casts accept any int, so a number with no named WeaponSiegeCategory
                        // or WeaponSiegeAbilityType member still loads and prints as a number in
                        // ToString.
                        yield return new TechnologyBattleWeaponStrengthenMaster(
                            reader.GetInt32(0),
                            (WeaponSiegeCategory)reader.GetInt32(1),
                            (WeaponSiegeAbilityType)reader.GetInt32(2),
                            reader.GetInt32(3));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TechnologyBattleWeaponStrengthenMaster(technology_m_id=" + technology_m_id + ", weapon_siege_category=" + weapon_siege_category + ", ability_type=" + ability_type + ", effect_rate=" + effect_rate + ")";
        }
    }
}

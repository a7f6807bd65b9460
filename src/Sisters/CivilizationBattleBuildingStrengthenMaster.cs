/*
 * Loads civilization_battle_building_strengthen_m rows, each linking an effect_id to a
 * BattleBuildingType, a BattleBuildingAbilityType and an integer effect_rate. LoadAll casts the
 * two middle columns to those enums and yields objects lazily. EffectRate exposes the rate as a
 * property.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of civilization_battle_building_strengthen_m.
    /// </summary>
    public class CivilizationBattleBuildingStrengthenMaster
    {
        /// <summary>
        /// The column order sets the ordinals used in LoadAll: effect_id is 0, the two enum columns
        /// are 1 and 2, and effect_rate is 3.
        /// </summary>
        private const string SELECT_STMT = "SELECT effect_id, battle_building_type, ability_type, effect_rate FROM civilization_battle_building_strengthen_m";

        public readonly int effect_id;

        public readonly BattleBuildingType battle_building_type;

        public readonly BattleBuildingAbilityType ability_type;

        /// <summary>
        /// Unlike the other fields, this one is not readonly, so any code holding the object can
        /// overwrite it after loading. EffectRate returns the current value, which is not
        /// necessarily the loaded one.
        /// </summary>
        public int effect_rate;

        public CivilizationBattleBuildingStrengthenMaster(
                int effect_id,
                BattleBuildingType battle_building_type,
                BattleBuildingAbilityType ability_type,
                int effect_rate)
        {
            this.effect_id = effect_id;
            this.battle_building_type = battle_building_type;
            this.ability_type = ability_type;
            this.effect_rate = effect_rate;
        }

        public static IEnumerable<CivilizationBattleBuildingStrengthenMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                if (whereClause != string.Empty)
                {
                    // The caller's text follows " WHERE " verbatim, for example
                    // "battle_building_type = 2". Only the exact empty string leaves the filter
                    // off.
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
                        // Ordinals 1 and 2 are cast to BattleBuildingType and
                        // BattleBuildingAbilityType without any check. A number with no matching
                        // member still yields a value, and ToString prints it as that number.
                        yield return new CivilizationBattleBuildingStrengthenMaster(
                            reader.GetInt32(0),
                            (BattleBuildingType)reader.GetInt32(1),
                            (BattleBuildingAbilityType)reader.GetInt32(2),
                            reader.GetInt32(3));
                    }
                }
            }
        }

        public int EffectRate { get { return this.effect_rate; } }

        public override string ToString()
        {
            return "CivilizationBattleBuildingStrengthenMaster(effect_id=" + effect_id + ", battle_building_type=" + battle_building_type + ", ability_type=" + ability_type + ", effect_rate=" + effect_rate + ")";
        }
    }
}

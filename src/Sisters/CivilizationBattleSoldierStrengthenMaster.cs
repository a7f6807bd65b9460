/*
 * Loads civilization_battle_soldier_strengthen_m rows, each linking an effect_id to a
 * SoldierCategory, a SoldierAbilityType and an integer effect_rate. LoadAll converts the two
 * middle columns to those enums and streams objects as they are enumerated.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of civilization_battle_soldier_strengthen_m.
    /// </summary>
    public class CivilizationBattleSoldierStrengthenMaster
    {
        /// <summary>
        /// The ordinals in LoadAll follow this list: effect_id is 0, soldier_category is 1,
        /// ability_type is 2 and effect_rate is 3.
        /// </summary>
        private const string SELECT_STMT = "SELECT effect_id, soldier_category, ability_type, effect_rate FROM civilization_battle_soldier_strengthen_m";

        public readonly int effect_id;

        public readonly SoldierCategory soldier_category;

        public readonly SoldierAbilityType ability_type;

        /// <summary>
        /// This field is not readonly, so code holding the object can change it after loading.
        /// EffectRate reads whatever value it holds at that moment.
        /// </summary>
        public int effect_rate;

        public CivilizationBattleSoldierStrengthenMaster(
                int effect_id,
                SoldierCategory soldier_category,
                SoldierAbilityType ability_type,
                int effect_rate)
        {
            this.effect_id = effect_id;
            this.soldier_category = soldier_category;
            this.ability_type = ability_type;
            this.effect_rate = effect_rate;
        }

        /// <summary>
        /// The command runs only on enumeration, and again on every new enumeration. The reader and
        /// command are disposed when the loop finishes or stops early.
        /// </summary>
        public static IEnumerable<CivilizationBattleSoldierStrengthenMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // The enum casts on ordinals 1 and 2 do not validate the stored numbers,
                        // so undefined values are kept as they are.
                        yield return new CivilizationBattleSoldierStrengthenMaster(
                            reader.GetInt32(0),
                            (SoldierCategory)reader.GetInt32(1),
                            (SoldierAbilityType)reader.GetInt32(2),
                            reader.GetInt32(3));
                    }
                }
            }
        }

        /// <summary>
        /// Returns effect_rate as the raw integer, with no scaling.
        /// </summary>
        public int EffectRate { get { return this.effect_rate; } }

        public override string ToString()
        {
            return "CivilizationBattleSoldierStrengthenMaster(effect_id=" + effect_id + ", soldier_category=" + soldier_category + ", ability_type=" + ability_type + ", effect_rate=" + effect_rate + ")";
        }
    }
}

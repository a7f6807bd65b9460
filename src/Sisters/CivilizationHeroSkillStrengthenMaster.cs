/*
 * Loads civilization_hero_skill_strengthen_m rows, each linking an effect_id to a
 * HeroSkillAbilityType and an integer effect_rate. LoadAll casts the middle column to the enum and
 * yields objects as they are enumerated.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of civilization_hero_skill_strengthen_m.
    /// </summary>
    public class CivilizationHeroSkillStrengthenMaster
    {
        /// <summary>
        /// There are three columns, read by ordinal: effect_id is 0, ability_type is 1 and
        /// effect_rate is 2.
        /// </summary>
        private const string SELECT_STMT = "SELECT effect_id, ability_type, effect_rate FROM civilization_hero_skill_strengthen_m";

        public readonly int effect_id;

        public readonly HeroSkillAbilityType ability_type;

        /// <summary>
        /// This field is not readonly, so it can change after loading. EffectRate returns its value
        /// at the time of the call.
        /// </summary>
        public int effect_rate;

        public CivilizationHeroSkillStrengthenMaster(
                int effect_id,
                HeroSkillAbilityType ability_type,
                int effect_rate)
        {
            this.effect_id = effect_id;
            this.ability_type = ability_type;
            this.effect_rate = effect_rate;
        }

        /// <summary>
        /// The command is built and run only when enumeration starts. Disposing the enumerator
        /// disposes the reader and the command, but not conn.
        /// </summary>
        public static IEnumerable<CivilizationHeroSkillStrengthenMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // Ordinal 1 is cast to HeroSkillAbilityType without checking that the
                        // number is a defined member.
                        yield return new CivilizationHeroSkillStrengthenMaster(
                            reader.GetInt32(0),
                            (HeroSkillAbilityType)reader.GetInt32(1),
                            reader.GetInt32(2));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the raw integer rate, unscaled.
        /// </summary>
        public int EffectRate { get { return this.effect_rate; } }

        public override string ToString()
        {
            return "CivilizationHeroSkillStrengthenMaster(effect_id=" + effect_id + ", ability_type=" + ability_type + ", effect_rate=" + effect_rate + ")";
        }
    }
}

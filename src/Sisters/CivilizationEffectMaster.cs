/*
 * Loads civilization_effect_m rows: an effect_id, a CivilizationEffectTarget, an optional
 * description text and an integer effect_rate. LoadAll yields objects lazily. Description returns
 * the text through Localizer.Translate, and EffectRatio scales the rate to a double.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of civilization_effect_m.
    /// </summary>
    public class CivilizationEffectMaster
    {
        private const string SELECT_STMT = "SELECT effect_id, effect_target, description, effect_rate FROM civilization_effect_m";

        public readonly int effect_id;

        public readonly CivilizationEffectTarget effect_target;

        public readonly string description;

        /// <summary>
        /// This field is not readonly, so code holding the object can change it after loading.
        /// EffectRatio divides the current value, not the loaded one.
        /// </summary>
        public int effect_rate;

        public CivilizationEffectMaster(
                int effect_id,
                CivilizationEffectTarget effect_target,
                string description,
                int effect_rate)
        {
            this.effect_id = effect_id;
            this.effect_target = effect_target;
            this.description = description;
            this.effect_rate = effect_rate;
        }

        public static IEnumerable<CivilizationEffectMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        // The description column is the only one checked for DBNull, and it
                        // becomes null in that case. The integer columns are read without that
                        // check.
                        yield return new CivilizationEffectMaster(
                            reader.GetInt32(0),
                            (CivilizationEffectTarget)reader.GetInt32(1),
                            reader.IsDBNull(2) ? null : reader.GetString(2),
                            reader.GetInt32(3));
                    }
                }
            }
        }

        /// <summary>
        /// Passes the stored text through Localizer.Translate on every read. The field itself keeps
        /// the untranslated text, and ToString prints that.
        /// </summary>
        public string Description { get { return Localizer.Translate(this.description); } }

        /// <summary>
        /// The divisor 1000000.0 is a double, so the division is done in floating point. A rate of
        /// 250000 gives 0.25 and 1500000 gives 1.5, whereas an integer divisor would truncate both
        /// to 0 and 1.
        /// </summary>
        public double EffectRatio { get { return this.effect_rate / 1000000.0; } }

        public override string ToString()
        {
            // A null description prints as nothing after "description=", because string
            // concatenation treats null as empty.
            return "CivilizationEffectMaster(effect_id=" + effect_id + ", effect_target=" + effect_target + ", description=" + description + ", effect_rate=" + effect_rate + ")";
        }
    }
}

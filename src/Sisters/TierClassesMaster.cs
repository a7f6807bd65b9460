/*
 * Holds one row of tier_classes_m: a tier type and class number, a title key, and integer point,
 * bonus, AI and battle resource settings. LoadAll reads the rows through the given connection as
 * the caller enumerates. Title translates the stored title key on each read.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of tier_classes_m.
    /// </summary>
    public class TierClassesMaster
    {
        /// <summary>
        /// LoadAll reads these eleven columns by ordinal 0 to 10 in this order. Adding or
        /// reordering a column means changing the reader calls as well.
        /// </summary>
        private const string SELECT_STMT = "SELECT id, tier_type, class_number, title, promotion_point, demotion_point, resources_bonus, enemy_ai, battle_resource_get_base, battle_resource_add_interval, battle_resource_start_value FROM tier_classes_m";

        public readonly int id;

        public readonly TierType tier_type;

        public readonly int class_number;

        /// <summary>
        /// A localization key that Title translates. It is null when the column is NULL.
        /// </summary>
        public readonly string title;

        public readonly int promotion_point;

        public readonly int demotion_point;

        public readonly int resources_bonus;

        public readonly int enemy_ai;

        public readonly int battle_resource_get_base;

        public readonly int battle_resource_add_interval;

        public readonly int battle_resource_start_value;

        public TierClassesMaster(
                int id,
                TierType tier_type,
                int class_number,
                string title,
                int promotion_point,
                int demotion_point,
                int resources_bonus,
                int enemy_ai,
                int battle_resource_get_base,
                int battle_resource_add_interval,
                int battle_resource_start_value)
        {
            this.id = id;
            this.tier_type = tier_type;
            this.class_number = class_number;
            this.title = title;
            this.promotion_point = promotion_point;
            this.demotion_point = demotion_point;
            this.resources_bonus = resources_bonus;
            this.enemy_ai = enemy_ai;
            this.battle_resource_get_base = battle_resource_get_base;
            this.battle_resource_add_interval = battle_resource_add_interval;
            this.battle_resource_start_value = battle_resource_start_value;
        }

        public static IEnumerable<TierClassesMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // Any non-empty condition is concatenated after " WHERE ". Passing the empty
                // default selects every row.
                if (whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }

                // The query runs on the first enumeration, not on the call itself, and again on
                // every later enumeration of the same result.
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Only title is checked for NULL. Every integer column is read with
                        // GetInt32 directly, and tier_type is cast from its integer without
                        // checking that it names a defined member.
                        yield return new TierClassesMaster(
                            reader.GetInt32(0),
                            (TierType)reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.IsDBNull(3) ? null : reader.GetString(3),
                            reader.GetInt32(4),
                            reader.GetInt32(5),
                            reader.GetInt32(6),
                            reader.GetInt32(7),
                            reader.GetInt32(8),
                            reader.GetInt32(9),
                            reader.GetInt32(10));
                    }
                }
            }
        }

        /// <summary>
        /// Translates on every access, so the raw key stays available in title.
        /// </summary>
        public string Title { get { return Localizer.Translate(this.title); } }

        public override string ToString()
        {
            // Prints the raw title key, not its translation.
            return "TierClassesMaster(id=" + id + ", tier_type=" + tier_type + ", class_number=" + class_number + ", title=" + title + ", promotion_point=" + promotion_point + ", demotion_point=" + demotion_point + ", resources_bonus=" + resources_bonus + ", enemy_ai=" + enemy_ai + ", battle_resource_get_base=" + battle_resource_get_base + ", battle_resource_add_interval=" + battle_resource_add_interval + ", battle_resource_start_value=" + battle_resource_start_value + ")";
        }
    }
}

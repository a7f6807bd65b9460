/*
 * Declares the columns of technology_m as read-only fields and fills them through LoadAll. LoadAll
 * runs SELECT_STMT, optionally narrowed by a WHERE condition, and yields one TechnologyMaster per
 * row as the caller enumerates. The other partial declaration of this class builds the game-facing
 * properties on top of these raw fields. ToString lists every field in one string.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of technology_m.
    /// </summary>
    public partial class TechnologyMaster
    {
        /// <summary>
        /// The order of these sixteen columns fixes the ordinals LoadAll reads, from 0 for
        /// technology_m_id through 15 for class_icon_graphic. A column added or moved here needs
        /// the matching reader call changed too.
        /// </summary>
        private const string SELECT_STMT = "SELECT technology_m_id, name, age, level, graphic, effect_description, effect_rate, target_category, target_id, civilization_point, age_unlock, campaign_unlock, common_bundle, background_graphic, confirm_background_graphic, class_icon_graphic FROM technology_m";

        public readonly int technology_m_id;

        /// <summary>
        /// A localization key that the Name property translates. It is null when the column is
        /// NULL.
        /// </summary>
        public readonly string name;

        public readonly int age;

        public readonly int level;

        public readonly string graphic;

        public readonly string effect_description;

        /// <summary>
        /// An integer count of millionths, which EffectFactor divides by 1000000.0.
        /// </summary>
        public readonly int effect_rate;

        public readonly TechnologyCategory target_category;

        public readonly int target_id;

        /// <summary>
        /// Cost in civilization points. UnlockStatus compares it with the player's points, and
        /// Unlock adds it to the consumed total.
        /// </summary>
        public readonly int civilization_point;

        /// <summary>
        /// When set, UnlockStatus reports INSUFFICIENT_AGE_AUTO. campaign_unlock is checked first
        /// and wins when both are set.
        /// </summary>
        public readonly bool age_unlock;

        public readonly bool campaign_unlock;

        public readonly bool common_bundle;

        public readonly string background_graphic;

        public readonly string confirm_background_graphic;

        public readonly string class_icon_graphic;

        public TechnologyMaster(
                int technology_m_id,
                string name,
                int age,
                int level,
                string graphic,
                string effect_description,
                int effect_rate,
                TechnologyCategory target_category,
                int target_id,
                int civilization_point,
                bool age_unlock,
                bool campaign_unlock,
                bool common_bundle,
                string background_graphic,
                string confirm_background_graphic,
                string class_icon_graphic)
        {
            this.technology_m_id = technology_m_id;
            this.name = name;
            this.age = age;
            this.level = level;
            this.graphic = graphic;
            this.effect_description = effect_description;
            this.effect_rate = effect_rate;
            this.target_category = target_category;
            this.target_id = target_id;
            this.civilization_point = civilization_point;
            this.age_unlock = age_unlock;
            this.campaign_unlock = campaign_unlock;
            this.common_bundle = common_bundle;
            this.background_graphic = background_graphic;
            this.confirm_background_graphic = confirm_background_graphic;
            this.class_icon_graphic = class_icon_graphic;
        }

        public static IEnumerable<TechnologyMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // A non-empty whereClause is added after " WHERE " as given. The empty default
                // selects every row.
                if (whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }

                // The query runs only when enumeration starts, and each enumeration runs it again.
                // Leaving the loop early still disposes the reader and the command.
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Text columns go through IsDBNull and may become null, while integer and
                        // boolean columns are read directly. The category integer is cast to
                        // TechnologyCategory without checking that it names a defined member.
                        yield return new TechnologyMaster(
                            reader.GetInt32(0),
                            reader.IsDBNull(1) ? null : reader.GetString(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.IsDBNull(4) ? null : reader.GetString(4),
                            reader.IsDBNull(5) ? null : reader.GetString(5),
                            reader.GetInt32(6),
                            (TechnologyCategory)reader.GetInt32(7),
                            reader.GetInt32(8),
                            reader.GetInt32(9),
                            reader.GetBoolean(10),
                            reader.GetBoolean(11),
                            reader.GetBoolean(12),
                            reader.IsDBNull(13) ? null : reader.GetString(13),
                            reader.IsDBNull(14) ? null : reader.GetString(14),
                            reader.IsDBNull(15) ? null : reader.GetString(15));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "TechnologyMaster(technology_m_id=" + technology_m_id + ", name=" + name + ", age=" + age + ", level=" + level + ", graphic=" + graphic + ", effect_description=" + effect_description + ", effect_rate=" + effect_rate + ", target_category=" + target_category + ", target_id=" + target_id + ", civilization_point=" + civilization_point + ", age_unlock=" + age_unlock + ", campaign_unlock=" + campaign_unlock + ", common_bundle=" + common_bundle + ", background_graphic=" + background_graphic + ", confirm_background_graphic=" + confirm_background_graphic + ", class_icon_graphic=" + class_icon_graphic + ")";
        }
    }
}

namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of campaign_level_m.
    /// </summary>
    public class CampaignLevelMaster
    {
        private const string SELECT_STMT = "SELECT id, campaign_scenario_id, difficulty, battle_map_id, time_limit_sec, enemy_civilization_m_id, enemy_age, enemy_technology_pack_id, enemy_deck_id, reinforcement_deck_id, enemy_hero_name, enemy_hero_level, win_condition_pack_id, lose_condition_pack_id, victory_condition, victory_condition_detail, battle_tutorial_id, fog_enable FROM campaign_level_m";

        public readonly int id;

        public readonly int campaign_scenario_id;

        public readonly CampaignDifficulty difficulty;

        public readonly int battle_map_id;

        public readonly int time_limit_sec;

        public readonly int enemy_civilization_m_id;

        public readonly int enemy_age;

        public readonly int enemy_technology_pack_id;

        public readonly int enemy_deck_id;

        public readonly int reinforcement_deck_id;

        public readonly string enemy_hero_name;

        public readonly int enemy_hero_level;

        public readonly int win_condition_pack_id;

        public readonly int lose_condition_pack_id;

        public readonly string victory_condition;

        public readonly string victory_condition_detail;

        public readonly int? battle_tutorial_id;

        public readonly bool fog_enable;

        public CampaignLevelMaster(
                int id,
                int campaign_scenario_id,
                CampaignDifficulty difficulty,
                int battle_map_id,
                int time_limit_sec,
                int enemy_civilization_m_id,
                int enemy_age,
                int enemy_technology_pack_id,
                int enemy_deck_id,
                int reinforcement_deck_id,
                string enemy_hero_name,
                int enemy_hero_level,
                int win_condition_pack_id,
                int lose_condition_pack_id,
                string victory_condition,
                string victory_condition_detail,
                int? battle_tutorial_id,
                bool fog_enable)
        {
            this.id = id;
            this.campaign_scenario_id = campaign_scenario_id;
            this.difficulty = difficulty;
            this.battle_map_id = battle_map_id;
            this.time_limit_sec = time_limit_sec;
            this.enemy_civilization_m_id = enemy_civilization_m_id;
            this.enemy_age = enemy_age;
            this.enemy_technology_pack_id = enemy_technology_pack_id;
            this.enemy_deck_id = enemy_deck_id;
            this.reinforcement_deck_id = reinforcement_deck_id;
            this.enemy_hero_name = enemy_hero_name;
            this.enemy_hero_level = enemy_hero_level;
            this.win_condition_pack_id = win_condition_pack_id;
            this.lose_condition_pack_id = lose_condition_pack_id;
            this.victory_condition = victory_condition;
            this.victory_condition_detail = victory_condition_detail;
            this.battle_tutorial_id = battle_tutorial_id;
            this.fog_enable = fog_enable;
        }

        public static IEnumerable<CampaignLevelMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new CampaignLevelMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            (CampaignDifficulty)reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4),
                            reader.GetInt32(5),
                            reader.GetInt32(6),
                            reader.GetInt32(7),
                            reader.GetInt32(8),
                            reader.GetInt32(9),
                            reader.IsDBNull(10) ? null : reader.GetString(10),
                            reader.GetInt32(11),
                            reader.GetInt32(12),
                            reader.GetInt32(13),
                            reader.IsDBNull(14) ? null : reader.GetString(14),
                            reader.IsDBNull(15) ? null : reader.GetString(15),
                            reader.IsDBNull(16) ? (int?)null : reader.GetInt32(16),
                            reader.GetBoolean(17));
                    }
                }
            }
        }

        public string EnemyHeroName { get { return Localizer.Translate(this.enemy_hero_name); } }

        public string VictoryCondition { get { return Localizer.Translate(this.victory_condition); } }

        public string VictoryConditionDetail { get { return Localizer.Translate(this.victory_condition_detail); } }

        public override string ToString()
        {
            return "CampaignLevelMaster(id=" + id + ", campaign_scenario_id=" + campaign_scenario_id + ", difficulty=" + difficulty + ", battle_map_id=" + battle_map_id + ", time_limit_sec=" + time_limit_sec + ", enemy_civilization_m_id=" + enemy_civilization_m_id + ", enemy_age=" + enemy_age + ", enemy_technology_pack_id=" + enemy_technology_pack_id + ", enemy_deck_id=" + enemy_deck_id + ", reinforcement_deck_id=" + reinforcement_deck_id + ", enemy_hero_name=" + enemy_hero_name + ", enemy_hero_level=" + enemy_hero_level + ", win_condition_pack_id=" + win_condition_pack_id + ", lose_condition_pack_id=" + lose_condition_pack_id + ", victory_condition=" + victory_condition + ", victory_condition_detail=" + victory_condition_detail + ", battle_tutorial_id=" + battle_tutorial_id + ", fog_enable=" + fog_enable + ")";
        }
    }
}

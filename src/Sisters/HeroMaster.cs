namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of hero_m.
    /// </summary>
    public class HeroMaster
    {
        private const string SELECT_STMT = "SELECT hero_m_id, name, civilization_m_id, rarity, graphic, hero_animation, horse_model_type, horse_texture_type, skill_id, description, voice_se FROM hero_m";

        public readonly int hero_m_id;

        public readonly string name;

        public readonly int civilization_m_id;

        public readonly int rarity;

        public readonly string graphic;

        public readonly string hero_animation;

        public readonly HorseModelType horse_model_type;

        public readonly HorseTextureType horse_texture_type;

        public readonly int? skill_id;

        public readonly string description;

        public readonly string voice_se;

        public HeroMaster(
                int hero_m_id,
                string name,
                int civilization_m_id,
                int rarity,
                string graphic,
                string hero_animation,
                HorseModelType horse_model_type,
                HorseTextureType horse_texture_type,
                int? skill_id,
                string description,
                string voice_se)
        {
            this.hero_m_id = hero_m_id;
            this.name = name;
            this.civilization_m_id = civilization_m_id;
            this.rarity = rarity;
            this.graphic = graphic;
            this.hero_animation = hero_animation;
            this.horse_model_type = horse_model_type;
            this.horse_texture_type = horse_texture_type;
            this.skill_id = skill_id;
            this.description = description;
            this.voice_se = voice_se;
        }

        public static IEnumerable<HeroMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new HeroMaster(
                            reader.GetInt32(0),
                            reader.IsDBNull(1) ? null : reader.GetString(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.IsDBNull(4) ? null : reader.GetString(4),
                            reader.IsDBNull(5) ? null : reader.GetString(5),
                            (HorseModelType)reader.GetInt32(6),
                            (HorseTextureType)reader.GetInt32(7),
                            reader.IsDBNull(8) ? (int?)null : reader.GetInt32(8),
                            reader.IsDBNull(9) ? null : reader.GetString(9),
                            reader.IsDBNull(10) ? null : reader.GetString(10));
                    }
                }
            }
        }

        public string Name { get { return Localizer.Translate(this.name); } }

        public string Description { get { return Localizer.Translate(this.description); } }

        public int Rarity { get { return this.rarity; } }

        public int? SkillID { get { return this.skill_id; } }

        public string SpriteName { get { return this.graphic; } }

        public override string ToString()
        {
            return "HeroMaster(hero_m_id=" + hero_m_id + ", name=" + name + ", civilization_m_id=" + civilization_m_id + ", rarity=" + rarity + ", graphic=" + graphic + ", hero_animation=" + hero_animation + ", horse_model_type=" + horse_model_type + ", horse_texture_type=" + horse_texture_type + ", skill_id=" + skill_id + ", description=" + description + ", voice_se=" + voice_se + ")";
        }
    }
}

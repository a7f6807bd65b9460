namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of hero_level_m.
    /// </summary>
    public partial class HeroLevelMaster
    {
        private const string SELECT_STMT = "SELECT hero_m_id, level, level_exp, next_level_exp, soldier_type, soldier_category, bonus_parameter1, parameter1_rate, bonus_parameter2, parameter2_rate, bonus_parameter3, parameter3_rate, sortie_time, max_number_of_soldier FROM hero_level_m";

        public readonly int hero_m_id;

        public readonly int level;

        public readonly int level_exp;

        public readonly int next_level_exp;

        public readonly SoldierType soldier_type;

        public readonly SoldierCategory soldier_category;

        public readonly HeroBonusParameterType bonus_parameter1;

        public readonly int? parameter1_rate;

        public readonly HeroBonusParameterType bonus_parameter2;

        public readonly int? parameter2_rate;

        public readonly HeroBonusParameterType bonus_parameter3;

        public readonly int? parameter3_rate;

        public readonly int sortie_time;

        public readonly int max_number_of_soldier;

        public HeroLevelMaster(
                int hero_m_id,
                int level,
                int level_exp,
                int next_level_exp,
                SoldierType soldier_type,
                SoldierCategory soldier_category,
                HeroBonusParameterType bonus_parameter1,
                int? parameter1_rate,
                HeroBonusParameterType bonus_parameter2,
                int? parameter2_rate,
                HeroBonusParameterType bonus_parameter3,
                int? parameter3_rate,
                int sortie_time,
                int max_number_of_soldier)
        {
            this.hero_m_id = hero_m_id;
            this.level = level;
            this.level_exp = level_exp;
            this.next_level_exp = next_level_exp;
            this.soldier_type = soldier_type;
            this.soldier_category = soldier_category;
            this.bonus_parameter1 = bonus_parameter1;
            this.parameter1_rate = parameter1_rate;
            this.bonus_parameter2 = bonus_parameter2;
            this.parameter2_rate = parameter2_rate;
            this.bonus_parameter3 = bonus_parameter3;
            this.parameter3_rate = parameter3_rate;
            this.sortie_time = sortie_time;
            this.max_number_of_soldier = max_number_of_soldier;
        }

        public static IEnumerable<HeroLevelMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new HeroLevelMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3),
                            (SoldierType)reader.GetInt32(4),
                            (SoldierCategory)reader.GetInt32(5),
                            (HeroBonusParameterType)reader.GetInt32(6),
                            reader.IsDBNull(7) ? (int?)null : reader.GetInt32(7),
                            (HeroBonusParameterType)reader.GetInt32(8),
                            reader.IsDBNull(9) ? (int?)null : reader.GetInt32(9),
                            (HeroBonusParameterType)reader.GetInt32(10),
                            reader.IsDBNull(11) ? (int?)null : reader.GetInt32(11),
                            reader.GetInt32(12),
                            reader.GetInt32(13));
                    }
                }
            }
        }

        public int NextLevelExp { get { return this.next_level_exp; } }

        public int SortieTime { get { return this.sortie_time; } }

        public int MaxNumberOfSoldier { get { return this.max_number_of_soldier; } }

        public override string ToString()
        {
            return "HeroLevelMaster(hero_m_id=" + hero_m_id + ", level=" + level + ", level_exp=" + level_exp + ", next_level_exp=" + next_level_exp + ", soldier_type=" + soldier_type + ", soldier_category=" + soldier_category + ", bonus_parameter1=" + bonus_parameter1 + ", parameter1_rate=" + parameter1_rate + ", bonus_parameter2=" + bonus_parameter2 + ", parameter2_rate=" + parameter2_rate + ", bonus_parameter3=" + bonus_parameter3 + ", parameter3_rate=" + parameter3_rate + ", sortie_time=" + sortie_time + ", max_number_of_soldier=" + max_number_of_soldier + ")";
        }
    }
}

namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of deck_pack_m.
    /// </summary>
    public class DeckPackMaster
    {
        private const string SELECT_STMT = "SELECT deck_pack_m_id, order_id, hero_m_id, hero_level, soldier_id, soldier_quantity, enemy_ai FROM deck_pack_m";

        public readonly int deck_pack_m_id;

        public readonly int order_id;

        public readonly int hero_m_id;

        public readonly int hero_level;

        public readonly int soldier_id;

        public readonly int soldier_quantity;

        public readonly int enemy_ai;

        public DeckPackMaster(
                int deck_pack_m_id,
                int order_id,
                int hero_m_id,
                int hero_level,
                int soldier_id,
                int soldier_quantity,
                int enemy_ai)
        {
            this.deck_pack_m_id = deck_pack_m_id;
            this.order_id = order_id;
            this.hero_m_id = hero_m_id;
            this.hero_level = hero_level;
            this.soldier_id = soldier_id;
            this.soldier_quantity = soldier_quantity;
            this.enemy_ai = enemy_ai;
        }

        public static IEnumerable<DeckPackMaster> LoadAll(IDbConnection conn, string whereClause = "")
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
                        yield return new DeckPackMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4),
                            reader.GetInt32(5),
                            reader.GetInt32(6));
                    }
                }
            }
        }

        public override string ToString()
        {
            return "DeckPackMaster(deck_pack_m_id=" + deck_pack_m_id + ", order_id=" + order_id + ", hero_m_id=" + hero_m_id + ", hero_level=" + hero_level + ", soldier_id=" + soldier_id + ", soldier_quantity=" + soldier_quantity + ", enemy_ai=" + enemy_ai + ")";
        }
    }
}

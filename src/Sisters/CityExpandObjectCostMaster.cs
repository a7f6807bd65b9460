/*
 * Turns each row of city_expand_object_cost_m into an immutable record holding a destroyed_count,
 * a size_x by size_y size, and four costs in food, wood, stone and gold. LoadAll issues the
 * SELECT, optionally filtered, and yields records lazily. Nothing here looks a record up by key,
 * so callers search the sequence themselves.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// One row of city_expand_object_cost_m.
    /// </summary>
    public class CityExpandObjectCostMaster
    {
        /// <summary>
        /// There are seven columns, read by ordinal 0 to 6 in exactly this order. The four cost
        /// columns sit at ordinals 3 to 6, after the two size columns.
        /// </summary>
        private const string SELECT_STMT = "SELECT destroyed_count, size_x, size_y, cost_food, cost_wood, cost_stone, cost_gold FROM city_expand_object_cost_m";

        public readonly int destroyed_count;

        public readonly int size_x;

        public readonly int size_y;

        public readonly int cost_food;

        public readonly int cost_wood;

        public readonly int cost_stone;

        public readonly int cost_gold;

        public CityExpandObjectCostMaster(
                int destroyed_count,
                int size_x,
                int size_y,
                int cost_food,
                int cost_wood,
                int cost_stone,
                int cost_gold)
        {
            this.destroyed_count = destroyed_count;
            this.size_x = size_x;
            this.size_y = size_y;
            this.cost_food = cost_food;
            this.cost_wood = cost_wood;
            this.cost_stone = cost_stone;
            this.cost_gold = cost_gold;
        }

        /// <summary>
        /// Deferred like the other loaders: the command is created only when enumeration begins,
        /// and it is disposed when enumeration ends or the enumerator is disposed.
        /// </summary>
        public static IEnumerable<CityExpandObjectCostMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // A filter such as "size_x = 2 AND size_y = 2" gives "... FROM
                // city_expand_object_cost_m WHERE size_x = 2 AND size_y = 2". The empty default
                // returns every row.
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
                        // Each ordinal is read with GetInt32 and passed straight to the
                        // constructor in the same positions. No column is checked for DBNull.
                        yield return new CityExpandObjectCostMaster(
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

        /// <summary>
        /// Prints every field in SELECT order, for example
        /// "CityExpandObjectCostMaster(destroyed_count=1, size_x=2, size_y=2, cost_food=...)".
        /// </summary>
        public override string ToString()
        {
            return "CityExpandObjectCostMaster(destroyed_count=" + destroyed_count + ", size_x=" + size_x + ", size_y=" + size_y + ", cost_food=" + cost_food + ", cost_wood=" + cost_wood + ", cost_stone=" + cost_stone + ", cost_gold=" + cost_gold + ")";
        }
    }
}

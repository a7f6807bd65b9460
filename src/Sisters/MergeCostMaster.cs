/*
 * Reads merge_cost_m into immutable objects, one row per hero rarity with four resource costs.
 * LoadAll yields them lazily from an open connection. The Cost property packages the four costs
 * into a ResourceSet from the DataModel namespace whenever it is read.
 */
namespace Sisters
{
    using System.Collections.Generic;
    using System.Data;
    using DataModel;
    
    public class MergeCostMaster
    {
        private const string SELECT_STMT = "SELECT hero_rarity, cost_food, cost_wood, cost_stone, cost_gold FROM merge_cost_m";
        
        public readonly int hero_rarity;
        
        public readonly int cost_food;
        
        public readonly int cost_wood;
        
        public readonly int cost_stone;
        
        public readonly int cost_gold;
        
        public MergeCostMaster(
                int hero_rarity, 
                int cost_food, 
                int cost_wood, 
                int cost_stone, 
                int cost_gold)
        {
            this.hero_rarity = hero_rarity;
            this.cost_food = cost_food;
            this.cost_wood = cost_wood;
            this.cost_stone = cost_stone;
            this.cost_gold = cost_gold;
        }
        
        /// <summary>
        /// With a whereClause of "hero_rarity = 3", the command text ends in FROM merge_cost_m
        /// WHERE hero_rarity = 3 and yields only rows for that rarity.
        /// </summary>
        public static IEnumerable<MergeCostMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (IDbCommand command = conn.CreateCommand())
            {
                // if clause is empty, execute as no parameter query.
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
                        // Ordinals 0 to 4 follow SELECT_STMT: rarity first, then food, wood, stone
                        // and gold.
                        yield return new MergeCostMaster(
                            reader.GetInt32(0),
                            reader.GetInt32(1),
                            reader.GetInt32(2),
                            reader.GetInt32(3),
                            reader.GetInt32(4));
                    }
                }
            }
        }
        
        public override string ToString()
        {
            return "MergeCostMaster" 
                + "(hero_rarity="
                + hero_rarity
                + ", cost_food="
                + cost_food
                + ", cost_wood="
                + cost_wood
                + ", cost_stone="
                + cost_stone
                + ", cost_gold="
                + cost_gold
                + ")";
        }

        public int HeroRarity { get { return hero_rarity; } }

        /// <summary>
        /// A new ResourceSet is built on each get, with the costs passed by position as food, wood,
        /// stone and gold. This argument order must stay in step with the parameter order of the
        /// ResourceSet constructor.
        /// </summary>
        public ResourceSet Cost { get { return new ResourceSet(cost_food, cost_wood, cost_stone, cost_gold); } }
    }
}

/*
 * Maps each row of building_resource_stock_m, keyed by building id and level, to an immutable
 * object with one amount per resource. Capacity exposes those four amounts as a ResourceSet.
 * LoadAll streams the rows lazily from an open connection.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using DataModel;

namespace Sisters
{
	public class BuildingResourceStockMaster 
	{
		private const string SELECT_STMT = "SELECT building_m_id, building_level, food, wood, stone, gold FROM building_resource_stock_m";
		public readonly int building_m_id;
		public readonly int building_level;
		public readonly int food;
		public readonly int wood;
		public readonly int stone;
		public readonly int gold;
		
		public BuildingResourceStockMaster(int building_m_id, int building_level, int food, int wood, int stone, int gold) {
			this.building_m_id = building_m_id;
			this.building_level = building_level;
			this.food = food;
			this.wood = wood;
			this.stone = stone;
			this.gold = gold;
		}

		public static IEnumerable<BuildingResourceStockMaster> LoadAll(IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}
				using (IDataReader reader = command.ExecuteReader()){
					while (reader.Read()) {
						// Columns are read by position 0 to 5 to match SELECT_STMT, with no NULL
						// checks.
						yield return new BuildingResourceStockMaster(
							reader.GetInt32(0),
							reader.GetInt32(1),
							reader.GetInt32(2),
							reader.GetInt32(3),
							reader.GetInt32(4),
							reader.GetInt32(5)
						);
					}
				}
			}
		}
		
		public override string ToString() {
			return "BuildingResourceStockMaster(building_m_id=" + building_m_id + ", building_level=" + building_level + ", food=" + food + ", wood=" + wood + ", stone=" + stone + ", gold=" + gold + ")";
		}

		public DataModel.ResourceSet Capacity
		{
			get
			{
				// A new ResourceSet is built on each read from food, wood, stone and gold, in that
				// order, the same order BuildingLevelMaster.CostBuild uses.
				return new DataModel.ResourceSet(food, wood, stone, gold);
			}
		}
	}
}

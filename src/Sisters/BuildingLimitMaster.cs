/*
 * Maps each row of building_limit_m to an immutable object that pairs a building id with a minimum
 * player level and a build limit. LoadAll streams the rows lazily, like the other master loaders,
 * and reads the columns by position.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using DataModel;

namespace Sisters
{
	public class BuildingLimitMaster 
	{
		private const string SELECT_STMT = "SELECT building_m_id, min_player_level, build_limit FROM building_limit_m";
		public readonly int building_m_id;
		public readonly int min_player_level;
		public readonly int build_limit;
		
		public BuildingLimitMaster(int building_m_id, int min_player_level, int build_limit) {
			this.building_m_id = building_m_id;
			this.min_player_level = min_player_level;
			this.build_limit = build_limit;
		}

		public static IEnumerable<BuildingLimitMaster> LoadAll(IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}
				using (IDataReader reader = command.ExecuteReader()){
					while (reader.Read()) {
						// Ordinals 0 to 2 follow the SELECT_STMT column order, and none of them is
						// checked for NULL.
						yield return new BuildingLimitMaster(
							reader.GetInt32(0),
							reader.GetInt32(1),
							reader.GetInt32(2)
						);
					}
				}
			}
		}
		
		public override string ToString() {
			return "BuildingLimitMaster(building_m_id=" + building_m_id + ", min_player_level=" + min_player_level + ", build_limit=" + build_limit + ")";
		}
	}
}

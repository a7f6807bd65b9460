/*
 * Maps each row of building_resource_gain_m, keyed by building id and level, to an immutable
 * object holding an hourly production amount and a pool amount. LoadAll reads the rows lazily from
 * an open connection.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using DataModel;

namespace Sisters
{
	public class BuildingResourceGainMaster 
	{
		private const string SELECT_STMT = "SELECT building_m_id, building_level, produce_per_hour, pool_amount FROM building_resource_gain_m";
		public readonly int building_m_id;
		public readonly int building_level;
		public readonly int produce_per_hour;
		public readonly int pool_amount;
		
		public BuildingResourceGainMaster(int building_m_id, int building_level, int produce_per_hour, int pool_amount) {
			this.building_m_id = building_m_id;
			this.building_level = building_level;
			this.produce_per_hour = produce_per_hour;
			this.pool_amount = pool_amount;
		}

		public static IEnumerable<BuildingResourceGainMaster> LoadAll(IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}
				using (IDataReader reader = command.ExecuteReader()){
					while (reader.Read()) {
						// The four integer columns are read in SELECT_STMT order with no NULL
						// checks. Duplicate building_m_id and building_level pairs are not
						// filtered here, so every matching row is yielded.
						yield return new BuildingResourceGainMaster(
							reader.GetInt32(0),
							reader.GetInt32(1),
							reader.GetInt32(2),
							reader.GetInt32(3)
						);
					}
				}
			}
		}
		
		public override string ToString() {
			return "BuildingResourceGainMaster(building_m_id=" + building_m_id + ", building_level=" + building_level + ", produce_per_hour=" + produce_per_hour + ", pool_amount=" + pool_amount + ")";
		}
	}
}

/*
 * Maps each row of building_marketplace_m to an immutable giving type, taking type and trade rate,
 * which LoadAll loads lazily from an open connection.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using DataModel;

namespace Sisters
{
	public class BuildingMarketplaceMaster 
	{
		private const string SELECT_STMT = "SELECT giving_type, taking_type, trade_rate FROM building_marketplace_m";
		public readonly ResourceType giving_type;
		public readonly ResourceType taking_type;
		public readonly int trade_rate;
		
		public BuildingMarketplaceMaster(ResourceType giving_type, ResourceType taking_type, int trade_rate) {
			this.giving_type = giving_type;
			this.taking_type = taking_type;
			this.trade_rate = trade_rate;
		}

		public static IEnumerable<BuildingMarketplaceMaster> LoadAll(IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}
				using (IDataReader reader = command.ExecuteReader()){
					while (reader.Read()) {
						// The two type columns are stored as integers and cast to ResourceType. A
						// C# enum cast does not check the value, so an integer with no named
						// member is kept as it is, and ToString prints it as a number.
						yield return new BuildingMarketplaceMaster(
							(ResourceType)reader.GetInt32(0),
							(ResourceType)reader.GetInt32(1),
							reader.GetInt32(2)
						);
					}
				}
			}
		}
		
		public override string ToString() {
			return "BuildingMarketplaceMaster(giving_type=" + giving_type + ", taking_type=" + taking_type + ", trade_rate=" + trade_rate + ")";
		}
	}
}

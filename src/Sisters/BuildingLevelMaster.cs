/*
 * Holds one row of building_level_m as an immutable object: the per-level costs, timings and text
 * for a building. LoadAll streams rows from an open connection and maps each column by position
 * into the constructor. The properties below reshape those fields for callers as translated text,
 * build and remove periods, and a ResourceSet of the four resource costs.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using DataModel;

namespace Sisters
{
	public class BuildingLevelMaster 
	{
		/// <summary>
		/// The column order here fixes the ordinals read in LoadAll, so adding or reordering a
		/// column means changing the reader indices too.
		/// </summary>
		private const string SELECT_STMT = "SELECT building_m_id, building_level, cost_food, cost_wood, cost_stone, cost_gold, cost_money, period_build_sec, destroy_cost_sec, gain_civ_exp, short_description, description FROM building_level_m";
		public readonly int building_m_id;
		public readonly int building_level;
		public readonly int cost_food;
		public readonly int cost_wood;
		public readonly int cost_stone;
		public readonly int cost_gold;
		public readonly int cost_money;
		public readonly int period_build_sec;
		public readonly int destroy_cost_sec;
		public readonly int gain_civ_exp;
		public readonly string short_description;
		public readonly string description;
		
		public BuildingLevelMaster(int building_m_id, int building_level, int cost_food, int cost_wood, int cost_stone, int cost_gold, int cost_money, int period_build_sec, int destroy_cost_sec, int gain_civ_exp, string short_description, string description) {
			this.building_m_id = building_m_id;
			this.building_level = building_level;
			this.cost_food = cost_food;
			this.cost_wood = cost_wood;
			this.cost_stone = cost_stone;
			this.cost_gold = cost_gold;
			this.cost_money = cost_money;
			this.period_build_sec = period_build_sec;
			this.destroy_cost_sec = destroy_cost_sec;
			this.gain_civ_exp = gain_civ_exp;
			this.short_description = short_description;
			this.description = description;
		}

		/// <summary>
		/// This is an iterator, so nothing runs until the result is enumerated and conn must still
		/// be open then. The command and reader are disposed only when enumeration ends or the
		/// enumerator is disposed. whereClause is appended as written: "building_m_id = 3" gives
		/// SELECT ... FROM building_level_m WHERE building_m_id = 3, while the default empty string
		/// selects every row.
		/// </summary>
		public static IEnumerable<BuildingLevelMaster> LoadAll(IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}
				using (IDataReader reader = command.ExecuteReader()){
					while (reader.Read()) {
						// All twelve columns are read without IsDBNull checks, so each one is
						// expected to hold a value.
						yield return new BuildingLevelMaster(
							reader.GetInt32(0),
							reader.GetInt32(1),
							reader.GetInt32(2),
							reader.GetInt32(3),
							reader.GetInt32(4),
							reader.GetInt32(5),
							reader.GetInt32(6),
							reader.GetInt32(7),
							reader.GetInt32(8),
							reader.GetInt32(9),
							reader.GetString(10),
							reader.GetString(11)
						);
					}
				}
			}
		}
		
		public override string ToString() {
			return "BuildingLevelMaster(building_m_id=" + building_m_id + ", building_level=" + building_level + ", cost_food=" + cost_food + ", cost_wood=" + cost_wood + ", cost_stone=" + cost_stone + ", cost_gold=" + cost_gold + ", cost_money=" + cost_money + ", period_build_sec=" + period_build_sec + ", destroy_cost_sec=" + destroy_cost_sec + ", gain_civ_exp=" + gain_civ_exp + ", short_description=" + short_description + ", description=" + description + ")";
		}


		public string ShortDescription
		{
			get
			{
				return Localizer.Translate(short_description);
			}
		}

		public string Description
		{
			get
			{
				return Localizer.Translate(description);
			}
		}

		public int PeriodBuild { get { return period_build_sec; } }

		public int PeriodRemove { get { return destroy_cost_sec; } }

		/// <summary>
		/// cost_money is left out of the returned set; only food, wood, stone and gold are passed,
		/// in that order.
		/// </summary>
		public DataModel.ResourceSet CostBuild { 
			get
			{
				return new DataModel.ResourceSet(cost_food, cost_wood, cost_stone, cost_gold);
			} 
		}
	}
}

/*
 * Reads building_discount_m rows, each giving discounted build costs in food, wood, stone, gold
 * and money for one building. A row may also be tied to a civilization and carries discount_start
 * and discount_end values. LoadAll streams rows from the caller's connection, and CostBuild packs
 * four of the cost columns into a ResourceSet.
 */
using System.Collections.Generic;
using System.Data;
using DataModel;
/// <summary>
/// 建物割引設定
/// </summary>
namespace Sisters 
{
	public class BuildingDiscountMaster {
		private const string SELECT_STMT = "SELECT id, building_m_id, civilization_m_id, cost_food, cost_wood, cost_stone, cost_gold, cost_money, discount_start, discount_end FROM building_discount_m";

		/// <summary>ID</summary>
		public readonly int id;
		/// <summary>建物ID</summary>
		public readonly int building_m_id;
		/// <summary>文明ID</summary>
		public readonly int? civilization_m_id;
		/// <summary>食料消費コスト</summary>
		public readonly int cost_food;
		/// <summary>木材消費コスト</summary>
		public readonly int cost_wood;
		/// <summary>石材消費コスト</summary>
		public readonly int cost_stone;
		/// <summary>ゴールドの消費コスト</summary>
		public readonly int cost_gold;
		/// <summary>課金の消費コスト</summary>
		public readonly int cost_money;
		/// <summary>割引開始日時</summary>
		public readonly int discount_start;
		/// <summary>割引終了日時</summary>
		public readonly int discount_end;

		/// <summary>
		/// Copies each argument unchanged; a null civilization_m_id stays null.
		/// </summary>
		public BuildingDiscountMaster (
			int id,
			int building_m_id,
			int? civilization_m_id,
			int cost_food,
			int cost_wood,
			int cost_stone,
			int cost_gold,
			int cost_money,
			int discount_start,
			int discount_end)
		{
			this.id = id;
			this.building_m_id = building_m_id;
			this.civilization_m_id = civilization_m_id;
			this.cost_food = cost_food;
			this.cost_wood = cost_wood;
			this.cost_stone = cost_stone;
			this.cost_gold = cost_gold;
			this.cost_money = cost_money;
			this.discount_start = discount_start;
			this.discount_end = discount_end;
		}


		/// <summary>
		/// This is a lazy iterator: the empty default reads every row, and other text is appended
		/// after " WHERE ".
		/// </summary>
		public static IEnumerable<BuildingDiscountMaster> LoadAll (IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}

				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						// Only ordinal 2, civilization_m_id, is checked with IsDBNull and turned
						// into null. Every other column, discount_start and discount_end included,
						// is read as a plain int.
						yield return new BuildingDiscountMaster(
							reader.GetInt32(0),
							reader.GetInt32(1),
							reader.IsDBNull(2) ? (int?) null : reader.GetInt32(2),
							reader.GetInt32(3),
							reader.GetInt32(4),
							reader.GetInt32(5),
							reader.GetInt32(6),
							reader.GetInt32(7),
							reader.GetInt32(8),
							reader.GetInt32(9)
						);
					}
				}
			}
		}

		/// <summary>
		/// A null civilization_m_id prints as "civilization_m_id=, ".
		/// </summary>
		public override string ToString() {
		
			return string.Concat("BuildingDiscountMaster(" +
				"id=" + this.id + ", " +
				"building_m_id=" + this.building_m_id + ", " +
				"civilization_m_id=" + this.civilization_m_id + ", " +
				"cost_food=" + this.cost_food + ", " +
				"cost_wood=" + this.cost_wood + ", " +
				"cost_stone=" + this.cost_stone + ", " +
				"cost_gold=" + this.cost_gold + ", " +
				"cost_money=" + this.cost_money + ", " +
				"discount_start=" + this.discount_start + ", " +
				"discount_end=" + this.discount_end +
				")"
			);
		}

		/// <summary>
		/// Builds a new ResourceSet on each access from cost_food, cost_wood, cost_stone and
		/// cost_gold, in that argument order; cost_money is not passed. Example: costs 100, 50, 0
		/// and 20 give ResourceSet(100, 50, 0, 20).
		/// </summary>
		public ResourceSet CostBuild {
			get {
				return new ResourceSet (
					this.cost_food,
					this.cost_wood,
					this.cost_stone,
					this.cost_gold);
			}
		}
	}
}

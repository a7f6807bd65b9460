/*
 * Loads rows of the shop_discount_m table into immutable objects, one per row, each holding five
 * integer columns. LoadAll builds the query, runs it on the caller's connection and yields objects
 * lazily as the reader advances, so nothing is read until enumeration starts.
 */
using System.Collections.Generic;
using System.Data;

namespace Sisters
{
	public class ShopDiscountMaster
	{

		/// <summary>
		/// Used only when no filter is given; the filtered query in LoadAll repeats this column
		/// list, so both must change together.
		/// </summary>
		private const string SELECT_STMT = "SELECT id, shop_commodity_m_id, cost, start, end FROM shop_discount_m";

		public readonly int id;
		public readonly int shop_commodity_m_id;
		public readonly int cost;
		public readonly int start;
		public readonly int end;

		public ShopDiscountMaster(int id, int shop_commodity_m_id, int cost, int start, int end)
		{
			this.id = id;
			this.shop_commodity_m_id = shop_commodity_m_id;
			this.cost = cost;
			this.start = start;
			this.end = end;
		}

		static public IEnumerable<ShopDiscountMaster> LoadAll(IDbConnection conn, string whereClause = "")
		{
			using (var command = conn.CreateCommand())
			{
				if(whereClause != string.Empty){
					command.CommandText = "SELECT id, shop_commodity_m_id, cost, start, end FROM shop_discount_m WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				} 

				using (var reader = command.ExecuteReader()) {
					while (reader.Read())
					{
						// Ordinals 0 to 4 follow the SELECT column order, so reordering the
						// columns means changing these reads too.
						yield return new ShopDiscountMaster(
							reader.GetInt32(0),
							reader.GetInt32(1),
							reader.GetInt32(2),
							reader.GetInt32(3),
							reader.GetInt32(4)
						);
					}
				}
			}
		}

		public override string ToString()
		{
			return "" + "ShopDiscountMaster(id=" + id + ", shop_commodity_m_id=" + shop_commodity_m_id + ", cost=" + cost + ", start=" + start + ", end=" + end + ")";
		}

	}

}

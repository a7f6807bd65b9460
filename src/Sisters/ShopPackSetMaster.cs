/*
 * Reads shop_pack_set_m rows into immutable objects, yielding one per row lazily from a reader on
 * the caller's connection. Each row ties a pack_id to a game element type, an optional element id
 * and an amount.
 */
using System.Collections.Generic;
using System.Data;

namespace Sisters
{
	public class ShopPackSetMaster
	{

		private const string SELECT_STMT = "SELECT id, pack_id, game_element_type, element_m_id, amount FROM shop_pack_set_m";

		public readonly int id;
		public readonly int pack_id;
		public readonly GameElementType game_element_type;
		/// <summary>
		/// Null when the element_m_id column is NULL; ToString then prints nothing after
		/// element_m_id=.
		/// </summary>
		public readonly int? element_m_id;
		public readonly int amount;

		public ShopPackSetMaster(int id, int pack_id, GameElementType game_element_type, int? element_m_id, int amount)
		{
			this.id = id;
			this.pack_id = pack_id;
			this.game_element_type = game_element_type;
			this.element_m_id = element_m_id;
			this.amount = amount;
		}

		/// <summary>
		/// An empty whereClause runs SELECT_STMT, and any other text is appended verbatim after
		/// WHERE. The connection must stay open until enumeration ends, because the command and
		/// reader live inside the iterator.
		/// </summary>
		static public IEnumerable<ShopPackSetMaster> LoadAll(IDbConnection conn, string whereClause = "")
		{
			using (var command = conn.CreateCommand())
			{
				if(whereClause != string.Empty){
					command.CommandText = "SELECT id, pack_id, game_element_type, element_m_id, amount FROM shop_pack_set_m WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				} 

				using (var reader = command.ExecuteReader()) {
					while (reader.Read())
					{
						yield return new ShopPackSetMaster(
							reader.GetInt32(0),
							reader.GetInt32(1),
							(GameElementType)reader.GetInt32(2),
							reader.IsDBNull(3) ? (int?)null : reader.GetInt32(3),
							reader.GetInt32(4)
						);
					}
				}
			}
		}

		public override string ToString()
		{
			return "" + "ShopPackSetMaster(id=" + id + ", pack_id=" + pack_id + ", game_element_type=" + game_element_type + ", element_m_id=" + element_m_id + ", amount=" + amount + ")";
		}

	}

}

/*
 * Maps rows of battle_soldier_category_m to immutable pairs of soldier type and soldier category.
 * LoadAll runs the query lazily on the given connection and yields one object per row. It casts
 * both integer columns to their enums by a plain cast, and ToString renders the two values for
 * logging.
 */
using System.Collections.Generic;
using System.Data;
/// <summary>
/// バトル兵士カテゴリー関係性
/// </summary>
namespace Sisters 
{
	public class BattleSoldierCategoryMaster {
		private const string SELECT_STMT = "SELECT soldier_type, soldier_category FROM battle_soldier_category_m";

		/// <summary>兵士タイプ</summary>
		public readonly SoldierType soldier_type;
		/// <summary>兵士カテゴリ</summary>
		public readonly SoldierCategory soldier_category;

		public BattleSoldierCategoryMaster (
				SoldierType soldier_type,
				SoldierCategory soldier_category
		) {
			this.soldier_type = soldier_type;
			this.soldier_category = soldier_category;
		}


		/// <summary>
		/// A non-empty whereClause is appended after " WHERE "; with the default empty string the
		/// whole table is read. This is an iterator, so no command is created until enumeration
		/// starts.
		/// </summary>
		public static IEnumerable<BattleSoldierCategoryMaster> LoadAll (IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}

				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						// An integer not defined in SoldierType or SoldierCategory still casts and
						// gives an undefined enum value.
						yield return new BattleSoldierCategoryMaster(
								(SoldierType) reader.GetInt32(0),
								(SoldierCategory) reader.GetInt32(1)
						);
					}
				}
			}
		}

		public override string ToString() {
		
			return string.Concat("BattleSoldierCategoryMaster(" +
				"soldier_type=" + this.soldier_type + ", " +
				"soldier_category=" + this.soldier_category +
				")"
			);
		}
	}
}

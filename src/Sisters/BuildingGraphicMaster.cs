/*
 * Reads building_graphic_m rows that pair a building id with an age, a grade and a
 * civilization-common flag. LoadAll streams the rows lazily from the caller's connection and maps
 * them by column position into readonly fields. ToString prints all four values.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
/// <summary>
/// 建物グラフィック設定
/// </summary>
namespace Sisters 
{
	public class BuildingGraphicMaster {
		private const string SELECT_STMT = "SELECT building_m_id, age, grade, civilization_common FROM building_graphic_m";

		/// <summary>建物ID</summary>
		public readonly int building_m_id;
		/// <summary>時代</summary>
		public readonly int age;
		/// <summary>グレード</summary>
		public readonly int grade;
		/// <summary>文明共通フラグ</summary>
		public readonly bool civilization_common;

		public BuildingGraphicMaster (
				int building_m_id,
				int age,
				int grade,
				bool civilization_common
		) {
			this.building_m_id = building_m_id;
			this.age = age;
			this.grade = grade;
			this.civilization_common = civilization_common;
		}


		/// <summary>
		/// Nothing runs until enumeration begins; the empty default whereClause reads the whole
		/// table, and other text follows " WHERE ".
		/// </summary>
		public static IEnumerable<BuildingGraphicMaster> LoadAll (IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}

				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						// Ordinals 0 to 2 are integers and 3 is read as a boolean, none checked
						// for NULL.
						yield return new BuildingGraphicMaster(
								reader.GetInt32(0),
								reader.GetInt32(1),
								reader.GetInt32(2),
								reader.GetBoolean(3)
						);
					}
				}
			}
		}

		public override string ToString() {
		
			return string.Concat("BuildingGraphicMaster(" +
				"building_m_id=" + this.building_m_id + ", " +
				"age=" + this.age + ", " +
				"grade=" + this.grade + ", " +
				"civilization_common=" + this.civilization_common +
				")"
			);
		}
	}
}

/*
 * Reads battle_weapon_siege_graphic_m into immutable records that link a siege weapon id and a
 * civilization id to a model graphic, a texture and a 2D graphic name. LoadAll queries the
 * caller's connection lazily and maps each row by column position. ToString lists all five values.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
/// <summary>
/// バトル兵器グラフィック
/// </summary>
namespace Sisters 
{
	public class BattleWeaponSiegeGraphicMaster {
		private const string SELECT_STMT = "SELECT battle_weapon_siege_m_id, civilization_m_id, graphic, weapon_siege_texture, graphic_2d FROM battle_weapon_siege_graphic_m";

		/// <summary>兵士ID</summary>
		public readonly int battle_weapon_siege_m_id;
		/// <summary>文明ID</summary>
		public readonly int civilization_m_id;
		/// <summary>グラフィック名</summary>
		public readonly string graphic;
		/// <summary>兵器テクスチャ</summary>
		public readonly string weapon_siege_texture;
		/// <summary>2Dグラフィック名</summary>
		public readonly string graphic_2d;

		/// <summary>
		/// Stores the arguments as given; nothing checks that the ids exist in other tables.
		/// </summary>
		public BattleWeaponSiegeGraphicMaster (
				int battle_weapon_siege_m_id,
				int civilization_m_id,
				string graphic,
				string weapon_siege_texture,
				string graphic_2d
		) {
			this.battle_weapon_siege_m_id = battle_weapon_siege_m_id;
			this.civilization_m_id = civilization_m_id;
			this.graphic = graphic;
			this.weapon_siege_texture = weapon_siege_texture;
			this.graphic_2d = graphic_2d;
		}


		/// <summary>
		/// Uses the same lazy pattern as the other masters: nothing executes before enumeration,
		/// and a non-empty whereClause follows " WHERE ".
		/// </summary>
		public static IEnumerable<BattleWeaponSiegeGraphicMaster> LoadAll (IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}

				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						// Ordinals 0 to 4 match the SELECT_STMT order; the three strings are read
						// with GetString and no NULL check.
						yield return new BattleWeaponSiegeGraphicMaster(
								reader.GetInt32(0),
								reader.GetInt32(1),
								reader.GetString(2),
								reader.GetString(3),
								reader.GetString(4)
						);
					}
				}
			}
		}

		public override string ToString() {
		
			return string.Concat("BattleWeaponSiegeGraphicMaster(" +
				"battle_weapon_siege_m_id=" + this.battle_weapon_siege_m_id + ", " +
				"civilization_m_id=" + this.civilization_m_id + ", " +
				"graphic=" + this.graphic + ", " +
				"weapon_siege_texture=" + this.weapon_siege_texture + ", " +
				"graphic_2d=" + this.graphic_2d +
				")"
			);
		}
	}
}

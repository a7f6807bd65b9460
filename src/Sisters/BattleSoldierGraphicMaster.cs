/*
 * Reads battle_soldier_graphic_m into immutable records that tie a soldier id and a civilization
 * id to graphic names, a texture and horse settings. LoadAll builds the query and runs it lazily
 * on the caller's connection. It maps each row by column position, so the SELECT column order and
 * the constructor argument order must stay aligned. The PascalCase properties at the end only
 * return the matching readonly fields.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
/// <summary>
/// バトル兵士グラフィック
/// </summary>
namespace Sisters 
{
	public class BattleSoldierGraphicMaster {
		private const string SELECT_STMT = "SELECT battle_soldier_m_id, civilization_m_id, graphic, soldier_texture, graphic_2d, horse_model_type, horse_texture_type FROM battle_soldier_graphic_m";

		/// <summary>兵士ID</summary>
		public readonly int battle_soldier_m_id;
		/// <summary>文明ID</summary>
		public readonly int civilization_m_id;
		/// <summary>グラフィック名</summary>
		public readonly string graphic;
		/// <summary>兵士テクスチャリソース名</summary>
		public readonly string soldier_texture;
		/// <summary>2Dグラフィック名</summary>
		public readonly string graphic_2d;
		/// <summary>騎馬種類</summary>
		public readonly HorseModelType horse_model_type;
		/// <summary>騎馬テクスチャ</summary>
		public readonly HorseTextureType horse_texture_type;

		public BattleSoldierGraphicMaster (
				int battle_soldier_m_id,
				int civilization_m_id,
				string graphic,
				string soldier_texture,
				string graphic_2d,
				HorseModelType horse_model_type,
				HorseTextureType horse_texture_type
		) {
			this.battle_soldier_m_id = battle_soldier_m_id;
			this.civilization_m_id = civilization_m_id;
			this.graphic = graphic;
			this.soldier_texture = soldier_texture;
			this.graphic_2d = graphic_2d;
			this.horse_model_type = horse_model_type;
			this.horse_texture_type = horse_texture_type;
		}


		/// <summary>
		/// This is an iterator, so the command is created and executed on the first MoveNext, and
		/// the connection must stay open while the result is enumerated. Disposing the enumerator
		/// early closes the reader and the command through the using blocks.
		/// </summary>
		public static IEnumerable<BattleSoldierGraphicMaster> LoadAll (IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}

				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						// Ordinals 0 to 6 follow SELECT_STMT. Columns 2 to 4 are read with
						// GetString and no NULL check. The two horse columns are cast to enums
						// without a range check, so a number outside an enum still yields an
						// undefined value of it.
						yield return new BattleSoldierGraphicMaster(
								reader.GetInt32(0),
								reader.GetInt32(1),
								reader.GetString(2),
								reader.GetString(3),
								reader.GetString(4),
								(HorseModelType) reader.GetInt32(5),
								(HorseTextureType) reader.GetInt32(6)
						);
					}
				}
			}
		}

		/// <summary>
		/// Enum fields print their member name, or the bare number when the value is not defined in
		/// the enum.
		/// </summary>
		public override string ToString() {
		
			return string.Concat("BattleSoldierGraphicMaster(" +
				"battle_soldier_m_id=" + this.battle_soldier_m_id + ", " +
				"civilization_m_id=" + this.civilization_m_id + ", " +
				"graphic=" + this.graphic + ", " +
				"soldier_texture=" + this.soldier_texture + ", " +
				"graphic_2d=" + this.graphic_2d + ", " +
				"horse_model_type=" + this.horse_model_type + ", " +
				"horse_texture_type=" + this.horse_texture_type +
				")"
			);
		}

		public string Graphic {
			get {
				return this.graphic;
			}
		}

		public string SoldierTexture {
			get {
				return this.soldier_texture;
			}
		}

		public string Graphic2D {
			get {
				return this.graphic_2d;
			}
		}

		public HorseModelType HorseModelType {
			get {
				return this.horse_model_type;
			}
		}

		public HorseTextureType HorseTextureType {
			get {
				return this.horse_texture_type;
			}
		}
	}
}

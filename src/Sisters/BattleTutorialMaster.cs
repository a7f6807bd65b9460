/*
 * Loads battle_tutorial_m rows, each describing the setup of one tutorial battle. A row covers the
 * player's and the enemy's civilization, age, technology pack, deck and garrison HP, plus time
 * limit, map, fog and battle resource settings. Apart from the two ids, every column may be NULL
 * and is kept in a nullable field, so callers must choose what to use when a value is absent.
 * LoadAll streams rows from the caller's connection, and ToString renders them for logging.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
/// <summary>
/// バトルチュートリアル設定
/// </summary>
namespace Sisters 
{
	public class BattleTutorialMaster {
		private const string SELECT_STMT = "SELECT battle_tutorial_id, tutorial_id, player_civ, player_age, player_technology_pack_id, player_deck_id, player_garrison_hp, enemy_civ, enemy_age, enemy_technology_pack_id, enemy_deck_id, enemy_garrison_hp, time_limit_sec, battle_map_id, fog_enable, initial_battle_resource, battle_resource_add_interval FROM battle_tutorial_m";

		/// <summary>バトルチュートリアル設定ID</summary>
		public readonly int battle_tutorial_id;
		/// <summary>チュートリアルID</summary>
		public readonly int tutorial_id;
		/// <summary>
		/// Nullable like the other player_ fields below; it holds null when the column is NULL.
		/// </summary>
		public readonly int? player_civ;
		public readonly int? player_age;
		public readonly int? player_technology_pack_id;
		public readonly int? player_deck_id;
		/// <summary>友軍本陣のデフォルトHP</summary>
		public readonly int? player_garrison_hp;
		/// <summary>
		/// Enemy-side counterparts of the player_ fields, read in the same way.
		/// </summary>
		public readonly int? enemy_civ;
		public readonly int? enemy_age;
		public readonly int? enemy_technology_pack_id;
		public readonly int? enemy_deck_id;
		/// <summary>本陣のデフォルトHP</summary>
		public readonly int? enemy_garrison_hp;
		/// <summary>制限時間</summary>
		public readonly int? time_limit_sec;
		/// <summary>バトルマップID</summary>
		public readonly int? battle_map_id;
		/// <summary>ミニマップ戦場の霧・視界表示フラグ</summary>
		public readonly bool? fog_enable;
		/// <summary>最初に貰えるバトルリソース</summary>
		public readonly int? initial_battle_resource;
		/// <summary>バトルリソースが増加する間隔（ミリ秒）</summary>
		public readonly int? battle_resource_add_interval;

		/// <summary>
		/// Copies each argument into its same-named field, nulls included, with no defaults filled
		/// in.
		/// </summary>
		public BattleTutorialMaster (
			int battle_tutorial_id,
			int tutorial_id,
			int? player_civ,
			int? player_age,
			int? player_technology_pack_id,
			int? player_deck_id,
			int? player_garrison_hp,
			int? enemy_civ,
			int? enemy_age,
			int? enemy_technology_pack_id,
			int? enemy_deck_id,
			int? enemy_garrison_hp,
			int? time_limit_sec,
			int? battle_map_id,
			bool? fog_enable,
			int? initial_battle_resource,
			int? battle_resource_add_interval)
		{
			this.battle_tutorial_id = battle_tutorial_id;
			this.tutorial_id = tutorial_id;
			this.player_civ = player_civ;
			this.player_age = player_age;
			this.player_technology_pack_id = player_technology_pack_id;
			this.player_deck_id = player_deck_id;
			this.player_garrison_hp = player_garrison_hp;
			this.enemy_civ = enemy_civ;
			this.enemy_age = enemy_age;
			this.enemy_technology_pack_id = enemy_technology_pack_id;
			this.enemy_deck_id = enemy_deck_id;
			this.enemy_garrison_hp = enemy_garrison_hp;
			this.time_limit_sec = time_limit_sec;
			this.battle_map_id = battle_map_id;
			this.fog_enable = fog_enable;
			this.initial_battle_resource = initial_battle_resource;
			this.battle_resource_add_interval = battle_resource_add_interval;
		}


		/// <summary>
		/// This is a lazy iterator: a non-empty whereClause is appended after " WHERE ", and the
		/// empty default reads every row. The connection must stay open until enumeration finishes.
		/// </summary>
		public static IEnumerable<BattleTutorialMaster> LoadAll (IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}

				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						// Only ordinals 0 and 1 are read directly. Each later column goes through
						// IsDBNull first, so a NULL becomes null instead of reaching GetInt32 or
						// GetBoolean. Ordinal 14 is the only boolean.
						yield return new BattleTutorialMaster(
							reader.GetInt32(0),
							reader.GetInt32(1),
							reader.IsDBNull(2) ? (int?) null : reader.GetInt32(2),
							reader.IsDBNull(3) ? (int?) null : reader.GetInt32(3),
							reader.IsDBNull(4) ? (int?) null : reader.GetInt32(4),
							reader.IsDBNull(5) ? (int?) null : reader.GetInt32(5),
							reader.IsDBNull(6) ? (int?) null : reader.GetInt32(6),
							reader.IsDBNull(7) ? (int?) null : reader.GetInt32(7),
							reader.IsDBNull(8) ? (int?) null : reader.GetInt32(8),
							reader.IsDBNull(9) ? (int?) null : reader.GetInt32(9),
							reader.IsDBNull(10) ? (int?) null : reader.GetInt32(10),
							reader.IsDBNull(11) ? (int?) null : reader.GetInt32(11),
							reader.IsDBNull(12) ? (int?) null : reader.GetInt32(12),
							reader.IsDBNull(13) ? (int?) null : reader.GetInt32(13),
							reader.IsDBNull(14) ? (bool?) null : reader.GetBoolean(14),
							reader.IsDBNull(15) ? (int?) null : reader.GetInt32(15),
							reader.IsDBNull(16) ? (int?) null : reader.GetInt32(16)
						);
					}
				}
			}
		}

		/// <summary>
		/// Null fields print as empty text, e.g. "player_civ=, " when player_civ is null, because
		/// adding a null nullable to a string adds nothing.
		/// </summary>
		public override string ToString() {
		
			return string.Concat("BattleTutorialMaster(" +
				"battle_tutorial_id=" + this.battle_tutorial_id + ", " +
				"tutorial_id=" + this.tutorial_id + ", " +
				"player_civ=" + this.player_civ + ", " +
				"player_age=" + this.player_age + ", " +
				"player_technology_pack_id=" + this.player_technology_pack_id + ", " +
				"player_deck_id=" + this.player_deck_id + ", " +
				"player_garrison_hp=" + this.player_garrison_hp + ", " +
				"enemy_civ=" + this.enemy_civ + ", " +
				"enemy_age=" + this.enemy_age + ", " +
				"enemy_technology_pack_id=" + this.enemy_technology_pack_id + ", " +
				"enemy_deck_id=" + this.enemy_deck_id + ", " +
				"enemy_garrison_hp=" + this.enemy_garrison_hp + ", " +
				"time_limit_sec=" + this.time_limit_sec + ", " +
				"battle_map_id=" + this.battle_map_id + ", " +
				"fog_enable=" + this.fog_enable + ", " +
				"initial_battle_resource=" + this.initial_battle_resource + ", " +
				"battle_resource_add_interval=" + this.battle_resource_add_interval +
				")"
			);
		}
	}
}

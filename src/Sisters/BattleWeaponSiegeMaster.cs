/*
 * Holds one row of battle_weapon_siege_m: a siege weapon's identity, type and category, grouping
 * and level, required technology, combat stats, ranges, cost, production time, sort order and
 * battle cap. LoadAll streams the table from the caller's connection and maps columns by position
 * into the readonly fields. The SELECT list, the reader ordinals and the constructor parameters
 * must therefore keep the same order. Name and Description run the stored text through Localizer
 * on each access, and other values are read straight from the public fields.
 */
using System.Collections.Generic;
using System.Data;
using DataModel;
using DataModelImplements;
/// <summary>
/// バトル兵器設定
/// </summary>
namespace Sisters 
{
	public class BattleWeaponSiegeMaster {
		/// <summary>
		/// Selects 25 columns, ordinals 0 to 24; id and battle_weapon_siege_m_id are separate
		/// columns kept in separate fields.
		/// </summary>
		private const string SELECT_STMT = "SELECT id, battle_weapon_siege_m_id, name, weapon_siege_type, weapon_siege_category, grouping, level, technology_m_id, hp, base_battle_power, attack_power, move_speed, field_view, scouting_range, min_attack_range, max_attack_range, attack_speed, defense_power, range_defense_power, cost, period_produce_sec, description, sort, range_attack_flag, battle_cap FROM battle_weapon_siege_m";

		/// <summary>ID</summary>
		public readonly int id;
		/// <summary>識別id</summary>
		public readonly int battle_weapon_siege_m_id;
		/// <summary>表示名</summary>
		public readonly string name;
		/// <summary>兵士の種類</summary>
		public readonly WeaponSiegeType weapon_siege_type;
		/// <summary>兵士の分類</summary>
		public readonly WeaponSiegeCategory weapon_siege_category;
		/// <summary>グループ</summary>
		public readonly int grouping;
		/// <summary>Lv</summary>
		public readonly int level;
		/// <summary>必要技術id</summary>
		public readonly int technology_m_id;
		/// <summary>HP</summary>
		public readonly int hp;
		/// <summary>基礎戦力</summary>
		public readonly int base_battle_power;
		/// <summary>攻撃力</summary>
		public readonly int attack_power;
		/// <summary>移動速度</summary>
		public readonly int move_speed;
		/// <summary>視界距離</summary>
		public readonly int field_view;
		/// <summary>分隊半径</summary>
		public readonly int scouting_range;
		/// <summary>最短攻撃距離</summary>
		public readonly int min_attack_range;
		/// <summary>最大攻撃距離</summary>
		public readonly int max_attack_range;
		/// <summary>攻撃頻度</summary>
		public readonly int attack_speed;
		/// <summary>防御力</summary>
		public readonly int defense_power;
		/// <summary>射撃防御力</summary>
		public readonly int range_defense_power;
		/// <summary>コスト</summary>
		public readonly int cost;
		/// <summary>生成時間（秒）</summary>
		public readonly int period_produce_sec;
		/// <summary>説明文</summary>
		public readonly string description;
		/// <summary>並び順</summary>
		public readonly int sort;
		/// <summary>遠隔攻撃フラグ</summary>
		public readonly bool range_attack_flag;
		/// <summary>バトル場重複数制限</summary>
		public readonly int battle_cap;

		/// <summary>
		/// Assigns each argument to its same-named field without validation, so min_attack_range,
		/// max_attack_range and the other stats are kept exactly as stored.
		/// </summary>
		public BattleWeaponSiegeMaster (
				int id,
				int battle_weapon_siege_m_id,
				string name,
				WeaponSiegeType weapon_siege_type,
				WeaponSiegeCategory weapon_siege_category,
				int grouping,
				int level,
				int technology_m_id,
				int hp,
				int base_battle_power,
				int attack_power,
				int move_speed,
				int field_view,
				int scouting_range,
				int min_attack_range,
				int max_attack_range,
				int attack_speed,
				int defense_power,
				int range_defense_power,
				int cost,
				int period_produce_sec,
				string description,
				int sort,
				bool range_attack_flag,
				int battle_cap
		) {
			this.id = id;
			this.battle_weapon_siege_m_id = battle_weapon_siege_m_id;
			this.name = name;
			this.weapon_siege_type = weapon_siege_type;
			this.weapon_siege_category = weapon_siege_category;
			this.grouping = grouping;
			this.level = level;
			this.technology_m_id = technology_m_id;
			this.hp = hp;
			this.base_battle_power = base_battle_power;
			this.attack_power = attack_power;
			this.move_speed = move_speed;
			this.field_view = field_view;
			this.scouting_range = scouting_range;
			this.min_attack_range = min_attack_range;
			this.max_attack_range = max_attack_range;
			this.attack_speed = attack_speed;
			this.defense_power = defense_power;
			this.range_defense_power = range_defense_power;
			this.cost = cost;
			this.period_produce_sec = period_produce_sec;
			this.description = description;
			this.sort = sort;
			this.range_attack_flag = range_attack_flag;
			this.battle_cap = battle_cap;
		}


		/// <summary>
		/// This is a lazy iterator, so the query runs on first enumeration. The empty default
		/// whereClause reads the whole table, and any other text is appended after " WHERE ".
		/// </summary>
		public static IEnumerable<BattleWeaponSiegeMaster> LoadAll (IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}

				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						// Ordinals 3 and 4 are cast to WeaponSiegeType and WeaponSiegeCategory
						// without range checks. Ordinals 2 and 21 are strings, 23 is a boolean and
						// the rest are integers, all read without NULL checks.
						yield return new BattleWeaponSiegeMaster(
								reader.GetInt32(0),
								reader.GetInt32(1),
								reader.GetString(2),
								(WeaponSiegeType) reader.GetInt32(3),
								(WeaponSiegeCategory) reader.GetInt32(4),
								reader.GetInt32(5),
								reader.GetInt32(6),
								reader.GetInt32(7),
								reader.GetInt32(8),
								reader.GetInt32(9),
								reader.GetInt32(10),
								reader.GetInt32(11),
								reader.GetInt32(12),
								reader.GetInt32(13),
								reader.GetInt32(14),
								reader.GetInt32(15),
								reader.GetInt32(16),
								reader.GetInt32(17),
								reader.GetInt32(18),
								reader.GetInt32(19),
								reader.GetInt32(20),
								reader.GetString(21),
								reader.GetInt32(22),
								reader.GetBoolean(23),
								reader.GetInt32(24)
						);
					}
				}
			}
		}

		/// <summary>
		/// Enum fields print their member name, or the number when it is undefined; name and
		/// description print as stored, before translation.
		/// </summary>
		public override string ToString() {
		
			return string.Concat("BattleWeaponSiegeMaster(" +
				"id=" + this.id + ", " +
				"battle_weapon_siege_m_id=" + this.battle_weapon_siege_m_id + ", " +
				"name=" + this.name + ", " +
				"weapon_siege_type=" + this.weapon_siege_type + ", " +
				"weapon_siege_category=" + this.weapon_siege_category + ", " +
				"grouping=" + this.grouping + ", " +
				"level=" + this.level + ", " +
				"technology_m_id=" + this.technology_m_id + ", " +
				"hp=" + this.hp + ", " +
				"base_battle_power=" + this.base_battle_power + ", " +
				"attack_power=" + this.attack_power + ", " +
				"move_speed=" + this.move_speed + ", " +
				"field_view=" + this.field_view + ", " +
				"scouting_range=" + this.scouting_range + ", " +
				"min_attack_range=" + this.min_attack_range + ", " +
				"max_attack_range=" + this.max_attack_range + ", " +
				"attack_speed=" + this.attack_speed + ", " +
				"defense_power=" + this.defense_power + ", " +
				"range_defense_power=" + this.range_defense_power + ", " +
				"cost=" + this.cost + ", " +
				"period_produce_sec=" + this.period_produce_sec + ", " +
				"description=" + this.description + ", " +
				"sort=" + this.sort + ", " +
				"range_attack_flag=" + this.range_attack_flag + ", " +
				"battle_cap=" + this.battle_cap +
				")"
			);
		}

		/// <summary>
		/// Translated on every read; the raw name field stays untranslated.
		/// </summary>
		public string Name {
			get {
				return Localizer.Translate(this.name);
			}
		}

		/// <summary>
		/// Same as Name, for description.
		/// </summary>
		public string Description {
			get {
				return Localizer.Translate(this.description);
			}
		}
	}
}

/*
 * Holds one row of battle_soldier_m: a soldier's display texts, required technology, combat stats,
 * cost, production time and sort order. LoadAll streams rows from the caller's connection and maps
 * them by column position into the readonly fields. Three properties rework values before
 * returning them: the text properties translate through Localizer on each read, AttackMelee and
 * AttackRange split attack_power by range_attack_flag, and MotionEvent looks up and wraps motion
 * data for this id.
 */
using System.Collections.Generic;
using System.Data;
using DataModel;
using DataModelImplements;
/// <summary>
/// バトル兵士設定
/// </summary>
namespace Sisters 
{
	public class BattleSoldierMaster {
		/// <summary>
		/// The column order here fixes the reader ordinals in LoadAll, so adding or moving a column
		/// needs the same change there and in the constructor.
		/// </summary>
		private const string SELECT_STMT = "SELECT id, name, soldier_type, required_technology_m_id, hp, base_battle_power, attack_power, move_speed, max_attack_range, attack_speed, defense_power, range_defense_power, description, short_description, cost, period_produce_sec, sort, range_attack_flag FROM battle_soldier_m";

		/// <summary>ID</summary>
		public readonly int id;
		/// <summary>表示名</summary>
		public readonly string name;
		/// <summary>兵士の種類</summary>
		public readonly SoldierType soldier_type;
		/// <summary>必要技術ID</summary>
		public readonly int required_technology_m_id;
		/// <summary>HP</summary>
		public readonly int hp;
		/// <summary>強さ表示用基礎戦力</summary>
		public readonly int base_battle_power;
		/// <summary>攻撃力</summary>
		public readonly int attack_power;
		/// <summary>移動速度</summary>
		public readonly int move_speed;
		/// <summary>最大攻撃距離</summary>
		public readonly int max_attack_range;
		/// <summary>攻撃頻度</summary>
		public readonly int attack_speed;
		/// <summary>防御力</summary>
		public readonly int defense_power;
		/// <summary>射撃防御力</summary>
		public readonly int range_defense_power;
		/// <summary>説明文</summary>
		public readonly string description;
		/// <summary>説明文</summary>
		public readonly string short_description;
		/// <summary>コスト</summary>
		public readonly int cost;
		/// <summary>生成時間（秒）</summary>
		public readonly int period_produce_sec;
		/// <summary>並び順</summary>
		public readonly int sort;
		/// <summary>遠隔攻撃フラグ</summary>
		public readonly bool range_attack_flag;

		public BattleSoldierMaster (
				int id,
				string name,
				SoldierType soldier_type,
				int required_technology_m_id,
				int hp,
				int base_battle_power,
				int attack_power,
				int move_speed,
				int max_attack_range,
				int attack_speed,
				int defense_power,
				int range_defense_power,
				string description,
				string short_description,
				int cost,
				int period_produce_sec,
				int sort,
				bool range_attack_flag
		) {
			this.id = id;
			this.name = name;
			this.soldier_type = soldier_type;
			this.required_technology_m_id = required_technology_m_id;
			this.hp = hp;
			this.base_battle_power = base_battle_power;
			this.attack_power = attack_power;
			this.move_speed = move_speed;
			this.max_attack_range = max_attack_range;
			this.attack_speed = attack_speed;
			this.defense_power = defense_power;
			this.range_defense_power = range_defense_power;
			this.description = description;
			this.short_description = short_description;
			this.cost = cost;
			this.period_produce_sec = period_produce_sec;
			this.sort = sort;
			this.range_attack_flag = range_attack_flag;
		}


		/// <summary>
		/// This runs lazily: the query is sent only when enumeration begins. A non-empty
		/// whereClause is appended after " WHERE ", and the empty default reads every row.
		/// </summary>
		public static IEnumerable<BattleSoldierMaster> LoadAll (IDbConnection conn, string whereClause = "") {
			using (IDbCommand command = conn.CreateCommand()) {
				if (whereClause != string.Empty) {
					command.CommandText = SELECT_STMT + " WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				}

				using (IDataReader reader = command.ExecuteReader()) {
					while (reader.Read()) {
						// Ordinal 2 is cast to SoldierType without validation. Ordinals 1, 12 and
						// 13 are strings and 17 is read as a boolean, none of them with a NULL
						// check.
						yield return new BattleSoldierMaster(
								reader.GetInt32(0),
								reader.GetString(1),
								(SoldierType) reader.GetInt32(2),
								reader.GetInt32(3),
								reader.GetInt32(4),
								reader.GetInt32(5),
								reader.GetInt32(6),
								reader.GetInt32(7),
								reader.GetInt32(8),
								reader.GetInt32(9),
								reader.GetInt32(10),
								reader.GetInt32(11),
								reader.GetString(12),
								reader.GetString(13),
								reader.GetInt32(14),
								reader.GetInt32(15),
								reader.GetInt32(16),
								reader.GetBoolean(17)
						);
					}
				}
			}
		}

		public override string ToString() {
		
			return string.Concat("BattleSoldierMaster(" +
				"id=" + this.id + ", " +
				"name=" + this.name + ", " +
				"soldier_type=" + this.soldier_type + ", " +
				"required_technology_m_id=" + this.required_technology_m_id + ", " +
				"hp=" + this.hp + ", " +
				"base_battle_power=" + this.base_battle_power + ", " +
				"attack_power=" + this.attack_power + ", " +
				"move_speed=" + this.move_speed + ", " +
				"max_attack_range=" + this.max_attack_range + ", " +
				"attack_speed=" + this.attack_speed + ", " +
				"defense_power=" + this.defense_power + ", " +
				"range_defense_power=" + this.range_defense_power + ", " +
				"description=" + this.description + ", " +
				"short_description=" + this.short_description + ", " +
				"cost=" + this.cost + ", " +
				"period_produce_sec=" + this.period_produce_sec + ", " +
				"sort=" + this.sort + ", " +
				"range_attack_flag=" + this.range_attack_flag +
				")"
			);
		}

		/// <summary>
		/// Translates on every access; the name field itself keeps the untranslated text.
		/// </summary>
		public string Name {
			get {
				return Localizer.Translate(this.name);
			}
		}

		/// <summary>
		/// Same as Name, for description; nothing is cached.
		/// </summary>
		public string Description {
			get {
				return Localizer.Translate(this.description);
			}
		}

		public string ShortDescription {
			get {
				return Localizer.Translate(this.short_description);
			}
		}

		/// <summary>
		/// Returns the constant 99999 for every soldier; no column feeds it.
		/// </summary>
		public int Level {
			get {
				return 99999;
			}
		}

		/// <summary>
		/// Returns base_battle_power unchanged, under a different property name.
		/// </summary>
		public int BaseBattlePoint {
			get {
				return this.base_battle_power;
			}
		}

		public int Attack {
			get {
				return this.attack_power;
			}
		}
		/// <summary>
		/// Exactly one of AttackMelee and AttackRange carries attack_power and the other is 0, so
		/// their sum always equals Attack. Example: attack_power 30 with range_attack_flag true
		/// gives AttackMelee 0 and AttackRange 30; with the flag false they give 30 and 0.
		/// </summary>
		public int AttackMelee {
			get {
				return this.range_attack_flag ? 0 : this.attack_power;
			}
		}
		/// <summary>
		/// Mirror of AttackMelee, using the same flag.
		/// </summary>
		public int AttackRange {
			get {
				return this.range_attack_flag ? this.attack_power : 0;
			}
		}

		public int Defense  {
			get {
				return this.defense_power;
			}
		}

		public int RangeDefense {
			get {
				return this.range_defense_power;
			}
		}

		public int Hp {
			get {
				return this.hp;
			}
		}

		public int MoveSpeed {
			get {
				return this.move_speed;
			}
		}

		public int MaxAttackRange {
			get {
				return this.max_attack_range;
			}
		}

		public int AttackSpeed {
			get {
				return this.attack_speed;
			}
		}

		/// <summary>
		/// Passes this row's id to G.motionEventMRepos.GetSoldierMotionEvent on every read. A null
		/// result gives null, and any other result is wrapped in a new MotionData, so callers must
		/// handle null and get a fresh wrapper on each access.
		/// </summary>
		public IMotionData MotionEvent {
			get {
				var data = G.motionEventMRepos.GetSoldierMotionEvent(id);
				// ReferenceEquals tests for null by reference only, ignoring any == overload on
				// the returned type.
				return object.ReferenceEquals(data, null) ? null : new MotionData(data);
			}
		}
	}
}

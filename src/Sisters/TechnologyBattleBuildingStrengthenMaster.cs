/*
 * Loads technology_battle_building_strengthen_m rows, each linking a technology_m_id to a battle
 * building type, an ability type and an effect rate, with no id column of its own. LoadAll builds
 * either the unfiltered or the WHERE query, runs it on the caller's connection and yields one
 * immutable object per row lazily.
 */
using System.Collections.Generic;
using System.Data;

namespace Sisters
{
	public class TechnologyBattleBuildingStrengthenMaster
	{

		/// <summary>
		/// The filtered query text in LoadAll repeats this column list separately, and the reader
		/// ordinals in LoadAll depend on this order.
		/// </summary>
		private const string SELECT_STMT = "SELECT technology_m_id, battle_building_type, ability_type, effect_rate FROM technology_battle_building_strengthen_m";

		public readonly int technology_m_id;
		public readonly BattleBuildingType battle_building_type;
		public readonly BattleBuildingAbilityType ability_type;
		public readonly int effect_rate;

		public TechnologyBattleBuildingStrengthenMaster(int technology_m_id, BattleBuildingType battle_building_type, BattleBuildingAbilityType ability_type, int effect_rate)
		{
			this.technology_m_id = technology_m_id;
			this.battle_building_type = battle_building_type;
			this.ability_type = ability_type;
			this.effect_rate = effect_rate;
		}

		static public IEnumerable<TechnologyBattleBuildingStrengthenMaster> LoadAll(IDbConnection conn, string whereClause = "")
		{
			using (var command = conn.CreateCommand())
			{
				if(whereClause != string.Empty){
					command.CommandText = "SELECT technology_m_id, battle_building_type, ability_type, effect_rate FROM technology_battle_building_strengthen_m WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				} 

				using (var reader = command.ExecuteReader()) {
					while (reader.Read())
					{
						// Both enum casts are unchecked, so an undefined stored number passes
						// through as is.
						yield return new TechnologyBattleBuildingStrengthenMaster(
							reader.GetInt32(0),
							(BattleBuildingType)reader.GetInt32(1),
							(BattleBuildingAbilityType)reader.GetInt32(2),
							reader.GetInt32(3)
						);
					}
				}
			}
		}

		public override string ToString()
		{
			return "" + "TechnologyBattleBuildingStrengthenMaster(technology_m_id=" + technology_m_id + ", battle_building_type=" + battle_building_type + ", ability_type=" + ability_type + ", effect_rate=" + effect_rate + ")";
		}

	}

}

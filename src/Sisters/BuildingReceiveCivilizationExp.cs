/*
 * Carries the civilization experience a building yielded, as a building id plus an added_civ_exp
 * integer, mapped both ways through a dictionary.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
	[Serializable]
	public class BuildingReceiveCivilizationExp : IDLiteBase
	{
		
		public int building_id;
		/// <summary>
		/// Stored as given with no sign or range check, so zero or negative values pass through.
		/// </summary>
		public int added_civ_exp;

		public BuildingReceiveCivilizationExp(int building_id, int added_civ_exp)
		{
			this.building_id = building_id;
			this.added_civ_exp = added_civ_exp;
		}
		public BuildingReceiveCivilizationExp(Dictionary<string, object> dict)
		{
			this.building_id = ParseInt(GetItem(dict, "building_id"));
			this.added_civ_exp = ParseInt(GetItem(dict, "added_civ_exp"));
		}

		public override string ToString() { return "BuildingReceiveCivilizationExp(building_id=" + building_id + ", added_civ_exp=" + added_civ_exp + ")"; }
		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"added_civ_exp", added_civ_exp}}; }
	}
}

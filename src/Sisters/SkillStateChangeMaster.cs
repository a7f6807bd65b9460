/*
 * Maps skill_state_change_m rows to immutable objects that each carry an effect target, value,
 * rate and time for one id. LoadAll queries the caller's connection and yields objects lazily as
 * the reader advances, so the query runs again on every new enumeration.
 */
using System.Collections.Generic;
using System.Data;

namespace Sisters
{
	public class SkillStateChangeMaster
	{

		private const string SELECT_STMT = "SELECT id, effect_target, effect_value, rate, effect_time FROM skill_state_change_m";

		public readonly int id;
		public readonly SkillStateChangeTarget effect_target;
		public readonly int effect_value;
		public readonly int rate;
		public readonly int effect_time;

		public SkillStateChangeMaster(int id, SkillStateChangeTarget effect_target, int effect_value, int rate, int effect_time)
		{
			this.id = id;
			this.effect_target = effect_target;
			this.effect_value = effect_value;
			this.rate = rate;
			this.effect_time = effect_time;
		}

		static public IEnumerable<SkillStateChangeMaster> LoadAll(IDbConnection conn, string whereClause = "")
		{
			using (var command = conn.CreateCommand())
			{
				if(whereClause != string.Empty){
					command.CommandText = "SELECT id, effect_target, effect_value, rate, effect_time FROM skill_state_change_m WHERE " + whereClause;
				} else {
					command.CommandText = SELECT_STMT;
				} 

				using (var reader = command.ExecuteReader()) {
					while (reader.Read())
					{
						// Column 1 is cast to SkillStateChangeTarget without a range check, so a
						// stored number with no matching enum member still yields an object
						// holding that raw value.
						yield return new SkillStateChangeMaster(
							reader.GetInt32(0),
							(SkillStateChangeTarget)reader.GetInt32(1),
							reader.GetInt32(2),
							reader.GetInt32(3),
							reader.GetInt32(4)
						);
					}
				}
			}
		}

		public override string ToString()
		{
			return "" + "SkillStateChangeMaster(id=" + id + ", effect_target=" + effect_target + ", effect_value=" + effect_value + ", rate=" + rate + ", effect_time=" + effect_time + ")";
		}

	}

}

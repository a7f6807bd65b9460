using System;
using System.Collections.Generic;

namespace Sisters
{
	/// <summary>
	/// Records the new training period and ready time of one soldier building.
	/// </summary>
	[Serializable]
	public class ProduceSoldierProductivityChange : IDLiteBase
	{
		public int building_id;
		public int period;
		public long ready_at;

		public ProduceSoldierProductivityChange(int building_id, int period, long ready_at)
		{
			this.building_id = building_id;
			this.period = period;
			this.ready_at = ready_at;
		}

		public override Dictionary<string, object> Serialize() { return new Dictionary<string, object>() {{"building_id", building_id}, {"period", period}, {"ready_at", ready_at}}; }
	}
}

/*
 * Sends the pre-achieved objective ids as a JSON array, e.g. [3,8], under objective_ids through
 * G.CallAPI. The returned data, wrapped in AchieveObjectivesResponse, goes to the callback without
 * a null check. No error map is passed.
 */
namespace DataModelRemoteImplements
{
	using System;
	using System.Collections.Generic;
	using Sisters;
	using DataModelRemote;
	using DataModelImplements;
	using MiniJSON;

	public class ObjectiveServiceRemote:IObjectiveServiceRemote
	{
		public ObjectiveServiceRemote () { }

		/// <summary>
		/// /objective/achieve_objectives
		/// </summary>
		public void AchieveObjectives(IList<int> preAchievedIds,  System.Action<Sisters.AchieveObjectivesResponse> callback)
		{
			var requestParams=new Dictionary<string, string>{
				{ "objective_ids", Json.Serialize(preAchievedIds) },
			};
			G.CallAPI(
				"/objective/achieve_objectives",
				requestParams,
				(data) => {
					callback(new AchieveObjectivesResponse(data));
				},
				null
			);
		}
	}
}

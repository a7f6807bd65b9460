/*
 * Sends a list of int ids with an objective achievement request and returns the response through a
 * callback.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;
	using DataModel.AchievementClasses;

	public interface IObjectiveServiceRemote
	{
		void AchieveObjectives(IList<int> preAchievedIds, Action<AchieveObjectivesResponse> callback);
	}
}

/*
 * Exposes a save operation with its LastSaveTime and IsSaving state, plus calls for another
 * player's city data and the latest reward and information counts.
 */
namespace DataModelRemote
{
	using System;
	using Sisters;

	public interface IInteriorServiceRemote
	{
		long LastSaveTime { get; }
		bool IsSaving { get; }

		void Save(Action callback, bool isForce = false);
		void GetOtherCityData(int target_person_id, Action<GetOtherCityDataResponse> callback);
		void GetLatestRewardAndInformationCount(Action<GetLatestRewardAndInformationResponse> callback);
	}
}

/*
 * Lists unopened rewards and the opened history, and retrieves a chosen set of rewards by long id
 * together with a list of int ids, all through callbacks.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;
	using DataModel.Reward;

	public interface IRewardServiceRemote
	{
		void NotOpenedList(Action<RewardNotOpenedListResponse> callback);
		void OpenedHistory(Action<RewardOpenedHistoryResponse> callback);
		void Retrieve(IList<long> rewardIds, List<int> preAchievedIds, Action<RewardRetrieveResponse> callback);
	}
}

/*
 * Reads friend lists, outgoing and incoming requests and visitor footprints, and sends, accepts,
 * rejects, withdraws or removes friendships, each answering through a callback. Only
 * SendFriendRequest takes an ErrorCode handler map.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface IFriendServiceRemote
	{
		void GetFriendList(Action<FriendListResponse> callback);
		void GetFriendRequestFromMe(Action<FriendRequestListFromMeResponse> callback);
		void GetFriendRequestToMe(Action<FriendRequestListToMeResponse> callback);
		void GetVisitorFootprint(Action<VisitorFootprintResponse> callback);
		void SendFriendRequest(int to_person_id, Action<SendFriendRequestResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void AcceptFriendRequest(long friend_request_id, Action<AcceptFriendRequestResponse> callback);
		/// <summary>
		/// Rejecting and withdrawing act on a list of long ids in one call, while accepting takes a
		/// single request id and removal takes an int friend id.
		/// </summary>
		void RejectFriendRequest(IList<long> target_friend_ids, Action callback);
		void WithdrawFriendRequest(IList<long> target_friend_ids, Action callback);
		void RemoveFriend(int target_friend_id, Action callback);
	}
}

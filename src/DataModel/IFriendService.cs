/*
 * Asynchronous friend operations; each result arrives through a callback rather than a return
 * value. They cover lists of friends, SNS friends, incoming and outgoing requests and visitor
 * footprints, and they send, accept, reject or withdraw requests and remove friends.
 */
using System;
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
	public interface IFriendService
	{
		void GetFriendList(Action<IList<FriendWithPersonInfo>> callback);

		void GetSnsFriendList(Action<IList<SnsFriend>> callback);

		void GetFriendRequestsToMe(Action<IList<FriendRequestWithPersonInfo>> callback);

		void GetFriendRequestsFromMe(Action<IList<FriendRequestWithPersonInfo>> callback);

		void GetFootprintList(Action<IList<VisitorFootprintWithPersonInfo>> callback);

		/// <summary>
		/// Besides the success callback, separate callbacks handle a target whose request list is
		/// full and a target who is already a friend.
		/// </summary>
		void SendFriendRequest(int to_person_id, Action<FriendRequestWithPersonInfo> callback, Action onTargetFriendRequestListFull, Action onAlreadyFriends);

		void AcceptFriendRequest(int friend_id, Action<FriendWithPersonInfo> callback);

		/// <summary>
		/// This overload identifies the request by a long friend_request_id instead of an int
		/// friend_id.
		/// </summary>
		void AcceptFriendRequest(long friend_request_id, Action<FriendWithPersonInfo> callback);

		void RejectFriendRequest(int friend_id, Action callback);

		/// <summary>
		/// Batch overload that takes several long request ids.
		/// </summary>
		void RejectFriendRequest(IList<long> friend_request_ids, Action callback);

		void WithdrawFriendRequest(int friend_id, Action callback);

		void WithdrawFriendRequest(IList<long> friend_request_ids, Action callback);

		void RemoveFriend(int target_friend_id, Action callback);

		void GetFriendType(int personId, Action<FriendType> callback);
	}
}

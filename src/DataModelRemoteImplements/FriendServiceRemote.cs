/*
 * Reads and changes friend relations through G.CallAPI. Four getters send empty parameter maps;
 * the other calls send a friend request, or accept, reject, withdraw or remove. Only
 * SendFriendRequest passes an error map; the rest pass null. Each success handler invokes its
 * callback without a null check, either with the data wrapped in a response type or with no
 * argument when the returned data is not used.
 */
using System;
using System.Collections.Generic;

namespace DataModelRemoteImplements
{
	using DataModelRemote;
	using DataModelImplements;
	using Sisters;

	public class FriendServiceRemote : IFriendServiceRemote
	{
		public FriendServiceRemote() { }

		#region get
		public void GetFriendList(Action<FriendListResponse> callback)
		{
			// The returned data is wrapped in FriendListResponse; the other getters follow the
			// same pattern with their own response types.
			G.CallAPI(
				"/friend/get_friend_list",
				new Dictionary<string, string>{ },
				data => { callback(new FriendListResponse(data)); },
				null
			);
		}

		public void GetFriendRequestFromMe(Action<FriendRequestListFromMeResponse> callback)
		{
			G.CallAPI(
				"/friend/get_friend_request_list_from_me",
				new Dictionary<string, string> { },
				data => { callback(new FriendRequestListFromMeResponse(data)); },
				null
			);
		}

		public void GetFriendRequestToMe(Action<FriendRequestListToMeResponse> callback)
		{
			G.CallAPI(
				"/friend/get_friend_request_list_to_me",
				new Dictionary<string, string> { },
				data => { callback(new FriendRequestListToMeResponse(data)); },
				null
			);
		}

		public void GetVisitorFootprint(Action<VisitorFootprintResponse> callback)
		{
			G.CallAPI(
				"/friend/get_visitor_footprint",
				new Dictionary<string, string> { },
				data => { callback(new VisitorFootprintResponse(data)); },
				null
			);
		}
		#endregion

		#region send
		/// <summary>
		/// This is the only call in this class with an error map, so a caller can react to specific
		/// ErrorCode values when a send fails.
		/// </summary>
		public void SendFriendRequest(int to_person_id, Action<SendFriendRequestResponse> callback, Dictionary<ErrorCode, Action> errorCallback)
		{
			G.CallAPI(
				"/friend/send_friend_request",
				new Dictionary<string, string> { 
					{ "to_person_id", to_person_id.ToString()},
				},
				data => { callback(new SendFriendRequestResponse(data)); },
				errorCallback
			);
		}
		#endregion

		#region accept_reject_withdraw_remove
		/// <summary>
		/// 申請の承認
		/// </summary>
		public void AcceptFriendRequest(long friend_request_id, Action<AcceptFriendRequestResponse> callback)
		{
			// Accepts a single request id, whereas reject and withdraw take a list.
			G.CallAPI(
				"/friend/accept_friend_request",
				new Dictionary<string, string>
				{ 
					{ "friend_request_id", friend_request_id.ToString() },
				},
				data => { callback(new AcceptFriendRequestResponse(data)); },
				null
			);
		}

		/// <summary>
		/// フレンド申請の拒否
		/// </summary>
		public void RejectFriendRequest(IList<long> target_friend_ids, Action callback)
		{
			// All ids go in one JSON array under friend_request_ids, e.g. [10,11], so several
			// requests are handled in one call. The returned data is not passed on.
			G.CallAPI(
				"/friend/reject_friend_request",
				new Dictionary<string, string>
				{ 
					{ "friend_request_ids", MiniJSON.Json.Serialize(target_friend_ids) },
				},
				data => { callback(); },
				null
			);
		}

		public void WithdrawFriendRequest(IList<long> target_friend_ids, Action callback)
		{
			// Uses the same parameter shape as RejectFriendRequest, under a different path.
			G.CallAPI(
				"/friend/withdraw_friend_request",
				new Dictionary<string, string>
				{ 
					{ "friend_request_ids", MiniJSON.Json.Serialize(target_friend_ids) },
				},
				data => { callback(); },
				null
			);
		}

		public void RemoveFriend(int target_friend_id, Action callback)
		{
			// Takes one friend id, as an int, under target_friend_id.
			G.CallAPI(
				"/friend/remove_friend",
				new Dictionary<string, string> {
					{ "target_friend_id", target_friend_id.ToString() },
				},
				data => { callback(); },
				null
			);
		}
		#endregion
	}
}

/*
 * Hands friend, request and footprint queries to G.friendServiceRemote, and passes each caller
 * only the list or object it needs from the reply. The overloads that take a person id first fetch
 * the matching request list. RequestIds then picks that person's request ids, and the id-based
 * overload is called with them. GetFriendType chains up to three remote queries in a fixed order
 * and stops at the first match. No fields are held, so results are never cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// Friends, friend requests and footprints, each fetched from the server when asked.
    /// </summary>
    public class FriendService : IFriendService
    {
        public void GetFriendList(Action<IList<FriendWithPersonInfo>> callback)
        {
            G.friendServiceRemote.GetFriendList(r => callback(r.friends));
        }

        /// <summary>
        /// No SNS is signed in on this build, so the list is empty.
        /// </summary>
        public void GetSnsFriendList(Action<IList<SnsFriend>> callback)
        {
            callback(new List<SnsFriend>());
        }

        public void GetFriendRequestsToMe(Action<IList<FriendRequestWithPersonInfo>> callback)
        {
            G.friendServiceRemote.GetFriendRequestToMe(r => callback(r.friend_requests));
        }

        public void GetFriendRequestsFromMe(Action<IList<FriendRequestWithPersonInfo>> callback)
        {
            G.friendServiceRemote.GetFriendRequestFromMe(r => callback(r.friend_requests));
        }

        public void GetFootprintList(Action<IList<VisitorFootprintWithPersonInfo>> callback)
        {
            G.friendServiceRemote.GetVisitorFootprint(r => callback(r.footprints));
        }

        public void SendFriendRequest(int to_person_id, Action<FriendRequestWithPersonInfo> callback, Action onTargetFriendRequestListFull, Action onAlreadyFriends)
        {
            // Maps the two server error codes the caller can react to onto the caller's handlers,
            // and passes them to the remote call with the success callback.
            var errors = new Dictionary<ErrorCode, Action>
            {
                { ErrorCode.TARGET_FRIEND_REQUEST_LIST_FULL, onTargetFriendRequestListFull },
                { ErrorCode.ALREADY_FRIENDS, onAlreadyFriends },
            };
            G.friendServiceRemote.SendFriendRequest(to_person_id, r => callback(r.friend_request), errors);
        }

        /// <summary>
        /// Accepts the request that the given player sent to me.
        /// </summary>
        public void AcceptFriendRequest(int friend_id, Action<FriendWithPersonInfo> callback)
        {
            GetFriendRequestsToMe(list => AcceptFriendRequest(RequestIds(list, friend_id).First(), callback));
        }

        public void AcceptFriendRequest(long friend_request_id, Action<FriendWithPersonInfo> callback)
        {
            G.friendServiceRemote.AcceptFriendRequest(friend_request_id, r => callback(r.friend));
        }

        /// <summary>
        /// Rejects the requests that the given player sent to me.
        /// </summary>
        public void RejectFriendRequest(int friend_id, Action callback)
        {
            // Unlike accept, this rejects every request id from that person in one remote call. If
            // there are none, an empty id list is still sent on.
            GetFriendRequestsToMe(list => RejectFriendRequest(RequestIds(list, friend_id), callback));
        }

        public void RejectFriendRequest(IList<long> friend_request_ids, Action callback)
        {
            G.friendServiceRemote.RejectFriendRequest(friend_request_ids, callback);
        }

        /// <summary>
        /// Withdraws the requests I sent to the given player.
        /// </summary>
        public void WithdrawFriendRequest(int friend_id, Action callback)
        {
            GetFriendRequestsFromMe(list => WithdrawFriendRequest(RequestIds(list, friend_id), callback));
        }

        public void WithdrawFriendRequest(IList<long> friend_request_ids, Action callback)
        {
            G.friendServiceRemote.WithdrawFriendRequest(friend_request_ids, callback);
        }

        public void RemoveFriend(int target_friend_id, Action callback)
        {
            G.friendServiceRemote.RemoveFriend(target_friend_id, callback);
        }

        public void GetFriendType(int personId, Action<FriendType> callback)
        {
            // My own id answers ME with no server round trip. When G.playerService is null, this
            // check is skipped and the lookups below decide.
            if (G.playerService != null && G.playerService.ID == personId)
            {
                callback(FriendType.ME);
                return;
            }
            // The checks run in the order FRIEND, REQUESTED, APPROVAL, OTHER, and each later query
            // runs only if the earlier one found nothing. For example, person 42 with a request
            // from me costs two remote calls and answers REQUESTED.
            GetFriendList(friends =>
            {
                if (friends.Any(f => f.person != null && f.person.id == personId))
                {
                    callback(FriendType.FRIEND);
                    return;
                }
                GetFriendRequestsFromMe(fromMe =>
                {
                    if (RequestIds(fromMe, personId).Count > 0)
                    {
                        callback(FriendType.REQUESTED);
                        return;
                    }
                    GetFriendRequestsToMe(toMe => callback(RequestIds(toMe, personId).Count > 0 ? FriendType.APPROVAL : FriendType.OTHER));
                });
            });
        }

        private static IList<long> RequestIds(IList<FriendRequestWithPersonInfo> list, int personId)
        {
            // Entries whose person is null are skipped. Ids keep list order, and the result is
            // empty rather than null when nothing matches.
            return list.Where(r => r.person != null && r.person.id == personId).Select(r => r.id).ToList();
        }
    }
}

// Stand-in for the game's server: friends and their requests, visitor footprints, honor ranks and data links.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class SocialApi
    {
        static World World
        {
            get { return Program.World; }
        }

        public static void Register()
        {
            Program.Route("friend/get_friend_list", req => W.D("friends", req.Player.Friends.Select(World.Find).Where(f => f != null)
                .Select(f => (object)W.D("person", f.Other(), "friend_id", f.Id, "is_sns_friend", false)).ToList()));
            Program.Route("friend/get_friend_request_list_from_me", req => W.D("friend_requests", Requests(r => W.I(r["from_person_id"]) == req.Player.Id, "to_person_id")));
            Program.Route("friend/get_friend_request_list_to_me", req => W.D("friend_requests", Requests(r => W.I(r["to_person_id"]) == req.Player.Id, "from_person_id")));
            Program.Route("friend/get_visitor_footprint", req => W.D("footprints", req.Player.Footprints.Cast<Dictionary<string, object>>()
                .Select(f => new { f, v = World.Find(W.I(f["person_id"])) }).Where(x => x.v != null)
                .Select(x => (object)W.D("person", x.v.Other(), "visited_at", x.f["visited_at"])).ToList()));
            Program.Route("friend/send_friend_request", SendRequest);
            Program.Route("friend/accept_friend_request", req =>
            {
                var r = World.FriendRequests.FirstOrDefault(x => W.L(x["id"]) == req.Long("friend_request_id") && W.I(x["to_person_id"]) == req.Player.Id);
                if (r == null)
                {
                    throw new ApiError(1004, "no such friend request");
                }
                World.FriendRequests.Remove(r);
                var from = World.Require(W.I(r["from_person_id"]));
                from.Friends.Add(req.Player.Id);
                req.Player.Friends.Add(from.Id);
                return W.D("friend", W.D("person", from.Other(), "friend_id", from.Id, "is_sns_friend", false), "person", from.Other());
            });
            Program.Route("friend/reject_friend_request", req =>
            {
                var ids = new HashSet<long>(req.Ids("friend_request_ids"));
                World.FriendRequests.RemoveAll(x => ids.Contains(W.L(x["id"])) && W.I(x["to_person_id"]) == req.Player.Id);
                return null;
            });
            Program.Route("friend/withdraw_friend_request", req =>
            {
                var ids = new HashSet<long>(req.Ids("friend_request_ids"));
                World.FriendRequests.RemoveAll(x => ids.Contains(W.L(x["id"])) && W.I(x["from_person_id"]) == req.Player.Id);
                return null;
            });
            Program.Route("friend/remove_friend", req =>
            {
                int other = req.Int("target_friend_id");
                req.Player.Friends.Remove(other);
                var o = World.Find(other);
                if (o != null)
                {
                    o.Friends.Remove(req.Player.Id);
                }
                return null;
            });
            Program.Route("tire/honor_ranks", req => W.D("honor_ranks", Ranks().Skip(req.Int("offset")).Take(req.Int("limit", 20)).ToList()));
            Program.Route("tire/honor_my_ranks", req =>
            {
                var ranks = Ranks();
                int at = ranks.FindIndex(r => W.I(((Dictionary<string, object>)r)["person_id"]) == req.Player.Id);
                return W.D("honor_ranks", ranks.Skip(Math.Max(0, at - 5)).Take(11).ToList());
            });
            Program.Route("data_link/unlink", req =>
            {
                req.Player.Links.Remove(req.Int("service_type"));
                AccountApi.DataLinkFlags(req.Player);
                return null;
            });
            Program.Route("data_link/link", Link);
            Program.Route("data_link/check", req =>
            {
                var owner = Owner(req.Int("service_type"), req.Str("service_id"));
                bool match = owner != null && owner != req.Player && owner.Links[req.Int("service_type")][1] == req.Str("passcode");
                return W.D("linked_person", match ? Linked(owner) : null);
            }, true);
            Program.Route("data_link/overwrite", req =>
            {
                // The device gives up its player for the linked one (person_id): account/transfer, which the client calls next,
                // finds the link there.
                var owner = World.Require(req.Int("person_id"));
                req.Player.Links.Remove(req.Int("service_type"));
                AccountApi.DataLinkFlags(req.Player);
                owner.Links[req.Int("service_type")] = new[] { req.Str("service_id"), req.Str("passcode") };
                AccountApi.DataLinkFlags(owner);
                return null;
            });
            Program.Route("data_link/achievement_reported", req =>
            {
                var reported = (List<object>)req.Player.DataLink["reported_achievements"];
                foreach (long id in req.Ids("achievement_ids").Where(id => !reported.Any(r => W.L(r) == id)))
                {
                    reported.Add(id);
                }
                return null;
            });
        }

        static List<object> Requests(Func<Dictionary<string, object>, bool> filter, string otherKey)
        {
            return World.FriendRequests.Where(filter).Select(r => new { r, o = World.Find(W.I(r[otherKey])) }).Where(x => x.o != null)
                .Select(x => (object)W.D("id", x.r["id"], "friend_request_id", x.r["id"], "from_person_id", x.r["from_person_id"],
                    "to_person_id", x.r["to_person_id"], "sent_at", x.r["sent_at"], "person", x.o.Other())).ToList();
        }

        static Dictionary<string, object> SendRequest(Request req)
        {
            var p = req.Player;
            var to = World.Require(req.Int("to_person_id"));
            if (p.Friends.Contains(to.Id) || to == p)
            {
                throw new ApiError(8004, "already friends");
            }
            if (World.FriendRequests.Count(r => W.I(r["to_person_id"]) == to.Id) >= 50)
            {
                throw new ApiError(8003, "the friend request list is full");
            }
            var existing = World.FriendRequests.FirstOrDefault(r => W.I(r["from_person_id"]) == p.Id && W.I(r["to_person_id"]) == to.Id);
            var request = existing ?? W.D("id", World.NextId(), "from_person_id", p.Id, "to_person_id", to.Id, "sent_at", req.Now);
            if (existing == null)
            {
                World.FriendRequests.Add(request);
            }
            return W.D("friend_request", W.D("id", request["id"], "friend_request_id", request["id"], "from_person_id", p.Id, "to_person_id", to.Id,
                "sent_at", request["sent_at"], "person", to.Other()));
        }

        static List<object> Ranks()
        {
            int rank = 0;
            return World.Players.OrderByDescending(p => W.I(p.Person["honor_points"])).ThenBy(p => p.Id)
                .Select(p => (object)W.D("rank", ++rank, "data_position", rank - 1, "person_id", p.Id, "points", p.Person["honor_points"], "person", p.Other())).ToList();
        }

        static Player Owner(int type, string serviceId)
        {
            return World.Players.FirstOrDefault(p => p.Links.ContainsKey(type) && p.Links[type][0] == serviceId);
        }

        static Dictionary<string, object> Linked(Player p)
        {
            return W.D("id", p.Id, "name", p.Person["name"], "level", p.Person["level"]);
        }

        /// <summary>
        /// Links a service account to the player; when another player holds it, that player is named unless is_force is set.
        /// </summary>
        static Dictionary<string, object> Link(Request req)
        {
            int type = req.Int("service_type");
            var owner = Owner(type, req.Str("service_id"));
            if (owner != null && owner != req.Player)
            {
                if (!req.Bool("is_force"))
                {
                    return W.D("linked_person", Linked(owner));
                }
                owner.Links.Remove(type);
                AccountApi.DataLinkFlags(owner);
            }
            req.Player.Links[type] = new[] { req.Str("service_id"), req.Str("passcode") };
            AccountApi.DataLinkFlags(req.Player);
            return W.D("linked_person", null);
        }
    }
}

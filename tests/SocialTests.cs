using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataModel;
using DataModelImplements;
using Sisters;
using UnityEngine;
using Xunit;

/// <summary>
/// The honor ranks, the alliance, friends and titles through the services as the game joins them: a login reply applied
/// by DataModelComposition and the calls answered over loopback as the server answers them.
/// </summary>
public class SocialTests
{
    const string Person = "{\"id\":9,\"name\":\"b\",\"level\":1,\"tier_class_m_id\":1}";

    /// <summary>A player past the tutorials (whose interior is saved, when it has changed, before the calls that need it), in the alliance given.</summary>
    static void ApplyLogin(string alliance, string members)
    {
        var login = ServicesTests.Login.Replace("\"alliance\": null, \"alliance_member_list\": []",
            "\"alliance\": " + alliance + ", \"alliance_member_list\": " + members).Replace("\"tutorial_progress\": 0", "\"tutorial_progress\": 3");
        G.composition.ApplyAccountLoginResponse(new AccountLoginResponse((Dictionary<string, object>)MiniJSON.Json.Deserialize(login)));
    }

    static string Reply(string fields)
    {
        return "{\"error_code\":0," + fields + "}";
    }

    /// <summary>Runs the call over a root screen with the game's object, as over Home, and clears the screens and prefabs after it.</summary>
    static void InGame(Action call)
    {
        UISceneManager.Destroy();
        var root = new GameObject("Root").AddComponent<SceneSimple>();
        var game = new GameObject("Game");
        game.AddComponent<CoroutineLauncher>();
        game.AddComponent<Game>();
        try
        {
            call();
        }
        finally
        {
            UnityEngine.Object.Destroy(root.gameObject);
            UnityEngine.Object.Destroy(game);
            UISceneManager.Destroy();
            Resources.PrefabComponents = null;
        }
    }

    [Fact]
    public void TheRankingScreensFirstPageAndTheNeighbourhoodOfThePlayerArriveWithTheirPointsPlacesAndTiers()
    {
        using (ServicesTests.LoadMasterData())
        using (var listener = TestHost.Listen())
        {
            string ranks = Reply("\"honor_ranks\":[{\"rank\":1,\"data_position\":0,\"points\":100,\"person\":" + Person.Replace("\"tier_class_m_id\":1", "\"tier_class_m_id\":2") + "}," +
                "{\"rank\":2,\"data_position\":1,\"points\":20,\"person\":" + Person.Replace("\"id\":9", "\"id\":7") + "}]");
            // As the ranking screen's preload asks for them: the first page, then the player's neighbourhood.
            var top = TestHost.ServeOnce(listener, ranks, APIConfig.responseCommonKey);
            DataModel.HonorRanksResponse page = null;
            Model.Instance.D.TireServices.GetHonorRanks(0, HonorRankingUI.fetchSizeOneReq, r => page = r);
            TestHost.RunFrames(() => page != null);
            var near = TestHost.ServeOnce(listener, ranks, APIConfig.responseCommonKey);
            DataModel.HonorMyRanksResponse mine = null;
            Model.Instance.D.TireServices.GetHonorMyRanks(r => mine = r);
            TestHost.RunFrames(() => mine != null);

            Assert.Equal(new[] { "/tire/honor_ranks", "0", "10" }, new[] { top.Result.Path, top.Result.Form["offset"], top.Result.Form["limit"] });
            Assert.Equal("/tire/honor_my_ranks", near.Result.Path);
            Assert.Equal(new[] { 100, 20 }, page.honor_ranks.Select(r => r.Points));
            Assert.Equal(new[] { "TIER_TITLE_2", "TIER_TITLE_1" }, page.honor_ranks.Select(r => r.TierTitle));
            Assert.Equal(new[] { 0, 1 }, mine.honor_ranks.Select(r => r.DataPosition));
        }
    }

    [Fact]
    public void TheOwnAlliancesRankingPageFocusesItsRowWhereverItStandsInItsPage()
    {
        using (ServicesTests.LoadMasterData())
        using (var listener = TestHost.Listen())
        {
            var focus = new List<int>();
            foreach (int offset in new[] { 5, 12 })
            {
                string alliance = "{\"id\":3,\"name\":\"k\",\"level\":1,\"master_person\":" + Person + ",\"emblems\":[],\"ranking\":{\"rank\":" + offset + ",\"offset\":" + offset + "}}";
                string members = "[{\"person\":" + Person + ",\"joined_at\":0}]";
                ApplyLogin(alliance, members);
                string rows = string.Join(",", Enumerable.Range(1, 15).Select(i => "{\"id\":" + i + ",\"name\":\"a\",\"level\":1}"));
                TestHost.ServeOnce(listener, Reply("\"alliance\":" + alliance + ",\"member_list\":" + members + ",\"alliance_list\":[" + rows + "],\"total_count\":20"), APIConfig.responseCommonKey);
                int index = -2;
                G.composition.AllianceService.GetMyAllianceRankingPage((list, total, i) => index = i);
                TestHost.RunFrames(() => index != -2);
                focus.Add(index);
            }

            // Rank 5 is the last row of the first page; rank 12 the second row of the page after the one shown before it.
            Assert.Equal(new[] { 4, 6 }, focus);
        }
    }

    [Fact]
    public void AContributionIsPreviewedInPointsLoggedPerMemberAndLeavingWaitsADay()
    {
        using (ServicesTests.LoadMasterData())
        using (TestHost.Listen())
        {
            long now = G.Clock.Now;
            ApplyLogin("{\"id\":3,\"name\":\"k\",\"level\":1,\"master_person\":" + Person + ",\"emblems\":[]}",
                "[{\"person\":" + Person + ",\"joined_at\":" + (now - 100) + "}," +
                "{\"person\":{\"id\":7,\"name\":\"p\"},\"joined_at\":" + (now - 50) + ",\"contributed_food\":200,\"contributed_wood\":100,\"contributed_alliance_point\":75}]");
            var alliance = G.composition.AllianceService;

            Assert.Equal(75, alliance.CalcAlliancePointFromResource(200, 100, 0, 0));
            IList<IAllianceContributeLog> logs = null;
            alliance.GetContributeLogs(l => logs = l);
            var mine = logs.Single(l => l.Person.ID == 7);
            Assert.Equal(new[] { 200, 100, 0, 0 }, new[] { mine.GiftResource.Food, mine.GiftResource.Wood, mine.GiftResource.Stone, mine.GiftResource.Gold });
            Assert.Equal(75, mine.GainAlliancePoint);

            bool coolingDown = false;
            alliance.LeaveAlliance(() => { }, () => { }, () => { }, () => coolingDown = true);
            Assert.True(coolingDown);
            Assert.InRange(alliance.CanLeaveRemainTime, 24 * 3600 - 60, 24 * 3600);
        }
    }

    [Fact]
    public void APullAtTheBoardsTailAsksForThePostsOlderThanTheLastShownAndAppendsThem()
    {
        using (ServicesTests.LoadMasterData())
        using (var listener = TestHost.Listen())
        {
            string me = "{\"id\":7,\"name\":\"p\",\"icon_hero_m_id\":1}", alliance = "{\"id\":3,\"name\":\"k\",\"level\":1,\"master_person\":" + me + ",\"emblems\":[]}",
                members = "[{\"person\":" + me + ",\"joined_at\":0}]";
            ApplyLogin(alliance, members);
            Func<int, int, string> page = (from, to) => Reply("\"assist_list\":[],\"message_list\":[" + string.Join(",", Enumerable.Range(to, from - to + 1).Reverse().Select(id =>
                "{\"id\":" + id + ",\"alliance_id\":3,\"person_id\":7,\"message\":\"m\",\"activity_id\":0,\"game_element_type\":0,\"sent_at\":0,\"is_assist_request\":false,\"assisted_person_ids\":[],\"person\":" + me + "}")) + "]");
            // The server's side: each page after the alliance's info, the newest 30 posts, then the four older ones.
            Func<string, Task<TestHost.Received>> pageAfterInfo = reply => TestHost.ServeOnce(listener, Reply("\"alliance\":" + alliance + ",\"member_list\":" + members + ",\"join_application_list\":[],\"objective_statistics\":[]"), APIConfig.responseCommonKey)
                .ContinueWith(t => TestHost.ServeOnce(listener, reply, APIConfig.responseCommonKey).Result);
            var older = pageAfterInfo(page(100, 71)).ContinueWith(t => pageAfterInfo(page(70, 67)).Result);
            Resources.PrefabComponents = path => path == ResType.ALLIANCE_BBS_PREFAB ? new[] { typeof(AllianceBbsCtrl) }
                : path.EndsWith("/LoadingIndicator", StringComparison.Ordinal) ? new[] { typeof(LoadingIndicator) } : null;
            InGame(() =>
            {
                BasicAllianceListUI.ShowBbsBoard();
                TestHost.RunFrames(() => UISceneManager.Instance.Current is AllianceBbsCtrl && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
                var board = (AllianceBbsCtrl)UISceneManager.Instance.Current;
                // The finger drags the list up past the pull's threshold and lifts, as the UI toolkit hands it to the pull control.
                var pull = board.GetComponentInChildren<UIPullToRefresh>().gameObject;
                UICamera.Notify(pull, "OnPress", true);
                UICamera.Notify(pull, "OnDrag", new Vector2(0f, 120f));
                UICamera.Notify(pull, "OnPress", false);
                TestHost.RunFrames(() => board.GetContent<AllianceBbsContent>().Count == 34);
                // The board's list holds every post: the 30 it showed and the four older ones under them.
                Assert.Equal(34, board.GetComponentInChildren<UIJITContent>().Cells.Count);
            });
            Assert.Equal(new[] { "/alliance/get_next_bbs_message_list", "71" }, new[] { older.Result.Path, older.Result.Form["message_id"] });
        }
    }

    [Fact]
    public void APostTooLongForTheBoardShowsItsErrorAndLeavesTheBoardFree()
    {
        using (ServicesTests.LoadMasterData())
        using (var listener = TestHost.Listen())
        {
            string me = "{\"id\":7,\"name\":\"p\",\"icon_hero_m_id\":1}", alliance = "{\"id\":4,\"name\":\"t\",\"level\":1,\"master_person\":" + me + ",\"emblems\":[]}",
                members = "[{\"person\":" + me + ",\"joined_at\":0}]";
            ApplyLogin(alliance, members);
            // The board opens on the alliance's info and a page with no posts.
            TestHost.ServeOnce(listener, Reply("\"alliance\":" + alliance + ",\"member_list\":" + members + ",\"join_application_list\":[],\"objective_statistics\":[]"), APIConfig.responseCommonKey)
                .ContinueWith(t => TestHost.ServeOnce(listener, Reply("\"assist_list\":[],\"message_list\":[]"), APIConfig.responseCommonKey).Result);
            Resources.PrefabComponents = path => path == ResType.ALLIANCE_BBS_PREFAB ? new[] { typeof(AllianceBbsCtrl) }
                : path.EndsWith("/LoadingIndicator", StringComparison.Ordinal) ? new[] { typeof(LoadingIndicator) }
                : path.EndsWith("/CommonDialog", StringComparison.Ordinal) ? new[] { typeof(UICommonDialog) } : null;
            // The engine destroys at a frame's end: a frame before and after keeps the game objects of the tests on either side out of this one.
            Engine.Frame();
            InGame(() =>
            {
                BasicAllianceListUI.ShowBbsBoard();
                TestHost.RunFrames(() => UISceneManager.Instance.Current is AllianceBbsCtrl && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
                var board = (AllianceBbsCtrl)UISceneManager.Instance.Current;
                board.OnCommentButtonClick();
                board.transform.Find("commentInput").GetComponent<UIInputAOE>().value = new string('a', 141);
                board.OnCommentSubmit();
                // The post is over the board's 140 characters: its error shows, and its OK gives the board back.
                TestHost.RunFrames(() => UISceneManager.Instance.Current is UICommonDialog && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
                ((UICommonDialog)UISceneManager.Instance.Current).OnButton0Click();
                TestHost.RunFrames(() => UISceneManager.Instance.Current == board && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
            });
            Engine.Frame();
        }
    }

    [Fact]
    public void APullPastTheHeadOfTheOwnRanksShowsTheRankAboveTheFirstRowAboveIt()
    {
        using (ServicesTests.LoadMasterData())
        using (var listener = TestHost.Listen())
        {
            ApplyLogin("null", "[]");
            // Rank r is the person r, named r: the player (7) is seventh, so its neighbourhood starts at the second rank.
            Func<int, int, string> ranks = (from, to) => Reply("\"honor_ranks\":[" + string.Join(",", Enumerable.Range(from, to - from + 1).Select(r =>
                "{\"rank\":" + r + ",\"data_position\":" + (r - 1) + ",\"points\":" + (100 - r) + ",\"person\":{\"id\":" + r + ",\"name\":\"" + r + "\",\"level\":1,\"icon_hero_m_id\":1,\"tier_class_m_id\":1}}")) + "]");
            // The top ranks and the own are asked at once, in either order: both get the own.
            TestHost.ServeOnce(listener, ranks(2, 12), APIConfig.responseCommonKey)
                .ContinueWith(t => TestHost.ServeOnce(listener, ranks(2, 12), APIConfig.responseCommonKey).Result)
                .ContinueWith(t => TestHost.ServeOnce(listener, ranks(1, 1), APIConfig.responseCommonKey).Result);
            Resources.PrefabComponents = path => path == ResType.HONOR_RANKING_LIST_UI ? new[] { typeof(HonorRankingUI) } : path == ResType.EASY_TUTORIAL_UI ? new[] { typeof(EasyTutorialUI) }
                : path.EndsWith("/LoadingIndicator", StringComparison.Ordinal) ? new[] { typeof(LoadingIndicator) } : null;
            InGame(() =>
            {
                HonorRankingUI.Show();
                // The ranking's first visit shows its tutorial over it, which a tap closes.
                TestHost.RunFrames(() => UISceneManager.Instance.Current is EasyTutorialUI && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
                ((EasyTutorialUI)UISceneManager.Instance.Current).OnScreenTapped();
                TestHost.RunFrames(() => UISceneManager.Instance.Current is HonorRankingUI && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
                var ui = (HonorRankingUI)UISceneManager.Instance.Current;
                ui.OnMyRankingClick();
                // The finger drags the list down past the pull's threshold and lifts.
                var pull = ui.GetComponentInChildren<UIPullToRefresh>().gameObject;
                UICamera.Notify(pull, "OnPress", true);
                UICamera.Notify(pull, "OnDrag", new Vector2(0f, -120f));
                UICamera.Notify(pull, "OnPress", false);
                var cells = ui.GetComponentInChildren<UIJITContent>().Cells;
                TestHost.RunFrames(() => cells.Count == 12);
                // From the top down: the first rank loaded above the eleven rows that were there.
                Assert.Equal(Enumerable.Range(1, 12).Select(r => r.ToString()), cells.OrderByDescending(c => c.transform.localPosition.y)
                    .Select(c => c.GetComponentsInChildren<UILabel>().First(l => l.name == "playerName").text));
            });
        }
    }

    [Fact]
    public void AFingersDragScrollsAListAndAPullCountsOnlyPastItsTailOrHead()
    {
        // The alliance ranking's list: a scroll view clipped two rows high over seven rows, with the part that hands it
        // the finger's press and drags and the pull control, as the start puts them on it.
        var list = new GameObject("scrollView");
        var panel = list.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.baseClipRegion = new Vector4(0f, -50f, 300f, 100f);
        list.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
        list.AddComponent<UIDragScrollView>();
        var pulls = new List<UIPullToRefresh.Direction>();
        list.AddComponent<UIPullToRefresh>().onPull += d => { pulls.Add(d); return false; };
        for (int i = 0; i < 7; i++)
        {
            var row = new GameObject("row" + i).AddComponent<UIWidget>();
            row.transform.parent = list.transform;
            row.height = 50;
            row.transform.localPosition = new Vector3(0f, -25f - 50f * i, 0f);
        }
        Func<float, float> drag = up =>
        {
            UICamera.Notify(list, "OnPress", true);
            for (int i = 0; i < 5; i++)
            {
                UICamera.Notify(list, "OnDrag", new Vector2(0f, up / 5));
                Engine.Frame();
            }
            UICamera.Notify(list, "OnPress", false);
            var place = float.NaN;
            TestHost.RunFrames(() => { float was = place; place = list.transform.localPosition.y; return place == was; });
            return place;
        };
        try
        {
            // Up within the list: ranks 3 and on come into the view, and nothing is asked.
            Assert.InRange(drag(150f), 100f, 250f);
            Assert.Empty(pulls);
            // On up past the last row, then down past the first: each pull asks once, and the list comes back over its area.
            Assert.Equal(250f, drag(400f), 3);
            Assert.Equal(0f, drag(-600f), 3);
            Assert.Equal(new[] { UIPullToRefresh.Direction.Forward, UIPullToRefresh.Direction.Back }, pulls.ToArray());
        }
        finally
        {
            UnityEngine.Object.Destroy(list);
        }
    }

    [Fact]
    public void AFriendRequestToThePlayerIsApprovedAsTheProfileFindsIt()
    {
        using (ServicesTests.LoadMasterData())
        using (var listener = TestHost.Listen())
        {
            ApplyLogin("null", "[]");
            string toMe = Reply("\"friend_requests\":[{\"id\":40,\"from_person_id\":9,\"to_person_id\":7,\"created_at\":0,\"person\":" + Person + "}]");
            var calls = TestHost.ServeOnce(listener, Reply("\"friends\":[]"), APIConfig.responseCommonKey)
                .ContinueWith(t => TestHost.ServeOnce(listener, Reply("\"friend_requests\":[]"), APIConfig.responseCommonKey).Result)
                .ContinueWith(t => TestHost.ServeOnce(listener, toMe, APIConfig.responseCommonKey).Result);
            FriendType? type = null;
            Model.Instance.D.FriendService.GetFriendType(9, t => type = t);
            TestHost.RunFrames(() => type != null);
            Assert.Equal(FriendType.APPROVAL, type);

            var accepted = TestHost.ServeOnce(listener, toMe, APIConfig.responseCommonKey)
                .ContinueWith(t => TestHost.ServeOnce(listener, Reply("\"friend\":{\"person\":" + Person + ",\"is_sns_friend\":false}"), APIConfig.responseCommonKey).Result);
            FriendWithPersonInfo friend = null;
            Model.Instance.D.FriendService.AcceptFriendRequest(9, f => friend = f);
            TestHost.RunFrames(() => friend != null);

            Assert.Equal("/friend/accept_friend_request", accepted.Result.Path);
            Assert.Equal("40", accepted.Result.Form["friend_request_id"]);
            Assert.Equal(9, friend.person.id);
        }
    }

    [Fact]
    public void ATitleReceivedAsARewardIsOwned()
    {
        using (ServicesTests.LoadMasterData())
        using (var listener = TestHost.Listen())
        {
            ApplyLogin("null", "[]");
            var retrieved = TestHost.ServeOnce(listener, Reply("\"rewards\":[{\"id\":5,\"game_element_type\":60,\"element_m_id\":1,\"amount\":1}]," +
                "\"heroes\":[],\"items\":[],\"limit_break_results\":[]"), APIConfig.responseCommonKey);
            IRewardRetrieveResult result = null;
            Model.Instance.D.RewardService.Retrieve(new List<long> { 5 }, r => result = r);
            TestHost.RunFrames(() => result != null);

            Assert.Equal("/reward/retrieve", retrieved.Result.Path);
            Assert.Equal(new[] { 1 }, Model.Instance.D.PlayerService.OwningTitles.Select(t => t.id));
        }
    }
}

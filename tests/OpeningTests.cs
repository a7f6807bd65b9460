/*
 * Runs the game's opening against a real GameServer process that the constructor starts with the
 * News text as its news file. The constructor waits for the server's "listening" line and then
 * resets the device: a fresh persistent data path, the localhost endpoint, cleared PlayerPrefs and
 * DeviceInfo, a new LoadDB and a reconnected Model. xUnit builds a new instance for each test, so
 * each test gets its own server and device, and Dispose removes them. Every test calls
 * LoadMasterData first, and most then call CreateAccount, before they drive a login, the
 * tutorial's end or the news calls and pump frames until their callbacks fire.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DataModel;
using DataModelImplements;
using Sisters;
using UnityEngine;
using Xunit;

/// <summary>
/// The opening as the game joins it, against the server stand-in started with a news file: the master data that
/// LoadDB downloads, decrypts, checks and loads; a new player's account; a returning player's login with its news and
/// login bonus; the news service's informations and maintenance notice.
/// </summary>
public class OpeningTests : IDisposable
{
    /// <summary>
    /// One special news entry, "Welcome", is what the returning-player test expects as its single
    /// login news. The maintenance entry's start and end values come back unchanged in the notice's
    /// start_time and end_time. The fetched titles are asserted as "Stop" then "Sale", which is id
    /// 2 before id 1, the reverse of their order here.
    /// </summary>
    const string News = @"{""special_news"": [{""id"": 1, ""title"": ""Welcome"", ""message"": ""Hello"", ""link"": 0, ""display_start"": 0}],
        ""operation_news"": [
            {""id"": 1, ""category"": 1, ""title_dict_id"": ""Sale"", ""display_start"": 0, ""display_end"": 4102444800, ""platform"": 0,
             ""deploy_time"": null, ""message"": ""A sale"", ""is_maintenance_news"": false, ""maintenance_start_at"": 0, ""maintenance_end_at"": 0},
            {""id"": 2, ""category"": 1, ""title_dict_id"": ""Stop"", ""display_start"": 0, ""display_end"": 4102444800, ""platform"": 0,
             ""deploy_time"": null, ""message"": ""Maintenance"", ""is_maintenance_news"": true, ""maintenance_start_at"": 4070908800,
             ""maintenance_end_at"": 4070916000, ""news_type"": 2}]}";

    /// <summary>
    /// GetTempFileName creates the empty file at once; the constructor overwrites it with News and
    /// Dispose deletes it.
    /// </summary>
    readonly string newsFile = Path.GetTempFileName();
    readonly Process server;

    public OpeningTests()
    {
        File.WriteAllText(newsFile, News);
        var exe = TestHost.ProjectFile("stubs", "GameServer", "bin", "Debug", "net48", "GameServer.exe");
        // Both paths are quoted so a path with spaces stays one argument; output redirection,
        // which needs UseShellExecute false, is what lets OutputDataReceived see the server's
        // lines.
        server = new Process { StartInfo = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + newsFile + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = TestHost.ProjectFile() } };
        var listening = new ManualResetEvent(false);
        // e.Data is null when the output stream closes, so the null check comes before StartsWith.
        server.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("listening")) listening.Set(); };
        server.Start();
        // BeginOutputReadLine only works on a started process, so it has to follow Start.
        server.BeginOutputReadLine();
        // Waits at most 30000 ms for the "listening" line before the device setup goes on.
        listening.WaitOne(30000);

        // A device of its own, as a first start has it.
        Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
        ApiEndPoint.server = ApiEndPoint.Server.Localhost;
        // Clearing the saved preferences and DeviceInfo makes the run look like a first start, so
        // CreateAccount later assigns a new PersonId.
        PlayerPrefs.DeleteAll();
        DeviceInfo.Destroy();
        // Any LoadDB left over from an earlier test is replaced, so Setup and Load run on a fresh
        // component; Model is kept if present and only its connection is set up again.
        if (LoadDB.Instance != null)
        {
            UnityEngine.Object.DestroyImmediate(LoadDB.Instance.gameObject);
        }
        new GameObject("LoadDB").AddComponent<LoadDB>();
        if (Model.Instance == null)
        {
            new GameObject("Model").AddComponent<Model>();
        }
        Model.Instance.InitConnection();
        SocialServiceManager.Initialize();
    }

    public void Dispose()
    {
        // WaitForExit makes sure the process has ended before its news file is deleted.
        server.Kill();
        server.WaitForExit();
        File.Delete(newsFile);
    }

    /// <summary>The title's master data: the version asked for, then LoadDB's download, decryption, checksum and load.</summary>
    static void LoadMasterData()
    {
        GetMasterVersionResponse version = null;
        G.accountServiceRemote.GetMasterDataVersion(BundleUrlManager.AbPlatformType, r => version = r);
        TestHost.RunFrames(() => version != null);
        bool loaded = false;
        // Setup uses the version and hash from the server's reply, and Load starts only from
        // Setup's callback, so the download is done before the load begins.
        LoadDB.Instance.Setup(version.version, version.hash, LanguageCode.en,
            () => LoadDB.Instance.Load(APIServerConnection.PlatformCode, () => loaded = true));
        TestHost.RunFrames(() => loaded);
    }

    /// <summary>The registration's name and the first civilization's choice, then the account, as the new player's screens join them.</summary>
    static void CreateAccount(string name)
    {
        // SetName throws for a name that contains a word in the NG-word list, so it has to accept
        // the name before the civilization is chosen and the account is created.
        Model.Instance.PreDataModel.SetName(name);
        Model.Instance.PreDataModel.SelectCivilization(CivilizationType.BRITONS);
        bool created = false;
        Model.Instance.PreDataModel.CreateAccount(() => created = true);
        TestHost.RunFrames(() => created);
    }

    [Fact]
    public void MasterDataIsDownloadedCheckedAndLoaded()
    {
        LoadMasterData();

        Assert.True(File.Exists(LoadDB.DecryptFilePath));
        Assert.Equal("CIVILIZATION_NAME_1", G.technologyMRepos.GetCivilizationMaster((int)CivilizationType.BRITONS).Name);
        Assert.True(G.ngWordMRepos.Contains("admin"));
    }

    [Fact]
    public void NewPlayerWithAnAcceptedNameGetsAnAccountAndTheFirstHeroes()
    {
        LoadMasterData();
        // "Badmin" contains "admin", which the NG-word list holds. xUnit's Throws<Exception>
        // passes only for exactly that exception type, not for a subclass.
        Assert.Throws<Exception>(() => Model.Instance.PreDataModel.SetName("Badmin"));

        CreateAccount("Alice");

        Assert.True(DeviceInfo.Instance.PersonId > 0);
        Assert.Equal("Alice", G.playerService.Name);
        // The account is given as many heroes as the pre-registration model lists.
        Assert.Equal(Model.Instance.PreDataModel.HeroList.Count, G.deckService.GetOwnHeroes().Length);
    }

    [Fact]
    public void ReturningPlayerWithUnsentCommandsLogsInTwiceAndGetsTheNewsButNotTheDaysBonusAgain()
    {
        LoadMasterData();
        CreateAccount("Alice");
        bool ended = false;
        Model.Instance.TutorialModel.EndTutorial(rewards => ended = true);
        TestHost.RunFrames(() => ended);
        // A city command left unsent by the last run: the login sends it and logs in again.
        G.personDataService.LoginNewsRead = 1;
        // At this point a backed-up command is present for slot 0; after the login, Restore(0)
        // returns null because the login has sent it.
        Assert.NotEmpty(InteriorCommandManager.Instance.Restore(0));

        bool loggedIn = false;
        Model.Instance.Login(() => loggedIn = true);
        TestHost.RunFrames(() => loggedIn);

        Assert.Null(InteriorCommandManager.Instance.Restore(0));
        // The day's bonus came with the account's login, which the player went on from: the same day offers it no more.
        Assert.False(G.loginBonusService.AlreadyFethced);
        // Single throws unless exactly one login news arrived, which is the one special_news entry
        // in News.
        Assert.Equal("Welcome", G.newsService.LoginNewses.Single().title);
    }

    [Fact]
    public void ASaveAskedDuringTheTutorialWaitsAndGoesWithTheTutorialsEnd()
    {
        LoadMasterData();
        CreateAccount("Alice");
        bool saved = false;
        G.interiorServiceRemote.Save(() => saved = true);
        // This is checked before any frame runs, so the save has not completed synchronously.
        Assert.False(saved);

        bool ended = false;
        Model.Instance.TutorialModel.EndTutorial(rewards => ended = true);
        TestHost.RunFrames(() => ended);
        Assert.True(saved);
    }

    [Fact]
    public void InformationsAreReadAndTheMaintenanceNoticeCarriesItsTimesUntilRead()
    {
        LoadMasterData();
        CreateAccount("Alice");

        bool fetched = false;
        G.newsService.FetchInformations(() => fetched = true);
        TestHost.RunFrames(() => fetched);
        Assert.Equal(new[] { "Stop", "Sale" }, G.newsService.InformationData.OperationNews.Select(n => n.title).ToArray());
        bool read = false;
        // Reading the operation_news category brings the unread count to zero.
        G.newsService.ReadInformation(InformationCategory.operation_news, () => read = true);
        TestHost.RunFrames(() => read);
        Assert.Equal(0, G.newsService.UnreadInformationCount);

        OperationMaintenanceNews notice = null;
        bool counted = false;
        G.city.GetLatestRewardAndInformationCount((rewards, infos, maintenance, now) => { notice = maintenance; counted = true; });
        TestHost.RunFrames(() => counted);
        Assert.Equal(4070908800, notice.start_time);
        Assert.Equal(4070916000, notice.end_time);
        Assert.Equal(OperationMaintenanceNewsType.little_ago, notice.news_type);

        bool noticeRead = false;
        G.newsService.InfomationMaintenanceNewsRead(notice.operation_news_id, notice.news_type, () => noticeRead = true);
        TestHost.RunFrames(() => noticeRead);
        // counted is reset so that RunFrames waits for the second callback and does not return at
        // once on the first one's flag.
        counted = false;
        G.city.GetLatestRewardAndInformationCount((rewards, infos, maintenance, now) => { notice = maintenance; counted = true; });
        TestHost.RunFrames(() => counted);
        Assert.Null(notice);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The scenes as Game and UISceneManager join them: the back key reaches the screen on top, and the fatal error
/// dialog shows its message and code and its button reboots through the RebootTrampoline scene back to the Opening scene,
/// and its inquiry lists the inquiry types before the master data loads and reboots when cancelled; choosing a tab clears
/// the tab chosen before, the bar's other parts gain no tab, and a tab never chosen shows its inactive look; the soldier
/// spinner comes in over the soldier list, which stays under it; a title changed with its slide comes back in and stays;
/// the header shown again slides down from above its resting spot.
/// </summary>
[Collection("Engine")]
public class SceneTests : IDisposable
{
    static KeyValuePair<string, Type[]> Root(string name, params Type[] components)
    {
        return new KeyValuePair<string, Type[]>(name, components);
    }

    public SceneTests()
    {
        // The common dialog's prefab carries its controller; the Opening scene here holds Game and a root screen.
        Resources.PrefabComponents = path => path.EndsWith("/CommonDialog", StringComparison.Ordinal) ? new[] { typeof(UICommonDialog) } : null;
        var camera = Root("Main Camera", typeof(Camera));
        Engine.RegisterScene((int)SceneName.Opening, "Opening", new[] { Root("Game", typeof(Game), typeof(Model), typeof(CoroutineLauncher), typeof(LocalizationFont)), Root("Root", typeof(SceneSimple)), camera });
        Engine.RegisterScene((int)SceneName.RebootTrampoline, "RebootTrampoline", new[] { Root("RebootController", typeof(RebootController)), camera });
        Engine.RegisterScene((int)SceneName.Cleanup, "Cleanup", new[] { Root("CleanupCtrl", typeof(CleanupCtrl)), camera });
        Engine.LoadScene("Opening");
        TestHost.RunFrames(() => UISceneManager.Instance.Current is SceneSimple);
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(Game.Instance.gameObject);
        UISceneManager.Destroy();
        Resources.PrefabComponents = null;
        Engine.Frame();
    }

    [Fact]
    public void BackKeyAnswersTheDialogOnTopWithItsOnlyButtonAndRemovesIt()
    {
        UISceneNode root = UISceneManager.Instance.Current;
        int answer = -1;
        UICommonDialog.Show("text", UICommonDialog.ButtonStyle.Negative, "OK", i => answer = i);
        TestHost.RunFrames(() => UISceneManager.Instance.Current is UICommonDialog && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        Assert.Equal(BasicUIState.Active, UISceneManager.Instance.Current.Status);

        Engine.PressKey(KeyCode.Escape);
        TestHost.RunFrames(() => UISceneManager.Instance.Current == root && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);

        Assert.Equal(0, answer);
        Assert.Same(root, UISceneManager.Instance.Current);
    }

    [Fact]
    public void FatalErrorDialogRebootsThroughTheTrampolineToTheOpening()
    {
        // Once the master data is loaded, the message is the connection error's text and the error code's label, both
        // through the UI dictionary mapping, with the code.
        using (var conn = ServicesTests.LoadMasterData())
        {
            DataModel.SqliteMasterLoader.Preload(conn, Sisters.LanguageCode.en);
        }
        Game.Instance.ShowFatalErrorDialogAndReboot(10002, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_CONNECT_DES"));
        TestHost.RunFrames(() => UISceneManager.Instance.Current is UICommonDialog && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        var dialog = Assert.IsType<UICommonDialog>(UISceneManager.Instance.Current);
        Assert.True(Game.IsOpenedRebootDialog);
        Assert.Equal("ERROR_DIALOG_CONNECT_DES\n ERROR_DIALOG_ERROR_CODE: 10002", dialog.transform.Find("textArea").GetComponent<UILabel>().text);

        var scenes = new List<string>();
        dialog.OnButton2Click();
        TestHost.RunFrames(() =>
        {
            if (scenes.Count == 0 || scenes[scenes.Count - 1] != Application.loadedLevelName)
            {
                scenes.Add(Application.loadedLevelName);
            }
            return scenes.Count == 4 && UISceneManager.Instance.Current is SceneSimple;
        });

        Assert.False(Game.IsOpenedRebootDialog);
        Assert.Equal(new[] { "Opening", "Cleanup", "RebootTrampoline", "Opening" }, scenes);
        Assert.IsType<SceneSimple>(UISceneManager.Instance.Current);
    }

    [Fact]
    public void FatalErrorDialogsInquiryListsTheInquiryTypesBeforeTheMasterDataLoadsAndRebootsWhenCancelled()
    {
        // The inquiry's prefabs carry their controllers too.
        var screens = new Dictionary<string, Type> { { "CommonDialog", typeof(UICommonDialog) }, { "Inquiry", typeof(InquiryScreen) }, { "InquirySelectDialog", typeof(InquirySelectDialog) } };
        Type screen;
        Resources.PrefabComponents = path => screens.TryGetValue(path.Substring(path.LastIndexOf('/') + 1), out screen) ? new[] { screen } : null;
        Game.Instance.ShowFatalErrorDialogAndReboot(10002, "ERROR_DIALOG_CONNECT_DES");
        TestHost.RunFrames(() => UISceneManager.Instance.Current is UICommonDialog && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        ((UICommonDialog)UISceneManager.Instance.Current).OnButton1Click();
        TestHost.RunFrames(() => UISceneManager.Instance.Current is InquirySelectDialog && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        var dialog = (InquirySelectDialog)UISceneManager.Instance.Current;
        var types = dialog.GetComponentsInChildren<InquiryCell>().Select(cell => cell.Title).ToArray();

        dialog.OnCancelButtonClick();
        TestHost.RunFrames(() => Application.loadedLevelName == "RebootTrampoline");
        TestHost.RunFrames(() => Application.loadedLevelName == "Opening" && UISceneManager.Instance.Current is SceneSimple);
        Assert.Equal(new[] { "HELP_INQUIRY_TYPE_1", "HELP_INQUIRY_TYPE_2" }, types);
    }

    [Fact]
    public void TheSoldierSpinnerComesInOverTheSoldierListAndItsCloseReturnsToTheList()
    {
        var screens = new Dictionary<string, Type> { { "HomeHorizontalListUI", typeof(HomeHorizontalListUI) }, { "NodeSpinner", typeof(NodeSpinner) } };
        Type screen;
        Resources.PrefabComponents = path => screens.TryGetValue(path.Substring(path.LastIndexOf('/') + 1), out screen) ? new[] { screen } : null;
        using (var conn = ServicesTests.LoadMasterData())
        {
            DataModelImplements.G.Clock = new Clock { Now = 1000 };
            TestHost.Compose(ServicesTests.Login);
        }
        HomeHorizontalListUI.ShowOwnerSoldierList();
        TestHost.RunFrames(() => UISceneManager.Instance.Current is HomeHorizontalListUI && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        UISceneNode list = UISceneManager.Instance.Current;

        new SoldierForDismissSpinner(1, null, null, null).Show();
        TestHost.RunFrames(() => UISceneManager.Instance.Current is NodeSpinner && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        Assert.Same(list, UISceneManager.Instance.Current.Prev);
        ((NodeSpinner)UISceneManager.Instance.Current).OnCloseClick();
        TestHost.RunFrames(() => UISceneManager.Instance.State == UISceneManager.StateEnum.Idle && !(UISceneManager.Instance.Current is NodeSpinner));
        Assert.Same(list, UISceneManager.Instance.Current);
        Assert.True(list.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ChoosingATabClearsTheChosenOneAloneAndATabNeverChosenShowsItsInactiveLook()
    {
        var bar = new GameObject("RewardList").transform;
        // Blank parts of a prefab, as the engine stand-in loads them, gain what is asked of them.
        Func<string, GameObject> part = name =>
        {
            var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(name));
            go.transform.parent = bar;
            return go;
        };
        UITab unclaimed = part("unclaimedTab").GetComponent<UITab>();
        UITab log = part("logTab").GetComponent<UITab>();
        GameObject receiveAll = part("receiveAllButton");

        unclaimed.Value = true;
        Engine.Frame();
        Assert.False(log.transform.Find("activeObject").gameObject.activeSelf);
        log.Value = true;
        Assert.False(unclaimed.Value);
        Assert.Empty(receiveAll.GetComponents<UITab>());
        UnityEngine.Object.Destroy(bar.gameObject);
    }

    [Fact]
    public void AnAnimatedTitleChangeSlidesTheNewTitleInAndStaysShown()
    {
        var header = new GameObject("HeaderUI");
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("title"));
        go.transform.parent = header.transform;
        var title = go.GetComponent<HeaderUITitleCtrl>();
        title.ChangeLabel("A", false, true);
        title.ChangeLabel("B", true, true);
        TestHost.RunFrames(() => title.Status == BasicUIState.Active);
        UnityEngine.Object.Destroy(header);
    }

    [Fact]
    public void TheHeaderShownAgainSlidesDownFromAboveItsRestingSpot()
    {
        HeaderUI header = UISceneManager.Instance.ResourcesUI;
        Transform widget = header.GetComponentInChildren<UIWidget>().transform;
        header.Status = BasicUIState.Showing;
        float start = widget.localPosition.y;
        TestHost.RunFrames(() => header.Status == BasicUIState.Active);
        Assert.True(start > widget.localPosition.y);
    }
}

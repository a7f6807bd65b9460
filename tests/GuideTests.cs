/*
 * Runs guide steps against a real Opening scene whose UI screens come from prefabs, with their
 * components supplied through Resources.PrefabComponents. The constructor loads the scene, runs
 * frames until SceneSimple is current, and only then composes the services from the login reply.
 * Each test opens a screen, waits for UISceneManager to be idle, calls the step's Update to place
 * or hide the finger under a fresh guide transform, and sends OnClick through UICamera to check
 * which tap completes the step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModelImplements;
using UnityEngine;
using Xunit;

/// <summary>
/// The first objective's guide (a farm) in the build list: its cell step points the finger at the farm's cell and
/// ends at that cell's tap alone.
/// </summary>
[Collection("Engine")]
public class GuideTests : IDisposable
{
    /// <summary>
    /// Held for the whole test and closed in Dispose.
    /// </summary>
    private readonly Mono.Data.Sqlite.SqliteConnection conn = ServicesTests.LoadMasterData();

    public GuideTests()
    {
        // Chooses the components a loaded prefab gets from its path; any other path gets null,
        // meaning no components are added.
        Resources.PrefabComponents = path => path.EndsWith("/HomeHorizontalListUI", StringComparison.Ordinal) ? new[] { typeof(HomeHorizontalListUI) }
            : path == ResType.HOME_BUILDING_LIST_CELL ? new[] { typeof(BuildingListCell) }
            : path.EndsWith("/HomeMenuDialog", StringComparison.Ordinal) ? new[] { typeof(HomeMenuDialog) }
            : path.EndsWith("/CommonDialog", StringComparison.Ordinal) ? new[] { typeof(UICommonDialog) } : null;
        Engine.RegisterScene((int)SceneName.Opening, "Opening", new[] { new KeyValuePair<string, Type[]>("Game", new[] { typeof(Game), typeof(Model) }),
            new KeyValuePair<string, Type[]>("Root", new[] { typeof(SceneSimple) }) });
        Engine.LoadScene("Opening");
        // Runs frames until the scene manager reports SceneSimple, so the scene is ready before
        // the services are composed.
        TestHost.RunFrames(() => UISceneManager.Instance.Current is SceneSimple);
        G.Clock = new Clock { Now = 1000 };
        TestHost.Compose(ServicesTests.Login);
    }

    public void Dispose()
    {
        // Teardown undoes the constructor: the game object, the scene manager and the prefab map
        // are cleared, and the last frame lets Unity's deferred destroys happen.
        UnityEngine.Object.Destroy(Game.Instance.gameObject);
        UISceneManager.Destroy();
        Resources.PrefabComponents = null;
        conn.Dispose();
        Engine.Frame();
    }

    [Fact]
    public void TheFarmsCellStepPointsAtTheFarmsCellAndEndsAtItsTapAlone()
    {
        // The one row of objective 1's sequence that selects a building cell; its target value
        // tells the step which cell to point at.
        var row = Model.Instance.D.ObjectiveService.GetSequenceList(1).Single(s => s.Command == Sisters.GuideCommand.select_building_cell);
        HomeHorizontalListUI.ShowBuildingList();
        TestHost.RunFrames(() => UISceneManager.Instance.Current is HomeHorizontalListUI && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        var guide = new GameObject("guide").transform;
        var step = new GuideSelectBuildingCellCommand(guide, row.TargetValue);
        // The first Update puts the finger under the guide transform, at the farm cell's button.
        step.Update();

        var cells = UISceneManager.Instance.Current.GetComponentsInChildren<BuildingListCell>();
        var farm = cells.Single(c => c.transform.Find("soldierNameLabel").GetComponent<UILabel>().text == "BUILDING_NAME_2");
        Assert.Equal(farm.executeButton.transform.position, guide.GetChild(0).position);
        // Tapping any other cell must leave the step unfinished.
        UICamera.Notify(cells.First(c => c != farm).executeButton.gameObject, "OnClick", null);
        step.Update();
        Assert.False(step.IsComplete);
        UICamera.Notify(farm.executeButton.gameObject, "OnClick", null);
        step.Update();
        Assert.True(step.IsComplete);
    }

    [Fact]
    public void TheScreenTransitionStepPointsAtNothingOnAnotherScreenAndItsTargetsTapLeavesItWaiting()
    {
        var guide = new GameObject("guide").transform;
        // Made before the menu is shown, so it starts on a different screen from its target.
        var step = new GuideScreenTransitionCommand(guide, 2);
        HomeMenuDialog.Show();
        TestHost.RunFrames(() => UISceneManager.Instance.Current is HomeMenuDialog && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        step.Update();

        // No finger is placed while another screen is current.
        Assert.Equal(0, guide.childCount);
        UICamera.Notify(((Component)((IGuideObjectiveNode)UISceneManager.Instance.Current).GetGuideTarget()).gameObject, "OnClick", null);
        step.Update();
        Assert.False(step.IsComplete);
    }

    [Fact]
    public void TheScreenTransitionStepUnderADialogHidesItsFingerAndEndsAtItsOwnScreensTargetAlone()
    {
        HomeMenuDialog.Show();
        TestHost.RunFrames(() => UISceneManager.Instance.Current is HomeMenuDialog && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        var menu = UISceneManager.Instance.Current;
        var guide = new GameObject("guide").transform;
        var step = new GuideScreenTransitionCommand(guide, 2);
        step.Update();
        // A dialog on top of the menu becomes the current screen.
        UICommonDialog.Show("", UICommonDialog.ButtonStyle.Positive, "OK");
        TestHost.RunFrames(() => UISceneManager.Instance.Current is UICommonDialog && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        step.Update();

        // The finger is kept but hidden while the dialog covers the menu.
        Assert.False(guide.GetChild(0).gameObject.activeSelf);
        UICamera.Notify(UISceneManager.Instance.Current.transform.Find("button0").gameObject, "OnClick", null);
        step.Update();
        Assert.False(step.IsComplete);
        // The menu's own first target, tapped directly, is the only tap that finishes the step.
        UICamera.Notify(((Component)((List<object>)menu.GetTarget())[0]).gameObject, "OnClick", null);
        step.Update();
        Assert.True(step.IsComplete);
    }
}

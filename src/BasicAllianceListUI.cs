using System;
using System.Collections.Generic;
using Daughters;
using Sisters;
using UnityEngine;

/// <summary>
/// The base of the alliance list screens (board, scout board, revenge board, members): the list area and the
/// content it shows. Showing the screen sets it up and shows the list. The Show methods open each screen with
/// its content loaded.
/// </summary>
public class BasicAllianceListUI : BasicAllianceWidget
{
    [SerializeField] protected UIJITContent scrollArea;

    protected AllianceContentProvide listCtrl;

    public T GetContent<T>() where T : class
    {
        return listCtrl as T;
    }

    /// <summary>Sets up the screen's own parts when it is shown, before the list.</summary>
    public virtual void InitializeSet()
    {
    }

    public override string Name
    {
        get { return listCtrl != null ? listCtrl.Name : base.Name; }
    }

    /// <summary>A list opened from another alliance screen goes back to it.</summary>
    public override UISceneAttributes Attributes
    {
        get { return UISceneAttributes.ButtonBack | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame; }
    }

    protected override void OnShowing()
    {
        InitializeSet();
        var list = listCtrl as AllianceListContent;
        if (list != null && list.IsApplicants)
        {
            list.RefreshApplicants();
        }
        if (listCtrl != null)
        {
            listCtrl.SetupListView();
        }
        base.OnShowing();
    }

    public override void OnUnspawn()
    {
        base.OnUnspawn();
        if (scrollArea != null)
        {
            scrollArea.Empty();
            scrollArea.proto = null;
        }
        listCtrl = null;
    }

    public static void ShowBbsBoard()
    {
        var command = AllianceBbsContent.GetPrelaodCommand();
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, delegate
        {
            UISceneManager.Instance.AddScreen(ResType.ALLIANCE_BBS_PREFAB, new TransitionBottom(), CategoryEnum.Alliance, go =>
            {
                var ui = go.GetComponent<AllianceBbsCtrl>();
                var content = new AllianceBbsContent(ui.scrollArea.transform, ui.scrollArea, ui);
                content.SetupList(command.bbsLists);
                ui.listCtrl = content;
            });
        });
    }

    public static void ShowAllianceScoutBoard()
    {
        var command = AllianceScoutBoardContent.GetPrelaodCommand();
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, delegate
        {
            UISceneManager.Instance.AddScreen(ResType.ALLIANCE_SCOUT_BOARD_PREFAB, new TransitionBottom(), CategoryEnum.Alliance, go =>
            {
                var ui = go.GetComponent<AllianceScoutBoardCtrl>();
                var content = new AllianceScoutBoardContent(ui.scrollArea.transform, ui.scrollArea);
                content.SetupAlliancesInfo(command.boardInfo);
                ui.listCtrl = content;
            });
        });
    }

    public static void ShowAllianceRevengeBoard()
    {
        var command = AllianceRevengeContent.GetPreloadCommand();
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, delegate
        {
            UISceneManager.Instance.AddScreen(ResType.ALLIANCE_REVENGE_PREFAB, new TransitionBottom(), CategoryEnum.Alliance, go =>
            {
                var ui = go.GetComponent<BasicAllianceListUI>();
                var content = new AllianceRevengeContent(ui.scrollArea.transform, ui.scrollArea);
                content.Setup(command.RevengeList);
                ui.listCtrl = content;
            });
        });
    }

    public static void ShowAllianceEmblem()
    {
        UISceneManager.Instance.AddScreen(ResType.ALLIANCE_EMBLEM_LIST_PREFAB, new TransitionBottom(), CategoryEnum.Alliance);
    }

    public static void ShowAllianceRanking()
    {
        UISceneManager.Instance.AddScreen(ResType.ALLIANCE_RANKING_PREFAB, new TransitionBottom(), CategoryEnum.Alliance);
    }

    /// <summary>
    /// The members of an alliance: of the player's own when alliance is null or is the player's,
    /// else of the alliance given. onPersonSelected is told the person id of a row tapped.
    /// </summary>
    public static void ShowAllianceMemberList(OtherAlliance alliance = null, Action<int> onPersonSelected = null)
    {
        var service = Model.Instance.D.AllianceService;
        bool isMine = alliance == null || (service.MyAlliance != null && service.MyAlliance.ID == alliance.ID);
        PrivateAlliance mine = null;
        IList<AllianceMemberWithPersonInfo> members = null;
        var command = new AllianceListContent.PreloadCommand(done =>
        {
            if (isMine)
            {
                service.GetAllianceInfo((a, list) => { mine = a; members = list; done(); });
            }
            else
            {
                service.GetOtherAllianceMemberInfo(alliance.ID, list => { members = list; done(); }, done);
            }
        });
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, delegate
        {
            UISceneManager.Instance.AddScreen(ResType.ALLY_LIST, new TransitionBottom(), CategoryEnum.Alliance, go =>
            {
                var ui = go.GetComponent<AllyList>();
                var content = new AllianceListContent(ui.scrollArea.transform, ui.scrollArea);
                if (isMine)
                {
                    content.SetupListMember(mine, members);
                }
                else
                {
                    content.SetupListMember(alliance, members);
                }
                content.MarkFirstSetup();
                content.OnPersonSelected = onPersonSelected;
                ui.listCtrl = content;
            });
        });
    }

    /// <summary>The players who applied to join the player's alliance; onPersonSelected is told the person id of a row tapped.</summary>
    public static void ShowApplicants(Action<int> onPersonSelected)
    {
        var service = Model.Instance.D.AllianceService;
        IList<AllianceJoinAppWithPersonInfo> applicants = null;
        var command = new AllianceListContent.PreloadCommand(done =>
        {
            service.GetAllianceJoinApplicationList(list => { applicants = list; done(); }, done, done);
        });
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, delegate
        {
            UISceneManager.Instance.AddScreen(ResType.APPLICANTS, new TransitionBottom(), CategoryEnum.Alliance, go =>
            {
                var ui = go.GetComponent<BasicAllianceListUI>();
                var content = new AllianceListContent(ui.scrollArea.transform, ui.scrollArea);
                content.SetupListApplicant(service.MyAlliance, applicants);
                content.OnPersonSelected = onPersonSelected;
                ui.listCtrl = content;
            });
        });
    }

    /// <summary>The contribution screen of the player's alliance, on the tab given.</summary>
    public static void ShowAllianceContribution(AllianceContributionCtrl.Tabs tab)
    {
        AllianceContributionCtrl.Show(tab);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Daughters;
using DataModel;
using Sisters;

/// <summary>
/// The rows of the alliance member list (AllyList): the members of the player's own alliance or
/// of another one, or the players who applied to join the player's alliance. Each row is an
/// AllyCell that opens the person's profile.
/// </summary>
public class AllianceListContent : AllianceContentProvide
{
    private List<AllianceMemberWithPersonInfo> members;
    private IList<AllianceJoinAppWithPersonInfo> applicants;
    private bool firstSetup;
    private MultipleSelectedColumn[] sortSetting;

    /// <summary>Told the person id of a row that is tapped.</summary>
    public Action<int> OnPersonSelected;

    public AllianceListContent(Transform root, UIJITContent listView) : base(root, listView)
    {
    }

    /// <summary>The player's own alliance, when the list is of it; else null.</summary>
    public PrivateAlliance PrivateAlliance { get; private set; }

    /// <summary>The alliance the list is of.</summary>
    public OtherAlliance OtherAlliance { get; private set; }

    public bool isOwnerAlliance
    {
        get { return PrivateAlliance != null; }
    }

    public bool IsLeaderOfAlliance
    {
        get { return isOwnerAlliance && PrivateAlliance.MasterPerson.ID == Model.Instance.D.PlayerService.ID; }
    }

    /// <summary>
    /// True the first time it is read after the list was filled for opening the screen: that
    /// showing has the members just loaded, later showings take them again from the service.
    /// </summary>
    public bool IsMyAllianceFirstSetup
    {
        get
        {
            var first = firstSetup;
            firstSetup = false;
            return first;
        }
    }

    public bool IsApplicants
    {
        get { return applicants != null; }
    }

    /// <summary>Members of the player's own alliance.</summary>
    public void SetupListMember(PrivateAlliance alliance, IList<AllianceMemberWithPersonInfo> list)
    {
        PrivateAlliance = alliance;
        SetupListMember((OtherAlliance)alliance, list);
    }

    /// <summary>Members of an alliance.</summary>
    public void SetupListMember(OtherAlliance alliance, IList<AllianceMemberWithPersonInfo> list)
    {
        OtherAlliance = alliance;
        if (!(alliance is PrivateAlliance))
        {
            PrivateAlliance = null;
        }
        applicants = null;
        members = new List<AllianceMemberWithPersonInfo>(list ?? new List<AllianceMemberWithPersonInfo>());
    }

    /// <summary>Players who applied to join the player's alliance.</summary>
    public void SetupListApplicant(PrivateAlliance alliance, IList<AllianceJoinAppWithPersonInfo> list)
    {
        PrivateAlliance = alliance;
        OtherAlliance = alliance;
        members = null;
        applicants = list ?? new List<AllianceJoinAppWithPersonInfo>();
    }

    /// <summary>Takes the applicants again from the service, which has dropped those approved or refused since.</summary>
    public void RefreshApplicants()
    {
        Model.Instance.D.AllianceService.GetAllianceJoinApplicationList(list => applicants = list, delegate { }, delegate { });
        AdjustStartIndex();
    }

    /// <summary>The list was filled for opening the screen.</summary>
    public void MarkFirstSetup()
    {
        firstSetup = true;
    }

    /// <summary>Keeps the first shown row inside the list after it has changed.</summary>
    public void AdjustStartIndex()
    {
        startIndex = Mathf.Clamp(startIndex, 0, Mathf.Max(Len - 1, 0));
    }

    public void SortData(AllyList.Order order)
    {
        if (members == null)
        {
            return;
        }
        switch (order)
        {
            case AllyList.Order.JOIN_ASC:
                members = members.OrderBy(m => m.Joined_at).ToList();
                break;
            case AllyList.Order.JOIN_DESC:
                members = members.OrderByDescending(m => m.Joined_at).ToList();
                break;
            case AllyList.Order.LOGIN_ASC:
                members = members.OrderBy(m => m.person.LastLoginAt).ToList();
                break;
            case AllyList.Order.LOGIN_DESC:
                members = members.OrderByDescending(m => m.person.LastLoginAt).ToList();
                break;
        }
        startIndex = 0;
        SetupListView();
    }

    /// <summary>The one column of the sort dialog, in the order of AllyList.Order.</summary>
    public MultipleSelectedColumn[] CreateSortDialogContents()
    {
        if (sortSetting == null)
        {
            sortSetting = new MultipleSelectedColumn[] {
                new SingleSelectedColumn("SORT_ALLIANCE_MEMBER_TITLE", new List<SortDialog.SortCellParam> {
                    SortDialog.CreateParam("SORT_ALLIANCE_MEMBER_JOIN_ASC", SortDialog.IconType.None),
                    SortDialog.CreateParam("SORT_ALLIANCE_MEMBER_JOIN_DESC", SortDialog.IconType.None),
                    SortDialog.CreateParam("SORT_ALLIANCE_MEMBER_LOGIN_ASC", SortDialog.IconType.None),
                    SortDialog.CreateParam("SORT_ALLIANCE_MEMBER_LOGIN_DESC", SortDialog.IconType.None)
                }, true)
            };
        }
        return sortSetting;
    }

    public override int Len
    {
        get { return IsApplicants ? applicants.Count : (members == null ? 0 : members.Count); }
    }

    public override string Name
    {
        get { return IsApplicants ? "ALLIANCE_PENDING_LIST_TITLE" : "ALLIANCE_MEMBER_LIST_TITLE"; }
    }

    public override string CellPrefabPath
    {
        get { return ResType.ALLY_CELL; }
    }

    protected override string ListEmptyKey
    {
        get { return IsApplicants ? "ALLIANCE_PENDING_LIST_NO_USER" : "ALLIANCE_MEMBER_LIST_NO_USER"; }
    }

    protected override void CellAt(int index, GameObject cell)
    {
        var ally = cell.GetComponent<AllyCell>();
        var atlas = LoadThumbnailHelper.Get(IsApplicants ? applicants[index].person.IconGraphic : members[index].person.IconGraphic, CategoryEnum.Alliance);
        if (IsApplicants)
        {
            ally.SetUp(applicants[index], atlas);
        }
        else
        {
            ally.SetUp(members[index], IsLeaderOfAlliance, atlas);
        }
        ally.OnPersonSelected -= PersonSelected;
        ally.OnPersonSelected += PersonSelected;
    }

    private void PersonSelected(int personId)
    {
        if (OnPersonSelected != null)
        {
            OnPersonSelected(personId);
        }
    }

    /// <summary>
    /// Loads what the list screen shows: its background, the hero thumbnails and the rows, which
    /// loadRows fetches and reports done through the action it is given.
    /// </summary>
    public class PreloadCommand : ILoadingIndicatorCommand
    {
        private const string BackgroundPath = "ui-background.unity3d|bg-window-hero";

        private readonly Action<Action> loadRows;
        private int required = 0;
        private int done = 0;

        public PreloadCommand(Action<Action> loadRows)
        {
            this.loadRows = loadRows;
        }

        public bool isDone
        {
            get { return done == required; }
        }

        public void Process()
        {
            if (!ResourceManager.ReserveIfContains(BackgroundPath, null))
            {
                required++;
                ResourceManager.AddLoadRequest<Texture2D>(BackgroundPath, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) => { done++; });
            }
            required++;
            loadRows(() => { done++; });
            required++;
            LoadThumbnailHelper.Load(() => { done++; });
        }
    }
}

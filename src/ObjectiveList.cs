/*
 * Shows the player's objectives under three tabs, event, unachieved and achieved, in a virtualized
 * list with heading rows between groups. Show runs a preload command behind a loading indicator,
 * then spawns the screen and passes it the fetched lists through InitObjectiveLists. That method
 * splits the unachieved objectives into event and non-event lists and records the row of each
 * heading. The nested protocol calls ListCount, GetSubtitle and GetRealIndex to turn a row number
 * into either a heading or an objective. Switching tabs or hiding clears the IsNew flags of the
 * tab being left, and Populate rebuilds the rows, starting at the last tapped objective when there
 * is one.
 */
using DataModel;
using Sisters;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Objective list.
/// </summary>
public class ObjectiveList : UISceneNode
{
    [SerializeField]
    private UIJITContent contentView;
    [SerializeField]
    private UIWidget depthBase;
    [SerializeField]
    private UITab eventTab;
    [SerializeField]
    private UITab unachievedTab;
    [SerializeField]
    private UITab achievedTab;

    /// <summary>
    /// Empty-list notice spawned by Populate when the tab has no rows and unspawned by CleanUp;
    /// null while not shown.
    /// </summary>
    private GameObject blankListWarning;
    private TabMode mode;

    private IList<PersonObjective> eventUnachieved;
    private IList<PersonObjective> unachieved;
    private IList<PersonObjective> achieved;

    /// <summary>
    /// Set by InitObjectiveLists and cleared on unspawn, so OnEnable refreshes the tabs only once
    /// the lists exist.
    /// </summary>
    private bool isInit;

    /// <summary>
    /// Row count for the current tab: its objectives plus one heading row per entry in extendIndex.
    /// For three event objectives in two groups this is 3 + 2 = 5.
    /// </summary>
    public int ListCount
    {
        get
        {
            int count = 0;

            if (this.mode == TabMode.Event)
            {
                count = this.eventUnachieved.Count;
            }
            else if (this.mode == TabMode.Achieved)
            {
                count = this.achieved.Count;
            }
            else if (this.mode == TabMode.Unachieved)
            {
                count = this.unachieved.Count;
            }

            if (extendIndex[this.mode] != null)
            {
                count += extendIndex[this.mode].Count;
            }
            
            return count;
        }
    }

    /// <summary>
    /// The list for the current tab is indexed by objective position, so a row number must first go
    /// through GetRealIndex.
    /// </summary>
    public IList<PersonObjective> List
    {
        get
        {
            if (this.mode == TabMode.Event)
            {
                return this.eventUnachieved;
            }
            else if (this.mode == TabMode.Achieved)
            {
                return this.achieved;
            }
            else if (this.mode == TabMode.Unachieved)
            {
                return this.unachieved;
            }
            return null;
        }
    }

    public UIAtlas ItemAtlas
    {
        get;
        set;
    }
    
    public UIWidget DepthBase
    {
        get
        {
            return this.depthBase;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // The protocol is attached in Awake, before Populate or ChangeCategory cast it back to
        // ObjectiveListProtocol.
        this.contentView.proto = new ObjectiveListProtocol(this, contentView);
    }

    private void OnEnable()
    {
        if (!this.isInit)
        {
            return;
        }

        // タブの更新
        this.eventTab.UpdateImmediate();
        this.unachievedTab.UpdateImmediate();
        this.achievedTab.UpdateImmediate();
    }

    /// <summary>
    /// Heading kinds; None marks a row that holds an objective rather than a heading.
    /// </summary>
    public enum ObjectiveMode
    {
        None = 0,
        Regular,
        Daily,
        Event,
        Guide
    }

    public enum TabMode
    {
        None = 0,
        Event,
        Unachieved,
        Achieved
    }

    /// <summary>
    /// For each tab, maps a heading kind to the row where that heading is drawn; null when the
    /// tab's list is empty, so that tab has no headings.
    /// </summary>
    private IDictionary<TabMode, IDictionary<ObjectiveMode, int>> extendIndex = new Dictionary<TabMode, IDictionary<ObjectiveMode, int>>
    {
        { TabMode.Event,      null},
        { TabMode.Achieved,   null},
        { TabMode.Unachieved, null}
    };

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public override string Name
    {
        get
        {
            return "OBJECTIVE_MAIN_TITLE";
        }
    }

    /// <summary>
    /// Gets the attributes.
    /// </summary>
    /// <value>The attributes.</value>
    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.ButtonClose |
                   UISceneAttributes.ResourcesUI |
                   UISceneAttributes.WeakHeader |
                   UISceneAttributes.WeakFrame |
                   UISceneAttributes.SubRoot;
        }
    }

    public void InitObjectiveLists(IList<PersonObjective> uncleared, IList<PersonObjective> cleared, TabMode mode = TabMode.Unachieved)
    {
        this.isInit = true;

        // Reset so headings from an earlier call do not remain for a list that is now empty.
        extendIndex[TabMode.Event] = null;
        extendIndex[TabMode.Achieved] = null;
        extendIndex[TabMode.Unachieved] = null;

        this.achieved = cleared;
        this.mode = mode;

        // Unachieved objectives are split by IsEvent, with event ones going to the Event tab and
        // the rest to the Unachieved tab; achieved ones stay in one list.
        this.unachieved = new List<PersonObjective>(uncleared.Count);
        this.eventUnachieved = new List<PersonObjective>(uncleared.Count);

        for (int i = 0; i < uncleared.Count; i++)
        {
            if (uncleared[i].IsEvent)
            {
                this.eventUnachieved.Add(uncleared[i]);
            }
            else
            {
                this.unachieved.Add(uncleared[i]);
            }
        }

        if (this.eventUnachieved.Count != 0)
        {
            IDictionary<ObjectiveMode, int> modeIndex = new Dictionary<ObjectiveMode, int>(this.eventUnachieved.Count);
            int count = this.eventUnachieved.Count, addIndex = 0;
            for (int i = 0; i < count; ++i)
            {
                // The first heading is at row 0, and a later one starting at objective i is at i +
                // 1 because one heading sits above it. Example: daily, daily, event puts Daily at
                // row 0 and Event at row 3, with the objectives at rows 1, 2 and 4. This holds
                // only when each kind is contiguous and at most two kinds appear.
                addIndex = (0 < i) ? i + 1 : 0;
                
                if (eventUnachieved[i].IsDaily)
                {
                    if (!modeIndex.ContainsKey(ObjectiveMode.Daily))
                    {
                        modeIndex.Add(ObjectiveMode.Daily, addIndex);
                    }
                }
                else
                {
                    if (!modeIndex.ContainsKey(ObjectiveMode.Event))
                    {
                        modeIndex.Add(ObjectiveMode.Event, addIndex);
                    }
                }
            }
            extendIndex[TabMode.Event] = modeIndex;
        }

        if (this.unachieved.Count != 0)
        {
            IDictionary<ObjectiveMode, int> modeIndex = new Dictionary<ObjectiveMode, int>(this.unachieved.Count);
            int count = this.unachieved.Count, addIndex = 0;
            for (int i = 0; i < count; ++i)
            {
                // Same placement for the Unachieved tab, with guide objectives under Guide and the
                // rest under Regular.
                addIndex = (0 < i) ? i + 1 : 0;

                if (unachieved[i].IsGuide)
                {
                    if (!modeIndex.ContainsKey(ObjectiveMode.Guide))
                    {
                        modeIndex.Add(ObjectiveMode.Guide, addIndex);
                    }
                }
                else
                {
                    if (!modeIndex.ContainsKey(ObjectiveMode.Regular))
                    {
                        modeIndex.Add(ObjectiveMode.Regular, addIndex);
                    }
                }
            }
            extendIndex[TabMode.Unachieved] = modeIndex;
        }

        if (this.achieved.Count != 0)
        {
            IDictionary<ObjectiveMode, int> modeIndex = new Dictionary<ObjectiveMode, int>(this.achieved.Count);
            int count = this.achieved.Count, addIndex = 0;
            for (int i = 0; i < count; ++i)
            {
                // Here the offset is the number of headings already added, so any number of groups
                // fits as long as each kind is contiguous. Example: regular, event, guide puts
                // Regular at 0, Event at 1 + 1 = 2 and Guide at 2 + 2 = 4, with the objectives at
                // rows 1, 3 and 5.
                addIndex = i + modeIndex.Count;

                // Achieved objectives are classed as Daily or Event when IsEvent is set, otherwise
                // as Guide or Regular.
                if (achieved[i].IsEvent)
                {
                    if (achieved[i].IsDaily)
                    {
                        if (!modeIndex.ContainsKey(ObjectiveMode.Daily))
                        {
                            modeIndex.Add(ObjectiveMode.Daily, addIndex);
                        }
                    }
                    else
                    {
                        if (!modeIndex.ContainsKey(ObjectiveMode.Event))
                        {
                            modeIndex.Add(ObjectiveMode.Event, addIndex);
                        }
                    }
                }
                else if (achieved[i].IsGuide)
                {
                    if (!modeIndex.ContainsKey(ObjectiveMode.Guide))
                    {
                        modeIndex.Add(ObjectiveMode.Guide, addIndex);
                    }
                }
                else
                {
                    if (!modeIndex.ContainsKey(ObjectiveMode.Regular))
                    {
                        modeIndex.Add(ObjectiveMode.Regular, addIndex);
                    }
                }
            }
            extendIndex[TabMode.Achieved] = modeIndex;
        }

        // Only selects the tab here; rows are built later by Populate.
        this.UpdateTabView();
    }

    public void ChangeCategory(TabMode mode)
    {
        // Pressing the tab that is already active does nothing, so its read flags and rows are
        // kept.
        if (this.mode == mode)
        {
            return;
        }

        // 既読削除
        ClearReadFlag(this.mode);

        // The last tapped objective is forgotten on a tab switch, so the new tab starts at its
        // first row.
        this.mode = mode;
        (this.contentView.proto as ObjectiveListProtocol).Reset();
        Populate();
    }

    /// <summary>
    /// Returns the heading kind whose row equals index, or None when that row holds an objective.
    /// </summary>
    public ObjectiveMode GetSubtitle(int index)
    {
        if (extendIndex[this.mode] != null)
        {
            foreach (var item in extendIndex[this.mode])
            {
                if (item.Value == index)
                {
                    return item.Key;
                }
            }
        }

        return ObjectiveMode.None;
    }

    /// <summary>
    /// Subtracts one for each heading above the row. Example: with headings at rows 0 and 3, row 4
    /// gives 4 - 2 = 2, the third objective. The result is meaningful only for rows where
    /// GetSubtitle returns None.
    /// </summary>
    public int GetRealIndex(int index)
    {
        int realIndex = index;

        if (extendIndex[this.mode] != null)
        {
            foreach (var item in extendIndex[this.mode])
            {
                if (item.Value < index)
                {
                    realIndex--;
                }
            }
        }

        return realIndex;
    }

    /// <summary>
    /// Raises the unspawn event.
    /// </summary>
    public override void OnUnspawn()
    {
        base.OnUnspawn();
    
        this.isInit = false;
    }

    /// <summary>
    /// Raises the event tab click event.
    /// </summary>
    public void OnEventTabClick()
    {
        ChangeCategory(TabMode.Event);
    }

    /// <summary>
    /// Raises the achieved tab click event.
    /// </summary>
    public void OnAchievedTabClick()
    {
        ChangeCategory(TabMode.Achieved);
    }

    /// <summary>
    /// Raises the unachieved tab click event.
    /// </summary>
    public void OnUnachievedTabClick()
    {
        ChangeCategory(TabMode.Unachieved);
    }

    /// <summary>
    /// Raises the activate event.
    /// </summary>
    protected override void OnActive()
    {
        base.OnActive();
        // Rows are rebuilt each time the screen becomes active, which also applies any remembered
        // tapped objective.
        Populate();
        // チュートリアル
        EasyTutorialUI.ShowObjective(null);
    }
    
    /// <summary>
    /// Raises the hiding event.
    /// </summary>
    protected override void OnHiding()
    {
        base.OnHiding();
        // Leaving the screen marks the current tab's objectives as read, as ChangeCategory does
        // for a tab being left.
        ClearReadFlag(this.mode);
    }

    /// <summary>
    /// Raises the hidden event.
    /// </summary>
    protected override void OnHidden()
    {
        base.OnHidden();
        // Rows and the empty notice are released once the screen is hidden.
        CleanUp();
    }

    private void Populate()
    {
        // cleanup
        CleanUp();

        UpdateTabView();
        
        // 空表示
        if (this.ListCount == 0)
        {
            // CleanUp has just unspawned any earlier notice, so a new one is spawned for each
            // empty populate and no rows are built.
            if (null == this.blankListWarning)
            {
                this.blankListWarning = ResourceManager.Spawn("Prefabs/Common/UI/EmptyListNotification", this.transform, Daughters.CategoryEnum.Objective);
                this.blankListWarning.GetComponent<EmptyListNotification>().AdjustPositionAndDepth(this.depthBase, "OBJECTIVE_DIALOG_EMPTY");
            }
            return;
        }
        
        int selectIndex = 0;
        ObjectiveListProtocol proto = this.contentView.proto as ObjectiveListProtocol;
        // When an objective was tapped earlier, heading rows are skipped while searching for its
        // row, and the list starts there. The stored id is then cleared so it applies once; if the
        // id is not found, row 0 is used.
        if (proto.LastSelectedObjective != -1)
        {
            for (int stepIndex = 0, stepCount = ListCount; stepIndex < stepCount; stepIndex++)
            {
                ObjectiveMode mode = GetSubtitle(stepIndex);
                if (mode == ObjectiveMode.None)
                {
                    PersonObjective objective = List[GetRealIndex(stepIndex)];
                    if (objective.ObjectiveId == proto.LastSelectedObjective)
                    {
                        selectIndex = stepIndex;
                        break;
                    }
                }
            }
            proto.Reset();
        }

        this.contentView.Populate(selectIndex, this.contentView.CenterOnStartIndexOffset);
    }
        
    private void CleanUp()
    {
        this.contentView.Empty();

        if (null != this.blankListWarning)       // 空のときのテキスト
        {
            ResourceManager.Unspawn(this.blankListWarning);
            this.blankListWarning = null;
        }
    }

    /// <summary>
    /// Any mode other than Event or Achieved, None included, clears the flags of the unachieved
    /// list.
    /// </summary>
    private void ClearReadFlag(TabMode m)
    {
        if (m == TabMode.Event)            // Event
        {
            for (int i = 0, count = this.eventUnachieved.Count; i < count; ++i)
            {
                this.eventUnachieved[i].IsNew = false;
            }
        }
        else if (m == TabMode.Achieved)    // 達成済み
        {
            for (int i = 0, count = this.achieved.Count; i < count; ++i)
            {
                this.achieved[i].IsNew = false;
            }
        }
        else                            // 未達成
        {
            for (int i = 0, count = this.unachieved.Count; i < count; ++i)
            {
                this.unachieved[i].IsNew = false;
            }
        }
    }

    /// <summary>
    /// Only turns on the tab that matches the mode; None also selects the Unachieved tab.
    /// </summary>
    private void UpdateTabView()
    {
        if (this.mode == TabMode.Event)
        {
            this.eventTab.Value = true;
        }
        else if (this.mode == TabMode.Achieved)
        {
            this.achievedTab.Value = true;
        }
        else
        {
            this.unachievedTab.Value = true;
        }
    }

    /// <summary>
    /// 表示する.
    /// </summary>
    public static void Show(TabMode mode = TabMode.Unachieved)
    {
        ObjectivePreloadCommand LoadingCommand = new ObjectivePreloadCommand();
        // The atlas and lists read in the callback are the ones the command stored from its own
        // load callbacks.
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(LoadingCommand, () =>
        {
            UISceneManager.Instance.AddScreen(
                  "Prefabs/Objective/ObjectiveList",
                  Daughters.CategoryEnum.Objective,
                  (go) =>
                  {
                      var ml = go.GetComponent<ObjectiveList>();
                      ml.ItemAtlas = LoadingCommand.ItemAtlas;
                      ml.InitObjectiveLists(LoadingCommand.UnAchievedList, LoadingCommand.AchievedList, mode);
                  });
        });
    }

    // ------------------------------------------------------------------------------
    // JITListView Protocol
    // ------------------------------------------------------------------------------

    class ObjectiveListProtocol : JITContentProtocol
    {
        private ObjectiveList parent;
        private UIJITContent listView;

        public override int Len
        {
            get
            {
                // Goes through ListCount, so the length includes heading rows.
                return this.parent.ListCount;
            }
        }

        /// <summary>
        /// Id of the objective last tapped in a cell, or -1 when there is none; Populate uses it to
        /// pick the starting row.
        /// </summary>
        public int LastSelectedObjective
        {
            get;
            private set;
        }

        public ObjectiveListProtocol(ObjectiveList parent, UIJITContent listView)
        {
            this.parent = parent;
            this.listView = listView;

            LastSelectedObjective = -1;
        }

        public override UIWidget CellAt(int index)
        {
            // Rows out of range give null instead of a widget.
            if (index < 0 || Len <= index)
            {
                return null;
            }

            GameObject go;
            ObjectiveMode modeIndex = this.parent.GetSubtitle(index);
            if (modeIndex == ObjectiveMode.None)
            {
                go = ResourceManager.Spawn("Prefabs/Objective/ObjectiveCell", this.listView.transform, Daughters.CategoryEnum.Objective);
                var cell = go.GetComponent<ObjectiveCell>();
                cell.Setup(this.parent.List[this.parent.GetRealIndex(index)]);
                // The handler is removed in Retire, so a cell that is unspawned and spawned again
                // does not keep the old subscription.
                cell.OnObjectiveSelected += OnObjectiveSelected;
            }
            else
            {
                go = ResourceManager.Spawn("Prefabs/Objective/ObjectiveSubtitle", this.listView.transform, Daughters.CategoryEnum.Objective);
                var cell = go.GetComponent<ObjectiveSubtitle>();
                cell.Setup(modeIndex);
            }
            int depth = this.parent.DepthBase.depth + 1;
            // A base depth of -1 gives 0 here, and in that case the spawned widgets keep their own
            // depths.
            if (0 != depth)
            {
                go.transform.SetWidgetDepthsTo(depth);
            }
            return go.GetComponent<UIWidget>();
        }

        public override void Retire(UIWidget cell)
        {
            // Heading rows have no ObjectiveCell, so only objective rows unsubscribe.
            var objectiveCell = cell.GetComponent<ObjectiveCell>();
            if (objectiveCell != null)
            {
                objectiveCell.OnObjectiveSelected -= OnObjectiveSelected;
            }

            ResourceManager.Unspawn(cell.gameObject);
        }

        public void Reset()
        {
            LastSelectedObjective = -1;
        }

        private void OnObjectiveSelected(int objectiveId)
        {
            LastSelectedObjective = objectiveId;
        }
    }

    // ------------------------------------------------------------------------------
    // PreLoad
    // ------------------------------------------------------------------------------


    class ObjectivePreloadCommand : ILoadingIndicatorCommand
    {
        private int count;
        /// <summary>
        /// Starting at -1 keeps isDone false before Process runs, even though count starts at 0.
        /// </summary>
        private int required = -1;

        public bool isDone
        {
            // True once every asynchronous piece counted in required has called back.
            get { return this.required == this.count; }
        }

        public UIAtlas ItemAtlas { get; private set;}

        public IList<PersonObjective> AchievedList { get; private set; }

        public IList<PersonObjective> UnAchievedList { get; private set; }
                
        public void Process()
        {
            this.required = 0;

            // Each screen prefab is either reserved, if already held, or queued for loading; none
            // of them is counted in required.
            if (!ResourceManager.ReserveIfContains("Prefabs/Objective/ObjectiveList"))
            {
                ResourceManager.AddLoadRequest("Prefabs/Objective/ObjectiveList", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Objective/ObjectiveCell"))
            {
                ResourceManager.AddLoadRequest("Prefabs/Objective/ObjectiveCell", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Objective/ObjectiveDetails"))
            {
                ResourceManager.AddLoadRequest("Prefabs/Objective/ObjectiveDetails", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Objective/ObjectiveSubtitle"))
            {
                ResourceManager.AddLoadRequest("Prefabs/Objective/ObjectiveSubtitle", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Common/UI/EmptyListNotification"))
            {
                ResourceManager.AddLoadRequest("Prefabs/Common/UI/EmptyListNotification", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
            }

            var balloonPrefabs = CommonBalloonBase.GetPartsPrefabPathList<ItemBalloon>();
            // required grows by the number of balloon prefabs, and count grows by one on each call
            // of the load callback below.
            this.required += balloonPrefabs.Count;

            ResourceManager.AddLoadRequest(balloonPrefabs, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange,
                                           (t, s) => { count++; });

            this.required++;
            LoadThumbnailHelper.Load(() => { count++; });

            this.required++;
            LoadAtlasHelper.Load("Prefabs/Atlas/ui-ItemAtlas", () => {
                // The loaded item atlas is kept so Show can pass it to the screen as ItemAtlas.
                ItemAtlas = LoadAtlasHelper.Get("Prefabs/Atlas/ui-ItemAtlas", Daughters.CategoryEnum.Objective);
                count++;
            });

            this.required++;
            // One callback delivers both the unachieved and the achieved list, and both are later
            // given to InitObjectiveLists.
            Model.Instance.D.ObjectiveService.GetObjectiveList((unAchievedList, achievedList) =>
            {
                UnAchievedList = unAchievedList;
                AchievedList = achievedList;
                count++;
            });

            this.required++;
            EasyTutorialUI.PreloadObjective(() => { count++; });
        }
    }
}

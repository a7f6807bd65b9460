/*
 * Modal sort dialog of one to three columns that returns each column's chosen indexes, icons and
 * order through one callback. Show validates the columns, loads the prefab whose name ends with
 * the column count, then calls Setup on the loaded component. OnShowing later builds each column
 * into its content slot, so Setup must already have stored the columns. Confirming, or pressing
 * back, packs the columns into a SelectedResult, calls the callback and removes the screen.
 * SortCellParam turns an IconType into the sprite name a cell shows.
 */
using System.Collections.Generic;
using UnityEngine;


public class SortDialog : UISceneNode
{
    public enum SortOrder
    {
        /// <summary>
        /// None is the zero value, so unset entries, such as the result slots of absent columns,
        /// read as None.
        /// </summary>
        None = 0,
        Desc,
        Asc,
    }

    public enum IconType
    {
        None,
        On,
        Off,

        Resource,
        Soldier,
        Decoration,
        CityOther,
        BuildableAll,

        Hp,
        Attack,
        MeleeResistance,
        RangedResistance,
        Mobility,
        AttackRange,
        AttackSpeed,
        DeploymentTime,

        SoldierSwordsman,
        SoldierSpearman,
        SoldierCavalry,
        SoldierArcher,
        SoldierUniqueUnit,

        Rarity,
        Lv,
        ArmyLimit,

        Sell,

        StanceActive,
        StanceModestly,
        StanceCarefree,

        MotivationChampionShip,
        MotivationProfit,
        MotivationFriendShip,
        MotivationChillin,

        AutoAppRovalOn,
        AutoAppRovalOff,

        Participate,
        LatestLoginTime,
    }
    
    /// <summary>
    /// Holds results for up to three columns; for columns the dialog did not show, the fields are
    /// null lists and None order.
    /// </summary>
    public struct SelectedResult
    {
        public IList<int> Column1Indexes;
        public IList<string> Column1Icon;
        public SortOrder Column1SortOrder;
        public IList<int> Column2Indexes;
        public IList<string> Column2Icon;
        public SortOrder Column2SortOrder;
        public IList<int> Column3Indexes;
        public IList<string> Column3Icon;
        public SortOrder Column3SortOrder;

        public SelectedResult(IList<int> 
            column1Indexes, IList<string> column1Icon, SortOrder column1SortOrder,
            IList<int> column2Indexes, IList<string> column2Icon, SortOrder column2SortOrder,
            IList<int> column3Indexes, IList<string> column3Icon, SortOrder column3SortOrder)
        {
            Column1Indexes = column1Indexes;
            Column1Icon = column1Icon;
            Column1SortOrder = column1SortOrder;
            Column2Indexes = column2Indexes;
            Column2Icon = column2Icon;
            Column2SortOrder = column2SortOrder;
            Column3Indexes = column3Indexes;
            Column3Icon = column3Icon;
            Column3SortOrder = column3SortOrder;
        }
    }

    public class SortCellParam
    {
        public readonly string Label;
        public readonly string SpriteName;
        public readonly bool IsReset;
        /// <summary>
        /// None lets the user flip the order; any other value pins SortCell to that order.
        /// </summary>
        public readonly SortOrder FixedOrder;

        public SortCellParam(string label, IconType iconType, bool isReset = false, SortOrder fixedOrder = SortOrder.None)
        {
            Label = label;
            SpriteName = GetSpriteName(iconType);
            IsReset = isReset;
            FixedOrder = fixedOrder;
        }

        /// <summary>
        /// Shorthand for a non-reset cell with a pinned order.
        /// </summary>
        public SortCellParam(string label, IconType iconType, SortOrder fixedOrder)
            : this(label, iconType, false, fixedOrder)
        { }

        /// <summary>
        /// Maps each icon type to a sprite name. On and AutoAppRovalOn share a sprite, as do Off
        /// and AutoAppRovalOff, and unlisted values fall back to the auto-approval-on sprite.
        /// </summary>
        private string GetSpriteName(IconType iconType)
        {
            switch (iconType)
            {
                case IconType.None:
                    return "icon-filter-none";
                case IconType.On:
                    return "icon-auto-approval-on";
                case IconType.Off:
                    return "icon-auto-approval-off";
                case IconType.Resource:
                    return "icon-building-type-resource";
                case IconType.Soldier:
                    return "icon-building-type-unit";
                case IconType.Decoration:
                    return "icon-building-type-etc";
                case IconType.CityOther:
                    return "icon-building-type-wonder";
                case IconType.BuildableAll:
                    return "icon-buildable";
                case IconType.Hp:
                    return "icon-health";
                case IconType.Attack:
                    return "icon-attack";
                case IconType.MeleeResistance:
                    return "icon-resistance-hand";
                case IconType.RangedResistance:
                    return "icon-resistance-range";
                case IconType.Mobility:
                    return "icon-mobility";
                case IconType.AttackRange:
                    return "icon-attack-range";
                case IconType.AttackSpeed:
                    return "icon-attack-delay";
                case IconType.DeploymentTime:
                    return "icon-sortie-time";
                case IconType.SoldierSwordsman:
                    return "icon-military-militia";
                case IconType.SoldierSpearman:
                    return "icon-military-spearman";
                case IconType.SoldierCavalry:
                    return "icon-military-cavaly";
                case IconType.SoldierArcher:
                    return "icon-military-archer";
                case IconType.SoldierUniqueUnit:
                    return "icon-military-unique";
                case IconType.Rarity:
                    return "icon-rarity";
                case IconType.Lv:
                    return "icon-level";
                case IconType.ArmyLimit:
                    return "icon-army-limit";
                case IconType.Sell:
                    return "icon-sell";
                case IconType.StanceActive:
                    return "icon-stance-active";
                case IconType.StanceModestly:
                    return "icon-stance-modestly";
                case IconType.StanceCarefree:
                    return "icon-stance-carefree";
                case IconType.MotivationChampionShip:
                    return "icon-motivation-championship";
                case IconType.MotivationProfit:
                    return "icon-motivation-profit";
                case IconType.MotivationFriendShip:
                    return "icon-motivation-friendship";
                case IconType.MotivationChillin:
                    return "icon-motivation-chillin";
                case IconType.AutoAppRovalOn:
                    return "icon-auto-approval-on";
                case IconType.AutoAppRovalOff:
                    return "icon-auto-approval-off";
                case IconType.Participate:
                    return "icon-participate";
                case IconType.LatestLoginTime:
                    return "icon-latest-login-time";
                default:
                    return "icon-auto-approval-on";
            }
        }
    }

    public override UISceneAttributes Attributes
    {
        get { return UISceneAttributes.StrongDialog; }
    }

    /// <summary>
    /// Indexed in step with columns, so entry i labels column i and the prefab needs at least as
    /// many labels as columns shown.
    /// </summary>
    [SerializeField] private List<UILabel> categoryLabel;
    /// <summary>
    /// Content slots for the columns, filled in OnShowing and emptied in OnUnspawn.
    /// </summary>
    [SerializeField] private List<UIJITContent> dialogColumns;

    private const int MaxColumnCount = 3;

    /// <summary>
    /// Assigned by Setup; later methods read its Length, so it is null until the prefab load
    /// callback has run.
    /// </summary>
    private MultipleSelectedColumn[] columns;

    /// <summary>
    /// Receives the packed result on each OnSelectedClick call.
    /// </summary>
    private System.Action<SelectedResult> callback;

    public static void Show1Column(System.Action<SelectedResult> callback, MultipleSelectedColumn column1)
    {
        Show(callback, new MultipleSelectedColumn[] { column1 });
    }

    public static void Show2Column(System.Action<SelectedResult> callback, MultipleSelectedColumn column1, MultipleSelectedColumn column2)
    {
        Show(callback, new[] { column1, column2 });
    }

    public static void Show3Column(System.Action<SelectedResult> callback, MultipleSelectedColumn column1, MultipleSelectedColumn column2, MultipleSelectedColumn column3)
    {
        Show(callback, new[] { column1, column2, column3 });
    }

    /// <summary>
    /// Validation throws before anything loads. The prefab path gets the column count appended,
    /// e.g. two columns load .../SortDialog2, so each column count needs its own prefab.
    /// </summary>
    public static void Show(System.Action<SelectedResult> callback, params MultipleSelectedColumn[] columns)
    {
        Validate(columns);
        UISceneManager.Instance.AddScreen("Prefabs/Common/UI/SortDialog/SortDialog" + columns.Length, new TransitionDialog(), Daughters.CategoryEnum.Common, (GameObject go) =>
        {
            var comp = go.GetComponent<SortDialog>();
            // Setup runs inside the load callback, on the freshly loaded component.
            comp.Setup(callback, columns);
        });
    }

    /// <summary>
    /// Builds a param with no pinned order.
    /// </summary>
    public static SortCellParam CreateParam(string label, IconType iconType, bool isReset = false)
    {
        return new SortCellParam(label, iconType, isReset);
    }

    public void OnSelectedClick()
    {
        // The arrays are sized for the maximum, so a one-column dialog passes null lists and None
        // for columns 2 and 3.
        var indexes0 = new List<int>[MaxColumnCount];
        var icons0 = new List<string>[MaxColumnCount];
        var sortOrders = new SortOrder[MaxColumnCount];
        for (int i = 0, size = columns.Length; i < size; i++)
        {
            indexes0[i] = columns[i].SelectedIndexes;
            icons0[i] = columns[i].SelectedIcons;
            sortOrders[i] = columns[i].SortOrder;
        }

        // The callback runs before the screen is removed.
        callback(new SelectedResult
            (indexes0[0], icons0[0], sortOrders[0],
            indexes0[1], icons0[1], sortOrders[1],
            indexes0[2], icons0[2], sortOrders[2])
            );

        UISceneManager.Instance.RemoveScreen();
    }

    public override void OnUnspawn()
    {
        foreach (var jc in dialogColumns)
        {
            // Clears the content each column built in OnShowing.
            jc.Empty();
        }

        base.OnUnspawn();
    }

    public override void OnBackKey()
    {
        // Back acts as confirm, so the current selection is delivered and never discarded.
        OnSelectedClick();
    }

    private static void Validate(MultipleSelectedColumn[] columns)
    {
        // More than three columns would overflow the fixed result arrays, so they are rejected
        // here.
        if (columns.Length > MaxColumnCount)
        {
            throw new UnityException("invalid parameter count!!");
        }
        for (int i = 0, size = columns.Length; i < size; i++)
        {
            // Each column must carry its Conditions before the dialog loads.
            if (columns[i].Conditions == null)
            {
                throw new UnityException("find no setting row parameter!!");
            }
        }
    }

    private void Setup(System.Action<SelectedResult> callback, MultipleSelectedColumn[] columns)
    {
        this.callback = callback;
        this.columns = columns;

        for (int i = 0, size = columns.Length; i < size; i++)
        {
            // Header text is looked up in the UI dictionary by each column's category key.
            categoryLabel[i].text = Model.Instance.D.UIDicMapping.Get(columns[i].CategoryKey);
        }
    }

    protected override void OnShowing()
    {
        base.OnShowing();

        for (int i = 0, size =columns.Length; i < size; i++)
        {
            // Columns are numbered from 1 for their own Setup, while their slots are indexed from
            // 0.
            columns[i].Setup(i + 1, dialogColumns[i]);
        }
    }
}

/*
 * Renders one soldier row in a deck list, showing eight stats either as absolute values or as
 * differences against the currently selected soldier. Labels are coloured by comparing each stat
 * with the selected soldier's. Setup must run first because it stores the soldier and slot that
 * the other methods use. Clicking the row writes the soldier into its deck slot and recolours
 * every sibling row against it, then closes the screen. The detail button notifies a listener and
 * opens a detail dialog.
 */
using System;
using DataModel;
using Sisters;
using UnityEngine;
using TroopsClasses = DataModel.TroopsClasses;

public class DeckListItemStatus : SoldierListItemBase
{
    /// <summary>
    /// Each stat has a value label and an "Up" sprite; SetPassiveIcon shows the sprite when the
    /// soldier's matching factor is above 1.
    /// </summary>
    [SerializeField] private UILabel hp;
    [SerializeField] private UISprite hpUp;
    [SerializeField] private UILabel atk;
    [SerializeField] private UISprite atkUp;
    [SerializeField] private UILabel mDef;
    [SerializeField] private UISprite mDefUp;
    [SerializeField] private UILabel rDef;
    [SerializeField] private UISprite rDefUp;
    [SerializeField] private UILabel cost;
    [SerializeField] private UISprite costUp;
    [SerializeField] private UILabel mobility;
    [SerializeField] private UISprite mobilityUp;
    [SerializeField] private UILabel range;
    [SerializeField] private UISprite rangeUp;
    [SerializeField] private UILabel delay;
    [SerializeField] private UISprite delayUp;

    /// <summary>
    /// Marks this row as the selected one; its active state is also the guard that makes
    /// OnCellClick ignore repeat clicks.
    /// </summary>
    [SerializeField] private GameObject goSelected;
    [SerializeField] private UIButtonAOE buttonDetail;

    /// <summary>
    /// Optional listener, given the soldier ID just before the detail dialog opens.
    /// </summary>
    public Action<int> OnDetailButtonClick;

    /// <summary>
    /// Only chooses which label CompareStatus recolours; the numeric values are not used anywhere
    /// else.
    /// </summary>
    private enum LabelType
    {
        HP = 0,
        ATK,
        MDef,
        RDef,
        Mobility,
        Range,
        Delay,
        Cost
    }

    /// <summary>
    /// The deck and member slot that a click writes this row's soldier into.
    /// </summary>
    private int deckIndex;
    private int memberIndex;
    private ISoldier soldier;
    /// <summary>
    /// Chooses between difference and absolute text in SetStatusText.
    /// </summary>
    private bool isDifferenceView;
    /// <summary>
    /// Passed on to the detail dialog's Setup.
    /// </summary>
    private bool showResourceUI;

    /// <summary>
    /// selected must not be null; rows are matched by ID, so two soldier objects with the same ID
    /// count as the same soldier.
    /// </summary>
    public void Setup(ISoldier soldier, int deckIndex, int memberIndex, ISoldier selected,
            bool isDifferenceView, bool showResourceUI)
    {
        this.soldier = soldier;
        this.classId = soldier.ID;
        this.deckIndex = deckIndex;
        this.memberIndex = memberIndex;
        this.isDifferenceView = isDifferenceView;
        this.showResourceUI = showResourceUI;

        PrepUpperHalf();
        // A row for another soldier is coloured against the selection and deselected; the selected
        // soldier's own row gets neutral colours and the selected marker.
        if (selected.ID != soldier.ID)
        {
            CompareTo(selected);
            Select(false);
        }
        else
        {
            Reset();
            Select(true);
        }
        SetStatusText(selected);
        // Factors depend only on this row's soldier, so the icons are set here once and SwitchInfo
        // does not redo them.
        SetPassiveIcon();
    }

    /// <summary>
    /// Re-renders the row against a new selection or view mode without changing its soldier or
    /// slot.
    /// </summary>
    public void SwitchInfo(ISoldier selected, bool isDifferenceView)
    {
        this.isDifferenceView = isDifferenceView;
        if (selected.ID != soldier.ID)
        {
            CompareTo(selected);
            Select(false);
        }
        else
        {
            Reset();
            Select(true);
        }
        SetStatusText(selected);
    }

    public void OnCellClick()
    {
        // An already selected row would only rewrite the same slot, so the click is ignored.
        if (goSelected.activeSelf)
        {
            return;
        }

        Reset();
        Model.Instance.D.DeckService.SetSoldier(deckIndex, memberIndex,
                soldier.ID, TroopsClasses.SoldierSortType.IDDesc);

        // Every sibling row, this one included, is recoloured and its text redrawn against the new
        // soldier. Each sibling keeps its own view mode. CompareTo also deselects each row, which
        // is why Select(true) has to follow this loop.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            Transform go = transform.parent.GetChild(i);
            var script = go.GetComponent<DeckListItemStatus>();
            if (null != script)
            {
                script.CompareTo(soldier);
                script.SetStatusText(soldier);
            }
        }
        Select(true);
        // Closes the current screen once the choice has been written.
        UISceneManager.Instance.RemoveScreen(false);
    }

    public void OnDetailClick()
    {
        if (null != OnDetailButtonClick)
        {
            OnDetailButtonClick(soldier.ID);
        }

        // The lambda runs when the dialog prefab is loaded and uses this row's soldier ID and
        // showResourceUI.
        UISceneManager.Instance.AddScreen("Prefabs/SceneHome/UI/DetailDialog/DetailDialog", new TransitionBottom(),
                Daughters.CategoryEnum.Home, (GameObject go) =>
        {
            var d = go.GetComponent<DetailDialog>();
            var item = d.Setup<SoldierViewDetailDialogItem>(showResourceUI);
            item.Setup(soldier.ID, SoldierDetailDialogItem.Mode.None, false);
        });
    }

    /// <summary>
    /// A sprite is shown only when DMUtility.GreaterThanZero accepts factor minus 1. For example, a
    /// HealthFactor of 1.25 passes 0.25 and shows hpUp.
    /// </summary>
    private void SetPassiveIcon()
    {
        hpUp.gameObject.SetActive(DMUtility.GreaterThanZero(soldier.HealthFactor - 1d));
        atkUp.gameObject.SetActive(DMUtility.GreaterThanZero(soldier.AttackFactor - 1d));
        mDefUp.gameObject.SetActive(DMUtility.GreaterThanZero(soldier.DefenseFactor - 1d));
        rDefUp.gameObject.SetActive(DMUtility.GreaterThanZero(soldier.RangeDefenseFactor - 1d));
        costUp.gameObject.SetActive(DMUtility.GreaterThanZero(soldier.ProductionCostFactor - 1d));
        mobilityUp.gameObject.SetActive(DMUtility.GreaterThanZero(soldier.MoveSpeedFactor - 1d));
        rangeUp.gameObject.SetActive(DMUtility.GreaterThanZero(soldier.MaxAttackRangeFactor - 1d));
        delayUp.gameObject.SetActive(DMUtility.GreaterThanZero(soldier.AttackSpeedFactor - 1d));
    }

    /// <summary>
    /// In difference mode each label shows this soldier's stat minus target's, with the plus/minus
    /// sign style. For example, Health 120 against 100 formats 20. In absolute mode target is
    /// ignored.
    /// </summary>
    private void SetStatusText(ISoldier target)
    {
        if (isDifferenceView)
        {
            var sign = DMUtility.UINFSignPlusMinus.plusMinus;

            hp.text = DMUtility.UINumberFormatter(soldier.Health - target.Health, false, 0, true, sign, false);
            atk.text = DMUtility.UINumberFormatter(soldier.Attack - target.Attack, false, 0, true, sign, false);
            mDef.text = DMUtility.UINumberFormatter(soldier.Defense - target.Defense, false, 0, true, sign, false);
            rDef.text = DMUtility.UINumberFormatter(soldier.RangeDefense - target.RangeDefense, false, 0, true, sign, false);
            cost.text = DMUtility.UINumberFormatter(soldier.ProductionCost - target.ProductionCost, false, 0, true, sign, false);
            mobility.text = DMUtility.UINumberFormatter(soldier.MoveSpeed - target.MoveSpeed, false, 0, true, sign, false);
            range.text = DMUtility.UINumberFormatter(soldier.MaxAttackRange - target.MaxAttackRange, false, 0, true, sign, false);
            delay.text = DMUtility.UINumberFormatter(soldier.AttackSpeed - target.AttackSpeed, false, 2, true, sign, false);
        }
        else
        {
            hp.text = DMUtility.UINumberFormatter(soldier.Health, false, 0, true, DMUtility.UINFSignPlusMinus.normal, false);
            atk.text = DMUtility.UINumberFormatter(soldier.Attack, false, 0, true, DMUtility.UINFSignPlusMinus.normal, false);
            mDef.text = DMUtility.UINumberFormatter(soldier.Defense, false, 0, true, DMUtility.UINFSignPlusMinus.normal, false);
            rDef.text = DMUtility.UINumberFormatter(soldier.RangeDefense, false, 0, true, DMUtility.UINFSignPlusMinus.normal, false);
            cost.text = DMUtility.UINumberFormatter(soldier.ProductionCost, false, 0, true, DMUtility.UINFSignPlusMinus.normal, false);
            mobility.text = DMUtility.UINumberFormatter(soldier.MoveSpeed, false, 0, true, DMUtility.UINFSignPlusMinus.normal, false);
            range.text = DMUtility.UINumberFormatter(soldier.MaxAttackRange, false, 0, true, DMUtility.UINFSignPlusMinus.normal, false);
            delay.text = DMUtility.UINumberFormatter(soldier.AttackSpeed, false, 2, true, DMUtility.UINFSignPlusMinus.normal, false);
        }
    }

    /// <summary>
    /// Looks up the UILabelAOE on the chosen label; if the label has none, nothing changes. A
    /// negative result gives Warning, a positive one StatusUp and zero DarkBrown.
    /// </summary>
    private void CompareStatus(int compareResult, LabelType type)
    {
        UILabelAOE label = null;
        switch (type)
        {
            case LabelType.HP:
                label = hp.GetComponent<UILabelAOE>();
                break;
            case LabelType.ATK:
                label = atk.GetComponent<UILabelAOE>();
                break;
            case LabelType.MDef:
                label = mDef.GetComponent<UILabelAOE>();
                break;
            case LabelType.RDef:
                label = rDef.GetComponent<UILabelAOE>();
                break;
            case LabelType.Mobility:
                label = mobility.GetComponent<UILabelAOE>();
                break;
            case LabelType.Range:
                label = range.GetComponent<UILabelAOE>();
                break;
            case LabelType.Delay:
                label = delay.GetComponent<UILabelAOE>();
                break;
            case LabelType.Cost:
                label = cost.GetComponent<UILabelAOE>();
                break;
        }
        if (null == label)
        {
            return;
        }
        if (compareResult < 0)
        {
            label.FontColor = UILabelAOE.FontColorType.Warning;
            return;
        }
        if (compareResult > 0)
        {
            label.FontColor = UILabelAOE.FontColorType.StatusUp;
            return;
        }
        label.FontColor = UILabelAOE.FontColorType.DarkBrown;
    }

    /// <summary>
    /// This row's soldier is the left operand, so a stat higher than the target's colours StatusUp.
    /// Every stat follows the same direction, ProductionCost and AttackSpeed included.
    /// </summary>
    private void CompareTo(ISoldier target)
    {
        Select(false);

        CompareStatus(SoldierStatusCompareTo(soldier.Health, target.Health), LabelType.HP);
        CompareStatus(SoldierStatusCompareTo(soldier.Attack, target.Attack), LabelType.ATK);
        CompareStatus(SoldierStatusCompareTo(soldier.Defense, target.Defense), LabelType.MDef);
        CompareStatus(SoldierStatusCompareTo(soldier.RangeDefense, target.RangeDefense), LabelType.RDef);
        CompareStatus(SoldierStatusCompareTo(soldier.ProductionCost, target.ProductionCost), LabelType.Cost);
        CompareStatus(SoldierStatusCompareTo(soldier.MoveSpeed, target.MoveSpeed), LabelType.Mobility);
        CompareStatus(SoldierStatusCompareTo(soldier.MaxAttackRange, target.MaxAttackRange), LabelType.Range);
        CompareStatus(SoldierStatusCompareTo(soldier.AttackSpeed, target.AttackSpeed), LabelType.Delay);
    }

    /// <summary>
    /// Three-way sign of a minus b, decided by DMUtility's sign tests. For example, 10 and 7 give
    /// 1, and 7 and 10 give -1. When neither test accepts the difference, the result is 0.
    /// </summary>
    private int SoldierStatusCompareTo(double a, double b)
    {
        if (DMUtility.GreaterThanZero(a - b))
        {
            return 1;
        }
        if (DMUtility.LessThanZero(a - b))
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Neutral colour on all eight labels, used for the row whose soldier is the selection.
    /// </summary>
    private void Reset()
    {
        CompareStatus(0, LabelType.HP);
        CompareStatus(0, LabelType.ATK);
        CompareStatus(0, LabelType.MDef);
        CompareStatus(0, LabelType.RDef);
        CompareStatus(0, LabelType.Cost);
        CompareStatus(0, LabelType.Mobility);
        CompareStatus(0, LabelType.Range);
        CompareStatus(0, LabelType.Delay);
    }

    private void Select(bool isSelect)
    {
        goSelected.SetActive(isSelect);
    }
}

/*
 * Sort option cell that keeps its own descending/ascending order and shows it with a cursor
 * sprite. Setup picks the starting order, a click on the already selected cell flips it, and
 * UnSelected resets it. A fixed order from the param is never flipped or reset by these paths. The
 * owning SortColumn reads SortOrder after each selection and can push a stored order back with
 * SetPrevSortOrder.
 */
using UnityEngine;


public class SortCell : RefineCell
{
    public SortDialog.SortOrder SortOrder { get; private set; }

    [SerializeField] private UISprite sortCursorIcon;

    private const string NoSelectedCursorName = "img-sort-descend";
    private const string SelectedCursorAscName = "img-sort-selected-ascend";
    private const string SelectedCursorDescName = "img-sort-selected-descend";
    private bool isOrderFixed;

    protected override bool IsSelectedPlaySE { get { return true; } }

    public override void Setup(int index, SortDialog.SortCellParam param, System.Action<int, bool> selectedCallback, bool isInitSelect = false, bool isLabelDicKey = false, bool isSingleSelected = false)
    {
        // A FixedOrder other than None pins the order; otherwise every cell starts at Desc, so
        // SortOrder is never None after Setup.
        isOrderFixed = param.FixedOrder != SortDialog.SortOrder.None;
        SortOrder = isOrderFixed ? param.FixedOrder : SortDialog.SortOrder.Desc;
        
        base.Setup(index, param, selectedCallback, isInitSelect, isLabelDicKey, isSingleSelected);
    }

    public override void OnClick()
    {
        // A selected fixed-order cell ignores the click entirely, so base.OnClick never runs and
        // the selection stays as it is.
        if (IsSelected && isOrderFixed)
        {
            return;
        }

        // Only a click on the cell that is already selected flips the order, e.g. Desc to Asc; a
        // first click keeps the current order and just selects the cell.
        if (IsSelected)
        {
            SortOrder = SortOrder == SortDialog.SortOrder.Desc ? SortDialog.SortOrder.Asc : SortDialog.SortOrder.Desc;
        }

        SetSelectedOrderCursorIcon();

        base.OnClick();
    }

    public override void UnSelected()
    {
        base.UnSelected();
        if (!isOrderFixed)
        {
            SortOrder = SortDialog.SortOrder.Desc;
        }
        sortCursorIcon.spriteName = NoSelectedCursorName;
    }

    public void SetPrevSortOrder(SortDialog.SortOrder order)
    {
        SortOrder = order;
        SetSelectedOrderCursorIcon();
    }

    protected override void InitSelectCtrl(bool isSelect)
    {
        IsSelected = isSelect;
        IsToggleActive = isSelect;
        if (IsSelected)
        {
            SetSelectedOrderCursorIcon();
        }
    }

    private void SetSelectedOrderCursorIcon()
    {
        sortCursorIcon.spriteName = SortOrder == SortDialog.SortOrder.Desc ? SelectedCursorDescName : SelectedCursorAscName;
    }
}

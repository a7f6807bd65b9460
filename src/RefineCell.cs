/*
 * One selectable row in a sort column: Setup fills the label and icon and applies the initial
 * state, clicks toggle selection with a sound, and each state change is reported through the
 * callback as (Index, selected). In single-select mode a selected cell cannot be deselected by
 * clicking, and deselection is shown but not reported.
 */
using System;
using UnityEngine;

public class RefineCell : MonoBehaviour {

    public int Index { get; private set; }

    [SerializeField]
    private string soundEvent = "Play_UI_CELLSELECT";
	[SerializeField]
    private UILabel label;
	[SerializeField]
    private UISprite icon;
	[SerializeField]
    private GameObject activeSprite;

    private Action<int, bool> onSelected;
    private bool isSingleSelected;
    public bool IsReset { get; private set; }

    protected bool IsSelected;

    protected bool IsToggleActive
    {
        get { return activeSprite.activeSelf; }
        set { activeSprite.SetActive(value); }
    }

    /// <summary>
    /// False in single-select mode, so re-clicking the chosen cell is silent unless a subclass
    /// overrides this.
    /// </summary>
    protected virtual bool IsSelectedPlaySE { get { return !isSingleSelected; } }

    public virtual void Setup(int index, SortDialog.SortCellParam param, Action<int, bool> selectedCallback, bool isInitSelect = false, bool isLabelDicKey = false, bool isSingleSelected = false)
    {
        this.isSingleSelected = isSingleSelected;
		this.activeSprite.SetActive (false);
        Index = index;
        IsReset = param.IsReset;
		this.label.text = isLabelDicKey ? DMUtility.GetDicMappedString(param.Label) : param.Label ;
		this.icon.spriteName = param.SpriteName;
        onSelected = selectedCallback;
        InitSelectCtrl(isInitSelect);
    }

    public virtual void OnClick()
    {
        // Re-reports the current selection without toggling it.
        if (isSingleSelected && IsSelected)
        {
            if (onSelected != null)
            {
                if (IsSelectedPlaySE) SoundManager.Instance.PlaySE(soundEvent);
                onSelected(Index, IsSelected);
            }
            return;
        }

        ExecuteSelectCtrl(!IsSelected, true);
    }

    public virtual void UnSelected()
    {
        if (!IsSelected) return;

        ExecuteSelectCtrl(false);
    }

    protected virtual void InitSelectCtrl(bool isSelect)
    {
        ExecuteSelectCtrl(isSelect);
    }

    private void ExecuteSelectCtrl(bool isSelect, bool isPlaySE = false)
    {
        IsSelected = isSelect;
        IsToggleActive = isSelect;
		// Single-select deselects stop here, with no sound and no callback, so the column only
		// hears about new selections.
		if (isSingleSelected && !IsSelected)
		{
			return;
		}

        if(isPlaySE) SoundManager.Instance.PlaySE(soundEvent);

        if (onSelected != null)
        {
            onSelected(Index, IsSelected);
        }
    }
}

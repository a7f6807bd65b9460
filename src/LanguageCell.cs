/*
 * One row of the language selection list. Setup stores the row's language, its row index and a
 * callback, and shows the language name. SelectCell and UnselectCell switch between the
 * highlighted and plain look. A press reports the row index back through the stored callback.
 */
using System;
using UnityEngine;
using Sisters;

/// <summary>
/// 言語切り替えダイアログの中身.
/// </summary>
public class LanguageCell : MonoBehaviour
{
    [SerializeField]
    private UILabelAOE         languageLabelAOE;
    [SerializeField]
    private GameObject         selectedEffect;

    private Action<int>        onContentCellSelected;
    private LanguageCode       language;
    private int                index;

    public int Index
    {
        get { return this.index; }
    }

    public LanguageCode Language
    {
        get { return this.language; }
    }

    /// <summary>
    /// セッティング
    /// </summary>
    public void Setup(LanguageCode language, int index, Action<int> onContentCellSelected)
    {
        this.language = language;
        this.index    = index;
        // The callback may be null, in which case pressing the row does nothing.
        this.onContentCellSelected = onContentCellSelected;

        // ラベル名表示
        languageLabelAOE.Label.text = LanguageSelectDialog.GetLanguageName(language);
    }

    /// <summary>
    /// 選択処理
    /// </summary>
    public void SelectCell()
    {
        languageLabelAOE.FontColor = UILabelAOE.FontColorType.DarkBrown;
        selectedEffect.SetActive(true);
    }

    /// <summary>
    /// 非選択処理
    /// </summary>
    public void UnselectCell()
    {
        languageLabelAOE.FontColor = UILabelAOE.FontColorType.Default;
        selectedEffect.SetActive(false);
    }

    /// <summary>
    /// 言語切り替えダイアログ内の言語選択の際に呼ばれる.
    /// </summary>
    public void OnLanguageCellSelected()
    {
        // The stored row index is passed, not the language, so the owner receives the position
        // given to Setup.
        if (onContentCellSelected != null)
        {
            onContentCellSelected(index);
        }
    }
}

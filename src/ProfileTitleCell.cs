/*
 * Displays one owned title in the profile title picker. Setup fills the ribbon, grade icon and
 * description from a PersonTitleMaster, shows a selected mark when the title id matches the
 * player's current title, and stores a callback that OnCellClick later invokes with the same
 * title. Setup must run before OnCellClick, because the handler is unset until then.
 */
using UnityEngine;
using Sisters;

/// <summary>
/// プロフィール称号選択画面　称号セル.
/// </summary>
public class ProfileTitleCell : MonoBehaviour
{
    private PersonTitleMaster title;

    [SerializeField]
    private UISprite titleIcon;

    [SerializeField]
    private TitleRibbon titleRibbon;

    [SerializeField]
    private UILabel titleDescription;

    [SerializeField]
    private GameObject newIcon;

    [SerializeField]
    private GameObject selectedMark;

    private System.Action<PersonTitleMaster> cellTapHandler;

    /// <summary>
    /// セットアップ.
    /// </summary>
    /// <param name="titleMaster">称号情報</param>
    /// <param name="isNew">新規かどうか</param>
    /// <param name="onCellTap">セルタップ時処理</param>
    public void Setup(PersonTitleMaster titleMaster, bool isNew, System.Action<PersonTitleMaster> onCellTap)
    {
        this.title = titleMaster;

        // Passing false hides the ribbon's own small icon, because this cell shows the grade icon
        // separately in titleIcon.
        this.titleRibbon.Setup(titleMaster, false);
        this.titleIcon.spriteName = DMUtility.TitleGradeToIconSpriteName(this.title.grade);
        this.titleDescription.text = titleMaster.Description;

        // The equipped title never shows the new badge, even when isNew is true; every other cell
        // shows the badge exactly when isNew is set.
        if (this.title.id == Model.Instance.D.PlayerService.TitleID)
        {
            this.selectedMark.SetActive(true);
            this.newIcon.SetActive(false);
        }
        else
        {
            this.selectedMark.SetActive(false);
            this.newIcon.SetActive(isNew);
        }

        this.cellTapHandler = onCellTap;
    }

    /// <summary>
    /// セルクリック.
    /// </summary>
    public void OnCellClick()
    {
        this.cellTapHandler(this.title);
    }
}

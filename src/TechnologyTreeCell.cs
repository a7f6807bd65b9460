/*
 * Base interactive cell of the technology tree. It forwards clicks and presses through public
 * callbacks, and plays a select or deselect animation that scales the background and fades a
 * highlight. Selection state lives in isSelected, and CellClickAnim is the only place that changes
 * it, so Selected and Unselected start an animation only when the state actually flips. Dispose
 * and HideObject reset the cell so a reused instance carries no callbacks, tween or visible parts.
 */
using DataModel;
using Sisters;
using UnityEngine;

/// <summary>
/// A cell on the technology tree.
/// </summary>
[AddComponentMenu("")]
public class TechnologyTreeCell : TechnologyTreeCellBase
{
    #region SerializeField variable

    [SerializeField]
    protected BoxCollider cellArea;
    [SerializeField]
    protected UISprite backgroundSprite;
    [SerializeField]
    protected UISprite disableSprite;
    [SerializeField]
    protected UISprite selectedLight;

    #endregion

    #region protected field

    /// <summary>
    /// The running select or deselect tween. At most one exists, because each new one first ends
    /// the previous one.
    /// </summary>
    protected GoTween selectCellAnim;

    protected readonly float SelectedAnimDuration = 0.35f;   // セルの選択演出時間
    protected readonly Vector3 CellSelectedScale = new Vector3(1.25f, 1.25f, 1f);  // セルサイズ拡大率

    #endregion
    #region private field

    bool isSelected;

    #endregion

    #region public callback

    public System.Action<TechnologyTreeCell, Transform, ITechnology> OnClickAction = null;
    public System.Action<TechnologyTreeCell, bool> OnPressAction = null;

    #endregion

    #region public Property

    public bool IsSelected { get { return isSelected; } }
    /// <summary>
    /// The background transform is what the animation scales, so click handlers receive it as the
    /// cell's visual centre.
    /// </summary>
    public Transform CenterObject
    {
        get{ return backgroundSprite.transform; }
    }

    #endregion

    #region public

    public void Selected()
    {
        CellClickAnim(true);
    }

    public void Unselected()
    {
        CellClickAnim(false);
    }

    /// <summary>
    /// セルをクリックした時の処理
    /// </summary>
    public void OnCellClick()
    {
        // Returns silently when the cell has no technology data or no listener.
        if (info == null || info.Technology == null || OnClickAction == null) return;

        // 選択されたセルは拡大して表示する
        OnClickAction(this, CenterObject, info.Technology);
    }

    /// <summary>
    /// データが残らないように初期値を入れる
    /// </summary>
    public override void Dispose()
    {
        // コールバック解除
        OnClickAction = null;
        // Callbacks are cleared before the reset below, so nothing is notified during disposal.
        OnPressAction = null;

        this.CellClickAnim(false);

        if(selectCellAnim != null)
        {
            selectCellAnim.complete();
            selectCellAnim.destroy();
            Go.removeTween(selectCellAnim);
            selectCellAnim = null;
        }

        base.Dispose();
    }

    #endregion

    /// <summary>
    /// Hide the cell with reset all elements on the cell.
    /// </summary>
    protected override void HideObject()
    {
        base.HideObject();
        // A zero-size collider leaves the hidden cell no area to be clicked.
        cellArea.size = Vector3.zero;

        backgroundSprite.transform.localScale = Vector3.one;
        backgroundSprite.gameObject.SetActive(false);
        selectedLight.gameObject.SetActive(false);
        disableSprite.gameObject.SetActive(false);
    }

    #region private

    /// <summary>
    /// セルタッチ時の演出処理
    /// </summary>
    /// <param name="select">trueの場合はタッチ選択した場合</param>
    protected virtual void CellClickAnim(bool select)
    {
        // Repeated calls with the same state do nothing, so a running tween is not restarted.
        if (select == this.isSelected) return;
        this.isSelected = select;

        if (selectCellAnim != null)
        {
            // The old tween is completed before it is destroyed, and only then are the new start
            // values set.
            selectCellAnim.complete();
            selectCellAnim.destroy();
            Go.removeTween(selectCellAnim);
            selectCellAnim = null;
        }

        GoTweenConfig goTweenConfig;

        if (select)
        {
            // Start values are set explicitly so the animation always begins from 1x or 1.25x,
            // wherever an interrupted tween stopped.
            backgroundSprite.transform.localScale = Vector3.one;
            selectedLight.alpha = 0;
            selectedLight.gameObject.SetActive(true);

            goTweenConfig = new GoTweenConfig()
            .scale(CellSelectedScale, false)
            .onUpdate(
                (tw) =>
                {
                    // The highlight fades linearly with elapsed time, while the scale follows the
                    // CircOut ease set below. Over 0.35 s, the light reaches half alpha at 0.175
                    // s.
                    selectedLight.alpha = Mathf.Lerp(0f, 1f, tw.totalElapsedTime / tw.totalDuration);
                })
            .onComplete(
                (tw) =>
                {
                    selectedLight.alpha = 1f;
                });
        }
        else
        {
            backgroundSprite.transform.localScale = CellSelectedScale;
            selectedLight.alpha = 1;

            goTweenConfig = new GoTweenConfig()
            .scale(Vector3.one, false)
            .onUpdate(
                (tw) =>
                {
                    selectedLight.alpha = Mathf.Lerp(1f, 0f, tw.totalElapsedTime / tw.totalDuration);
                })
            .onComplete(
                (tw) =>
                {
                    selectedLight.alpha = 0f;
                    // The highlight is hidden only once the deselect fade has finished.
                    selectedLight.gameObject.SetActive(false);
                });
        }

        goTweenConfig.easeType = GoEaseType.CircOut;
        selectCellAnim = Go.to(backgroundSprite.transform, SelectedAnimDuration, goTweenConfig);
    }

    /// <summary>
    /// NGUI's press message, forwarded with true on press and false on release.
    /// </summary>
    void OnPress(bool isPress)
    {
        // 押下開始/終了の通知
        if (this.OnPressAction != null)
        {
            this.OnPressAction(this, isPress);
        }
    }

    #endregion
}

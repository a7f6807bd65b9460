using System;
using UnityEngine;
using Battle;

/// <summary>
/// 指定秒後にCallbackする
/// 常に更新しているUpdate系の関数に比べて処理が軽いので
/// 常時監視したいものでなければこちらを使用したほうがよい
/// </summary>
public class SecondsLaterCallback : MonoBehaviour {

    /// <summary>
    /// 待つ秒数
    /// </summary>
    public float time;

    /// <summary>
    /// time秒後に呼ばれるコールバック
    /// </summary>
    public Action OnComplete;

    /// <summary>
    /// Pause中でも強制的に呼ばせる場合にtrue
    /// </summary>
    public bool IsForceUpdate;

    /// <summary>
    /// タイマー
    /// </summary>
    private float timeCounter;

    /// <summary>
    /// タイマーを開始させるかどうか
    /// </summary>
    private bool execute;

    /// <summary>
    /// カウントを開始する
    /// </summary>
    public void CountStart()
    {
        // Restarting resets the counter. If time is 0 or less, OnComplete never fires.
        this.timeCounter = this.time;
        this.execute = true;
    }

    void Update()
    {
        if (execute == false) return;

        // This guard stops the callback from running more than once.
        if (this.timeCounter <= 0f) return;

        if (BattleCtrl.Instance.IsPause && !IsForceUpdate)
        {
            return;
        }

        this.timeCounter -= Time.deltaTime;
        // If OnComplete is null, the counter still reaches zero, but execute stays true and
        // nothing ever fires.
        if (this.timeCounter <= 0f && this.OnComplete != null)
        {
            this.OnComplete();
            this.execute = false;
        }
    }
}

using System;
using UnityEngine;

namespace BattleModel
{
  /// <summary>
  /// 戦闘内モデルクラス ja:出撃系ユニットの基底
  /// </summary>
  public class BattleMilitaryModel : BattleBasicModel
  {
    public enum MotionState
    {
      None = -1,
      Idle,
      Walk,
      Run,
      Attack,
      Pain,
      Death,
    }

    protected Action onChangeSoldierCount;
    protected Action<MotionState> onChangeMotionState;
    protected bool isSortieCancel;
    protected MotionState motionState = MotionState.None;

    public BattleMilitaryModel(int aGroupId):base(aGroupId)
    {
      isSortieCancel = false;
    }
    
    /// <summary>
    /// 出陣時間
    /// </summary>
    /// <value>The sortie remaining time.</value>
    public virtual float SortieRemainingTime
    {
      get
      {
        return 0.0f;
      }
    }

    /// <summary>
    /// 出陣進捗
    /// </summary>
    /// <value>The progress.</value>
    public virtual float SortieProgress
    {
      get
      {
        return 0.0f;
      }
    }

    #region public methods
    /// <summary>
    /// 兵士数が変わった際のデリゲートを登録
    /// </summary>
    /// <param name="action"></param>
    public void SetOnChangeSoldierCount(Action action)
    {
      onChangeSoldierCount = action;
    }

    /// <summary>
    /// モーション変更時に通知を受けるデリゲートをセットします
    /// </summary>
    /// <param name="action">Action.</param>
    public void SetOneChangeMotionStateHandler(Action<MotionState> action)
    {
      onChangeMotionState = action;
    }

    /// <summary>
    /// 出陣可能かを返す
    /// </summary>
    /// <returns></returns>
    public virtual bool CanSortie()
    {
      //デフォルトはfalse　戦闘とは関係のない建物など
      return false;
    }

    /// <summary>
    /// 出陣中かどうか
    /// </summary>
    /// <returns></returns>
    public virtual bool IsSortying()
    {
      //デフォルトはfalse 戦闘とは関係のない建物など
      return false;
    }

    /// <summary>
    /// 出陣キャンセル
    /// </summary>
    public virtual void SortieCancel()
    {
      isSortieCancel = true;
    }
    #endregion

    #region protected methods
    /// <summary>
    /// 状態変更
    /// </summary>
    /// <param name="newState">New state.</param>
    protected void ChangeMotionState(MotionState newState)
    {
      // Repeating the same state is ignored except Attack, which re-notifies for every attack;
      // once Death is set no other state is accepted until ResetMotionState.
      if((motionState == newState && newState != BattleMilitaryModel.MotionState.Attack) || motionState == BattleMilitaryModel.MotionState.Death)
      {
        return;
      }

      motionState = newState;
      if (onChangeMotionState != null)
      {
        onChangeMotionState(motionState);
      }
    }

    /// <summary>
    /// ステートリセット
    /// </summary>
    protected void ResetMotionState()
    {
      // Sets the field directly without notifying, so a following ChangeMotionState(Idle) does not
      // notify either.
      motionState = BattleMilitaryModel.MotionState.Idle;
    }
    #endregion

  }
}

/*
 * Models one hero unit in battle by wrapping a BattleHeroParameterModel, which holds stats, buffs
 * and skills, and adding a sortie, death and respawn lifecycle on top. Status is never stored;
 * each read derives it from a few flags and countdowns. Prepare starts a sortie countdown. Step,
 * called with the elapsed time, runs UpdateStatus (countdowns, respawn, poison ticks, skill
 * readiness) and then UpdatePosition. It then compares Status with BeforeStatus to send sortie or
 * respawn logs and raise OnHeroStatusChanged. Every constructed hero is appended to one static
 * list shared by all instances, and Initialize empties that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using Battle;
using DataModel;
using Sisters;

namespace BattleModel
{
  /// <summary>
  /// 戦闘内モデルクラス ヒーロー
  /// </summary>
  public class BattleHeroModel : BattleMilitaryModel
  {
    /// <summary>
    /// Lifecycle states returned by Status. No field holds one; the getter derives it from the
    /// parameter model's death flag, isSortieCancel, isWaiting and sortieTimeLimitCounter.
    /// </summary>
    public enum HeroStatus
    {
      Waiting,
      Preparing,
      Sortying,
      Dead,
      SortieCancel,
    }

    /// <summary>
    /// Raised from Step once per change of Status, after the sortie or respawn log is sent and
    /// before BeforeStatus catches up.
    /// </summary>
    public event Action<BattleHeroModel> OnHeroStatusChanged;

    /// <summary>
    /// Full length of the current sortie countdown, kept so that SortieProgress can divide the
    /// remaining time by it.
    /// </summary>
    private float sortieTimeLimit;
    /// <summary>
    /// Counts down in UpdateStatus without being clamped, so it can end below zero. Status reports
    /// Preparing only while it is above zero and isWaiting is false.
    /// </summary>
    private float sortieTimeLimitCounter;
    /// <summary>
    /// Set to ProductionTime by SetReSortieTime on death, and counted down only while Status is
    /// Dead.
    /// </summary>
    private float respawnTimeLimitCounter;
    /// <summary>
    /// Time left until the next poison tick. It starts at 1 so the first tick lands one second
    /// after poison is present, and it is not reset when the poison ends.
    /// </summary>
    private float poisonTimeLimitCounter = 1.0f;
    /// <summary>
    /// True at creation, so a new hero reports Waiting until Prepare is called.
    /// </summary>
    private bool isWaiting = true;
    /// <summary>
    /// Latch that makes onSkillAvailable fire once each time the skill becomes usable; UseSkill
    /// clears it.
    /// </summary>
    private bool isAvailableSkill;

    private BattleHeroParameterModel heroParameterModel;
    private float lastAttackTime;
    
    private Action onUseSkillEnd;
    private Action onSkillAvailable;
    private Action<Buff> onBuffAdd;
    private Action<Buff> onBuffRemove;

    /// <summary>
    /// One slot shared by all heroes; RegisterSortieHeroDelegate replaces the handler rather than
    /// adding to it.
    /// </summary>
    private static Action<int> OnHeroSortied;

    /// <summary>
    /// Filled by every constructor and cleared only by Initialize. BattleMoveTargetAreaModel reads
    /// it through HeroModels.
    /// </summary>
    private static List<BattleHeroModel> heroModels = new List<BattleHeroModel>();

    public IEnumerator CreateHeroOrder;
    

    /// <summary>
    /// Builds the parameter model, routes its buff notifications through this model, applies a
    /// passive skill at once, registers the hero in the static list and builds a unique PoolKey.
    /// </summary>
    public BattleHeroModel(int aIndex, int aGroupId, bool aReinforcementFlag = false)
      : base(aGroupId)
    {
      Index = aIndex;
      IsReinforcement = aReinforcementFlag;
      heroParameterModel = new BattleHeroParameterModel(aGroupId, aIndex, ModelKey, aReinforcementFlag);
      ParameterModel = heroParameterModel;
      // Routing through the private handlers lets subscribers added later by SetBuffHandler
      // receive buff changes. Plain assignment replaces any handler the parameter model already
      // had.
      heroParameterModel.BuffStatuses.onBuffAdd = OnBuffAdd;
      heroParameterModel.BuffStatuses.onBuffRemove = OnBuffRemove;

      // A passive skill is applied once here with no end callback; EnableSkillTarget later refuses
      // passive heroes.
      if(heroParameterModel.SkillType == HeroSkillType.passive)
      {
        heroParameterModel.UseSkill(null);
      }

      heroModels.Add(this);

      // The leading GUID keeps keys unique even for heroes with equal index, group and hero id.
      // For index 3, no reinforcement, hero id 1201 and group 2, the key ends in _3_0_1201_2.
      StringBuilder tmpKey = new StringBuilder();
      tmpKey.Append(Guid.NewGuid())
        .Append("_")
        .Append(ModelKey)
        .Append("_")
        .Append(aIndex)
        .Append("_")
        .Append(aReinforcementFlag ? 1 : 0)
        .Append("_")
        .Append(heroParameterModel.HeroId)
        .Append("_")
        .Append(aGroupId);

      PoolKey = tmpKey.ToString();
      tmpKey.Length = 0;
    }

#region PublicProperties

    /// <summary>
    /// ヒーロー状態
    /// </summary>
    public HeroStatus Status
    {
      // The checks run in priority order, so a dead hero reports Dead whatever the other flags
      // say. Once the countdown reaches zero or below and isWaiting is false, the hero is
      // Sortying.
      get
      {
        if (ParameterModel.IsDead)
        {
          return HeroStatus.Dead;
        }

        if (isSortieCancel)
        {
          return HeroStatus.SortieCancel;
        }

        if( isWaiting)
        {
          return HeroStatus.Waiting;
        }

        if (sortieTimeLimitCounter > 0.0f)
        {
          return HeroStatus.Preparing;
        }

        return HeroStatus.Sortying;
      }
    }

    /// <summary>
    /// 逃げ状態異常にかかっているかを返す
    /// </summary>
    public bool IsEscape
    {
      get
      {
        return heroParameterModel.BuffStatuses.ExistBuff(SkillStateChangeTarget.escape);
      }
    }

    /// <summary>
    /// 混乱状態異常にかかっているかを返す
    /// </summary>
    public bool IsConfuse
    {
      get
      {
        return heroParameterModel.BuffStatuses.ExistBuff(SkillStateChangeTarget.confuse);
      }
    }

    /// <summary>
    /// モデルの名称を返す
    /// </summary>
    public override string ModelName
    {
      get { return heroParameterModel.ModelName; }
    }

    /// <summary>
    /// 作成時にインデックスを引数で受け取るパラメータ
    /// </summary>
    public int Index
    {
      get;
      private set;
    }

    /// <summary>
    /// 援軍してきたかを返す
    /// </summary>
    public bool IsReinforcement
    {
      get;
      private set;
    }

    /// <summary>
    /// ユーザーヒーローID
    /// </summary>
    public int HeroId
    {
      get
      {
        return heroParameterModel.HeroId;
      }
    }

    /// <summary>
    /// 所属する兵士の数
    /// </summary>
    public int SoldierNum
    {
      get
      {
        return heroParameterModel.SoldierNum;
      }
    }

    /// <summary>
    /// 兵士種別
    /// </summary>
    public SoldierType SoldierType
    {
      get
      {
        return heroParameterModel.SoldierType;
      }
    }

    /// <summary>
    /// 兵士マスターID
    /// </summary>
    public int SoldierId
    {
      get
      {
        return heroParameterModel.SoldierId;
      }
    }

    /// <summary>
    /// 作成されたヒーローモデルリストを取得
    /// </summary>
    public static List<BattleHeroModel> HeroModels
    {
      get
      {
        return heroModels;
      }
    }

    /// <summary>
    /// このヒーローのスキル種別を取得
    /// </summary>
    public HeroSkillType SkillType
    {
      get
      {
        return heroParameterModel.SkillType;
      }
    }

    /// <summary>
    /// このヒーローのパッシブスキルの効果対象タイプを取得
    /// </summary>
    public SkillEffectType SkillEffectType
    {
      get
      {
        return heroParameterModel.SkillEffectType;
      }
    }

    /// <summary>
    /// ヒーローのグラフィック名を返す
    /// </summary>
    public string HeroGraphicName
    {
      get
      {
        return heroParameterModel.HeroGraphicName;
      }
    }

    /// <summary>
    /// ヒーローのアニメーション種別を返す
    /// </summary>
    public string HeroAnimationType
    {
      get
      {
        return heroParameterModel.HeroAnimationType;
      }
    }

    /// <summary>
    /// スキル名を返す
    /// </summary>
    public string SkillName
    {
      get
      {
        return heroParameterModel.SkillName;
      }
    }

    /// <summary>
    /// スキル説明を返す
    /// </summary>
    public string SkillDescription
    {
      get
      {
        return heroParameterModel.SkillDescription;
      }
    }

    /// <summary>
    /// スキル短縮説明を返す
    /// </summary>
    public string SkillShortDescription
    {
      get
      {
        return heroParameterModel.SkillShortDescription;
      }
    }

    /// <summary>
    /// 撃破時のボイスを返す
    /// </summary>
    public string DeadVoice
    {
      get
      {
        return heroParameterModel.DeadVoice;
      }
    }

    /// <summary>
    /// AI選択時の攻撃ボイスを返す
    /// </summary>
    public string AISelectAttackVoice
    {
      get
      {
        return heroParameterModel.AISelectAttackVoice;
      }
    }

    /// <summary>
    /// AI選択時の守備ボイスを返す
    /// </summary>
    public string AISelectDefenceVoice
    {
      get
      {
        return heroParameterModel.AISelectDefenceVoice;
      }
    }

    /// <summary>
    /// AI選択時の機動ボイスを返す
    /// </summary>
    public string AISelectOffVoice
    {
      get
      {
        return heroParameterModel.AISelectOffVoice;
      }
    }

    /// <summary>
    /// AI選択時の偵察ボイスを返す
    /// </summary>
    public string AISelectSearchVoice
    {
      get
      {
        return heroParameterModel.AISelectSearchVoice;
      }
    }

    /// <summary>
    /// スキル使用時のボイスを返す
    /// </summary>
    public string SkillVoice
    {
      get
      {
        return heroParameterModel.SkillVoice;
      }
    }

    /// <summary>
    /// ヒーローをタップした時のボイスを返す
    /// </summary>
    public string TapVoice
    {
      get
      {
        return heroParameterModel.TapVoice;
      }
    }

    /// <summary>
    /// ユニークスキルエフェクトのグラフィック名を返す
    /// </summary>
    public string SkillGraphicName
    {
      get
      {
        return heroParameterModel.SkillGraphicName;
      }
    }

    /// <summary>
    /// 1フレーム前のヒーロー状態
    /// </summary>
    public HeroStatus BeforeStatus
    {
      get;
      private set;
    }

    /// <summary>
    /// 移動モーションの再生中true
    /// </summary>
    public bool IsRunMotion
    {
      get { return motionState == MotionState.Run; }
    }

    /// <summary>
    /// ヒーローパラメータモデル
    /// </summary>
    public BattleHeroParameterModel HeroParam
    {
      get
      {
        return heroParameterModel;
      }
    }

    /// <summary>
    /// プールアイテムキー
    /// </summary>
    public string PoolKey
    {
      get;
      private set;
    }

    /// <summary>
    /// 兵士数を更新してはいけないHeroのステータスかどうか
    /// 待機中または中止か
    /// </summary>
    /// <value>The is no soldier update.</value>
    public bool IsNoSoldierUpdate
    {
      get
      {
        return Status == HeroStatus.Waiting || Status == HeroStatus.SortieCancel;
      }
    }
#endregion

#region PublicMethods

    /// <summary>
    /// モデルリストを初期化
    /// </summary>
    public static void Initialize()
    {
      // Heroes created before this call drop out of HeroModels, so nothing that scans the list
      // sees them any more.
      heroModels.Clear();
    }

    /// <summary>
    /// ヒーローの現在かかっているバフを取得
    /// </summary>
    /// <returns></returns>
    public IList<Buff> GetBuff()
    {
      // The comparer puts buffs before debuffs. List.Sort is not stable, so the order within each
      // group is not guaranteed to hold.
      List<Buff> buffs = heroParameterModel.BuffStatuses.GetBuffList();

      //デバフのほうを右に表示
      buffs.Sort((Buff a, Buff b) =>
      {
        if(a.IsDebuff && !b.IsDebuff)
        {
          return 1;
        }

        if(!a.IsDebuff && b.IsDebuff)
        {
          return -1;
        }

        return 0;
      });

      return buffs;
    }

    /// <summary>
    /// スキル使用時と使用可能時に呼び出されるデリゲートを登録
    /// </summary>
    /// <param name="onUseSkillEnd">スキル使用終了時のデリゲート</param>
    /// <param name="onSkillAvailable">スキル使用可能になった時のデリゲート</param>
    public void SetSkillHandler(Action onUseSkillEnd, Action onSkillAvailable)
    {
      // Both handlers are replaced here, whereas SetBuffHandler adds to the existing buff
      // handlers.
      this.onUseSkillEnd = onUseSkillEnd;
      this.onSkillAvailable = onSkillAvailable;
    }

    /// <summary>
    /// バフ付与・解除時のハンドラをセット
    /// </summary>
    /// <param name="onBuffAdd">付与時に通知を受けるハンドラ</param>
    /// <param name="onBuffRemove">解除時に通知を受けるハンドラ</param>
    public void SetBuffHandler(Action<Buff> onBuffAdd, Action<Buff> onBuffRemove)
    {
      // Each call adds to the existing handlers. To detach, RemoveBuffHandler must be given the
      // same delegate instances.
      this.onBuffAdd += onBuffAdd;
      this.onBuffRemove += onBuffRemove;
    }

    /// <summary>
    /// バフ付与・解除時のハンドラを解除
    /// </summary>
    /// <param name="onBuffAdd">付与時に通知を受けるハンドラ</param>
    /// <param name="onBuffRemove">解除時に通知を受けるハンドラ</param>
    public void RemoveBuffHandler( Action<Buff> onBuffAdd, Action<Buff> onBuffRemove)
    {
      this.onBuffAdd -= onBuffAdd;
      this.onBuffRemove -= onBuffRemove;
    }

    /// <summary>
    /// 出陣準備中の場合はtrue
    /// </summary>
    /// <returns>The prepairing.</returns>
    public bool IsPreparing()
    {
      return Status == HeroStatus.Preparing;
    }

    /// <summary>
    /// 待機中かどうか
    /// </summary>
    /// <returns>The waiting.</returns>
    public bool IsWaiting()
    {
      return Status == HeroStatus.Waiting;
    }

    /// <summary>
    /// 出撃可能かを返す
    /// </summary>
    /// <returns></returns>
    public override bool CanSortie()
    {
      //出撃可能な状態は待機中だけ
      return Status == HeroStatus.Waiting;
    }

    /// <summary>
    /// 出撃中かどうか
    /// </summary>
    /// <returns></returns>
    public override bool IsSortying()
    {
      return Status == HeroStatus.Sortying;
    }

    /// <summary>
    /// 移動できるユニットかを返す
    /// </summary>
    /// <returns>The movable unit.</returns>
    public override bool IsMovableUnit()
    {
      return true;
    }

    /// <summary>
    /// 攻撃ユニットかどうか
    /// </summary>
    /// <returns>The military unit.</returns>
    public override bool IsMilitaryUnit()
    {
      return true;
    }

    /// <summary>
    /// 攻撃可能かを返す
    /// </summary>
    /// <returns></returns>
    public override bool CanAttack()
    {
      // Three gates in order: the hero must be sortying, the parameter model must allow attacking,
      // and the base class's IsReadyToAttack must pass.
      if(Status != HeroStatus.Sortying)
      {
        return false;
      }

      if(!heroParameterModel.CanAttack())
      {
        return false;
      }

      return IsReadyToAttack();
    }

    /// <summary>
    /// 行動可能かを返す
    /// </summary>
    /// <returns></returns>
    public override bool CanMove()
    {
      // Movement uses the same IsReadyToAttack gate as attacking.
      if(Status != HeroStatus.Sortying)
      {
        return false;
      }

      if(!heroParameterModel.CanMove())
      {
        return false;
      }

      return IsReadyToAttack();
    }

    /// <summary>
    /// 索敵したターゲットを攻撃する
    /// </summary>
    /// <param name="targets"></param>
    public override void Attack(List<BattleBasicModel> targets)
    {  
      // ChangeMotionState re-notifies even when the state is already Attack, so every attack
      // restarts the motion for the listener.
      ChangeMotionState(MotionState.Attack);
      base.Attack(targets);
      lastAttackTime = Time.time;
    }

    /// <summary>
    /// ダメージを受けた時の処理
    /// </summary>
    /// <param name="damage"></param>
    public override void Damaged(BattleBasicModel attacker, int damage)
    {
      // Damage to a hero that is already dead is ignored, so death handling runs only once.
      if(this.ParameterModel.IsDead)
      {
        return;
      }

      // Snapshot of the soldier count, so that onChangeSoldierCount fires only when this hit
      // actually lowers it.
      var tmpSoldierCount = SoldierNum;

      if(attacker == null)
      {
        heroParameterModel.Damaged(damage, null);
        base.Damaged(attacker, damage);
      }
      else
      {
        // Only a hero attacker passes its parameter model. For any other attacker the cast gives
        // null, the same as having no attacker.
        var heroParam = attacker.ParameterModel as BattleHeroParameterModel;
        heroParameterModel.Damaged(damage, heroParam);
        base.Damaged(attacker, damage);
      }

      // Death sequence: set the respawn countdown, switch to Death (after which ChangeMotionState
      // ignores every request until ResetMotionState), send the destroy event, and count an
      // objective only when a player-side attacker made the kill. ResetModel then drops the buff
      // subscribers and the battle log.
      if (this.ParameterModel.IsDead)
      {
        //リスポーン時間をセット
        SetReSortieTime();
        ChangeMotionState(MotionState.Death);
        SendDestroyEvent();
        if(attacker != null && attacker.IsPlayerGroup())
        {
          UpdateObjective(ObjectiveGroup.battle_kill_hero);
        }
        ResetModel();
      }

      if(tmpSoldierCount > SoldierNum)
      {
        if(onChangeSoldierCount != null)
        {
          onChangeSoldierCount();
        }
      }
    }

    /// <summary>
    /// AI状態が切り替わった時
    /// </summary>
    public void OnAIChanged()
    {
      // Setting the target to the current position leaves a distance of 0, so UpdatePosition stops
      // and switches to Idle.
      TargetPosition = Position;
    }

    /// <summary>
    /// 出陣時に実行するデリゲートの登録
    /// </summary>
    /// <param name="targetAction"></param>
    public static void RegisterSortieHeroDelegate(Action<int> targetAction)
    {
      OnHeroSortied = targetAction;
    }

    /// <summary>
    /// 出陣時に実行するデリゲートの登録解除
    /// </summary>
    public static void UnRegisterSortieHeroDelegate()
    {
      OnHeroSortied = null;
    }
#endregion

#region ProtectedMethods
    /// <summary>
    /// リセット
    /// </summary>
    protected override void ResetModel()
    {
      // The buff subscribers added by SetBuffHandler are cleared, so they have to be added again
      // after a death.
      base.ResetModel();
      onBuffAdd = null;
      onBuffRemove = null;

      ResetBattleLog();
    }

    /// <summary>
    /// ステップ
    /// </summary>
    /// <param name="elapsedTime"></param>
    protected override void Step(float elapsedTime)
    {
      // Status is updated before position, and transitions are checked last, so one Step can
      // report a change made by this frame's countdowns.
      base.Step(elapsedTime);

      UpdateStatus(elapsedTime);
      UpdatePosition(elapsedTime);

      if(Status != BeforeStatus)
      {
        bool isPlayer = IsPlayerGroup();
        // Only the Preparing-to-Sortying change counts as a sortie. The callback fires only for
        // player heroes, while the log is sent for both sides.
        if(BeforeStatus == HeroStatus.Preparing && Status == HeroStatus.Sortying)
        {
          if(isPlayer && OnHeroSortied != null)
          {
            OnHeroSortied(this.HeroId);
          }
          SendBattleLog(BattleLogModel.LogType.Sortie);
        }
        else if(BeforeStatus == HeroStatus.Dead && Status == HeroStatus.Waiting && isPlayer)
        {
          // Dead-to-Waiting happens when the respawn countdown ends; only the player side logs it.
          SendBattleLog(BattleLogModel.LogType.Respawn);
        }

        if(OnHeroStatusChanged != null)
        {
          OnHeroStatusChanged(this);
        }
        
        // BeforeStatus is recorded before the cancel flag is cleared. SortieCancel is therefore
        // reported for exactly one Step, and the next Step sees Waiting and raises another change.
        BeforeStatus = Status;
        if(Status == HeroStatus.SortieCancel)
        {
          isSortieCancel = false;
          isWaiting = true;
        }
      }
    }
#endregion

#region PrivateMethods
    /// <summary>
    /// バフ付与時
    /// </summary>
    private void OnBuffAdd(Buff buff)
    {
      if(onBuffAdd != null)
      {
        onBuffAdd(buff);
      }
    }

    /// <summary>
    /// バフ解除時
    /// </summary>
    private void OnBuffRemove(Buff buff)
    {
      if(onBuffRemove != null)
      {
        onBuffRemove(buff);
      }
    }

    /// <summary>
    /// ステータスの更新
    /// </summary>
    /// <param name="elapsedTime"></param>
    private void UpdateStatus(float elapsedTime)
    {
      // A negative countdown is left as it is, because Status only tests for a value above zero.
      if(sortieTimeLimitCounter > 0.0f)
      {
        sortieTimeLimitCounter -= elapsedTime;
      }

      if(Status == HeroStatus.Dead)
      {
        respawnTimeLimitCounter -= elapsedTime;
        // After respawning, the hero returns to Waiting and needs Prepare again before it can
        // sortie.
        if(respawnTimeLimitCounter <= 0.0f)
        {
          var param = ParameterModel as BattleHeroParameterModel;
          param.Respawn();
          isWaiting = true;
        }
      }

      if(heroParameterModel != null)
      {
        heroParameterModel.Update(elapsedTime);
      }

      // Each tick deals floor(HP × rate) damage, at least 1, recomputed from the HP left at that
      // moment. The while loop catches up on long frames: with the counter at 1.0 and elapsedTime
      // 2.5, the counter falls to -1.5, two ticks run, and 0.5 is left over.
      if(heroParameterModel.BuffStatuses.ExistBuff(SkillStateChangeTarget.poison))
      {
        var damagePer = heroParameterModel.BuffStatuses.GetBuffValue(SkillStateChangeTarget.poison);
        poisonTimeLimitCounter -= elapsedTime;

        while(poisonTimeLimitCounter <= 0.0f)
        {
          //1秒ごとにダメージを与える
          var damage = (int)Math.Floor(this.heroParameterModel.HP * Permillion.ToRate(damagePer));
          damage = Math.Max(damage, 1);//最低でも1ダメージは与える
          Damaged(null, damage);

          poisonTimeLimitCounter += 1.0f;
        }
      }

      // Fires onSkillAvailable on the first Step in which a sortying hero can use its skill, then
      // holds the latch until UseSkill succeeds.
      if(!isAvailableSkill && IsSortying() && heroParameterModel.CanUseSkill())
      {
        //スキル使用可能状態になったら可能状態にする
        if(onSkillAvailable != null)
        {
          onSkillAvailable();
        }
        isAvailableSkill = true;
      }
    }

    /// <summary>
    /// 座標の更新
    /// </summary>
    /// <param name="elapsedTime"></param>
    private void UpdatePosition(float elapsedTime)
    {
      if(Status != HeroStatus.Sortying)
      {
        return;
      }

      if(! CanMove())
      {
        return;
      }

      float leftDistance = 0.0f;//目的地までの残り距離

      //現在の位置から目的地までの距離を算出
      if ((leftDistance = Vector3.Distance(TargetPosition, Position)) > 1.0f)
      {
        //1フレームで移動する距離を算出
        float moveRange = (float)heroParameterModel.MoveSpeed * elapsedTime;
        // The clamp stops overshoot: at MoveSpeed 20 and elapsedTime 0.1 the step is 2, but with
        // 1.5 left it becomes 1.5.
        moveRange = Mathf.Clamp(moveRange, 0.0f, leftDistance);

        //1フレームで移動する座標
        Vector3 movePos = moveRange * Vector3.Normalize(TargetPosition - Position);

        Position += movePos;
        ChangeMotionState(MotionState.Run);
      }
      else
      {
        ChangeMotionState(MotionState.Idle);
      }
    }

    /// <summary>
    /// 撃破のイベント送信をする
    /// </summary>
    private void SendDestroyEvent()
    {
      SendBattleLog(BattleLogModel.LogType.HeroDestroy);

      // The side of the hero picks the event target type; Index and the reinforcement flag go with
      // the destroy event.
      var type = CampaignTargetType.enemy_squad;
      if (IsPlayerGroup())
      {
        type = CampaignTargetType.player_squad;
      }

      BattleWinLoseConditionModel.SendEvent(type, CampaignActionType.destroy, Index, this, IsReinforcement);
    }
#endregion

#region OtherMethods
    /// <summary>
    /// 出陣準備
    /// </summary>
    public void Prepare()
    {
      // Both the countdown and its total come from ProductionTime. The cost is rounded with
      // Math.Round's default half-to-even rule, so 12.5 costs 12.
      sortieTimeLimitCounter = sortieTimeLimit = (float)heroParameterModel.ProductionTime;
      isWaiting = false;
      isSortieCancel = false;

      SetOnSignal(BattleAIDefine.AISignal.none);
      // ResetMotionState has to come first, because ChangeMotionState ignores every request once
      // the state is Death.
      ResetMotionState();
      ChangeMotionState(MotionState.Idle);
      ConsumeResources((int)System.Math.Round(ParameterModel.ProductionCost));
    }

    /// <summary>
    /// 出陣準備
    /// </summary>
    public void Prepare(float sortieTime)
    {
      // Unlike the parameterless overload, this one takes its countdown from the argument and
      // consumes no resources.
      sortieTimeLimitCounter = sortieTimeLimit = sortieTime;
      isWaiting = false;
      isSortieCancel = false;

      SetOnSignal(BattleAIDefine.AISignal.none);
      ResetMotionState();
      ChangeMotionState(MotionState.Idle);
    }

    /// <summary>
    /// 出陣までの残り時間を返す
    /// </summary>
    public override float SortieRemainingTime
    {
      get { return Math.Max(0, sortieTimeLimitCounter); }
    }

    /// <summary>
    /// 出陣進捗を返す
    /// </summary>
    /// <value>The sortie progress.</value>
    public override float SortieProgress
    {
      get
      {
        // With a total of 10 and 4 left this gives 0.6. It returns 0, not 1, once the countdown
        // reaches zero, and the check also avoids dividing when both values are 0.
        return (sortieTimeLimitCounter > 0.0f) ? 1 - (sortieTimeLimitCounter / sortieTimeLimit) : 0.0f;
      }
    }

    /// <summary>
    /// 再出陣時間をセット
    /// </summary>
    public void SetReSortieTime()
    {
        respawnTimeLimitCounter = (float)heroParameterModel.ProductionTime;
    }

    /// <summary>
    /// 再出陣の進捗を返す
    /// </summary>
    public float ReSortieProgress
    {
      get
      {
        if(heroParameterModel.ProductionTime > 0)
        {
          // With ProductionTime 20 and 5 left this gives 0.75. The counter can end below zero in
          // the frame it expires, which pushes the value above 1.
          return 1 - (respawnTimeLimitCounter / (float)heroParameterModel.ProductionTime);
        }
        return 1.0f;
      }
    }
#endregion

#region スキル関連
    /// <summary>
    /// スキルを発動できるかどうか
    /// </summary>
    /// <returns></returns>
    public bool EnableSkillTarget()
    {
      //パッシブまたは出陣していない時点でreturn
      if(!IsSortying())
      {
        return false;
      }

      if(SkillType == HeroSkillType.passive)
      {
        return false;
      }

      // A debuff skill is checked against the first attack target. Every other case, including a
      // debuff with no targets, is checked against this hero itself.
      if(HeroParam.IsSkillDeBuff && AttackTargets.Count > 0)
      {
        //デバフなら攻撃対象に対して効果対象になるかを問い合わせる
        return HeroParam.EnableSkillTarget(AttackTargets[0]);
      }
      else
      {
        //自分自身が効果対象になるかを判定
        return HeroParam.EnableSkillTarget(this);
      }
      
    }

    /// <summary>
    /// スキルを使用可能かどうかを返す
    /// </summary>
    /// <returns></returns>
    public bool CanUseSkill()
    {
      if (!IsSortying())
      {
        return false;//出撃していない
      }

      return heroParameterModel.CanUseSkill();
    }

    /// <summary>
    /// スキルの残り時間があるかを返す
    /// </summary>
    /// <returns></returns>
    public bool IsSkillTimeRemain()
    {
      return heroParameterModel.IsSkillTimeRemain();
    }

    /// <summary>
    /// スキルを使用してモデルに効果を反映させる
    /// </summary>
    public bool UseSkill()
    {
      if(! heroParameterModel.UseSkill(onUseSkillEnd))
      {
        return false;
      }
      // Clearing the latch lets UpdateStatus fire onSkillAvailable again the next time the skill
      // becomes usable.
      isAvailableSkill = false;
      return true;
    }

    /// <summary>
    /// 指定対象に対して、スキル効果を適用できるかを判定する
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool CanApplySkill(BattleHeroModel target)
    {
      if(!IsSortying())
      {
        return false;
      }
      return heroParameterModel.CanApplySkill(target.heroParameterModel);
    }

    /// <summary>
    /// 指定対象にスキル効果を適用する
    /// </summary>
    /// <param name="target"></param>
    public void ApplySkill(BattleHeroModel target)
    {
      if(target == null)
      {
        return;
      }
      // The target's parameter model applies the effect, with this hero's parameter model as the
      // source.
      target.heroParameterModel.ApplySkill(heroParameterModel);
    }
#endregion
  }
}

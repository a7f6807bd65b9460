/*
 * Models a siege weapon from production to destruction. Its status is not stored; each read
 * derives it from the parameter model's death, the sortie-cancel flag and the preparation
 * countdown that Sortie starts. Step compares that status with BeforeStatus to raise
 * OnWeaponStatusChanged and to log the move from preparing to sortying. Step also removes the
 * model when it is cancelled or destroyed. Damage goes to the weapon's own parameter model before
 * the base class handles it, and movement runs only while the weapon is sortying and ready to
 * attack. The constructor registers the weapon in a static list and pays its production cost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BattleModel
{
    public class BattleWeaponModel : BattleMilitaryModel
    {
        /// <summary>
        /// 兵器の状態
        /// </summary>
        public enum WeaponStatus
        {
            Preparing,		// 生産中
            Sortying,		// 出撃中
            Dead,			// 破壊された
            SortieCancel,	// 中断し帰還
        }

        //--------------------------------------------------
        static private List<BattleWeaponModel> weaponModels = new List<BattleWeaponModel>();
        public event System.Action<BattleWeaponModel> OnWeaponStatusChanged;

        //--------------------------------------------------
        static public List<BattleWeaponModel> WeaponModels
        {
            get { return weaponModels; }
        }
        /// <summary>
        /// Status as of the last reported change. It starts as Preparing, the enum's first value,
        /// so a weapon whose Sortie has not been called shows a change to Sortying on its first
        /// Step.
        /// </summary>
        public BattleWeaponModel.WeaponStatus BeforeStatus { get; private set; }

        //--------------------------------------------------
        public override string ModelName
        {
            get { return WeaponParam.ModelName; }
        }

        //
        public int WeaponListIndex
        {
            get { return weaponListIndex; }
        }

        //
        public Sisters.WeaponSiegeCategory WeaponSiegeCategory
        {
            get { return WeaponParam.WeaponCategory; }
        }

        //
        public Sisters.WeaponSiegeType WeaponSiegeType
        {
            get { return WeaponParam.WeaponType; }
        }


        private int weaponListIndex;

        private float sortieTimeLimit = 0f;
        private float sortieTimeLimitCounter = 0f;
        public override float SortieRemainingTime
        {
            get { return Math.Max(0f, sortieTimeLimitCounter); }
        }
        public override float SortieProgress
        {
            get
            {
                // Fraction of preparation done: with sortieTimeLimit 20 and 5 seconds left it is
                // 0.75. It reads 0 both before Sortie is called and once the counter reaches zero.
                if (sortieTimeLimitCounter > 0)
                {
                    return 1.0f - (sortieTimeLimitCounter / sortieTimeLimit);
                }
                return 0;
            }
        }
        public BattleWeaponModel.WeaponStatus Status
        {
            get
            {
                // Checks run in priority order: death comes before cancellation, and cancellation
                // before preparation. A counter of 0, as before Sortie or with a production time
                // of 0, reads as Sortying.
                if (ParameterModel.IsDead) { return BattleWeaponModel.WeaponStatus.Dead; }
                if (isSortieCancel) { return BattleWeaponModel.WeaponStatus.SortieCancel; }
                if (sortieTimeLimitCounter > 0f)
                {
                    return BattleWeaponModel.WeaponStatus.Preparing;
                }
                return BattleWeaponModel.WeaponStatus.Sortying;
            }
        }

        public BattleWeaponParameterModel WeaponParam { get; private set; }


        //--------------------------------------------------
        public BattleWeaponModel(int aGroupId, int aIndex) 
            : base(aGroupId)
        {
            weaponListIndex = aIndex;

            // 攻撃兵器リストに加える
            weaponModels.Add(this);

            // ModelKey is read here, after the base constructor has run. The same object is then
            // stored as the general ParameterModel.
            WeaponParam = new BattleWeaponParameterModel(aGroupId, aIndex, ModelKey);

            ParameterModel = WeaponParam;
            // The production cost is rounded to the nearest integer, with halves going to even,
            // before it is consumed.
            ConsumeResources((int)Math.Round(WeaponParam.ProductionCost));
        }

        //--------------------------------------------------
        static public void Initialize()
        {
            weaponModels.Clear();
        }

        //--------------------------------------------------
        public void Sortie()
        {
            // Starts the preparation countdown from the production time and keeps that time as the
            // divisor for SortieProgress.
            sortieTimeLimitCounter = sortieTimeLimit = (float)WeaponParam.ProductionTime;
        }

        //--------------------------------------------------
        public override bool IsSortying()
        {
            return Status == BattleWeaponModel.WeaponStatus.Sortying;
        }

        //--------------------------------------------------
        public override bool CanAttack()
        {
            // Attacking needs the Sortying status as well as readiness, while CanMove checks
            // readiness alone.
            if (Status != BattleWeaponModel.WeaponStatus.Sortying)
            {
                return false;
            }

            return IsReadyToAttack();
        }

        //--------------------------------------------------
        public override bool CanMove()
        {
            return IsReadyToAttack();
        }

        //--------------------------------------------------
        // Call for each composition
        public override void Attack(List<BattleBasicModel> targets)
        {
            ChangeMotionState(MotionState.Attack);

            base.Attack(targets);
        }

        //--------------------------------------------------
        // 攻撃通知を受け取る
        public override void Damaged(BattleBasicModel attacker ,int damage)
        {
            // 既に死んでいる場合、なにもしない
            if (ParameterModel.IsDead)
            {
                return;
            }

            // The weapon's parameter model takes the damage before the base class is told, so the
            // death check below sees the new hit points.
            WeaponParam.Damaged(damage);

            base.Damaged(attacker , damage);

            if (ParameterModel.IsDead)
            {
                ChangeMotionState(MotionState.Death);

                SendBattleLog(BattleLogModel.LogType.WeaponDestroy);

                // The objective is updated only when the attacker is known and belongs to the
                // player's group. A null attacker skips it.
                if (attacker != null && attacker.IsPlayerGroup())
                {
                    UpdateObjective(Sisters.ObjectiveGroup.battle_siege_weapon_destroy);
                }
            }
        }

        //--------------------------------------------------
        public override bool IsAttackTarget(BattleBasicModel target)
        {
            // 目標がなんであれ構わない。歩兵部隊の出す攻城要求で攻める目標なので…
            return true;
        }

        //--------------------------------------------------
        // ユニットが移動ユニットか否か
        public override bool IsMovableUnit()
        {
            return true;
        }

        //--------------------------------------------------
        protected override void Step(float elapsedTime)
        {
            // Preparation is updated before the status comparison below. As a result, the step in
            // which the countdown runs out is also the step that reports Preparing to Sortying.
            base.Step(elapsedTime);

            //準備時間を更新
            UpdatePrepareTime(elapsedTime);

            // ポジションの更新
            UpdatePosition(elapsedTime);

            //ステータス状態が変化したら通知。
            if (Status != BeforeStatus)
            {
                if (OnWeaponStatusChanged != null)
                {
                    OnWeaponStatusChanged(this);
                }
                // 兵器出撃ログ
                if (BeforeStatus == BattleWeaponModel.WeaponStatus.Preparing && Status == BattleWeaponModel.WeaponStatus.Sortying)
                {
                    SendBattleLog(BattleLogModel.LogType.WeaponSortie);
                }

                // Recorded before the cancel removal, so that each change is reported only once.
                BeforeStatus = Status;

                // 出撃中断したら削除してしまう。
                // 部隊的には出撃中断は兵器未所属状態。
                if (Status == BattleWeaponModel.WeaponStatus.SortieCancel)
                {
                    RemoveModels();
                }
            }

            // 破壊されたら削除される
            if (Status == BattleWeaponModel.WeaponStatus.Dead)
            {
                // This runs on every Step while the weapon is dead, not only on the change to
                // Dead.
                RemoveModels();
            }
        }

        //--------------------------------------------------
        protected override void RemoveModels()
        {
            base.RemoveModels();

            // 攻撃中兵器リストから削除
            weaponModels.Remove(this);
        }

        //--------------------------------------------------
        //
        private Sisters.CampaignTargetType ConvertCampaignTargetType(Sisters.WeaponSiegeCategory weaponCategory)
        {
            // Only the player's weapons map to a campaign target type. Enemy weapons, and any
            // other category, fall through to -1 cast to the enum.
            switch (weaponCategory)
            {
                case Sisters.WeaponSiegeCategory.cannon:
                    if (IsPlayerGroup())
                    {
                        return Sisters.CampaignTargetType.player_cannon;
                    }
                    break;
                case Sisters.WeaponSiegeCategory.mangonel:
                    if (IsPlayerGroup())
                    {
                        return Sisters.CampaignTargetType.player_mangonel;
                    }
                    break;
                case Sisters.WeaponSiegeCategory.scorpion:
                    if (IsPlayerGroup())
                    {
                        return Sisters.CampaignTargetType.player_scorpion;
                    }
                    break;
                case Sisters.WeaponSiegeCategory.ram:
                    if (IsPlayerGroup())
                    {
                        return Sisters.CampaignTargetType.player_ram;
                    }
                    break;
            }

            return (Sisters.CampaignTargetType)(-1);
        }

        //--------------------------------------------------
        void SendCreateEvent()
        {
            var weaponCategory = WeaponSiegeCategory;
            var useType = ConvertCampaignTargetType(weaponCategory);
            BattleWinLoseConditionModel.SendEvent(useType, Sisters.CampaignActionType.create, 0, this, null);
        }

        //--------------------------------------------------
        //! 兵器の準備時間を更新する
        void UpdatePrepareTime(float elapsedTime)
        {
            //準備中じゃないなら処理しなくて良い。
            if (Status != BattleWeaponModel.WeaponStatus.Preparing)
            {
                return;
            }

            // The create event and the build sound fire once, in the step that takes the counter
            // from above zero to zero or below. After that, Status is no longer Preparing.
            if (sortieTimeLimitCounter > 0)
            {
                sortieTimeLimitCounter -= elapsedTime;
                if (sortieTimeLimitCounter <= 0)
                {
                    //完成イベント
                    SendCreateEvent();

                    // 音
                    Battle.BattleSound.PlaySE("Play_SE_BATTLE_RAM_BUILT");
                }
            }
        }

        //--------------------------------------------------
        // 目標に向かって移動開始
        void UpdatePosition(float elapsedTime)
        {
            // 出撃ステータスじゃなければ何もしない
            if (Status != BattleWeaponModel.WeaponStatus.Sortying)
            {
                return;
            }

            // 移動不可能な状態ならば何もしない
            if (CanMove() == false)
            {
                return;
            }

            // 目標との残り距離
            float distance = Vector3.Distance(TargetPosition, Position);
            // Moves speed times elapsed time, capped at the remaining distance so the weapon never
            // overshoots. With speed 50 and a 0.1-second step it moves 5 units, or 3 if only 3
            // remain. Within 1 unit it stops and idles.
            if (distance > 1)
            {
                // 1frame で移動できる距離
                float move = ((float)WeaponParam.MoveSpeed * elapsedTime);
                // 移動できる距離を超えないように
                move = Mathf.Clamp(move, 0, distance);
                // 今回移動する距離
                Vector3 result = move * Vector3.Normalize(TargetPosition - Position);
                // 座標反映
                Position += result;

                ChangeMotionState(MotionState.Run);
            }
            else
            {
                ChangeMotionState(MotionState.Idle);
            }
        }
    }
}

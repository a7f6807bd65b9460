/*
 * Models the garrison building, with at most one per group, stored in a static dictionary keyed by
 * group id. Garrisons are always constructed with the initial-placement flag. The player's
 * garrison in a tutorial that is not a campaign ignores all damage. Each Step also syncs
 * production state, and removal takes the garrison out of both the dictionary and the shared
 * building list.
 */
using System;
using System.Collections.Generic;
using Sisters;
using UnityEngine;

namespace BattleModel
{
    /// <summary>
    /// 拠点
    /// </summary>
    public class BattleGarrisonModel : BattleBuildingModel
    {
        /// <summary>
        /// 視線
        /// </summary>
        public int[] EyesightPos { get; set; }

        private bool isInvincible;
        /// <summary>
        /// 拠点モデル
        /// </summary>
        /// <param name="aGroupId"></param>
        /// <param name="aMasterId"></param>
        /// <param name="buildPosition"></param>
        public BattleGarrisonModel(int aGroupId, int aMasterId, Vector3 buildPosition) : base(aGroupId, aMasterId, buildPosition, true)
        {
            // Invincibility is decided once, at construction, from the battle conditions and the
            // owning side.
            if(DataModel.BattleCondition.IsTutorial && !DataModel.BattleCondition.IsCampaign && IsPlayerGroup())
            {
                isInvincible = true;
            }
            // Dictionary.Add throws if the group already has a garrison, so a second garrison for
            // a group can only be added after RemoveModels or Initialize.
            garrisons.Add(aGroupId, this);
        }

        /// <summary>
        /// モデル一覧
        /// </summary>
        private static Dictionary<int, BattleGarrisonModel> garrisons = new Dictionary<int, BattleGarrisonModel>();

        /// <summary>
        /// モデル一覧
        /// </summary>
        public static Dictionary<int,BattleGarrisonModel> Garrisons
        {
            get { return garrisons; }
        }

        /// <summary>
        /// ダメージレート
        /// </summary>
        /// <returns></returns>
        public int DamageRatio
        {
            // This is the remaining-HP share scaled by Permillion.MILLION and capped at that
            // value; for example, a quarter of HP left gives a quarter of MILLION.
            get { return Math.Min((int)(HPPercent * DataModel.Permillion.MILLION), DataModel.Permillion.MILLION); }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public static void Initialize()
        {
            garrisons.Clear();
        }


        /// <summary>
        /// 拠点モデル取得
        /// </summary>
        /// <param name="aGroupId"></param>
        /// <returns></returns>
        public static BattleGarrisonModel Get(int aGroupId)
        {
            BattleGarrisonModel model = null;
            // TryGetValue leaves model null when the group has no garrison, so callers must handle
            // null.
            garrisons.TryGetValue(aGroupId, out model);
            return model;
        }

        /// <summary>
        /// 複数攻撃許可
        /// </summary>
        /// <returns></returns>
        public override bool IsMultipleAttack()
        {
            return true;
        }

        public override void Damaged(BattleBasicModel attacker, int damage)
        {
            // Returning before the base call means no HP is lost, no HP warning logs are sent and
            // breakage never happens.
            if(isInvincible)
            {
                return;
            }
            base.Damaged(attacker, damage);
        }
        
        /// <summary>
        /// 毎フレーム処理
        /// </summary>
        /// <param name="elapsedTime">経過時間</param>
        protected override void Step(float elapsedTime)
        {
            // 生産/復帰
            base.Step(elapsedTime);
            ChangeWorkshopStatus();
        }

        /// <summary>
        /// モデルを削除する
        /// </summary>
        protected override void RemoveModels()
        {
            // The dictionary entry is removed before the base removal.
            garrisons.Remove(GroupId);
            base.RemoveModels();
        }
    }
}

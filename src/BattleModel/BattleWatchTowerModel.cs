/*
 * Watch tower building that keeps every live tower in a static list, which resource lands scan
 * when they check for danger from the other group. Towers report IsMultipleAttack as true. Each
 * tower leaves the list through RemoveModels, and Initialize empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BattleModel
{
    public class BattleWatchTowerModel : BattleBuildingModel
    {
        //--------------------------------------------------
        static private List<BattleWatchTowerModel> watchTowers = new List<BattleWatchTowerModel>();
        static public List<BattleWatchTowerModel> WatchTowers
        {
            get { return watchTowers; }
        }

        //--------------------------------------------------
        public BattleWatchTowerModel(int aGroupId, int aMasterId, Vector3 buildPosition, bool aInitialPlacement = false)
            : base(aGroupId, aMasterId, buildPosition, aInitialPlacement)
        {
            // オブジェクトリスト化
            watchTowers.Add(this);
        }

        //--------------------------------------------------
        public static void Initialize()
        {
            watchTowers.Clear();
        }

        //--------------------------------------------------
        // 攻撃同時攻撃チェック
        public override bool IsMultipleAttack()
        {
            return true;
        }

        //--------------------------------------------------
        protected override void RemoveModels()
        {
            base.RemoveModels();

            // オブジェクトリストから削除
            watchTowers.Remove(this);
        }
    }
}

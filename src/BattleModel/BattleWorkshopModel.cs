/*
 * Workshop building that keeps every live workshop in a static list and starts its action status
 * at Waiting. On each Step it runs the base building update first and then ChangeWorkshopStatus,
 * so the status is re-evaluated after that update. A workshop leaves the list through
 * RemoveModels, and Initialize empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BattleModel
{
    public class BattleWorkshopModel : BattleBuildingModel
    {
        //--------------------------------------------------
        static private List<BattleWorkshopModel> workshops = new List<BattleWorkshopModel>();

        static public List<BattleWorkshopModel> Workshops
        {
            get { return workshops; }
        }

        //--------------------------------------------------
        public BattleWorkshopModel(int aGroupId, int aMasterId, Vector3 aBuildPosition, bool aInitialPlacement = false)
            : base(aGroupId, aMasterId, aBuildPosition, aInitialPlacement)
        {
            // オブジェクトリスト化
            workshops.Add(this);
            //初期状態は、待機
            BuildingActionStatus = ActionStatus.Waiting;
        }

        //--------------------------------------------------
        static public void Initialize()
        {
            workshops.Clear();
        }

        //--------------------------------------------------
        protected override void Step(float elapsedTime)
        {
            base.Step(elapsedTime);

            ChangeWorkshopStatus();
        }

        //--------------------------------------------------
        protected override void RemoveModels()
        {
            base.RemoveModels();

            // オブジェクトリストから削除
            workshops.Remove(this);
        }
    }
}

/*
 * Models a frontline base building, which keeps its own static registry alongside the shared
 * building list. Each Step runs the full building step and then syncs the production state through
 * ChangeWorkshopStatus; removal drops the base from both lists.
 */
using System.Collections.Generic;
using Battle;
using Sisters;
using UnityEngine;

namespace BattleModel
{
    public class BattleFrontlineBaseModel : BattleBuildingModel
    {
        public BattleFrontlineBaseModel(int aGroupId, int aMasterId, Vector3 aBuildPosition, bool aInitialPlacement = false) : base(aGroupId, aMasterId, aBuildPosition, aInitialPlacement)
        {
            frontlines.Add(this);
        }

        private static List<BattleFrontlineBaseModel> frontlines = new List<BattleFrontlineBaseModel>();

        public static List<BattleFrontlineBaseModel> Frontlines
        {
            get { return frontlines; }
        }

        public static void Initialize()
        {
            // This clears only the frontline registry; BattleBuildingModel.Initialize clears the
            // shared list.
            frontlines.Clear();
        }

        protected override void Step(float aElapsedTime)
        {
            base.Step(aElapsedTime);
            ChangeWorkshopStatus();
        }
        
        protected override void RemoveModels()
        {
            base.RemoveModels();
            frontlines.Remove(this);
        }
    }

}

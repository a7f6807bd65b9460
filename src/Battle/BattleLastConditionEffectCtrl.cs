using System;
using Sisters;
using BattleModel;

namespace Battle
{
    /// <summary>
    /// The close-up on what ended the battle: the camera goes to the building or squad whose
    /// destruction met the last condition, the building collapses or the squad falls, and then
    /// the callback runs. A battle that ended by time, or by a condition of no such unit, goes
    /// straight to the callback.
    /// </summary>
    public class BattleLastConditionEffectCtrl
    {
        private const int CameraMoveMSec = 1000;

        private readonly BattleCamera battleCamera;
        private readonly BattleWinLoseCondition lastCondition;
        private readonly bool isTimeup;
        private readonly Action onEnd;
        private bool isEnded;

        public BattleLastConditionEffectCtrl(BattleCamera battleCamera, BattleWinLoseCondition lastCondition, bool isWin, bool isTimeup, Action onEnd)
        {
            this.battleCamera = battleCamera;
            this.lastCondition = lastCondition;
            this.isTimeup = isTimeup;
            this.onEnd = onEnd;
        }

        public void Play()
        {
            DisplayObject target = null;
            if (!isTimeup && lastCondition != null && lastCondition.SendModel != null
                && (lastCondition.ActionType == CampaignActionType.destroy || lastCondition.ActionType == CampaignActionType.all_destroy))
            {
                target = DisplayObject.GetDisplayObject(lastCondition.SendModel);
            }
            if (target == null || battleCamera == null)
            {
                End();
                return;
            }

            var position = lastCondition.SendModel.CenterPosition;
            battleCamera.MoveAndZoomForTarget(position, battleCamera.MinDistance, CameraMoveMSec, true, () => PlayTargetEffect(target));
        }

        private void PlayTargetEffect(DisplayObject target)
        {
            var building = target as MilitaryCenter;
            if (building != null)
            {
                building.PlayLastConditionCollapsedAnimation(End);
                return;
            }
            var hero = target as Hero;
            if (hero != null)
            {
                hero.SetupLastCondition();
                hero.PlayLastConditionDeadMotion(End);
                return;
            }
            End();
        }

        private void End()
        {
            if (isEnded)
            {
                return;
            }
            isEnded = true;
            if (onEnd != null)
            {
                onEnd();
            }
        }
    }
}

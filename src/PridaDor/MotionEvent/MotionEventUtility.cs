using System.Collections.Generic;
using DataModel;

namespace PridaDor.MotionEvent
{
    /// <summary>
    /// What the units' motion events share: the container of the effects they spawn, and the assets their
    /// effect events need loaded before a battle.
    /// </summary>
    public static class MotionEventUtility
    {
        private static MotionEventEffectContainer effectCtrl;

        public static MotionEventEffectContainer EffectCtrl
        {
            get
            {
                if (effectCtrl == null)
                {
                    effectCtrl = new MotionEventEffectContainer();
                }
                return effectCtrl;
            }
        }

        /// <summary>The asset paths of the effect events of the motion that the list does not hold yet.</summary>
        public static List<string> GetPreloadPathListFromMotionEventData(IMotionData motionData, List<string> known)
        {
            var paths = new List<string>();
            foreach (IMotionStateData state in motionData.StatesData)
            {
                foreach (IMotionStateEventData eventData in state.EventDatas)
                {
                    var effect = eventData as IMotionStateEffectEventData;
                    if (effect == null || string.IsNullOrEmpty(effect.AssetPath))
                    {
                        continue;
                    }
                    if (!paths.Contains(effect.AssetPath) && (known == null || !known.Contains(effect.AssetPath)))
                    {
                        paths.Add(effect.AssetPath);
                    }
                }
            }
            return paths;
        }
    }
}

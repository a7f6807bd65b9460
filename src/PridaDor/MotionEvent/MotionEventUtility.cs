using System.Collections.Generic;
using DataModel;
using UnityEngine;

namespace PridaDor.MotionEvent
{
    /// <summary>
    /// What the units' motion events share: the container of the effects they spawn, and the assets their
    /// effect events need loaded before a battle.
    /// </summary>
    public static class MotionEventUtility
    {
        private static MotionEventEffectContainer effectCtrl;
        private static readonly Dictionary<AnimationEvent, IMotionStateThrowEffectEventData> throwEffects = new Dictionary<AnimationEvent, IMotionStateThrowEffectEventData>();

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

        /// <summary>Ties the thrown effect of a motion to the animation event put on its clip for it.</summary>
        public static void SetThrowEffect(AnimationEvent args, IMotionStateThrowEffectEventData throwEffect)
        {
            throwEffects[args] = throwEffect;
        }

        /// <summary>The thrown effect the animation event stands for; null for an event of none.</summary>
        public static IMotionStateThrowEffectEventData GetThrowEffect(AnimationEvent args)
        {
            IMotionStateThrowEffectEventData throwEffect;
            if (args == null || !throwEffects.TryGetValue(args, out throwEffect))
            {
                return null;
            }
            return throwEffect;
        }
    }
}

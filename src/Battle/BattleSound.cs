using System.Collections.Generic;
using Sisters;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// The sounds of a battle, posted through the sound manager: the music of its phases, its
    /// effects, and the sound events that the battle's moments raise.
    /// </summary>
    public static class BattleSound
    {
        public enum BattleBGM
        {
            /// <summary>The sides take their places; the music of the screen before stops.</summary>
            SetStart,
            BattleStart,
            BattleStop,
        }

        private const string BattleMusic = "Play_BGM_BATTLE_A";

        public static void PlayBGM(BattleBGM bgm)
        {
            if (bgm == BattleBGM.BattleStart)
            {
                SoundManager.Instance.PlayBGM(BattleMusic);
            }
            else
            {
                SoundManager.Instance.StopBGM();
            }
        }

        public static void PlaySE(string cue, GameObject target = null)
        {
            SoundManager.Instance.PlaySE(cue, target);
        }

        /// <summary>The sound of a skill's effect, named after the effect.</summary>
        public static void PlaySkillSE(SkillEffectType type)
        {
            PlaySE("Play_SE_" + type.ToString().ToUpperInvariant());
        }

        /// <summary>
        /// The sound events of the battle's moments. An event may wait (a reinforcement is heard
        /// when it sorties); waiting events are counted down while the battle runs.
        /// </summary>
        public class EventManager
        {
            private class Pending
            {
                public string Cue;
                public float Time;
            }

            private static EventManager instance;

            private readonly List<Pending> pending = new List<Pending>();

            public static EventManager Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = new EventManager();
                    }
                    return instance;
                }
            }

            public void OnUpdate(BattleCtrl.Status status, float dt)
            {
                if (status != BattleCtrl.Status.Battle)
                {
                    return;
                }
                for (int i = pending.Count - 1; i >= 0; i--)
                {
                    pending[i].Time -= dt;
                    if (pending[i].Time <= 0f)
                    {
                        string cue = pending[i].Cue;
                        pending.RemoveAt(i);
                        PlaySE(cue);
                    }
                }
            }

            /// <summary>Drops the waiting events; the next battle starts with a new manager.</summary>
            public void OnDestroy()
            {
                pending.Clear();
                instance = null;
            }

            public void PlayReinforcementEvent(float sortieTime)
            {
                pending.Add(new Pending { Cue = "Play_SE_BATTLE_REINFORCEMENT", Time = sortieTime });
            }

            public void PlayResultEvent(bool isWin)
            {
                PlaySE(isWin ? "Play_SE_BATTLE_WIN" : "Play_SE_BATTLE_LOSE");
            }

            public void PlayWinOrLoseConditionEvent()
            {
                PlaySE("Play_SE_BATTLE_CONDITION");
            }

            public void PlayWinConditionEvent()
            {
                PlaySE("Play_SE_BATTLE_CONDITION_CLEAR");
            }

            public void PlayTargetCursorEvent(bool decided)
            {
                PlaySE(decided ? "Play_SE_BATTLE_TARGET_DECIDE" : "Play_SE_BATTLE_TARGET");
            }

            public void PlayBuldingEvent()
            {
                PlaySE("Play_SE_BATTLE_BUILDING");
            }
        }
    }
}

/*
 * A static countdown of battle time. Initialize sets the limit and a callback. Each Update
 * subtracts the frame time and derives the elapsed time from what remains. The callback fires
 * once, on the call that takes remainingTime to zero or below, because later calls skip all work
 * once it is no longer positive.
 */
using UnityEngine;

namespace BattleModel
{
    public class BattleTimer
    {
        //--------------------------------------------------
        //! 経過バトルシーン時間を取得する
        public static float elapsedTime { get; private set; }

        //! 残りバトルシーン時間を取得する
        public static float remainingTime { get; private set; }

        //! 初期制限時間を取得する
        public static float timeLimit { get; private set; }

        //--------------------------------------------------
        protected BattleTimer() { }

        //--------------------------------------------------
        static System.Action OnTimeLimit = null;

        //--------------------------------------------------
        public static void Initialize(float time, System.Action onTimeLimit)
        {
            remainingTime = time;
            elapsedTime = 0;
            timeLimit = time;
            OnTimeLimit = onTimeLimit;
        }

        //--------------------------------------------------
        //! 時間を経過させる
        public static void Update(float elapsed)
        {
            //チュートリアルならば、時間進行させない。
            if (DataModel.BattleCondition.IsTutorial)
            {
                return;
            }

            if ( 0 < remainingTime )
            {
                remainingTime -= elapsed;
                // remainingTime may end below zero. With 0.01 left and a 0.02 step it becomes
                // -0.01, and elapsedTime becomes timeLimit plus 0.01.
                elapsedTime = timeLimit - remainingTime;

                if( remainingTime <= 0 )
                {
                    if( null != OnTimeLimit )
                    {
                        OnTimeLimit();
                    }
                }
            }
        }
    }
}

using Sisters;

namespace DataModel
{
    /// <summary>
    /// One tutorial step; steps run in SequenceNo order, and a null TargetValue means the command
    /// has no target.
    /// </summary>
    public interface ITutorial
    {
        /// <summary>
        /// チュートリアル順序
        /// </summary>
        int SequenceNo { get; }

        /// <summary>
        /// チュートリアルメッセージ
        /// </summary>
        string Message { get; }

        /// <summary>
        /// チュートリアル表示位置
        /// </summary>
        TutorialMessagePosition MessagePosition { get; }

        /// <summary>
        /// 操作コマンド
        /// </summary>
        TutorialCommand Command { get; }

        /// <summary>
        /// 操作対象値
        /// </summary>
        long? TargetValue { get; }

        /// <summary>
        /// 操作待ち時間
        /// </summary>
        int WaitingTime { get; }
    }

    /// <summary>
    /// Reward shown for a tutorial; IsHero separates hero rewards from item rewards.
    /// </summary>
    public interface ITutorialReward
    {
        string SpriteName { get; }

        int Num { get; }

        bool IsHero { get; }
    }
}

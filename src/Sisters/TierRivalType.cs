namespace Sisters
{
    /// <summary>
    /// キャンペーン対戦相手ランク種別.
    /// </summary>
    public enum TierRivalType
    {
        /// <summary>
        /// 自身より上位.
        /// </summary>
        higher = 1,

        /// <summary>
        /// 自身と同等.
        /// </summary>
        equal = 2,

        /// <summary>
        /// 自身より下位.
        /// </summary>
        lower = 3
    }
}

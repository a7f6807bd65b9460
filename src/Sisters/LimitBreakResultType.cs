namespace Sisters
{
    /// <summary>
    /// none is 1, not zero, so an uninitialized value does not read as none.
    /// </summary>
    public enum LimitBreakResultType
    {
        /// <summary>
        /// 結果無し.
        /// </summary>
        none = 1,

        /// <summary>
        /// 所持人数が増えた.
        /// </summary>
        add_hero = 2,

        /// <summary>
        /// 限界突破.
        /// </summary>
        limit_break = 3,

        /// <summary>
        /// 社ポ付与.
        /// </summary>
        social_point = 4
    }
}

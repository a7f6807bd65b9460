namespace Sisters
{
    /// <summary>
    /// マップ利用対象.
    /// </summary>
    public enum MapUseTargetType
    {
        /// <summary>
        /// Here none is 1, not zero, so zero matches no member.
        /// </summary>
        none = 1,

        /// <summary>
        /// キャンペーン専用.
        /// </summary>
        campaign_only = 2,

        /// <summary>
        /// 非同期対戦専用.
        /// </summary>
        async_battle_only = 3
    }
}

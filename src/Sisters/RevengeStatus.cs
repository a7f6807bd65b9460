namespace Sisters
{
    /// <summary>
    /// リベンジ情報ステータス.
    /// </summary>
    public enum RevengeStatus
    {
        /// <summary>
        /// 挑戦可能.
        /// </summary>
        available = 1,

        /// <summary>
        /// 非同期対戦中.
        /// </summary>
        in_battle = 2,

        /// <summary>
        /// リベンジ成功.
        /// </summary>
        win = 3
    }
}

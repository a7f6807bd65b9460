namespace Sisters
{
    /// <summary>
    /// none is 999, which marks the end of the tutorial rather than zero.
    /// </summary>
    public enum TopMessageCustomTips
    {
        /// <summary>
        /// 建設回数制限.
        /// </summary>
        build_amount = 1,

        /// <summary>
        /// 戦闘回数制限.
        /// </summary>
        battle_amount = 2,

        /// <summary>
        /// 兵隊訓練回数制限.
        /// </summary>
        create_soldier_amount = 3,

        /// <summary>
        /// 目標達成回数制限.
        /// </summary>
        clear_objective_amount = 4,

        /// <summary>
        /// 仲間との交流回数制限.
        /// </summary>
        friend_amount = 5,

        /// <summary>
        /// 連盟への参加回数制限.
        /// </summary>
        join_alliance = 6,

        /// <summary>
        /// チュートリアル終了.
        /// </summary>
        none = 999
    }
}

namespace Sisters
{
    /// <summary>
    /// アイテムの効果種別.
    /// </summary>
    public enum ItemEffectType
    {
        /// <summary>
        /// お宝箱チケット.
        /// </summary>
        secret_box_ticket = 1,

        /// <summary>
        /// 合成確率アップ.
        /// </summary>
        hero_merge_rate_up = 2,

        /// <summary>
        /// コンティニュー.
        /// </summary>
        continue_ticket = 3,

        /// <summary>
        /// 研究リセット.
        /// </summary>
        technology_reset = 4
    }
}

namespace Sisters
{
    /// <summary>
    /// 昇降種別.
    /// </summary>
    public enum PromotionType
    {
        /// <summary>
        /// プレイヤが昇格した.
        /// </summary>
        promotion = 1,

        /// <summary>
        /// プレイヤが降格した.
        /// </summary>
        demotion = 2,

        /// <summary>
        /// プレイヤの状態は昇降なし.
        /// </summary>
        keep = 3
    }
}

namespace Sisters
{
    /// <summary>
    /// ショップの価格種別.
    /// </summary>
    public enum ShopCostType
    {
        /// <summary>
        /// お金.
        /// </summary>
        money = 1,

        /// <summary>
        /// 社交ポイント.
        /// </summary>
        social_point = 2,

        /// <summary>
        /// 連盟ポイント.
        /// </summary>
        alliance_point = 3
    }
}

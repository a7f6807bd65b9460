namespace Sisters
{
    /// <summary>
    /// 保持しているリソース量の種別です.
    /// </summary>
    public enum PossessionType
    {
        /// <summary>
        /// 食料.
        /// </summary>
        food = 1,

        /// <summary>
        /// 金.
        /// </summary>
        gold = 2,

        /// <summary>
        /// 木材.
        /// </summary>
        wood = 3,

        /// <summary>
        /// 石材.
        /// </summary>
        stone = 4,

        /// <summary>
        /// 社交ポイント.
        /// </summary>
        social_point = 5,

        /// <summary>
        /// お金（有償通貨）.
        /// </summary>
        money = 6
    }
}

namespace Sisters
{
    /// <summary>
    /// ショップの種別.
    /// </summary>
    public enum ShopType
    {
        /// <summary>
        /// アイテム（消費アイテム）.
        /// </summary>
        item = 2,

        /// <summary>
        /// 見切り品.
        /// </summary>
        sale = 3,

        /// <summary>
        /// 交換所.
        /// </summary>
        point = 4
    }
}

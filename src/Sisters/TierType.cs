namespace Sisters
{
    /// <summary>
    /// 称号ランク種別.
    /// </summary>
    public enum TierType
    {
        /// <summary>
        /// 金冠.
        /// </summary>
        gold = 1,

        /// <summary>
        /// 銀冠.
        /// </summary>
        silver = 2,

        /// <summary>
        /// 銅冠.
        /// </summary>
        bronze = 3
    }
}

namespace Sisters
{
    /// <summary>
    /// 鋳造合成結果種別.
    /// </summary>
    public enum MergeResultType
    {
        /// <summary>
        /// 成功.
        /// </summary>
        success = 1,

        /// <summary>
        /// 大成功.
        /// </summary>
        great_success = 2,

        /// <summary>
        /// 超成功.
        /// </summary>
        ultimate_success = 3
    }
}

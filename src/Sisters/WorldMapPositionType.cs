namespace Sisters
{
    /// <summary>
    /// ワールドマップ位置.
    /// </summary>
    public enum WorldMapPositionType
    {
        /// <summary>
        /// ライバル位置.
        /// </summary>
        rival = 1,

        /// <summary>
        /// 宝の位置.
        /// </summary>
        treasure = 2
    }
}

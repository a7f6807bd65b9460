namespace Sisters
{
    /// <summary>
    /// ワールドマップ種別.
    /// </summary>
    /// <remarks>
    /// サーバの仕様には存在しないが、ゲーム仕様上必要なフラグなので追加しておく.
    /// </remarks>
    public enum WorldMapGraphicType
    {
        /// <summary>
        /// 地面.
        /// </summary>
        ground = 1,

        /// <summary>
        /// 地形.
        /// </summary>
        terrain = 2
    }
}

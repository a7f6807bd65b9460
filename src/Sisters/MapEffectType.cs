namespace Sisters
{
    /// <summary>
    /// 戦場効果種別.
    /// </summary>
    public enum MapEffectType
    {
        /// <summary>
        /// 風向き.
        /// </summary>
        windy = 1,

        /// <summary>
        /// さくらんぼ.
        /// </summary>
        cherries = 2,

        /// <summary>
        /// 効果無し.
        /// </summary>
        none = 3
    }
}

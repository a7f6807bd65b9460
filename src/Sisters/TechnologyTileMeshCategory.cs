namespace Sisters
{
    /// <summary>
    /// 研究技術の表示オブジェクトメッシュカテゴリです.
    /// </summary>
    public enum TechnologyTileMeshCategory
    {
        /// <summary>
        /// 兵種.
        /// </summary>
        Units = 1,

        /// <summary>
        /// 鍛冶場.
        /// </summary>
        Blacksmith = 2,

        /// <summary>
        /// 要塞.
        /// </summary>
        Fortification = 3,

        /// <summary>
        /// 攻城兵器.
        /// </summary>
        Siege = 4,

        /// <summary>
        /// 知恵の館.
        /// </summary>
        Research = 5,

        /// <summary>
        /// 統治.
        /// </summary>
        Empire = 6,

        /// <summary>
        /// 建物強化. Not a tile grid of its own: the unlockable check skips it.
        /// </summary>
        BUILDING_REINFORMENT = 7
    }
}

namespace Sisters
{
    /// <summary>
    /// 研究技術のカテゴリーです.
    /// </summary>
    public enum TechnologyCategory
    {
        /// <summary>
        /// 兵種解放.
        /// </summary>
        soldier_unlock = 1,

        /// <summary>
        /// 要塞解放.
        /// </summary>
        battle_building_unlock = 2,

        /// <summary>
        /// 兵器解放.
        /// </summary>
        weapon_unlock = 3,

        /// <summary>
        /// 生産効率上昇（内部向け）.
        /// </summary>
        interior_production = 4,

        /// <summary>
        /// 兵隊食料消費数（内部向け）.
        /// </summary>
        interior_soldier_cost = 5,

        /// <summary>
        /// 兵隊訓練速度(内部向け).
        /// </summary>
        interior_soldier_time = 6,

        /// <summary>
        /// 兵種強化.
        /// </summary>
        soldier_strengthen = 7,

        /// <summary>
        /// 要塞強化.
        /// </summary>
        battle_building_strengthen = 8,

        /// <summary>
        /// 兵器強化.
        /// </summary>
        weapon_strengthen = 9,

        /// <summary>
        /// 施設レベルアップ解禁.
        /// </summary>
        building_level_unlock = 10,

        /// <summary>
        /// 全兵種強化.
        /// </summary>
        soldier_strengthen_all = 11
    }
}

namespace Sisters
{
    /// <summary>
    /// 簡易ポップアップチュートリアルの分類です.
    /// </summary>
    public enum EasyTutorialCategory
    {
        /// <summary>
        /// お宝箱.
        /// </summary>
        secret_box = 1,

        /// <summary>
        /// 鋳造合成.
        /// </summary>
        enchant = 2,

        /// <summary>
        /// 研究.
        /// </summary>
        technology = 3,

        /// <summary>
        /// 目標.
        /// </summary>
        objective = 4,

        /// <summary>
        /// 部隊.
        /// </summary>
        deck = 5,

        /// <summary>
        /// ワールドマップ.
        /// </summary>
        world_map = 6,

        /// <summary>
        /// 戦闘.
        /// </summary>
        battle = 7,

        /// <summary>
        /// ランキング.
        /// </summary>
        ranking = 8
    }
}

namespace Sisters
{
    /// <summary>
    /// トップメッセージの分類です.
    /// </summary>
    public enum TopMessageCategory
    {
        /// <summary>
        /// 資源最大警告.
        /// </summary>
        max_resource = 1,

        /// <summary>
        /// 資源ボーナス発生中.
        /// </summary>
        exist_resource_bonus = 2,

        /// <summary>
        /// 倉庫最大警告.
        /// </summary>
        max_warehouse = 3,

        /// <summary>
        /// 訓練完了が近い.
        /// </summary>
        end_creating_soldier = 4,

        /// <summary>
        /// 遺物が見つかれば もっと効率的に 取れるかも知れません.
        /// </summary>
        end_treasure = 5,

        /// <summary>
        /// 兵隊の数が足りません.
        /// </summary>
        not_enough_soldier = 6,

        /// <summary>
        /// チュートリアル.
        /// </summary>
        tips = 51,

        /// <summary>
        /// チュートリアル（カスタム）.
        /// </summary>
        custom_tips = 52
    }
}

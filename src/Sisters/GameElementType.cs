namespace Sisters
{
    /// <summary>
    /// ゲーム内要素種別.
    /// </summary>
    public enum GameElementType
    {
        /// <summary>
        /// 食料.
        /// </summary>
        food = 1,

        /// <summary>
        /// 金.
        /// </summary>
        gold = 2,

        /// <summary>
        /// 木材.
        /// </summary>
        wood = 3,

        /// <summary>
        /// 石材.
        /// </summary>
        stone = 4,

        /// <summary>
        /// 社交ポイント.
        /// </summary>
        social_point = 5,

        /// <summary>
        /// お金（プレミアム通貨）.
        /// </summary>
        money = 6,

        /// <summary>
        /// 文明ポイント.
        /// </summary>
        civilization_point = 7,

        /// <summary>
        /// アイテム.
        /// </summary>
        item = 10,

        /// <summary>
        /// 施設.
        /// </summary>
        building = 20,

        /// <summary>
        /// 英雄.
        /// </summary>
        hero = 30,

        /// <summary>
        /// パック.
        /// </summary>
        shop_pack = 40,

        /// <summary>
        /// 連盟エンブレム.
        /// </summary>
        alliance_emblem = 50,

        /// <summary>
        /// 連盟ポイント.
        /// </summary>
        alliance_point = 51,

        /// <summary>
        /// プレイヤー称号.
        /// </summary>
        person_title = 60,

        /// <summary>
        /// 研究.
        /// </summary>
        technology = 70
    }
}

namespace Sisters
{
    /// <summary>
    /// お知らせの内容種別です.
    /// </summary>
    public enum InformationType
    {
        /// <summary>
        /// 運営からのお知らせ.
        /// </summary>
        operation_news = 1,

        /// <summary>
        /// 入盟申請.
        /// </summary>
        alliance_request = 20,

        /// <summary>
        /// 連盟脱退.
        /// </summary>
        alliance_quit = 21,

        /// <summary>
        /// 盟主交代.
        /// </summary>
        alliance_leader_change = 22,

        /// <summary>
        /// 連盟名称変更.
        /// </summary>
        alliance_rename = 23,

        /// <summary>
        /// 拠点レベルUP.
        /// </summary>
        alliance_level_up = 24,

        /// <summary>
        /// 拠点ポイント交換アイテム.
        /// </summary>
        alliance_point_exchange_items = 25,

        /// <summary>
        /// 拠点ポイント交換エンブレム.
        /// </summary>
        alliance_point_exchange_emblem = 26,

        /// <summary>
        /// 連盟解散.
        /// </summary>
        alliance_disperse = 27,

        /// <summary>
        /// 連盟新加盟者.
        /// </summary>
        alliance_joined = 28,

        /// <summary>
        /// 救援.
        /// </summary>
        alliance_assist = 29,

        /// <summary>
        /// 除名.
        /// </summary>
        alliance_member_expel = 30,

        /// <summary>
        /// 偵査コメント更新.
        /// </summary>
        alliance_scout_comment_change = 31,

        /// <summary>
        /// 国籍変更.
        /// </summary>
        alliance_country_change = 32
    }
}

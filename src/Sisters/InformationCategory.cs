namespace Sisters
{
    /// <summary>
    /// お知らせの内容のカテゴリです.
    /// </summary>
    public enum InformationCategory
    {
        /// <summary>
        /// 運営お知らせ.
        /// </summary>
        operation_news = 1,

        /// <summary>
        /// 連盟お知らせ.
        /// </summary>
        alliance = 2,
    }
}

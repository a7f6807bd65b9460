namespace Sisters
{
    /// <summary>
    /// お宝箱の種別です.
    /// </summary>
    public enum SecretBoxType
    {
        /// <summary>
        /// プレミアム.
        /// </summary>
        premium = 1,

        /// <summary>
        /// 社交ポイント.
        /// </summary>
        social_point = 2,

        /// <summary>
        /// イベント.
        /// </summary>
        event_ = 3,

        /// <summary>
        /// チュートリアル.
        /// </summary>
        tutorial = 4
    }
}

namespace Sisters
{
    /// <summary>
    /// 運営から・メンテナンス情報の種別です.
    /// </summary>
    public enum OperationMaintenanceNewsType
    {
        /// <summary>
        /// 昨日の.
        /// </summary>
        day_ago = 1,

        /// <summary>
        /// 直近の.
        /// </summary>
        little_ago = 2,

        /// <summary>
        /// 直前の.
        /// </summary>
        just_before = 3
    }
}

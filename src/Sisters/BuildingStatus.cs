namespace Sisters
{
    /// <summary>
    /// 施設の使用可否ステータス.
    /// </summary>
    public enum BuildingStatus
    {
        /// <summary>
        /// 新設中.
        /// </summary>
        UNDER_CONSTRUCTION = 0,

        /// <summary>
        /// 使用可能.
        /// </summary>
        AVAILABLE = 1,

        /// <summary>
        /// レベルUP中.
        /// </summary>
        RAISING_LEVEL = 2,

        /// <summary>
        /// 撤去中.
        /// </summary>
        REMOVING = 3,

        /// <summary>
        /// 撤去済み.
        /// </summary>
        REMOVED = 4,

        CONSTRUCTION = UNDER_CONSTRUCTION
    }
}

namespace Sisters
{
    /// <summary>
    /// キャンペーン中のアクション種別です.
    /// </summary>
    public enum CampaignActionType
    {
        /// <summary>
        /// Values are fixed integers, so renumbering breaks any stored or exchanged action codes.
        /// </summary>
        create = 1,

        destroy = 2,

        /// <summary>
        /// 一斉破壊
        /// </summary>
        all_destroy = 3,

        /// <summary>
        /// Sits between the destroy codes and move, so new actions should take the next free
        /// number.
        /// </summary>
        timeout = 4,

        move = 5,

        get = 6,

        /// <summary>
        /// open campaign pannel
        /// </summary>
        open = 7
    }
}

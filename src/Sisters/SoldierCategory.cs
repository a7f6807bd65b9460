namespace Sisters
{
    /// <summary>
    /// 兵科種別.
    /// </summary>
    public enum SoldierCategory
    {
        /// <summary>
        /// 該当無し.
        /// </summary>
        none = 0,

        /// <summary>
        /// 全て.
        /// </summary>
        all = 1000,

        /// <summary>
        /// 民兵.
        /// </summary>
        militia = 10,

        /// <summary>
        /// 槍兵.
        /// </summary>
        spear_man = 20,

        /// <summary>
        /// 騎兵.
        /// </summary>
        cavalry = 40,

        /// <summary>
        /// 弓兵.
        /// </summary>
        archer = 50
    }
}

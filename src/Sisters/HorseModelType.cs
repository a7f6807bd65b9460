namespace Sisters
{
    /// <summary>
    /// 馬モデルの種別です.
    /// </summary>
    public enum HorseModelType
    {
        /// <summary>
        /// 馬無し.
        /// </summary>
        none = 1,

        /// <summary>
        /// 英雄.
        /// </summary>
        hero = 2,

        /// <summary>
        /// 重装騎兵.
        /// </summary>
        cavalry = 3,

        /// <summary>
        /// 通常兵種.
        /// </summary>
        normal = 4,

        /// <summary>
        /// ラクダ.
        /// </summary>
        camelus = 5,

        /// <summary>
        /// モブ.
        /// </summary>
        mob = 6
    }
}

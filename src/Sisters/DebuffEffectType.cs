namespace Sisters
{
    /// <summary>
    /// Members use the 4xxx range and keep the number from the name, so db007 is 4007.
    /// </summary>
    public enum DebuffEffectType
    {
        /// <summary>
        /// スタン（気絶）.
        /// </summary>
        db007 = 4007,

        /// <summary>
        /// 行動停止.
        /// </summary>
        db008 = 4008,

        /// <summary>
        /// 遅い.
        /// </summary>
        db009 = 4009,

        /// <summary>
        /// 毒（継続時間中、一定間隔で最大体力割合でダメージ）.
        /// </summary>
        db010 = 4010,

        /// <summary>
        /// スキル禁止.
        /// </summary>
        db019 = 4019,

        /// <summary>
        /// 混乱.
        /// </summary>
        db020 = 4020
    }
}

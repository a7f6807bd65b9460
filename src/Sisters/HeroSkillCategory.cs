namespace Sisters
{
    /// <summary>
    /// Values start at 1, so zero is not a valid category.
    /// </summary>
    public enum HeroSkillCategory
    {
        /// <summary>
        /// バフ（単体）.
        /// </summary>
        buff = 1,

        /// <summary>
        /// デバフ（単体）.
        /// </summary>
        debuff = 2,

        /// <summary>
        /// 回復.
        /// </summary>
        heal = 3
    }
}

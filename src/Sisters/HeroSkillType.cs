namespace Sisters
{
    /// <summary>
    /// Values start at 1, so the default of zero is neither active nor passive.
    /// </summary>
    public enum HeroSkillType
    {
        /// <summary>
        /// アクティブスキル.
        /// </summary>
        active = 1,

        /// <summary>
        /// パッシブスキル.
        /// </summary>
        passive = 2
    }
}

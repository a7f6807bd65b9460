namespace DataModel
{
    /// <summary>
    /// Result of one limit break.
    /// </summary>
    public interface IHeroLimitBreak
    {
        /// <summary>
        /// リミットブレイクを行ったヒーロー.
        /// </summary>
        IHero Hero { get; }

        /// <summary>
        /// 既に最高までリミットブレイクを行っていたかどうか.
        /// </summary>
        bool IsAlreadyMaxLimitBreak { get; }

        /// <summary>
        /// リミットブレイクを行う前のリミット.
        /// </summary>
        int BeforeLevelCap { get; }

        /// <summary>
        /// リミットブレイクを行った後のリミット.
        /// </summary>
        int AfterLevelCap { get; }

        /// <summary>
        /// リミットブレイクを行って得た社交辞令ポイント(内回りだけ得られたポイントで上限突破分は含まない).
        /// </summary>
        int GainedPoint { get; }
    }
}

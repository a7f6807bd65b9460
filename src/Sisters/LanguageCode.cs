namespace Sisters
{
    /// <summary>
    /// zht stands as written; numbering starts at 1, so zero is not a language.
    /// </summary>
    public enum LanguageCode
    {
        /// <summary>
        /// 英.
        /// </summary>
        en = 1,

        /// <summary>
        /// 日.
        /// </summary>
        ja = 2,

        /// <summary>
        /// 繁体語.
        /// </summary>
        zht = 3,

        /// <summary>
        /// 韓国語.
        /// </summary>
        ko = 4
    }
}

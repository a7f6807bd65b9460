namespace Sisters
{
    /// <summary>
    /// チュートリアルメッセージの表示位置情報.
    /// </summary>
    public enum TutorialMessagePosition
    {
        /// <summary>
        /// 表示しない.
        /// </summary>
        none = 0,

        /// <summary>
        /// Zero hides the message; 1 and 2 choose the top or bottom position.
        /// </summary>
        top = 1,
        bottom = 2
    }
}

namespace Sisters
{
    /// <summary>
    /// アプリケーションで簡易チュートリアルが進んだ位置の状態.
    /// </summary>
    public enum TutorialProgress
    {
        /// <summary>
        /// 無進行.
        /// </summary>
        no_progress = 1,

        /// <summary>
        /// 戦闘チュートリアル終了済.
        /// </summary>
        battle_tutorial_clear = 2,

        /// <summary>
        /// 首都チュートリアル終了済.
        /// </summary>
        city_tutorial_clear = 3
    }
}

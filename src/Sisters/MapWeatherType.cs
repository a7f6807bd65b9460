namespace Sisters
{
    /// <summary>
    /// マップ天候種別.
    /// </summary>
    public enum MapWeatherType
    {
        /// <summary>
        /// 晴れ.
        /// </summary>
        sunny = 1,

        /// <summary>
        /// 曇り.
        /// </summary>
        cloudy = 2,

        /// <summary>
        /// 雨.
        /// </summary>
        rainy = 3
    }
}

/*
 * The individual platforms use 1 to 3, and all uses 99, apart from them.
 */
namespace Sisters
{
    /// <summary>
    /// アプリケーション配布プラットフォーム種別.
    /// </summary>
    public enum PlatformType
    {
        all = 99,
        ios = 1,
        android = 2,
        windows = 3
    }
}

namespace Daughters
{
    /// <summary>
    /// Immediate is zero, so an unset LifeTime field means immediate release.
    /// </summary>
    public enum LifeTimeEnum
    {
        Immediate = 0, // 即時解放
        Short =     1, // 短期
        Medium =    2, // 中期
        Long =      3, // 長期
        OnLevelChange = 4, // レベルが変更になるとき
        Never =     5, // 解放しない
    }
}

/// <summary>
/// Helpers of the battle's sight checks.
/// </summary>
public static class BattleEyeSightUtil
{
    /// <summary>
    /// The margins, in steps of 10 units, by which a sight check insets the corners of the square
    /// it tests; S4 keeps the four tested points about a building's middle.
    /// </summary>
    public static class SizeType
    {
        public const int S4 = 4;
    }
}

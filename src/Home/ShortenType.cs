namespace Home
{
    /// <summary>
    /// What a building's shortening (finishing at once) applies to.
    /// </summary>
    public enum ShortenType
    {
        Construction,
        LevelUp,
        Train,
        AgeEvolve,
    }
}

namespace Sisters
{
    /// <summary>
    /// Alliance play motivations, numbered 1 to 4 from high_ranking to casual_play.
    /// </summary>
    public enum AlliancePlayMotivation
    {
        high_ranking = 1,
        rewards = 2,
        friendship = 3,
        casual_play = 4
    }
}

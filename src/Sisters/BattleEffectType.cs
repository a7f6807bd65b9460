namespace Sisters
{
    /// <summary>
    /// The battle effects, by the number of their assets (Effects/Battle/baNNN).
    /// </summary>
    public enum BattleEffectType
    {
        ba003 = 3,
        ba006 = 6,
        ba007 = 7,
        ba008 = 8,
    }
}

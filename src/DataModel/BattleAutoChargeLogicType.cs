namespace DataModel
{
    /// <summary>
    /// What the preparation screen does about missing soldiers before a battle.
    /// </summary>
    public enum BattleAutoChargeLogicType
    {
        BattleStart,
        AutoChargeRequired,
        BuyGem
    }
}

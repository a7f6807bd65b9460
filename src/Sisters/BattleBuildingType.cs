namespace Sisters
{
    /// <summary>
    /// Battle building kinds 1 to 5, plus all at 1000, which BattleObjectType does not copy.
    /// </summary>
    public enum BattleBuildingType
    {
        garrison = 1,
        watchtower = 2,
        frontline = 3,
        siege_workshop = 4,
        resource_building = 5,
        all = 1000
    }
}

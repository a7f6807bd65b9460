namespace Sisters
{
    /// <summary>
    /// Battle building stats, numbered 1 to 8 from hp to battle_build_cost.
    /// </summary>
    public enum BattleBuildingAbilityType
    {
        hp = 1,
        attack_power = 2,
        attack_speed = 3,
        max_attack_range = 4,
        defense_power = 5,
        range_defense_power = 6,
        build_time = 7,
        battle_build_cost = 8
    }
}

/*
 * Codes 1–12 match SoldierAbilityType for the same names; 20 and 21 exist only here.
 */
namespace Sisters
{
    public enum WeaponSiegeAbilityType
    {
        hp = 1,
        attack_power = 2,
        defense_power = 3,
        range_defense_power = 4,
        attack_speed = 5,
        min_attack_range = 6,
        max_attack_range = 7,
        field_view = 8,
        scouting_range = 9,
        move_speed = 10,
        resource_gather_power = 11,
        all_defense_power = 12,
        cost = 20,
        period_produce_sec = 21
    }
}

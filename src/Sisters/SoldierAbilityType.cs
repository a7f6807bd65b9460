/*
 * Codes 1–12 carry the same numbers as the same-named WeaponSiegeAbilityType members, and
 * defense_power 3 and move_speed 10 match HeroBonusParameterType.
 */
namespace Sisters
{
    public enum SoldierAbilityType
    {
        hp = 1,
        attack_power = 2,

        /// <summary>
        /// 守護力.
        /// </summary>
        defense_power = 3,

        /// <summary>
        /// 遠距離攻撃に対する守護力.
        /// </summary>
        range_defense_power = 4,

        /// <summary>
        /// 攻撃速度、攻撃間隔(1秒間に行う攻撃の回数).
        /// </summary>
        attack_speed = 5,
        min_attack_range = 6,
        max_attack_range = 7,
        field_view = 8,
        scouting_range = 9,
        move_speed = 10,
        resource_gather_power = 11,
        all_defense_power = 12,
        /// <summary>
        /// Values 30–32 exist only for soldiers and have no WeaponSiegeAbilityType counterpart.
        /// </summary>
        sortie_time = 30,
        recovery = 31,
        attack_anti_soldier_damage_rate = 32
    }
}

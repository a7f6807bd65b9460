/*
 * Sorts unit kinds into three groups (soldier, weapon, battle building) with one switch, and turns
 * a siege weapon category into a unit kind by integer cast. Any kind not listed in the switch
 * throws at runtime.
 */
using System;
using Sisters;

/// <summary>
/// 部隊の種類を増やすときは、ここのswitchに新しい種類を追加します
/// </summary>
public static class BattleObjectTypeExtention
{
    /// <summary>
    /// この部隊の種類が属するグループを返す
    /// </summary>
    public static BattleObjectGroupType GetGroupType(this BattleObjectType t)
    {
        switch (t)
        {
            case BattleObjectType.militia:
            case BattleObjectType.spear_man:
            case BattleObjectType.scout:
            case BattleObjectType.cavalry:
            case BattleObjectType.archer:
            case BattleObjectType.longbow_man:
            case BattleObjectType.woad_raider:
            case BattleObjectType.crossbow_man:
            case BattleObjectType.throwing_axeman:
            case BattleObjectType.tarkan:
            case BattleObjectType.samurai:
            case BattleObjectType.mameluke:
            case BattleObjectType.berserk:
                return BattleObjectGroupType.soldier;

            case BattleObjectType.ram:
            case BattleObjectType.mangonel:
            case BattleObjectType.scorpion:
            case BattleObjectType.cannon:
                return BattleObjectGroupType.weapon;

            case BattleObjectType.garrison:
            case BattleObjectType.watchtower:
            case BattleObjectType.frontline:
            case BattleObjectType.siege_workshop:
            case BattleObjectType.resource_building:
                return BattleObjectGroupType.battle_building;

            // A kind added to BattleObjectType but not to one of the case lists above lands here
            // and throws, so every new kind needs a case.
            default:
                throw new Exception("not implements");
        }
    }

    /// <summary>
    /// The unit kind of a siege weapon category; BattleObjectType takes the category's values.
    /// </summary>
    public static BattleObjectType ToBattleObjectType(this WeaponSiegeCategory c)
    {
        // The cast matches by integer value only; a category value with no matching
        // BattleObjectType member still converts without error, and GetGroupType then throws for
        // it.
        return (BattleObjectType)(int)c;
    }
}

/*
 * Gathers soldier, siege weapon and battle building kinds into one enum. Each name takes its
 * number from its source enum, so a cast between this enum and the source keeps the value;
 * garrison, for example, is 1, as it is in BattleBuildingType.
 */
namespace Sisters
{
    public enum BattleObjectType
    {
        /// <summary>
        /// C# allows equal values in one enum, so nothing here keeps the numbers of the three
        /// sources apart.
        /// </summary>
        militia = (int)SoldierType.militia,
        spear_man = (int)SoldierType.spear_man,
        scout = (int)SoldierType.scout,
        cavalry = (int)SoldierType.cavalry,
        archer = (int)SoldierType.archer,
        longbow_man = (int)SoldierType.longbow_man,
        woad_raider = (int)SoldierType.woad_raider,
        crossbow_man = (int)SoldierType.crossbow_man,
        throwing_axeman = (int)SoldierType.throwing_axeman,
        tarkan = (int)SoldierType.tarkan,
        samurai = (int)SoldierType.samurai,
        mameluke = (int)SoldierType.mameluke,
        berserk = (int)SoldierType.berserk,
        cannon = (int)WeaponSiegeCategory.cannon,
        mangonel = (int)WeaponSiegeCategory.mangonel,
        scorpion = (int)WeaponSiegeCategory.scorpion,
        ram = (int)WeaponSiegeCategory.ram,
        garrison = (int)BattleBuildingType.garrison,
        watchtower = (int)BattleBuildingType.watchtower,
        frontline = (int)BattleBuildingType.frontline,
        siege_workshop = (int)BattleBuildingType.siege_workshop,
        resource_building = (int)BattleBuildingType.resource_building
    }
}

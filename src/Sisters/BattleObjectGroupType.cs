/*
 * The three groups that BattleObjectType draws from: soldiers, weapons and battle buildings.
 */
namespace Sisters
{
    public enum BattleObjectGroupType
    {
        soldier = 1,
        weapon = 2,
        battle_building = 3
    }
}

/*
 * Sort direction and sort keys for ordering battle buildings by a stat.
 */
namespace DataModel
{
  public enum BattleBuildingOrderType
  {
    SortAsc,
    SortDesc
  }

  public enum BattleBuildingSortType
  {
    Hp,
    Attack,
    Defence,
    RangeDefence,
    MaxAttackRange,
    AttackSpeed,
    PeriodProduceSec,
    Sort
  }
}

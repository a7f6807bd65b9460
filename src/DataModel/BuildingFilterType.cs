/*
 * Categories for filtering the building list, from all buildings to other.
 */
namespace DataModel
{
  public enum BuildingFilterType
  {
    All,
    BuildableAll,
    Resources,
    Soldier,
    Decoration,
    Other
  }
}

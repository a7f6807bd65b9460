/*
 * Read-only view of a building in another player's city: ids, X and Y, texts, category, sound
 * names, status, level and civilization ids.
 */
using Sisters;

namespace DataModel
{
    public interface IOtherBuilding
    {
        /// <summary>
        /// Key used by IOtherCity.GetBuilding and listed by GetBuildingIds.
        /// </summary>
        int BuildingId { get; }
        int BuildingClassId { get; }
        int X { get; }
        int Y { get; }
        string Name { get; }
        string Description { get; }
        string ShortDescription { get; }
        BuildingCategory BuildingCategory { get; }
        string SelectSE { get; }
        string AmbientSE { get; }
        BuildingStatus Status { get; }
        int Level { get; }
        int CivilizationId { get; }
        int CivilizationGraphicId { get; }
    }
}

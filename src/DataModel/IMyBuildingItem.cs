/*
 * Owned item that is a building; it adds a building master id and class data.
 */
using Sisters;

namespace DataModel
{
    public interface IMyBuildingItem : IMyItemBase
    {
        int BuildingMID { get; }

        IBuildingClassData Building { get; }
    }
}

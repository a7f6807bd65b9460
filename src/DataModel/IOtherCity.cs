/*
 * Another player's city: its OtherPerson, buildings found by ids from GetBuildingIds, and
 * civilizations by id.
 */
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    public interface IOtherCity
    {
        OtherPerson Person { get; }

        IOtherBuilding GetBuilding(int buildingId);
        IList<int> GetBuildingIds();
        IOtherCivilization GetCivilization(int civilizationId);
    }
}

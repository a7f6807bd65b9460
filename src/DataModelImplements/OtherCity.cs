/*
 * Read-only view of another player's city built from server data. At construction, the buildings
 * are indexed by id and the civilization age data by civilization master id.
 */
using System.Collections.Generic;
using Sisters;
using DataModel;

namespace DataModelImplements
{
	public class OtherCity : IOtherCity
	{
		private Dictionary<int, OtherBuildingData> buildings;
		private Dictionary<int, OtherCivilizationAgeData> civilizations;

		public OtherCity(OtherPerson person, OtherCityData sisters, OtherCivilizationData civilization)
		{
			this.Person = person;

			this.buildings = new Dictionary<int, OtherBuildingData>();
			foreach (OtherBuildingData buildingSisters in sisters.buildings_data)
			{
				// Dictionary.Add throws on a duplicate key, so the building ids and the
				// civilization ids must each be unique.
				this.buildings.Add(buildingSisters.id, buildingSisters);
			}

			this.civilizations = new Dictionary<int, OtherCivilizationAgeData>();
			foreach (OtherCivilizationAgeData civSisters in civilization.civilizations_age_data)
			{
				this.civilizations.Add(civSisters.civilization_m_id, civSisters);
			}
		}

		public OtherPerson Person { get; private set; }

		public IOtherBuilding GetBuilding( int buildingId )
		{
			// The dictionary indexer throws KeyNotFoundException for an unknown id.
			return this.buildings[buildingId];
		}

		public IList<int> GetBuildingIds()
		{
			// Returns a new list, so changes made by the caller do not affect the city.
			var ids = new List<int>();
			foreach(var id in this.buildings.Keys)
			{
				ids.Add(id);
			}
			return ids;
		}

		public IOtherCivilization GetCivilization(int civId)
		{
			return this.civilizations[civId];
		}
	}
}

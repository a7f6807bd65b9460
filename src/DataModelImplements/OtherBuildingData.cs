/*
 * Read-only views over another player's building record and civilization record, for the
 * IOtherBuilding and IOtherCivilization interfaces. The building view converts the record into one
 * Building at construction and forwards every property to it. The explicit casts let a record be
 * turned into a view with a cast expression.
 */
using DataModel;
using Sisters;

namespace DataModelImplements
{
    /// <summary>
    /// A building of another player's town, read from the record the server keeps for it.
    /// </summary>
    public class OtherBuildingData : IOtherBuilding
    {
        /// <summary>
        /// Created once per view, so every getter reads the same converted data.
        /// </summary>
        private readonly Building building;

        public OtherBuildingData(PersonBuilding sister)
        {
            building = new Building(sister);
        }

        public static explicit operator OtherBuildingData(PersonBuilding sister)
        {
            return new OtherBuildingData(sister);
        }

        /// <summary>
        /// id and BuildingId return the same building id.
        /// </summary>
        public int id { get { return building.BuildingId; } }

        public int BuildingId { get { return building.BuildingId; } }

        public int BuildingClassId { get { return building.BuildingClassId; } }

        public int X { get { return building.X; } }

        public int Y { get { return building.Y; } }

        public string Name { get { return building.Name; } }

        public string Description { get { return building.Description; } }

        public string ShortDescription { get { return building.ShortDescription; } }

        public BuildingCategory BuildingCategory { get { return building.BuildingCategory; } }

        public string SelectSE { get { return building.SelectSE; } }

        public string AmbientSE { get { return building.AmbientSE; } }

        public BuildingStatus Status { get { return building.Status; } }

        public int Level { get { return building.Level; } }

        public int CivilizationId { get { return building.CivilizationId; } }

        public int CivilizationGraphicId { get { return building.CivilizationGraphicId; } }
    }

    /// <summary>
    /// The age another player's civilization has reached.
    /// </summary>
    public class OtherCivilizationAgeData : IOtherCivilization
    {
        /// <summary>
        /// Both values are ints copied at construction, so the view keeps them even if the record
        /// changes later.
        /// </summary>
        public OtherCivilizationAgeData(PersonCivilization sister)
        {
            civilization_m_id = sister.civilization_m_id;
            Age = sister.age;
        }

        public static explicit operator OtherCivilizationAgeData(PersonCivilization sister)
        {
            return new OtherCivilizationAgeData(sister);
        }

        /// <summary>
        /// Exposed both as this public field and through CivilizationId.
        /// </summary>
        public readonly int civilization_m_id;

        public int CivilizationId { get { return civilization_m_id; } }

        public int Age { get; private set; }
    }
}

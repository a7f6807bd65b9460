/*
 * Building kinds with fixed codes grouped in tens: 0 to 4, 10 to 13, 20 to 23, and 40.
 */
namespace DataModel
{
	public enum BuildingType
	{
		TownCenter				= 0,
		ArmyHousing				= 1,
		Storehouse				= 2,
		Embassy					= 3,
		Marketplace				= 4,

		Mill					= 10,
		LumberCamp				= 11,
		MiningCamp				= 12,
		Forge					= 13,

		Barracks				= 20,
		SpearmanTraining		= 21,
		Stable					= 22,
		ArcheryRange			= 23,

		Decoration				= 40,
	}
}

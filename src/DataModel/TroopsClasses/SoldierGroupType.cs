/*
 * Soldier groups numbered 0 to 4: swordsman, spear man, cavalry, archer and unique.
 */
namespace DataModel.TroopsClasses
{
	public enum SoldierGroupType
	{
		swordsman = 0,
		spear_man = 1,
		cavalry = 2,
		archer = 3,
		unique = 4,
	}
}

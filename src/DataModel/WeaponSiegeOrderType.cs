/*
 * Direction for sorting siege weapons: ascending is 0 and descending is 1.
 */
namespace DataModel
{
	public enum WeaponSiegeOrderType
	{
		SortAsc = 0,
		SortDesc = 1,
	}
}

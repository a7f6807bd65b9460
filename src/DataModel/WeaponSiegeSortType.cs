/*
 * Stat keys for sorting siege weapons, from Hp (0) to Sort (8).
 */
namespace DataModel
{
	public enum WeaponSiegeSortType
	{
		Hp = 0,
		Attack = 1,
		Defence = 2,
		RangeDefence = 3,
		MoveSpeed = 4,
		MaxAttackRange = 5,
		AttackSpeed = 6,
		PeriodProduceSec = 7,
		Sort = 8,
	}
}

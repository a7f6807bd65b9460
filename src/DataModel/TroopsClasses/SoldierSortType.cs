/*
 * Sort orders for soldier lists, mostly an ascending and descending pair per stat, numbered 0 to
 * 18. A second set of names reuses those same values, and two hero-name orders take 20 and 21.
 */
namespace DataModel.TroopsClasses
{
	public enum SoldierSortType
	{
		/// <summary>
		/// As the 0 value, SortAsc is also what an unassigned field of this type holds.
		/// </summary>
		SortAsc = 0,
		IDDesc = 1,
		HPAsc = 2,
		HPDesc = 3,
		AttackAsc = 4,
		AttackDesc = 5,
		DefenceAsc = 6,
		DefenceDesc = 7,
		RangeDefenceAsc = 8,
		RangeDefenceDesc = 9,
		MoveSpeedAsc = 10,
		MoveSpeedDesc = 11,
		MaxAttackRangeAsc = 12,
		MaxAttackRangeDesc = 13,
		AttackSpeedAsc = 14,
		AttackSpeedDesc = 15,
		PreparationTimeAsc = 16,
		PreparationTimeDesc = 17,
		Recommendation = 18,
		// Names the deck's soldier list uses for the orders above.
		SortHealthAsc = HPAsc,
		SortHealthDesc = HPDesc,
		SortAttackAsc = AttackAsc,
		SortAttackDesc = AttackDesc,
		/// <summary>
		/// SortMelleAsc equals DefenceAsc (6), so the two compare equal and a switch cannot treat
		/// them as separate cases.
		/// </summary>
		SortMelleAsc = DefenceAsc,
		SortMelleDesc = DefenceDesc,
		SortRangeAsc = RangeDefenceAsc,
		SortRangeDesc = RangeDefenceDesc,
		SortSpeedAsc = MoveSpeedAsc,
		SortSpeedDesc = MoveSpeedDesc,
		SortAtkRangeAsc = MaxAttackRangeAsc,
		SortAtkRangeDesc = MaxAttackRangeDesc,
		SortAtkSpeedAsc = AttackSpeedAsc,
		SortAtkSpeedDesc = AttackSpeedDesc,
		/// <summary>
		/// Unlike the aliases above, these two have values of their own.
		/// </summary>
		SortHeroNameAsc = 20,
		SortHeroNameDesc = 21,
	}
}

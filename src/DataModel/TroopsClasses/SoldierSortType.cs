namespace DataModel.TroopsClasses
{
	/// <summary>
	/// Values are fixed; Asc and Desc pairs sit on adjacent even and odd values.
	/// </summary>
	public enum SoldierSortType
	{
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
	}
}

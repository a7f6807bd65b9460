namespace DataModel.TroopsClasses
{
	/// <summary>
	/// 兵士の並び順
	/// </summary>
	public enum HeroSortType
	{
		/// <summary>
		/// No explicit values, so order sets the numbers; insert only at the end if values are
		/// stored.
		/// </summary>
		IDDesc,					// ID
		LevelAsc,				// レベルの昇順
		LevelDesc,				// レベルの降順
		HPDesc,					// HPの降順
		AttackDesc,				// 兵士の攻撃力
		DefenceDesc,			// 兵士の防御力
		RangeDefenceDesc,		// 兵士の遠隔防御力
		NumberOfSoldierAsc,		// 兵士数（ステータスではないが、昇順ソートの指定に含める）
		NumberOfSoldierDesc,	// 兵士数（ステータスではないが、降順ソートの指定に含める）
		RarityAsc,				// レアリティーの昇順
		RarityDesc,				// レアリティーの降順
		StatusUpRateDesc,		// ステータスアップ率
		Recommendation,			// おすすめの降順
		TotalBonusParameterRateAsc,		// 表示されているステータスの総和の昇順
		TotalBonusParameterRateDesc,		// 表示されているステータスの総和の降順
		CreatedAtAsc,			// 生成日時の昇順
		CreatedAtDesc,			// 生成日時の降順
		Cost,
		// Names the hero list screens use for the orders above.
		Rarity = RarityAsc,
		Level = LevelAsc,
		Unit = NumberOfSoldierAsc,
		UnitDesc = NumberOfSoldierDesc,
		Type = CreatedAtAsc,
		TypeDesc = CreatedAtDesc,
		Rarity_Asc = RarityAsc,
		Rarity_Desc = RarityDesc,
		Lv_Asc = LevelAsc,
		Lv_Desc = LevelDesc,
		Army_Asc = NumberOfSoldierAsc,
		Army_Desc = NumberOfSoldierDesc,
		Base_Army_Asc = CreatedAtAsc,
		Base_Army_Desc = CreatedAtDesc,
	}
}

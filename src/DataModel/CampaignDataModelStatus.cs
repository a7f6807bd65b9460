namespace DataModel
{
	/// <summary>
	/// キャンペーンカテゴリデータの状態を表す列挙体
	/// </summary>
	public enum CampaignCategoryStatus
	{
		/// <summary>
		/// LOCKED is 0 in both enums here, so unset data reads as locked.
		/// </summary>
		LOCKED, 	// 未開放
		BLINKING,	// 開放されたが点滅中
		UNLOCKED,	// 開放中
		COMPLETED,	// 完了済
	}

	/// <summary>
	/// キャンペーンレベルデータの状態を表す列挙体
	/// </summary>
  public enum CampaignLevelStatus
  {
    LOCKED, 	// 未開放
    NOT_CLEARED,	// 未クリア
    CLEARED,	// クリア済
  }
}

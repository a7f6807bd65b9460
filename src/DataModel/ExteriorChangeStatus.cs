namespace DataModel
{
	/// <summary>
	/// 外観変更の状態を表す列挙体
	/// </summary>
	public enum ExteriorChangeStatus
	{
		/// <summary>
		/// Only Available (0) permits the change; the other three values give the reason it cannot
		/// happen.
		/// </summary>
		Available,			// 変更可能(コイン・ジェム十分)
		ResourceNotEnough,	// コイン・ジェム不足
		NotAvailableBuilding, // 装飾施設じゃないので
        LevelNotEnough,  // アイテムの装飾全てが同じ必要
        POSSIBLE = Available,
	}
}

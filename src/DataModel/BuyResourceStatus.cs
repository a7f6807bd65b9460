namespace DataModel
{
	public enum BuyResourceStatus
	{
		/// <summary>
		/// AVAILABLE is 0; each other value names a reason the purchase cannot go ahead.
		/// </summary>
		AVAILABLE,			// 購入可能
		NOT_AVAILABLE,		// このリソースは購入不可
		CAPACITY_OVER,		// リソースの保有上限
		INOUGH_MONEY,		// お金が足りない
	}
}

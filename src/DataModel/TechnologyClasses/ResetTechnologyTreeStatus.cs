namespace DataModel.TechnologyClasses
{
	/// <summary>
	/// 技術ツリーをリセットする際の状態
	/// </summary>
	public enum ResetTechnologyTreeStatus
	{
		/// <summary>
		/// VIRTUAL_MONEY_REQUIRED asks for payment confirmation; SHORTAGE means the balance cannot
		/// cover it.
		/// </summary>
		AVAILABLE = 0,
		VIRTUAL_MONEY_REQUIRED = 1,	// 仮想通貨が必要
		VIRTUAL_MONEY_SHORTAGE = 2,	// 仮想通貨が不足
	}
}

namespace DataModel
{
	/// <summary>
	/// 文明データの状態を表す列挙体
	/// </summary>
	public enum ChangeCivilizationStatus
	{
		//While is enabled
		AVAILABLE,			// 変更可能(コイン・ジェム十分)
		/// <summary>
		/// Only AVAILABLE and CHARGED (0 and 1) allow a change; the values from 2 up do not.
		/// </summary>
		CHARGED,			// 変更可能(ジェム課金)

		//While is unavailable
		MONEY_NOT_ENOUGH,	// コイン・ジェム不足
		AGE_INCREASING,		// 文明を回復中
		NO_CHANGE,			// その文明になっている
		LOCKED,				// 文明を所持していない
	}
}

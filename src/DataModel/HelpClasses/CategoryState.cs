namespace DataModel.HelpClasses
{
	/// <summary>
	/// ヘルプのカテゴリの状態
	/// </summary>
	public enum CategoryState
	{
		/// <summary>なし</summary>
		None,

		/// <summary>既読</summary>
		Read,

		/// <summary>未読</summary>
		New,
	}
}

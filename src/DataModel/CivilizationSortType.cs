namespace DataModel
{
	/// <summary>
	/// 文明のソートタイプ
	/// </summary>
	public enum CivilizationSortType
	{
		/// <summary>ソートしない</summary>
		NO_SORT,

		/// <summary>IDで昇順ソート</summary>
		SORT_BY_ID,

		/// <summary>未所持時を下に回すソート</summary>
		PUT_LOCKED_BACK,
	}
}

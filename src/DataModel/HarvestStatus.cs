namespace DataModel
{
	/// <summary>
	/// とりあえず
	/// Sistersから流用
	/// </summary>
	public enum HarvestStatus
	{
		/// <summary>
		/// 採取可能。アイコン出し、ドラッグあり
		/// </summary>
		AVAILABLE_HIDDEN,
		/// <summary>
		/// 採取可能。アイコン、ドラッグなし
		/// </summary>
		AVAILABLE_SHOWN,
		/// <summary>
		/// 幸運で2倍
		/// </summary>
		RESOURCE_BONUS,
		/// <summary>
		/// 倉庫が一杯
		/// </summary>
		STORAGE_FULL,
		/// <summary>
		/// まだ取れない
		/// </summary>
		NOT_AVAILABLE, 
		/// <summary>
		/// その建物では取れない
		/// </summary>
		IMPOSSIBLE
	}
}

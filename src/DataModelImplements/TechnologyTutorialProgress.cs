namespace DataModelImplements
{
	/// <summary>
	/// テクノロジーのチュートリアル制御状態
	/// </summary>
	public enum TechnologyTutorialProgress
	{
		/// <summary>制御終了状態</summary>	
		None = 0,

		/// <summary>制御に入った状態</summary>	
		Started = 1,

		/// <summary>制作完了状態</summary>	
		Finished = 2,
	}
}

namespace DataModel
{
	public enum GroundType
	{
		/// <summary>
		/// RedCray is 0, so an unset ground type reads as RedCray.
		/// </summary>
		RedCray, // 粘土
		Desert, // 砂地
		Brick,	// レンガ
		Grass,	// 草原
	}
}

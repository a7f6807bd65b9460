namespace DataModel
{
	public enum FieldState
	{
		/// <summary>
		/// Each trailing comment gives the implicit value, so reordering members would make those
		/// numbers wrong.
		/// </summary>
		Desert,		/** 0:砂漠		*/
		Ford,		/** 1:渡河地点	*/
		Forest,		/** 2:森		*/
		Grassland,	/** 3:草原		*/
		Hill,		/** 4:丘		*/
		Mountain,	/** 5:山		*/
		River,		/** 6:川		*/
		Sea,		/** 7:海		*/
		Wasteland,	/** 8:荒野		*/
	}
}

using Sisters;


namespace DataModel
{
	/// <summary>
	/// A tile is a mesh, a technology, or neither; check Technology for null before use.
	/// </summary>
	public interface ITechnologyGridTile
	{
		/// <summary>
		/// 格納しているTechnologyGrid
		/// </summary>
		ITechnologyGrid Grid { get; }

		/// <summary>
		/// X方向のアドレス
		/// </summary>
		int X { get; }

		/// <summary>
		/// Y方向のアドレス
		/// </summary>
		int Y { get; }

		/// <summary>
		/// タイルがMeshという場合、何か
		/// nullの場合、タイルはMeshでない。
		/// </summary>
		TechnologyTileMesh Mesh { get; }

		/// <summary>
		/// タイルがTechnologyという場合。
		/// nullの場合、タイルはTechnologyでない。
		/// つまり、タイルはないものとして扱わなければならない。
		/// </summary>
		ITechnology Technology { get; }
	}
}

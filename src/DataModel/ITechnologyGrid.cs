using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


namespace DataModel
{
	/// <summary>
	/// Tiles is keyed row first: Tiles[y][x], with y below Heigth and x below Width.
	/// </summary>
	public interface ITechnologyGrid
	{
		/// <summary>
		/// X方向のサイズ
		/// </summary>
		int Width { get; }

		/// <summary>
		/// Y方向のサイズ
		/// </summary>
		int Heigth { get; }

		/// <summary>
		/// タイルの2次元アクセス
		/// [Y][X] ([Heigth][Width])
		/// </summary>
		IDictionary<int, IDictionary<int, ITechnologyGridTile>> Tiles { get; }

        /// <summary>
        /// Category is the same value passed to ITechnologyTree.GetGrid to obtain this grid.
        /// </summary>
        Sisters.TechnologyTileMeshCategory Category{ get; }
	}
}

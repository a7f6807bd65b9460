namespace DataModel
{
	/// <summary>
	/// One production entry: Period of time yields SoldierCount soldiers for Cost.
	/// </summary>
	public interface ISoldierTypeData
	{
		/// <summary>
		/// 兵士がマスターテーブルで持たせている兵士の種類ID
		/// </summary>
		int SoldierTypeId { get; }

		/// <summary>
		/// 兵士の生産に必要なコスト
		/// </summary>
		ResourceSet Cost { get; }

		/// <summary>
		/// 生産にかかるである時間
		/// </summary>
		int Period { get; }

		/// <summary>
		/// 生産される兵士数
		/// </summary>
		int SoldierCount { get; }

		/// <summary>
		/// 兵士の種類名。多くの場合は複数形になる。
		/// </summary>
		string Name { get; }

		/// <summary>
		/// マスターデータ。二次元グラフィックスを表示するのに使える。
		/// </summary>
		ISoldier Master { get; }
	}
}

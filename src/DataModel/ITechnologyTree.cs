using System.Collections.Generic;
using Sisters;

namespace DataModel
{
	/// <summary>
	/// 技術ツリーおよび技術ツリー用のモデルを返す。
	/// </summary>
	public interface ITechnologyTree
	{
		/// <summary>
		/// こんにちの文明ポイント
		/// </summary>
		int CivilizationPoint { get; }

		/// <summary>
		/// 整理された技術(MasterId)
		/// </summary>
		IList<int> Technologies { get; }

		/// <summary>
		/// Master ids of technologies already unlocked; a mutable List, unlike Technologies.
		/// </summary>
		List<int> UnlockedTechnologies { get; }

        /// <summary>
        /// 技術をIdから取得する
        /// 返されるモデルはアンロック機能を持つ。
        /// </summary>
        ITechnology GetTechnology(int technologyId);

        /// <summary>
        /// 技術ツリーのグリッドを、カテゴリを指定して取得する。
        /// 返されるモデルの値は常に最新である
        /// </summary>
        ITechnologyGrid GetGrid(TechnologyTileMeshCategory category);

        /// <summary>
        /// Count of technologies in the category that can be unlocked now, for badge display.
        /// </summary>
        int GetUnlockableNumber(TechnologyTileMeshCategory category);
		bool HasAnyUnlockableTechnology();

		/// <summary>
		/// Check whether the next age brings new buildings for this civilization.
		/// </summary>
		bool HasNewBuildingsInNextAge(ICivilization civilization);
		bool HasNewBuildingsInAgeEvolve(ICivilization civilization);

		/// <summary>
		/// 技術マスターデータにある条件で、あらゆるレベル制限を解除するテクノロジーの解除**のみ**を行う。
		/// このメソッドはクライアントサイドのみでメモリ上のデータを変更するだけであり、
		/// サーバーサイドには影響を及ぼさない。
		/// </summary>
		void AutoUnlockTechnoloiesByAge();

		/// <summary>
		/// ３年以上１度もプレイされず、解禁条件を満たしたライトユーザーの建物レベル制限を解除する。
		/// このメソッドはクライアントサイドのみでメモリ上のデータを変更するだけであり、
		/// サーバーサイドには影響を及ぼさない。
		/// </summary>
		List<ITechnology> GetAutoUnlockBuildingLevelLimitTechnologies(int age);

		/// <summary>
		/// ３年以上１度もプレイされず、解禁条件を満たしたライトユーザーの配置数制限を解除する。
		/// このメソッドはクライアントサイドのみでメモリ上のデータを変更するだけであり、
		/// サーバーサイドには影響を及ぼさない。
		/// </summary>
		ITechnology GetAutoUnlockGarrisonLevelTechnology(int age);
	}
}

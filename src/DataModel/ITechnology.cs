using System.Collections.Generic;
using Sisters;


namespace DataModel
{
	/// <summary>
	/// A tree node; UnlockStatus is a flag set, so several blocking reasons can hold at once.
	/// </summary>
	public interface ITechnology
	{
		/// <summary>
		/// 技術の名前
		/// </summary>
		string Name { get; }

		/// <summary>
		/// この技術をアンロックするのに消費する文明ポイント
		/// </summary>
		int CivilizationPointToUnlock { get; }

		/// <summary>
		/// 技術の世代。
		/// </summary>
		int Age { get; }

		/// <summary>
		/// 技術のレベル
		/// </summary>
		int Level { get; }

		/// <summary>
		/// 技術のグラフィック名
		/// </summary>
		string Graphic { get; }

		/// <summary>
		/// 技術の説明文
		/// </summary>
		string EffectDescription { get; }

		/// <summary>
		/// 技術の効果率。もしEffectDescriptionが属する対象が全体ならばこの値は100である。
		/// </summary>
		double EffectFactor { get; }

		/// <summary>
		/// 技術のカテゴリ
		/// </summary>
		Sisters.TechnologyCategory Category { get; }

        /// <summary>
        /// 共通バンドルか
        /// </summary>
        bool CommonBundle { get; }

        /// <summary>
        /// 所属する文明を、文明IDで返す。
        /// またここで返すEnumerableはaとdの文明から成り立っている可能性もある。
        /// </summary>
        IEnumerable<int> BelongsToCivilizations { get; }

		/// <summary>
		/// この強化に対応している文明のマスターデータのコレクションを返す。
		/// teamBuffの場合NORMAL、BUILDingの場合はmaster_building_levelにある文明。
		/// </summary>
		IEnumerable<CivilizationMaster> BelongsToCivilizationMasters { get; }

        /// <summary>
        /// 世代強化か
        /// </summary>
        bool IsStrengthenTech { get; }

		/// <summary>
		/// 全体への影響か
		/// </summary>
		bool IsBelongsToAllCivilizations { get; }

		/// <summary>
		/// この技術(アンロック可能なユニット、建物含む）がアンロック済みかどうか
		/// </summary>
		bool IsUnlocked { get; }

		/// <summary>
		/// Campaign技術かどうか
		/// </summary>
		bool IsCampaignTechnology { get; }

		/// <summary>
		/// Marks technologies tied to age progression, which AutoUnlockTechnoloiesByAge may unlock.
		/// </summary>
		bool IsAgeUnlockTechnology { get; }

		/// <summary>
		/// 挑戦されているレベルのシナリオ。
		/// この技術のCampaignTechnologyがtrueであるときのみ意味がある値。
		/// </summary>
		ICampaignScenario CampaignScenario { get; }

		/// <summary>
		/// AVAILABLE should be present before calling Unlock; other flags explain why unlocking is
		/// blocked.
		/// </summary>
		TechnologyUnlockStatus UnlockStatus { get; }

		/// <summary>
		/// 技術をアンロックする。
		/// </summary>
		void Unlock();

        /// <summary>
        /// 技術グリッドのグラフィック情報を返す。
        /// </summary>
        ITechnologyGridGraphics GetTechnologyGridGraphics();

		/// <summary>
		/// ユニットの機能解禁タイプのの基本技術かどうかと、この技術がアンロックすべきユニットの兵士ID
		/// </summary>
		int GetTechnologyUnlockSoldierId();

		/// <summary>
		/// 攻城兵器の機能解禁タイプである基本技術かどうかと、この技術がアンロックする攻城兵器
		/// </summary>
		WeaponSiegeBasic GetTechnologyUnlockWeaponSiege();

		/// <summary>
		/// 戦闘建物の機能解禁タイプである基本技術かどうかと、この技術がアンロックする戦闘建物
		/// </summary>
		BattleBuildingBasic GetTechnologyUnlockBattleBuilding();
    }
}

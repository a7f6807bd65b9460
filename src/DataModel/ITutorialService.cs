using System.Collections.Generic;
using Sisters;
using DataModelImplements;


namespace DataModel
{
    public interface ITutorialService
    {
        /// <summary>
        /// チュートリアル進行情報のリストを返す
        /// </summary>
		/// <returns>The tutorial sequence list.</returns>
		IList<ITutorial> GetCitySequenceList();

		/// <summary>
		/// チュートリアル進行情報のリストを返す
		/// </summary>
		/// <returns>The battle sequence list.</returns>
		IList<ITutorial> GetBattleSequenceList(int battleTutorialId);

		/// <summary>
		/// テクノロジーチュートリアルのチュートリアル進行情報のリストを返す
		/// </summary>
		/// <returns>The technology sequence list.</returns>
		IList<ITutorial> GetTechnologySequenceList();

		/// <summary>
		/// 指定のIDのチュートリアル解説情報のリストを返す
		/// </summary>
		/// <returns>The tutorial list.</returns>
		IList<ITutorial> GetTutorialList(int tutorialId);

        /// <summary>
        /// バトルシーンChange依存のチュートリアル用にゲーム情報をセットする
        /// </summary>
		void BattlePreparation(int battleTutorialId, BattleSetting campaingSetting = null);

		/// <summary>
		/// シークレットボックスを触っていないかどうか
		/// </summary>
		bool IsNotClearSecretBox { get; }

		/// <summary>
		/// エンチャントを触っていないかどうか
		/// </summary>
		bool IsNotClearEnchant { get; }

		/// <summary>
		/// テクノロジーを1度もクリアしていないかどうか
		/// </summary>
		bool IsNotClearTechnology { get; }

		/// <summary>
		/// 目標を触っていないかどうか
		/// </summary>
		bool IsNotClearObjective { get; }

		/// <summary>
		/// デッキを触っていないかどうか
		/// </summary>
		bool IsNotClearDeck { get; }

		/// <summary>
		/// 世界を触っていないかどうか
		/// </summary>
		bool IsNotClearWorldMap { get; }

		/// <summary>
		/// 戦闘を触っていないかどうか
		/// </summary>
		bool IsNotClearBattle { get; }

		/// <summary>
		/// ランキングを触っていないかどうか
		/// </summary>
		bool IsNotClearRanking { get; }

		/// <summary>
		/// Easy tutorials are per type; ClearEasyTutorial marks that type as done.
		/// </summary>
		IList<IEasyTutorial> GetEasyTutorialList(EasyTutorialType type);
		void ClearEasyTutorial(EasyTutorialType type);
    }
}

using System.Collections.Generic;
using Sisters;
// ReSharper disable once RedundantUsingDirective


namespace DataModel
{
    /// <summary>
    /// キャンペーンシナリオごとの基本情報
    /// </summary>
    public interface ICampaignScenario : IWorldMapPin
    {
        /// <summary>
        /// キャンペーンシナリオマスターのID
        /// </summary>
        int CampaignScenarioID { get; }

        /// <summary>
        /// カテゴリID
        /// </summary>
        int CategoryId { get; }

        /// <summary>
        /// 依存するカテゴリ情報
        /// </summary>
        ICampaignCategory Category { get; }

        /// <summary>
        /// キャンペーン件名
        /// </summary>
        string Subject { get; }

        /// <summary>
        /// キャンペーン件名
        /// </summary>
        string SubjectKey { get; }

        /// <summary>
        /// キャンペーン説明
        /// </summary>
        string Description { get; }

        /// <summary>
        /// クリア済みか不明（null）ならクリア済み
        /// </summary>      
        CampaignDifficulty? Status { get; }

        /// <summary>
        /// 世界地図に出現する敵の一覧を取得する.
        /// </summary>
        List<IWorldMapRival> RivalPersons { get; }

        /// <summary>
        /// マップ情報.
        /// </summary>
        BattleMapMaster Map { get; }

        /// <summary>
        /// 難易度でキャンペーンレベルを取得する
        /// </summary>
        /// <returns>指定した難易度のCampaignLevel</returns>
        /// <param name="difficulty">難易度.</param>
        ICampaignLevel GetCampaignLevel(CampaignDifficulty difficulty);

        /// <summary>
        ///  簡単な難易度でキャンペーンレベルを取得する
        /// </summary>
        /// <returns>簡単な難易度のCampaignLevel</returns>
        ICampaignLevel Easy { get; }

        /// <summary>
        /// 普通の難易度でキャンペーンレベルを取得する
        /// </summary>
        /// <value>普通の難易度のCampaignLevel</value>
        ICampaignLevel Normal { get; }

        /// <summary>
        /// 困難な難易度でキャンペーンレベルを取得する
        /// </summary>
        /// <value>困難な難易度のCampaignLevel</value>
        ICampaignLevel Hard { get; }

        /// <summary>
        /// 点滅すべきであるならtrue.
        /// </summary>
        bool IsBlinking { get; }

        /// <summary>
        /// 保持する世界地図に出現する宝の一覧を取得する.
        /// </summary>
        List<IWorldMapTreasure> PersonWorldMapTreasures { get; }
    }
}

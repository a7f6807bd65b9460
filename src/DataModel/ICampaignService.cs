using System.Collections.Generic;
using Sisters;
using UnityEngine;
using DataModelImplements;


namespace DataModel
{
    /// <summary>
    /// キャンペーンのデータ管理クラス
    /// </summary>
    public interface ICampaignService : IBattleSortiedSoldiersData
    {
        /// <summary>
        /// 所有するキャンペーンカテゴリの一覧
        /// </summary>
        IList<ICampaignCategory> CampaignCategories { get; }

        /// <summary>
        /// キャンペーンの中でも最新のカテゴリを取得する
        /// </summary>
        ICampaignCategory GetNewestCategory();

        /// <summary>
        /// キャンペーンの中でも最新のカテゴリから指定した数さかのぼったカテゴリを取得する
        /// </summary>
        /// <param name="before">遡る数</param>
        ICampaignCategory GetBeforeCategoryFromNewest(int before = 1);

        /// <summary>
        /// 指定カテゴリ配下のキャンペーンの中でも最新のキャンペーンを取得する
        /// </summary>
        /// <param name="category"></param>
        ICampaignScenario GetNewestScenario(ICampaignCategory category);

        /// <summary>
        /// キャンペーン戦の終了通知をする
        /// </summary>
        /// <param name="didWin">勝利したか</param>
        /// <param name="callback">BattleResultレスポンス:noがnullだと失敗とみなす</param>
        bool ReportBattleFinish(bool didWin, System.Action<BattleResultRewards, List<CampaignStatus>> callback);

        /// <summary>
        /// マップ説明
        /// </summary>
        string MapDescription { get; }

        /// <summary>
        /// シナリオ名称
        /// </summary>
        string ScenarioName { get; }


        /// <summary>
        /// クリア済みかどうか
        /// </summary>
        /// <param name="campaignScenarioID">CampaignScenarioマスタのID</param>
        /// <param name="difficulty">難易度</param>
        bool HasCleared(int campaignScenarioID, Sisters.CampaignDifficulty difficulty);

        /// <summary>
        /// 今進めているキャンペーン戦を取得する
        /// </summary>
        CampaignLevel CurrentlyRagingCampaignBattle { get; }

        /// <summary>
        /// 自己更新を行い、情報を更新する
        /// </summary>
        /// <param name="campaign_status">Campaign status.</param>
        /// <param name="worldMapRivals">World map rivals.</param>
        /// <param name="personWorldMapTreasure">Person world map treasure.</param>
        void SelfRefresh(IList<CampaignStatus> campaign_status, IList<WorldMapRival> worldMapRivals, IList<PersonWorldMapTreasure> personWorldMapTreasure);

        /// <summary>
        /// 名誉ポイント
        /// </summary>
        int HonorPoints { get; }

        /// <summary>
        /// 名誉ランク
        /// </summary>
        string TireTitle { get; }

        /// <summary>
        /// World map pieces filtered by map graphic type.
        /// </summary>
        IList<ICampaignWorldMapInfo> GetCampaignWorldMapInfoForSplice(WorldMapGraphicType mapType);

        /// <summary>
        /// 名誉ランク キャンペーン挑戦 - 昇格
        /// </summary>
        int? TireClassesPromotionPoint { get; }

        /// <summary>
        /// 名誉ランク キャンペーン挑戦 - 降格
        /// </summary>
        int TireClassesDemotionPoint { get; }

        /// <summary>
        /// 名誉ランク用キャンペーン挑戦 - 昇格 - TireTitle.
        /// </summary>
        string TireClassesLowerTitle { get; }

        /// <summary>
        /// 名誉ランク用キャンペーン挑戦 - 降格 - TireTitle.
        /// </summary>
        string TireClassesHigherTitle { get; }

        /// <summary>
        /// イベント中かどうか
        /// </summary>
        bool IsEventModeNow { get; }

        /// <summary>
        /// 資源量上限の調整値取得
        /// </summary>
        float GetResourceEventRate();

        /// <summary>
        /// イベント期間の残り時間（秒）
        /// </summary>
        long EventRemainingSeconds { get; }

        /// <summary>
        /// キャンペーンデータ保存
        /// </summary>
        /// <param name="level">キャンペーンレベルデータ</param>
        void SetUpDeckData(ICampaignLevel level);

        /// <summary>
        /// Shows the opening effect for a new category; OpenEffectCampaignCategory marks it as
        /// shown.
        /// </summary>
        bool IsShowOpenEffectCampaignCategory();
        void OpenEffectCampaignCategory();
    }
}

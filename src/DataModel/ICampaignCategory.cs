using System.Collections.Generic;
// ReSharper disable once RedundantUsingDirective


namespace DataModel
{
    /// <summary>
    /// キャンペーンカテゴリ(大テーマ)の基本情報
    /// </summary>
    public interface ICampaignCategory : IWorldMapPin
    {
        /// <summary>
        /// キャンペーンカテゴリマスターのID
        /// </summary>
        int CampaignCategoryID { get; }

        /// <summary>
        /// カテゴリ件名
        /// </summary>
        string CategorySubject { get; }

        /// <summary>
        /// キャンペーンステータス
        /// </summary>
        CampaignCategoryStatus Status { get; }

        /// <summary>
        /// 保持するキャンペーンを取得する
        /// </summary>
        IList<ICampaignScenario> CampaignScenarios { get; }

        /// <summary>
        /// 保持する世界地図に出現する敵の一覧を取得する.
        /// </summary>
        List<IWorldMapRival> RivalPersons { get; }

        /// <summary>
        /// 含まれるキャンペーンシナリオを完了しているとtrue.
        /// </summary>
        bool IsCompleted { get; }
        
        /// <summary>
        /// 含まれるキャンペーンシナリオが解放しているとtrue.
        /// </summary>
        bool IsUnlocked { get; }

        /// <summary>
        /// 含まれるキャンペーンシナリオが点滅すべきであるならtrue.
        /// </summary>
        bool IsBlinking { get; }

        /// <summary>
        /// 保持する世界地図に出現する宝の一覧を取得する.
        /// </summary>
        List<IWorldMapTreasure> PersonWorldMapTreasures { get; }

        /// <summary>
        /// Asset bundle name for the fog overlay on this category's map.
        /// </summary>
        string FogAssetBundle { get; }

        /// <summary>
        /// The scenario that drives IsBlinking for the whole category.
        /// </summary>
        ICampaignScenario BlinkingCampaignScenario { get; }
    }
}

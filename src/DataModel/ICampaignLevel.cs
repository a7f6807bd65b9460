using System.Collections.Generic;
using Sisters;
// ReSharper disable once RedundantUsingDirective
using DataModelImplements;
using UnityEngine;
using System;


// ReSharper disable once CheckNamespace
namespace DataModel
{
    /// <summary>
    /// キャンペーンの場面ごとの情報
    /// </summary>
    public interface ICampaignLevel
    {
        /// <summary>
        /// キャンペーンの依存するインスタンス
        /// </summary>
        ICampaignScenario CampaignScenario { get; }

        /// <summary>
        /// 難易度ごとの挑戦権
        /// </summary>
        CampaignLevelStatus Status { get; }

        /// <summary>
        /// 勝利条件
        /// </summary>
        string VictoryCondition { get; }

        /// <summary>
        /// 勝利条件詳細
        /// </summary>
        string VictoryConditionDetail { get; }


        /// <summary>
        /// 敵の年代ID
        /// </summary>
        int EnemyAge { get; }


        /// <summary>
        /// 敵の文明ID
        /// </summary>
        int EnemyCivilizationId { get; }


        /// <summary>
        /// 敵の技術パックのID
        /// </summary>
        int EnemyTechnologyPackId { get; }


        /// <summary>
        /// 敵のデッキID
        /// </summary>
        int EnemyDeckId { get; }
        /// <summary>
        /// Deck used for reinforcements, separate from EnemyDeckId.
        /// </summary>
        int ReinforcementDeckId { get; }

        /// <summary>
        /// 敵ヒーローの名前
        /// </summary>
        string EnemyHeroName { get; }


        /// <summary>
        /// 敵ヒーローのレベル
        /// </summary>
        int EnemyHeroLevel { get; }

        /// <summary>
        /// キャンペーンの報酬
        /// </summary>
        IList<ICampaignReward> Rewards { get; }

        /// <summary>
        /// キャンペーンの戦闘を開始する
        /// </summary>
        /// <param name="is_event">イベントありの場合はtrue</param>
        /// <param name="callback">キャンペーンの戦闘開始処理の結果情報が返る　通信成功ならtrue</param>
        /// <param name="onBattleEventFinished">注目イベント再生終了</param>
        /// <param name="onSoldierNotEnough">兵士不足エラー時もしくはタイムアウト時にコールされるコールバック.</param>
        void BattleStart(bool is_event, System.Action<bool> callback, System.Action onBattleEventFinished, Action onSoldierNotEnough, Action onRestrictedBattleError);

        /// <summary>
        /// キャンペーン勝利条件となるConditionMasterのリスト
        /// </summary>
        IList<CampaignConditionMaster> WinCampaignConditionMasters { get; }

        /// <summary>
        /// キャンペーン敗北条件となるConditionMasterのリスト
        /// </summary>
        IList<CampaignConditionMaster> LoseCampaignConditionMasters { get; }

        /// <summary>
        /// キャンペーン勝利条件のリスト
        /// </summary>
        IList<ICampaignCondition> WinCampaignConditions { get; }

        /// <summary>
        /// キャンペーン敗北条件のリスト
        /// </summary>
        IList<ICampaignCondition> LoseCampaignConditions { get; }

        /// <summary>
        /// キャンペーン戦略戦の制限時間
        /// </summary>
        int TimeLimit { get; }

        /// <summary>
        /// バトルチュートリアルID
        /// </summary>
        int? BattleTutorialID { get; }

        /// <summary>
        /// 霧の表示のオンオフ
        /// </summary>
        bool FogEnable { get; }
    }
}

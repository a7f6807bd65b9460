/*
 * Declares the contract for a raid battle service. Read-only properties expose the selected map,
 * both armies, recharge cost and status, and the opponent, rival, start and finish responses.
 * Loading and reporting methods return void and signal completion only through Action callbacks,
 * so the data they concern is read from the matching property. Hero sorties come through the
 * inherited IBattleSortiedSoldiersData contract.
 */
using System;
using Sisters;

// ReSharper disable once CheckNamespace
namespace DataModel
{
    /// <summary>
    /// Inherits AddSortieHero and SortieSoldiers, the same sortie contract that IBattleService and
    /// ICampaignService extend.
    /// </summary>
    public interface IBattleRobService : IBattleSortiedSoldiersData
    {
        int BattleRobRequestCountDownTime { get; }

        /// <summary>
        /// 戦略掠奪地図情報.
        /// </summary>
        BattleMapMaster SelectedMap { get; }

        /// <summary>
        /// 自分軍情報.
        /// </summary>
        ActiveArmy MyArmy { get; }

        /// <summary>
        /// 敵軍情報.
        /// </summary>
        ActiveArmy Enemy { get; }

        /// <summary>
        /// 兵補充コスト.
        /// </summary>
        int ChargeSoldierCost { get; }

        BattleAutoChargeLogicType ChargeSoldierStatus { get; }

        /// <summary>
        /// 戦略掠奪対戦相手情報.
        /// </summary>
        BattleRobInfoResponse BattleRobInfo { get; }

        /// <summary>
        /// onResponse takes no arguments, so the loaded opponent data is read from BattleRobInfo.
        /// </summary>
        void LoadBattleRobInfo(bool isForce, Action onResponse);

        bool HasBattleRobLooted();

        bool HasBattleRob();

        /// <summary>
        /// Returns an int; this interface does not fix the unit of the remaining time.
        /// </summary>
        int RemainingTime();

        // UIのステータスアイコンの表示状態確認用
        bool CanBattleRob();

        // UIの掠奪攻撃ボタンの押下可否状態確認用
        bool IsTimeUp();

        /// <summary>
        /// Settable from outside, unlike the other flags here, which change only through their
        /// SetIs methods.
        /// </summary>
        bool IsDisrupt { get; set; }
        /// <summary>
        /// ResourceSet is a struct (it appears as Nullable&lt;ResourceSet&gt; elsewhere), so
        /// callers get a copy.
        /// </summary>
        ResourceSet GetLootResourceSet();

        ResourceSet GetLootedResourceSet();

        /// <summary>
        /// tierId selects which tier's win rewards are returned.
        /// </summary>
        OtherRewardResults GetWinRewardList(int tierId);

        OtherPerson GetOtherPerson();

        Sisters.BattleResultRewards GetFinishResponse();

        void ClearBattleRobInfo();

        /// <summary>
        /// 戦略掠奪敵軍情報.
        /// </summary>
        RivalInfoResponse RivalInfo { get; }

        /// <summary>
        /// Takes a long person id; the result is exposed through RivalInfo.
        /// </summary>
        void LoadRivalInfo(
            long rival_person_id,
            Action onResponse);

        /// <summary>
        /// 自国の軍情報の取得.
        /// </summary>
        void SetUpMyArmyData();

        /// <summary>
        /// 対戦開始API.
        /// </summary>
        BattleRobStartResponse startResponse { get; }

        // 対戦開始API
        void BattleRobReportStart(
            Action<bool> onResponse,
            Action onBattleRobStartError,
            Action onSoldierNotEnoughError,
            Action onRestrictedBattleError);

        /// <summary>
        /// 対戦終了API.
        /// </summary>
        BattleRobFinishResponse FinishResponse { get; }
        /// <summary>
        /// onBattleRobStarted defaults to null, so callers may omit it. finishType and damageRatio
        /// describe the outcome being reported.
        /// </summary>
        void BattleRobReportFinish(
            Sisters.BattleFinishReason finishType,
            long damageRatio,
            Action onResponse,
            Action onBattleRobStarted = null);

        /// <summary>
        /// 戦略掠奪エンカウントを見たかどうか.
        /// </summary>
        bool IsBattleRobEncounter { get; }
        /// <summary>
        /// Each of these three flags pairs a getter-only property with an explicit setter method
        /// rather than a property setter.
        /// </summary>
        void SetIsBattleRobEncounter(bool isShow);

        /// <summary>
        /// 戦略掠奪敗北したかどうか.
        /// </summary>
        bool IsBattleRobLoseEvent { get; }
        void SetIsBattleRobLoseEvent(bool isEvent);

        /// <summary>
        /// 戦略掠奪イベント後の掠奪期待度+1の表示を行うかどうか.
        /// </summary>
        bool IsShowBattleRobExpect { get; }
        void SetIsShowBattleRobExpect(bool isShow);
    }
}

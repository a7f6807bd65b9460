/*
 * Shows on-screen counters for the current win condition and for the lose conditions that are
 * counted. Initialize creates the singleton and spawns one counter prefab per slot under the given
 * root. StartObserve must follow to bind each counter to its condition, and only then does
 * OnUpdate tick them. After OnWinConditionAchieved, the win counter is hidden and later rebound to
 * the new current win condition. OnDestroy unspawns every counter and clears the singleton.
 */
using System.Collections.Generic;
using Daughters;
using BattleModel;
using Sisters;
using Battle.UI;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 残り数検知タイプの、敗北条件カウンタ表示を制御するマネージャ
    /// </summary>
    public class BattleConditionCountManager
    {
        public static BattleConditionCountManager Instance { get; private set; }

        private List<BattleWinLoseCondition> filteredLoseCondition; // シーン開始時に確保する敗北条件

        private List<BattleUIConditionCount> showObjectList; // 更新するUIリスト

        /// <summary>
        /// Private, so instances come only from Initialize.
        /// </summary>
        private BattleConditionCountManager() { }

        /// <summary>
        /// Y offsets for up to four counters: one win counter plus at most three shown lose
        /// conditions. Setup shows no lose conditions beyond these slots.
        /// </summary>
        readonly int[] counterPosition = { 0, -90, -180, -270 };

        public static void Initialize(Transform counterRoot)
        {
            // Creates a fresh instance on each call, and Setup spawns its counters immediately.
            Instance = new BattleConditionCountManager();
            Instance.Setup(counterRoot);
        }

        public void StartObserve()
        {
            var winCondition = BattleWinLoseConditionModel.GetCurrentWinCondition();
            // Slot 0 always holds the win counter, and lose condition i goes to slot i + 1,
            // matching the count that Setup spawned.
            var winCounter = showObjectList[0];
            winCounter.Initialize(true, winCondition);

            for (int i = 0, imax = filteredLoseCondition.Count; i < imax; i++)
            {
                var loseCondition = filteredLoseCondition[i];
                showObjectList[i + 1].Initialize(false, loseCondition);
            }

            observes = true;
        }

        /// <summary>
        /// Set by OnWinConditionAchieved and cleared once the win counter has been rebound.
        /// </summary>
        private bool isAchieved;
        /// <summary>
        /// False until StartObserve has bound the counters, so OnUpdate does nothing before then.
        /// </summary>
        private bool observes;

        public void OnUpdate(float deltaTime)
        {
            if (!observes) return;

            for (int i = 0, imax = showObjectList.Count; i < imax; i++)
            {
                showObjectList[i].OnUpdate(deltaTime);
            }


            // 勝利条件は、数の増減でなく勝利条件が次の条件に切り替わることで達成を判断しているため、
            // onzeroでなくオブジェクト表示側で処理する
            if (isAchieved && !BattleCtrl.Instance.IsPause && showObjectList[0].IsShowEnd)
            {
                var winCondition = BattleWinLoseConditionModel.GetCurrentWinCondition(); // updateで勝利条件はセットされているはず
                showObjectList[0].Initialize(true, winCondition); //「達成」表示は行わないようにした。

                isAchieved = false;
            }
        }

        public void OnWinConditionAchieved()
        {
            // WinCondition用オブジェクトは非表示にしておく
            showObjectList[0].Hide();

            isAchieved = true;
        }

        public void OnDestroy()
        {
            observes = false;

            // Iterates backwards so that RemoveAt does not shift indices still to be visited.
            for (int i = showObjectList.Count - 1; i > -1; i--)
            {
                showObjectList[i].Destroy();
                ResourceManager.Unspawn(showObjectList[i].CachedObject);
                showObjectList.RemoveAt(i);
            }
            showObjectList = null;
            Instance = null;
        }

        private void Setup(Transform counterRoot)
        {
            observes = false;
            // Starts at 1 to count the win counter's slot.
            int condition_count = 1;

            // 表示しない詳しい理由は
            // Sheets/campaign_win_loss_condition
            // を参照

            filteredLoseCondition = new List<BattleWinLoseCondition>();
            var loseConditions = BattleWinLoseConditionModel.LoseConditions;
            for (int i = 0, imax = loseConditions.Count; i < imax; i++)
            {
                var con = loseConditions[i];

                // Timeout conditions and conditions to destroy the player garrison get no counter.
                if (con.ActionType == CampaignActionType.timeout || 
                    (con.ActionType == CampaignActionType.destroy && con.TargetType == CampaignTargetType.player_garrison))
                {
                    continue;
                }

                // Caps the total at counterPosition.Length (4), so at most three lose conditions
                // are kept; with five countable ones, only the first three show.
                if (condition_count >= counterPosition.Length)
                {
                    break;
                }

                condition_count++;
                filteredLoseCondition.Add(con);
            }

            // A synchronous load is requested only when ReserveIfContains returns false, so that
            // Spawn below can use the prefab at once.
            if (!ResourceManager.ReserveIfContains("Prefabs/SceneBattle/UI/BattleUIConditionCount"))
            {
                ResourceManager.AddLoadRequest("Prefabs/SceneBattle/UI/BattleUIConditionCount", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }

            showObjectList = new List<BattleUIConditionCount>(condition_count);

            for (int i = 0; i < condition_count; i++)
            {
                var resObj = ResourceManager.Spawn("Prefabs/SceneBattle/UI/BattleUIConditionCount", counterRoot, CategoryEnum.Battle);
                var counter = resObj.GetComponent<BattleUIConditionCount>();

                // Each counter gets the Y offset for its slot index.
                counter.Setup(counterPosition[i]);
                showObjectList.Add(counter);
            }
        }
    }
}

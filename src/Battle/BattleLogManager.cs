/*
 * Shows battle log entries from BattleLogModel in up to three stacked panels, reusing a fixed pool
 * of three log objects. Initialize creates the single instance and spawns the pool. Each OnUpdate
 * call starts at most one queued log, advances the visible panels, and returns finished ones to
 * the pool. OnDestroy releases every object and clears the instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    public class BattleLogManager
    {
        public static BattleLogManager Instance { get; private set; }

        const int ShowMaxCount = 3;

        int showCount; // MaxCountを超えないようにカウント
        /// <summary>
        /// Between them, this stack and showObjectList hold all three spawned objects. Because of
        /// that, ShowLog's Pop finds an object whenever fewer than three are shown.
        /// </summary>
        Stack<BattleUILogObject> objectStack; // 未使用の表示オブジェクトを格納する為のスタック
        List<BattleUILogObject> showObjectList; // 使用中の表示オブジェクトを格納する為のリスト

        /// <summary>
        /// ログパネルの表示位置（上から0, 230, 460）
        /// </summary>
        readonly int[] logPosition = new[]{ 0, 230, 460 };

        BattleLogManager()
        {
        }

        public static void Initialize(Transform logRoot)
        {
            Instance = new BattleLogManager();
            Instance.Setup(logRoot);
        }

        void Setup(Transform logRoot)
        {
            showCount = 0;

            // The prefab is loaded synchronously only if it is not already held, so the spawns
            // below can use it straight away.
            if (!ResourceManager.ReserveIfContains("Prefabs/SceneBattle/UI/BattleUILogObject")) {
                ResourceManager.AddLoadRequest("Prefabs/SceneBattle/UI/BattleUILogObject", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
            }
            objectStack = new Stack<BattleUILogObject>(ShowMaxCount);
            for (var i = 0; i < ShowMaxCount; ++i) {
                var logObject = ResourceManager.Spawn("Prefabs/SceneBattle/UI/BattleUILogObject", logRoot, Daughters.CategoryEnum.Battle, false).GetComponent<BattleUILogObject>();
                logObject.Initialize();
                objectStack.Push(logObject);
            }
            showObjectList = new List<BattleUILogObject>();
        }

        public void OnUpdate(float deltaTime)
        {
            var battleLogModel = BattleModel.BattleLogModel.Instance;
            // At most one log starts per call, and only while a panel slot is free.
            if (showObjectList.Count < ShowMaxCount && battleLogModel.LogCount > 0) {
                ShowLog(battleLogModel.Dequeue());
            }

            if (showObjectList.Count == 0) {
                return;
            }

            var isMoveRequested = false;
            // Walks backwards so that RemoveAt does not skip the next element.
            for (int i = showObjectList.Count - 1; i > -1; --i) {
                var obj = showObjectList[i];
                obj.OnUpdate(deltaTime);

                if (obj.IsShowEnd) {
                    obj.SetActive(false);
                    objectStack.Push(obj);
                    showObjectList.RemoveAt(i);
                    isMoveRequested = true;
                }
            }

            // The remaining panels slide by index to fill the gap. With three panels at 0, 230 and
            // 460, if the first one ends, the other two move to 0 and 230.
            if (isMoveRequested) {
                for (int i = 0, ii = showObjectList.Count; i < ii; ++i) {
                    showObjectList[i].MoveStart(null, logPosition[i]);
                }
            }
        }

        /// <summary>
        /// Releases pooled and shown objects alike, clears the singleton and destroys the log
        /// model. Initialize must be called again before further use.
        /// </summary>
        public void OnDestroy()
        {
            while (objectStack.Count > 0) {
                var obj = objectStack.Pop();
                obj.Destroy();
                if (obj.CachedObject != null && ResourceManager.IsPoolManaged(obj.CachedObject)) {
                    ResourceManager.Unspawn(obj.CachedObject);
                }
            }

            objectStack = null;

            for (int i = showObjectList.Count - 1; i > -1; --i) {
                showObjectList[i].Destroy();
                if (showObjectList[i].CachedObject != null && ResourceManager.IsPoolManaged(showObjectList[i].CachedObject)) {
                    ResourceManager.Unspawn(showObjectList[i].CachedObject);
                }
                showObjectList.RemoveAt(i);
            }

            showObjectList = null;
            Instance = null;

            BattleModel.BattleLogModel.OnDestroy();
        }

        public GameObject GetCurrentLogObject()
        {
            if (showObjectList == null || showObjectList.Count == 0) {
                return null;
            }

            // Index 0 is the panel in the top slot.
            return showObjectList[0].gameObject;
        }

        /// <summary>
        /// ログの表示を開始
        /// </summary>
        /// <param name="info">ログ情報</param>
        void ShowLog(BattleModel.BattleLogModel.LogInfo info)
        {
            var showObject = objectStack.Pop();
            showObjectList.Add(showObject);
            // The new panel takes the slot just after those already shown.
            showObject.MoveStart(info, logPosition[showObjectList.Count - 1]);
        }

    }
}

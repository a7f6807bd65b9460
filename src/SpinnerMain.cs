/*
 * Two ISoldierCountSpinner implementations drive the shared NodeSpinner screen. Show adds the
 * screen, and once it exists, SetupSpinner configures it and passes the object itself to the
 * spinner. The dismiss spinner confirms, reduces the city's soldiers and closes screens. The train
 * spinner limits the count by pool vacancy, building limit and resources, checks the flags
 * returned by the spinner, and starts training. Callbacks given at construction or through Setup
 * run on completion, close and activation.
 */
using System;
using Daughters;
using DataModel;
using Home;
using UnityEngine;
using Sisters;
using ResourceSet = DataModel.ResourceSet;

/// <summary>
/// 解雇するすうをきめるなにか
/// </summary>
public class SoldierForDismissSpinner : ISoldierCountSpinner
{
    /// <summary>
    /// Soldier type whose count is shown and reduced.
    /// </summary>
    private int currentSoldierTypeId;

    private Action onDismissCustomCallback;

    private Action onCompleteCallback;

    private Action onActiveCallback;

    private Action onCloseCallback;

    /// <summary>
    /// Set only by Setup, never by the parameterized constructor. It decides whether a confirmed
    /// dismissal closes one screen and shows the banner after a delay, or returns to the root
    /// screen and shows the banner at once.
    /// </summary>
    private bool isCallFromSoldierList = false;

    public SoldierForDismissSpinner(int soldierTypeId, Action dissmissCustomCallback, Action completeCallback, Action closeCallback)
    {
        currentSoldierTypeId = soldierTypeId;
        onDismissCustomCallback = dissmissCustomCallback;
        if (completeCallback == null)
        {
            // A null completion callback is replaced by an empty delegate, so the banner and
            // coroutine can pass it on without checking.
            completeCallback = delegate { };
        }

        onCompleteCallback = completeCallback;
        onCloseCallback = closeCallback;
    }

    public SoldierForDismissSpinner() {}

    /// <summary>
    /// 解雇するすうをきめるなにか
    /// </summary>
    public void Setup(int soldierTypeId, Action dissmissCustomCallback, Action completeCallback , Action closeCallback) 
    {
        isCallFromSoldierList = true;
        currentSoldierTypeId = soldierTypeId;
        onDismissCustomCallback = dissmissCustomCallback;
        if (completeCallback == null)
        {
            completeCallback = delegate { };
        }

        onCompleteCallback = completeCallback;
        onCloseCallback = closeCallback;
    }

    /// <summary>
    /// 画面を表示する
    /// </summary>
    public void Show(Action callback  = null)
    {
        // The stored callback runs only when OnActiveCallback is invoked, not when the screen is
        // added.
        this.onActiveCallback = callback;
        UISceneManager.Instance.AddScreen(
            "Prefabs/SceneHome/UI/NodeSpinner", new TransitionBottom(), CategoryEnum.Home,
            delegate(GameObject go) { SetupSpinner(go.GetComponent<NodeSpinner>()); }
        );
    }

    /// <summary>
    /// Clean時に行う処理
    /// 画面はremoveしない
    /// </summary>
    public void OnActiveCallback()
    {
        if (onActiveCallback != null) {
            onActiveCallback();
        }
    }

    /// <summary>
    /// SpinnerUIの初期設定
    /// </summary>
    public void SetupSpinner(NodeSpinner spinner)
    {
        // The count is read once, when the screen is built, and the label and numeric range use
        // that value rather than a live one.
        int soldierNum = Model.Instance.D.City.GetSoldierCount(currentSoldierTypeId);
        spinner.Setup(
            NodeSpinner.ModeEnum.Dismiss,
            NodeSpinner.ButtonType.Negative,
            "icon-square-dismiss-soldier",
             DMUtility.GetDicMappedString("CITY_BUILDING_CONFIRM_REMOVE_MILITARY_UNIT_REMOVE"),
             DMUtility.GetDicMappedString("CITY_BUILDING_CONFIRM_REMOVE_MILITARY_UNIT_PRODUCE_TITLE"),
             DMUtility.GetDicMappedString("CITY_BUILDING_CONFIRM_REMOVE_MILITARY_UNIT_POOL_SOLDIER_CURRENT"),
             "x " + soldierNum,
            this,
            1,
            1,
            soldierNum,
            true,
            false
        );
    }

    /// <summary>
    /// 表示されている数字の更新が呼び出される
    /// 表示数制限とかの計算はここでする
    /// </summary>
    public int UpdateNumCallback(NodeSpinner spinner)
    {
        // Always returns 0, so no flag bits are reported and the spinner's number is not clamped
        // here.
        return 0;
    }

    /// <summary>
    /// Closeボタンが押されたとき
    /// </summary>
    public void OnClosedClick()
    {
        if (onCloseCallback != null) {
            onCloseCallback();
        }
    }

    /// <summary>
    /// スピナー画面のいい感じのボタンクリック
    /// </summary>
    public void OnSpinnerClick(NodeSpinner spinner)
    {
        spinner.UpdateNumLabels();
        // The main button stays disabled while the confirmation dialog is open and is re-enabled
        // in the dialog callback, whichever button was pressed.
        spinner.ButtonEventEnable = false;
        // Carries the choice from the button callback to the closing callback, which shows the
        // finish banner only after a confirmed dismissal.
        bool isPositiveClick = false;

        string des = Model.Instance.D.UIDicMapping.Get("CITY_DIALOG_BUILDING_CONFIRM_REMOVE_MILITARY_UNIT_DES");
        string soldierName = Model.Instance.D.DeckService.GetSoldier(currentSoldierTypeId).Name;
        
        UICommonDialog.Show(
            string.Format(des, soldierName, spinner.currentNum),
            UICommonDialog.ButtonStyle.Negative,
            DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_REMOVE_MILITARY_UNIT_NO"),
            UICommonDialog.ButtonStyle.Positive,
            DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_REMOVE_MILITARY_UNIT_OK"),
            delegate(int index)
            {
                spinner.ButtonEventEnable = true;
                // Index 1 corresponds to the second, positive button passed to the dialog.
                if (index == 1)
                {
                    // Soldiers are reduced before the home soldiers are refreshed, so the refresh
                    // sees the new count. For example, with 10 soldiers and 3 dismissed, 7 remain.
                    Model.Instance.D.City.ReduceSoldiers(
                        currentSoldierTypeId, spinner.currentNum
                    );

                    //ホームに戻って、ホームの兵士人形を更新
                    HomeCtrl.Instance.ObjManager.UpdateSoldier();

                    //spinnerの現在値も0に戻す
                    spinner.currentNum = 0;
                    spinner.UpdateNumLabels();//表示も更新しておく

                    if (onDismissCustomCallback != null){
                        onDismissCustomCallback();
                    }

                    isPositiveClick = true;

                    // The soldier-list path removes only the spinner screen, while the other path
                    // removes everything above the root.
                    if(isCallFromSoldierList) {
                        UISceneManager.Instance.RemoveScreen();
                    } else {
                        UISceneManager.Instance.RemoveUntilRoot();
                    }
                }
                else
                {
                    // Any other index closes the spinner screen without changing the soldiers.
                    UISceneManager.Instance.RemoveScreen();
                }
            },
            false,
            delegate
            {
                // Runs after the dialog closes. On the soldier-list path the banner comes later
                // through the delayed coroutine.
                if(isPositiveClick) {
                    if(isCallFromSoldierList) {
                        ResourceManager.LaunchCoroutine(waitToClearPanel());
                    } else {
                        NotificationBanner.Show(
                            DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_FINISH_REMOVE_MILITARY_UNIT_DES"),
                            onCompleteCallback
                        );    
                    }
                }
            }
        );
    }

    /// <summary>
    /// After half a second, removes the top screen, shows the finish banner with the completion
    /// callback, then calls the close callback.
    /// </summary>
    private System.Collections.IEnumerator waitToClearPanel() {
        yield return new WaitForSeconds(0.5f);
        UISceneManager.Instance.RemoveScreen();
        NotificationBanner.Show(
            DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_FINISH_REMOVE_MILITARY_UNIT_DES"),
            onCompleteCallback
        );
        
        onCloseCallback();
    }
}

/// <summary>
/// ってーんとかで生産する兵士
/// </summary>
public class SoldierForTrainSpinner : ISoldierCountSpinner
{
    // 生産する兵舎
    private IProduceSoldierBuilding building;

    // 生産する兵士
    private ISoldier soldier;

    private Action onCompleteCallback;

    private Action onActiveCallback;

    private Action onCloseCallback;

    public SoldierForTrainSpinner(IProduceSoldierBuilding building, int classId, Action completeCallback = null)
    {
        this.building = building;
        if (completeCallback == null)
        {
            completeCallback = delegate { };
        }

        onCompleteCallback = completeCallback;

       // The soldier is looked up once by class id and reused for cost, name and count.
       this.soldier = Model.Instance.D.DeckService.GetSoldier(classId);
    }

    public SoldierForTrainSpinner() {}

    /// <summary>
    /// 画面を表示する
    /// </summary>
    public void Show(Action callback = null)
    {
        this.onActiveCallback = callback;
        UISceneManager.Instance.AddScreen(
            "Prefabs/SceneHome/UI/NodeSpinner", new TransitionBottom(), CategoryEnum.Home,
            delegate(GameObject obj) { SetupSpinner(obj.GetComponent<NodeSpinner>()); }
        );
    }

    /// <summary>
    /// Clean時に行う処理
    /// 画面はremoveしない
    /// </summary>
    public void OnActiveCallback()
    {
        if (onActiveCallback != null) {
            onActiveCallback();
        }
    }

    /// <summary>
    /// SpinnerUIの初期設定
    /// </summary>
    public void Setup(IProduceSoldierBuilding building, int classId, Action completeCallback, Action closeCallback)
    {
        this.building = building;
        if (completeCallback == null)
        {
            completeCallback = delegate { };
        }

        onCompleteCallback = completeCallback;

        onCloseCallback = closeCallback;
        this.soldier = Model.Instance.D.DeckService.GetSoldier(classId);
    }

    /// <summary>
    /// SpinnerUIの初期設定
    /// </summary>
    public void SetupSpinner(NodeSpinner spinner)
    {
        // The maximum is the smaller of the building's training limit and the free pool slots, and
        // the initial count is further limited by resources. For example, limit 20, vacancy 15 and
        // resources for 8 give a maximum of 15 and an initial count of 8.
        int poolVacancy = Model.Instance.D.City.SoldierPoolVacancy;
        int maxTrainCount = Mathf.Min(building.LimitTraining, poolVacancy);
        int trainableSoldierNumber = GetTrainableSoldierNumber(maxTrainCount, building.GetCost(soldier.ID));

        // チュートリアル中は、リソースを使用せず、上限の兵士数を生産する
        if (!Model.Instance.D.PlayerService.IsTutorialClear)
        {
            trainableSoldierNumber = maxTrainCount;
        }
        
        spinner.Setup(
            NodeSpinner.ModeEnum.Resources,
            NodeSpinner.ButtonType.Positive,
            "icon-square-train", 
            DMUtility.GetDicMappedString("CITY_BUILDING_DETAIL_MILITARY_UNIT_PRODUCE"),
            DMUtility.GetDicMappedString("CITY_BUILDING_CONFIRM_PRODUCE_MILITARY_UNIT_PRODUCE_TITLE"),
            DMUtility.GetDicMappedString("CITY_BUILDING_CONFIRM_PRODUCE_MILITARY_UNIT_POOL_SOLDIER_CURRENT"),
             "x " + Model.Instance.D.City.GetSoldierCount(soldier.ID),
            this,
            trainableSoldierNumber,
            1,
            maxTrainCount,
            false,
            true
        );
    }

    /// <summary>
    /// 表示されている数字の更新が呼び出される
    /// 表示数制限とかの計算はここでする
    /// </summary>
    public int UpdateNumCallback(NodeSpinner spinner)
    {
        DataModelComposition D = Model.Instance.D;
        int result = 0;
        int poolVacancy = D.City.SoldierPoolVacancy;
        // Bit 1 of the result is set when the pool has no free slots. No other bit is set here.
        if (poolVacancy == 0)
        {
            result |= 1;
        }
        int maxTrainCount = Mathf.Min(building.LimitTraining, poolVacancy);

        //最低0、最大 maxTrainCount(上限値によって変わる)
        spinner.currentNum = Mathf.Clamp(spinner.currentNum, 0, maxTrainCount);

        // The cost scales with the count: the per-soldier cost times 4 soldiers gives the total
        // shown.
        spinner.CostRes = building.GetCost(soldier.ID) * spinner.currentNum;

        // The plus button is disabled at the maximum and re-enabled below it. Each branch checks
        // the current state, so the property is written only when it changes.
        if (spinner.currentNum == maxTrainCount && spinner.IsPlusButtonEnable)
        {
            spinner.IsPlusButtonEnable = false;
        }
        else if (spinner.currentNum < maxTrainCount && !spinner.IsPlusButtonEnable)
        {
            spinner.IsPlusButtonEnable = true;
        }

        return result;
    }

    /// <summary>
    /// スピナー画面のいい感じのボタンクリック
    /// </summary>
    public void OnSpinnerClick(NodeSpinner spinner)
    {
        // The returned flags choose the path: a full pool shows an error dialog, missing resources
        // open the buying dialog, and otherwise the confirmation dialog appears.
        int soldierNumEvalState = spinner.UpdateNumLabels();

        // 兵士の生産数が上限に達しているとき
        if (spinner.CheckFlag(soldierNumEvalState, (int) NumChecker.Flag.SoldierPoolFull))
        {
            UICommonDialog.ButtonStyle buttonStyle = UICommonDialog.ButtonStyle.Positive;
            UICommonDialog.Show(
                DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_LIMIT_KEEP_SOLDIER_DES"),
                buttonStyle,
                DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_LIMIT_KEEP_SOLDIER_OK"),
                delegate(int type)
                {
                },
                true
            );
            return;
        }

        // リソースが不足しているとき
        if (spinner.CheckFlag(soldierNumEvalState, (int) NumChecker.Flag.ResourceNotEnough))
        {
            Util.OpenSimpleBuyingResourceDialog(
                Util.ResourceBuyingMode.TrainSoldier,
                spinner.CostRes,
                delegate { OnSpinnerClick(spinner); }
            );
            return;
        }

        // Disabled while the confirmation is open, and re-enabled on either button.
        spinner.ButtonEventEnable = false;
        bool isPositiveClick = false;

        string des =  DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_PRODUCE_SOLDIER_DES");
        UICommonDialog.Show(
            string.Format(des,  soldier.Name, spinner.currentNum),
            UICommonDialog.ButtonStyle.Negative,
            DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_PRODUCE_SOLDIER_NO"),
            UICommonDialog.ButtonStyle.Positive,
            DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_PRODUCE_SOLDIER_OK"),
            delegate(int btnType)
            {
                spinner.ButtonEventEnable = true;
                if (btnType == 1)
                {
                    //train開始処理
                    building.StartTraining(soldier.ID, spinner.currentNum);
                    HomeCtrl.Instance.TrainSoldier(building.BuildingId, true);
                    UISceneManager.Instance.ResourcesUI.RefreshLabels();
                    isPositiveClick = true;
                }
            },
            true,
            delegate
            {
                // Only confirmed training returns to the root screen and runs the completion
                // callback, and only after the dialog closes.
                if(isPositiveClick) {
                    UISceneManager.Instance.RemoveUntilRoot();
                    onCompleteCallback();
                }
            }
        );
    }

    /// <summary>
    /// Closeボタンが押されたとき
    /// </summary>
    public void OnClosedClick()
    {
        if (onCloseCallback != null) {
            onCloseCallback();
        }
    }

    /// <summary>
    /// 生産可能な兵士数取得
    /// maxTrainがMax(99)の時
    /// 100個作れるなら99だが、20個しか作れないなら20を返す
    /// </summary>
    /// <param name="maxTrain"></param>
    /// <param name="soldierCost"></param>
    private int GetTrainableSoldierNumber(int maxTrain, ResourceSet soldierCost)
    {
        // Starts from maxTrain and lowers it to what each resource affords, using integer division
        // and skipping zero costs. For example, with maxTrain 99, food 100 at cost 5 gives 20 and
        // wood 1000 at cost 10 gives 100, so 20 is returned.
        int trainable = maxTrain;

        IPlayerService playerService = Model.Instance.D.PlayerService;

        if (soldierCost.Food > 0)
        {
            trainable = System.Math.Min(trainable, playerService.Food / soldierCost.Food);
        }

        if (soldierCost.Wood > 0)
        {
            trainable = System.Math.Min(trainable, playerService.Wood / soldierCost.Wood);
        }

        if (soldierCost.Gold > 0)
        {
            trainable = System.Math.Min(trainable, playerService.Gold / soldierCost.Gold);
        }

        if (soldierCost.Stone > 0)
        {
            trainable = System.Math.Min(trainable, playerService.Stone / soldierCost.Stone);
        }

        return trainable;
    }
}

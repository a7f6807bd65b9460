/*
 * Shows a confirmation dialog that trains soldiers in bulk across buildings, using one of several
 * precomputed budgets. Show first runs BatchTrainingLoadingCommand through the loading indicator,
 * which loads the unit atlas bundle if it is needed and fetches the budget result. An error in
 * that result opens a message dialog instead of this one. Otherwise the prefab is added and Setup
 * picks a budget index and renders it with SetupDialog, which the plus and minus buttons call
 * again as the index moves. OnTrainClick asks for confirmation and covers any shortfall through a
 * buying dialog; BeginToTrain then starts each plan and the stored callback runs once.
 */
using UnityEngine;
using System.Collections.Generic;
using Sisters;

public class BatchTrainingSoldierDialog : UISceneNode {
    [SerializeField]
    private BatchTrainingSoldierThumbnailCtrl[] soldierThumbnails;
    [SerializeField]
    private UISmartGrid thumbnailGrid;

    [SerializeField]
    private UILabelAOE woodCost;
    [SerializeField]
    private UILabelAOE foodCost;
    [SerializeField]
    private UILabelAOE goldCost;
    [SerializeField]
    private UILabelAOE stoneCost;
    [SerializeField]
    private UILabelAOE woodHold;
    [SerializeField]
    private UILabelAOE foodHold;
    [SerializeField]
    private UILabelAOE goldHold;
    [SerializeField]
    private UILabelAOE stoneHold;

    [SerializeField]
    private UILabel trainNumber;
    [SerializeField]
    private UILabel maxTrainNumber;
    [SerializeField]
    private UILabel trainingTimeLabel;

    [SerializeField]
    private UIButtonAOE closeButton;

    /// <summary>
    /// Budget list from the loading command; every index into result.Budgets relies on
    /// selectedSetNumber staying within 0..Count-1.
    /// </summary>
    private DataModel.IBatchTrainingResult result;
    private DataModel.IPlayerService player;

    /// <summary>
    /// Scratch map from soldier id to total amount for the budget being shown; each SetupDialog
    /// call clears and refills it.
    /// </summary>
    private Dictionary<int, int> soldiers = new Dictionary<int, int>();
    private int selectedSetNumber;

    /// <summary>
    /// SetupDialog sets this when any held resource is below the shown budget's cost; OnTrainClick
    /// reads it to decide whether the buying dialog comes first.
    /// </summary>
    private bool isNotEnoughResource;

    /// <summary>
    /// Run after training starts and then set to null, so it fires at most once per dialog.
    /// </summary>
    private System.Action trainAfterCallback;

    public override string Name {
        get { return "BatchTrainingSoldierDialog"; }
    }
    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

    /// <summary>
    /// isDone reports completion once the budget calculation and, when needed, the unit atlas load
    /// have both finished.
    /// </summary>
    private class BatchTrainingLoadingCommand :
        ILoadingIndicatorCommand
    {
        private int count = 0;
        /// <summary>
        /// Starts at 1 for the budget calculation; Process raises it to 2 when the atlas bundle
        /// still has to be loaded.
        /// </summary>
        private int required = 1;
        private DataModel.IBatchTrainingResult result;

        public bool isDone {
            get {
                return required == count;
            }
        }

        public void Process ()
        {
            // Trace: if the bundle is not reserved, required becomes 2, the budget fetch brings
            // count to 1 and the load callback brings it to 2, so isDone turns true only after
            // both. If the bundle is already reserved, required stays 1 and count reaches 1 at the
            // end of Process.
            if (!ResourceManager.ReserveIfContains ("ui-units.unity3d|units")) {
                required++;
                ResourceManager.AddLoadRequest<GameObject>(
                        "ui-units.unity3d|units",
                        Daughters.PriorityEnum.Asynchronous,
                        Daughters.LifeTimeEnum.OnLevelChange,
                (type, name) => {
                    count++;
                });
            }

            // The budget comes from a direct call, so this step is counted as done as soon as the
            // call returns.
            result = Model.Instance.D.City.GetBatchTrainingSoldierBudget();
            count++;
        }

        public DataModel.IBatchTrainingResult GetPreCalculatingResult () {
            return result;
        }
    }

    public static void Show (System.Action callback = null)
    {
        var comm = new BatchTrainingLoadingCommand ();
        UISceneManager.Instance.ProcessLoadingIndicatorCommand (comm, () => {
            var res = comm.GetPreCalculatingResult ();

            // Each listed error shows a localized one-button message and returns, so this dialog
            // is not opened; any other Error value falls through to opening it.
            switch (res.Error)
            {
                case DataModel.BatchTrainingError.ReachHoldingLimit:
                    UICommonDialog.Show(
                        DMUtility.GetDicMappedString("CITY_ERROR_SOLDIER_BULK_TRAINING_LIMIT_CAPACITY_DES"),
                        UICommonDialog.ButtonStyle.Positive,
                        DMUtility.GetDicMappedString("CITY_ERROR_SOLDIER_BULK_TRAINING_LIMIT_CAPACITY_OK"),
                        null, true, null);
                    return;

                case DataModel.BatchTrainingError.NoAvailableBuilding:
                    UICommonDialog.Show(
                        DMUtility.GetDicMappedString("CITY_ERROR_SOLDIER_BULK_TRAINING_LIMIT_RESERVE_DES"),
                        UICommonDialog.ButtonStyle.Positive,
                        DMUtility.GetDicMappedString("CITY_ERROR_SOLDIER_BULK_TRAINING_LIMIT_RESERVE_OK"),
                        null, true, null);
                    return;

                case DataModel.BatchTrainingError.ResourceLimitNotEnough:
                    UICommonDialog.Show(
                        DMUtility.GetDicMappedString("CITY_ERROR_SOLDIER_BULK_TRAINING_LIMIT_RESOURCE_DES"),
                        UICommonDialog.ButtonStyle.Positive,
                        DMUtility.GetDicMappedString("CITY_ERROR_SOLDIER_BULK_TRAINING_LIMIT_RESOURCE_OK"),
                        null, true, null);
                    return;

                case DataModel.BatchTrainingError.TrainingLimitBuildCapacity:
                    UICommonDialog.Show(
                        DMUtility.GetDicMappedString("CITY_ERROR_SOLDIER_BULK_TRAINING_LIMIT_BUILD_CAPACITY_DES"),
                        UICommonDialog.ButtonStyle.Positive,
                        DMUtility.GetDicMappedString("CITY_ERROR_SOLDIER_BULK_TRAINING_LIMIT_BUILD_CAPACITY_OK"),
                        null, true, null);
                    return;


                case DataModel.BatchTrainingError.TrainingLimitBuildNumber:
                    UICommonDialog.Show(
                        DMUtility.GetDicMappedString("CITY_ERROR_SOLDIER_BULK_TRAINING_LIMIT_BUILD_NUMBER_DES"),
                        UICommonDialog.ButtonStyle.Positive,
                        DMUtility.GetDicMappedString("CITY_ERROR_SOLDIER_BULK_TRAINING_LIMIT_BUILD_NUMBER_OK"),
                        null, true, null);
                    return;
            }

            UISceneManager.Instance.AddScreen(
            "Prefabs/SceneHome/UI/BatchTrainingSoldierDialog",
            new TransitionDialog(),
            Daughters.CategoryEnum.Home,
            (GameObject go) => {
                // Passing -1 makes Setup start at the result's StartIndex.
                go.GetComponent<BatchTrainingSoldierDialog>().Setup(res, defaultIndex: -1, callback: callback);
            });
        }, showIndicator: true);
    }

    public void Setup (DataModel.IBatchTrainingResult res, int defaultIndex = -1, System.Action callback = null)
    {
        this.result = res;
        this.trainAfterCallback = callback;

        // A negative defaultIndex means the result's StartIndex is used. A reopened dialog passes
        // its current index instead, so the earlier choice is kept.
        if (defaultIndex < 0) {
            selectedSetNumber = result.StartIndex;
        } else {
            selectedSetNumber = defaultIndex;
        }

        // player must be set before SetupDialog, which compares its resource totals with the
        // budget.
        player = Model.Instance.D.PlayerService;

        SetupDialog(result.Budgets[selectedSetNumber]);
    }

    public void OnTrainClick()
    {
        // An index outside the budget list shows nothing and returns.
        if(selectedSetNumber < 0 || selectedSetNumber >= result.Budgets.Count) {
            return;
        }

        UICommonDialog.Show(
            DMUtility.GetDicMappedString("CITY_DIALOG_SOLDIER_BULK_TRAINING_CONFIRM_DES"),
            UICommonDialog.ButtonStyle.Negative,
            DMUtility.GetDicMappedString("CITY_DIALOG_SOLDIER_BULK_TRAINING_CONFIRM_NO"),
            UICommonDialog.ButtonStyle.Positive,
            DMUtility.GetDicMappedString("CITY_DIALOG_SOLDIER_BULK_TRAINING_CONFIRM_OK"),
        (int click) => {
            // Only a RightButton click trains. Any other click value adds a new instance of this
            // dialog at the same budget index, with no callback passed.
            if(click == (int)UICommonDialog.DialogButton.RightButton)
            {
                DataModel.IBatchTrainingBudget budget = result.Budgets[selectedSetNumber];

                // Uses the flag from the most recent SetupDialog call, which belongs to the budget
                // currently shown.
                if(isNotEnoughResource)
                {
                    // The buying dialog receives only the missing part of the budget's cost.
                    // Training starts only from its success callback, and no cancel action is
                    // passed.
                    SimpleBuyingDialog.ShowResource(Home.Util.GetInsufficientResource(budget.ResourceCost),
                    () => {
                        BeginToTrain(budget);
                        UISceneManager.Instance.ShowNotificationText("CITY_DIALOG_BULK_TRAINING_START_DES", () => {
                            if (trainAfterCallback != null) {
                                trainAfterCallback ();
                                // Set to null after use so a later notification cannot run it
                                // again.
                                trainAfterCallback = null;
                            }
                        }, withoutClosing:true);
                    }, cancelCallback:null, parentDialog:null, overlay:true);
                }
                else
                {
                    // With enough resources, training starts at once, followed by the same
                    // notification and one-shot callback as the buying path.
                    BeginToTrain(budget);
                    UISceneManager.Instance.ShowNotificationText("CITY_DIALOG_BULK_TRAINING_START_DES", () => {
                        if (trainAfterCallback != null) {
                            trainAfterCallback ();
                            trainAfterCallback = null;
                        }
                    }, withoutClosing:true);
                }
            }
            else
            {
                UISceneManager.Instance.AddScreen(
                "Prefabs/SceneHome/UI/BatchTrainingSoldierDialog",
                new TransitionDialog(),
                Daughters.CategoryEnum.Home,
                (GameObject go) => {
                    go.GetComponent<BatchTrainingSoldierDialog>().Setup(result, selectedSetNumber);
                });
            }
        }, true);
    }

    public void BeginToTrain(DataModel.IBatchTrainingBudget budget)
    {
        // Each plan assigns an amount of one soldier type to one building, so a budget may hold
        // several plans with the same soldier id.
        foreach(var plan in budget.Plan)
        {
            plan.Building.StartTraining(plan.SoliderId, plan.DistributedAmount);
            // The home scene is told about each building after that building's training order is
            // placed.
            Home.HomeCtrl.Instance.TrainSoldier(plan.Building.BuildingId, true);
        }

        // The labels are refreshed once, after all plans have started.
        UISceneManager.Instance.ResourcesUI.RefreshLabels();
    }

    public void OnCancelClick()
    {
        UISceneManager.Instance.RemoveScreen();
    }

    public override void OnBackKey()
    {
        OnCancelClick();
    }

    public void OnPlusButtonClick()
    {
        // Stops at the last budget with no wrap: with 3 budgets, index 2 stays at 2.
        if(selectedSetNumber < result.Budgets.Count - 1) {
            selectedSetNumber++;

            SetupDialog(result.Budgets[selectedSetNumber]);
        }
    }

    public void OnMinusButtonClick()
    {
        // Stops at index 0 with no wrap.
        if(selectedSetNumber > 0) {
            selectedSetNumber--;

            SetupDialog(result.Budgets[selectedSetNumber]);
        }
    }

    protected override void OnShowing() {
        base.OnShowing ();

        bool isTutorialClear = Model.Instance.D.PlayerService.IsTutorialClear;
        // Until the tutorial is cleared, the close button is disabled and dimmed.
        closeButton.isEnabled = isTutorialClear;
        closeButton.SetBrightnessImmediate (isTutorialClear);
    }

    // UIをBudgetに沿って変更する
    private void SetupDialog(DataModel.IBatchTrainingBudget budget)
    {
        // The flag and the map are reset here because SetupDialog runs again on every plus or
        // minus step.
        isNotEnoughResource = false;
        soldiers.Clear();

        foreach(var plan in budget.Plan)
        {
            if(!soldiers.ContainsKey(plan.SoliderId)) {
                soldiers.Add(plan.SoliderId, 0);
            }

            // Amounts for the same soldier id are summed: plans of 10 and 20 for id 5 give one
            // entry 5 → 30, shown as one thumbnail.
            soldiers[plan.SoliderId] += plan.DistributedAmount;
        }

        int index = 0;
        // One thumbnail is used per distinct soldier id, in dictionary enumeration order. The
        // number of distinct ids must not exceed soldierThumbnails.Length, or the index goes out
        // of range.
        foreach(KeyValuePair<int, int> pair in soldiers){
            soldierThumbnails[index].SetupThumbnail(pair.Key, pair.Value);
            soldierThumbnails[index].gameObject.SetActive(true);
            index++;
        }

        // Hides the thumbnails left over from a budget that had more soldier types.
        for(; index < soldierThumbnails.Length; index++) {
            soldierThumbnails[index].gameObject.SetActive(false);
        }

        // Called after the active states change, so the grid lays out the new set of active
        // thumbnails.
        thumbnailGrid.Reposition();

        woodCost.Label.text = budget.ResourceCost.Wood.ToString();
        woodHold.Label.text = player.Wood.ToString();

        // The shortfall test is strict: 500 wood against a cost of 500 keeps the normal color. A
        // shortfall in any of the four resources sets the flag.
        if(player.Wood < budget.ResourceCost.Wood)
        {
            woodCost.FontColor = UILabelAOE.FontColorType.Warning;
            isNotEnoughResource = true;
        }
        else
        {
            woodCost.FontColor = UILabelAOE.FontColorType.DarkBrown;
        }

        foodCost.Label.text = budget.ResourceCost.Food.ToString();
        foodHold.Label.text = player.Food.ToString();

        if(player.Food < budget.ResourceCost.Food)
        {
            foodCost.FontColor = UILabelAOE.FontColorType.Warning;
            isNotEnoughResource = true;
        }
        else
        {
            foodCost.FontColor = UILabelAOE.FontColorType.DarkBrown;
        }

        goldCost.Label.text = budget.ResourceCost.Gold.ToString();
        goldHold.Label.text = player.Gold.ToString();

        if(player.Gold < budget.ResourceCost.Gold)
        {
            goldCost.FontColor = UILabelAOE.FontColorType.Warning;
            isNotEnoughResource = true;
        }
        else
        {
            goldCost.FontColor = UILabelAOE.FontColorType.DarkBrown;
        }

        stoneCost.Label.text = budget.ResourceCost.Stone.ToString();
        stoneHold.Label.text = player.Stone.ToString();

        if(player.Stone < budget.ResourceCost.Stone)
        {
            stoneCost.FontColor = UILabelAOE.FontColorType.Warning;
            isNotEnoughResource = true;
        }
        else
        {
            stoneCost.FontColor = UILabelAOE.FontColorType.DarkBrown;
        }

        // The index is shown 1-based: index 0 of 3 budgets reads "1 " and "/ 3".
        trainNumber.text = string.Format("{0} ", (selectedSetNumber+1).ToString());
        maxTrainNumber.text = string.Format("/ {0}", result.Budgets.Count.ToString());
        trainingTimeLabel.text = TimeFormat.BuildingTime(budget.TimeCost);
    }
}

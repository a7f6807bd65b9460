/*
 * Holds the static state and dialogs shared by the civilization screens. Init stores how the
 * screen was opened and, outside startup, the player's current civilization plus a snapshot of its
 * age status. The flag properties read that state, so cells, the list and detail screens opened
 * later agree on the mode. The action methods either record the first civilization and run account
 * creation before loading the Home scene, or run the change command behind a loading indicator and
 * return to the root screen. The Show methods build dialogs from dictionary keys or spawn dialog
 * prefabs.
 */
using DataModel;
using UnityEngine;
using System;
using Daughters;

public static class CivilizationUIHelper
{
    // 進化・変更確認ダイアログ辞書
    private const string SelectConfirmMsgKey        = "CIVILIZATION_SELECT_DIALOG_CONFIRM";
    private const string SelectConfirmPosiBtnKey    = "CIVILIZATION_SELECT_DIALOG_OK";
    private const string SelectConfirmNegaBtnKey    = "CIVILIZATION_SELECT_DIALOG_NO";
    private const string ChangeConfirmMsgKey        = "CIVILIZATION_DIALOG_CHANGE_CONFIRM";
    private const string ChangeConfirmPosiBtnKey    = "CIVILIZATION_DIALOG_CHANGE_CONFIRM_YES";
    private const string ChangeConfirmNegaBtnKey    = "CIVILIZATION_DIALOG_CHANGE_CONFIRM_NO";

    // エラーダイアログ辞書
    private const string OnEvolveErrMsgKey          = "CIVILIZATION_SELECT_CHANGE_DES";
    private const string OnEvolveErrBtnKey          = "CIVILIZATION_SELECT_CHANGE_DES_OK";
    private const string MaxAgeErrMsgKey            = "CIVILIZATION_SELECT_AGE_EVOLUTION_LIMIT_TEXT_DES";
    private const string MaxAgeErrBtnKey            = "CIVILIZATION_SELECT_AGE_EVOLUTION_LIMIT_TEXT_DES_OK";
    private const string ConditionsErrMsgKey        = "CIVILIZATION_SELECT_AGE_EVOLUTION_TEXT_DES";
    private const string ConditionsErrBtnKey        = "CIVILIZATION_SELECT_AGE_EVOLUTION_TEXT_DES_OK";
        
    // 現在の処理クラス
    private static ICivilization currentCivilization;
    /// <summary>
    /// currentCivilization stays null until an Init with a non-startup trigger, and every flag that
    /// depends on it returns false while it is null. ageStatus is a snapshot from the last Init
    /// that InEvolve and IsMaxAge read without re-querying, unlike CanEvolve, which asks the
    /// civilization each time.
    /// </summary>
    private static IncreaseAgeStatus ageStatus;

    private static Trigger trigger; // 起動方法
    private static Action callback;     

    /// <summary>
    /// Startup marks the first selection, whose confirmation leads to account creation in
    /// SelectCivilization; the other three are in-game entry points.
    /// </summary>
    public enum Trigger
    {
        Startup, InGame, Header, OtherFunctions
    }

    // 画面起動トリガーが初回セットアップかのフラグ
    public static bool IsStartup
    {
        get { return trigger == Trigger.Startup; }
    }

    // 画面起動トリガーがHomeMenuかのフラグ
    public static bool FromHomeMenu
    {
        get { return trigger == Trigger.InGame; }
    }

    // 画面起動トリガーがHeaderかのフラグ
    public static bool FromHeader
    {
        get { return trigger == Trigger.Header; }
    }


    // 画面起動トリガーが他機能かのフラグ
    public static bool FromOtherFunctions
    {
        get { return trigger == Trigger.OtherFunctions; }
    }

    // 現在ゲーム中の文明が時代進化中であるかのフラグ
    public static bool InEvolve
    {
        get
        {
            if (currentCivilization == null) return false;
            return ageStatus == IncreaseAgeStatus.AGE_INCREASING;
        }
    }

    // 現在ゲーム中の文明が最大時代であるかのフラグ
    public static bool IsMaxAge
    {
        get
        {
            if (currentCivilization == null) return false;
            return ageStatus == IncreaseAgeStatus.MAX_AGE;
        }
    }

    // 現在ゲーム中の文明が進化可能状態であるかのフラグ
    public static bool CanEvolve
    {
        get
        {
            if (currentCivilization == null) return false;
            return currentCivilization.CanEvolve;
        }
    }

    /// <summary>文明画面の起動方法をStatic変数に保存し、現在プレイ中の文明を取得する</summary>
    public static void Init(Trigger trigger)
    {
        // 起動方法を保存
        CivilizationUIHelper.trigger = trigger;

        // Startup以外なら現在プレイ中の文明を取得
        if (!IsStartup)
        {
            // On startup this is skipped, so currentCivilization keeps the value from any earlier
            // Init or change, or stays null.
            currentCivilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
        }

        // 処理クラスが存在していたら文明進化状態取得
        if (currentCivilization != null)
        {
            // The status is refreshed only here and is not updated again until the next Init.
            ageStatus = currentCivilization.GetIncreaseAgeStatus();
        }
    }

    /// <summary>引数の文明へ変更させる</summary>
    public static void ChangeCivilization(ICivilization civilization)
    {
        // Read before the command runs, so the age of the civilization being left is what the Home
        // controller receives.
        var beforeCivilizationAge = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.Age;
        var tasks = new ChangeCivilizationLoadingIndicatorCommand(civilization.CivilizationID);
        // The callback updates the cached civilization without refreshing ageStatus, then unwinds
        // the screens down to the root.
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(tasks, () =>
        {
            currentCivilization = civilization;
            UISceneManager.Instance.RemoveUntilRoot();

            //文明画面もとのシーンを保持
            Home.HomeCtrl.Instance.SetProductionChangeCivilization(beforeCivilizationAge);
        }, true);
    }

    /// <summary>とある文明を初期文明として選択し、ホーム画面へ遷移する</summary>
    /// <param name="selected"> 選択情報 </param>
    public static void SelectCivilization(ICivilization selected)
    {
        // The civilization ID is cast straight to the enum, so IDs must match its values.
        var civilizationType = (Sisters.CivilizationType)selected.CivilizationID;
        Model.Instance.PreDataModel.SelectCivilization(civilizationType);

        //indicate loading
        var tasks = new CreateAccountPreloadCommand();

        //先行ロード完了まで待機
        //Preload done. continue.
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(tasks, () =>
        {
            // Tutorial progress is set to the city stage before the Home scene loads.
            Model.Instance.TutorialModel.Progress = TutorialModel.ProgressEnum.CityTutorial;
            Game.Instance.ChangeScene(SceneName.Home);
        }, true);
    }

    /// <summary>文明選択確認ダイアログ</summary>
    public static void ShowSelectConfirmDialog(string name, Action<int> callback)
    {
        string msg = DMUtility.GetDicMappedString(SelectConfirmMsgKey);
        // The dictionary text is a format string, and the civilization name fills its first
        // placeholder.
        string key = string.Format(msg, name);
        string buttonA = DMUtility.GetDicMappedString(SelectConfirmPosiBtnKey);
        string buttonB = DMUtility.GetDicMappedString(SelectConfirmNegaBtnKey);

        // The negative button is passed before the positive one; the callback gets the dialog's
        // int result, and the cell code acts only on 1.
        UICommonDialog.Show(key,
                            UICommonDialog.ButtonStyle.Negative, buttonB,
                            UICommonDialog.ButtonStyle.Positive, buttonA,
                            callback, true);
    }

    /// <summary>文明変更確認ダイアログ</summary>
    public static void ShowChangeConfirmDialog(string name, Action<int> callback)
    {

        string msg = DMUtility.GetDicMappedString(ChangeConfirmMsgKey);
        string key = string.Format(msg, name);
        string buttonA = DMUtility.GetDicMappedString(ChangeConfirmPosiBtnKey);
        string buttonB = DMUtility.GetDicMappedString(ChangeConfirmNegaBtnKey);

        UICommonDialog.Show(key, 
                            UICommonDialog.ButtonStyle.Negative, buttonB,
                            UICommonDialog.ButtonStyle.Positive, buttonA,
                            callback, true);
    }

    /// <summary>文明変更コスト発行ダイアログ</summary>
    public static void ShowChangeCostDialog(ICivilization civilization, Action callback)
    {
        // The cost dialog gets the civilization ID and the callback to run for the change; from
        // the cell, that callback is ChangeCivilization.
        UISceneManager.Instance.AddScreen(
            "Prefabs/Civilization/CivilizationChangeDialog",
            new TransitionDialog(), CategoryEnum.Civilization,
            go => {
                var Dialog = go.GetComponent<CivilizationChangeDialog>();
                Dialog.Init(civilization.CivilizationID);
                Dialog.onChangeCallback = callback;
            });
    }

    /// <summary>時代進化ダイアログ</summary>
    public static void ShowEvolveAgeDialog()
    {
        EvolveAgeDialog.Show(null);
    }

    /// <summary>時代進化短縮確認ダイアログ</summary>
    public static void ShowShorteningConfirmDialog()
    {
        var dataModel = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;

        // Cost and the player's virtual money are read once, before the prefab spawns, and are
        // passed to the dialog as fixed values.
        var cost = dataModel.CostShortenTime;
        var current = Model.Instance.D.PlayerService.VirtualMoney;

        UISceneManager.Instance.AddScreen(
            "Prefabs/SceneHome/UI/ShorteningConfirmDialog", new TransitionDialog(), CategoryEnum.Civilization,
            go =>
            {
                var dialog = go.GetComponent<ShorteningConfirmDialog>();
                dialog.Init(cost, current, () =>
                {
                    // Confirming sends the shortening request to the player's civilization; this
                    // helper's ageStatus snapshot is not updated by it.
                    Model.Instance.D.City.PlayerCivilization.CivilizationShortenTime();
                }, true);
            });
    }

    // 進化条件明記ダイアログ
    public static void ShowEvolveConditionsErrorDialog(ICivilization civ)
    {
        string msg = DMUtility.GetDicMappedString(ConditionsErrMsgKey);
        string key = DMUtility.GetDicMappedString(ConditionsErrBtnKey);
        // The message template takes the civilization name and IncreaseAgeLevel as its two
        // placeholders.
        UICommonDialog.Show(string.Format(msg, civ.Name, civ.IncreaseAgeLevel), 
            UICommonDialog.ButtonStyle.Positive, key, null, true);
    }

    public static void ShowMaxAgeErrorDialog()
    {
        string msg = DMUtility.GetDicMappedString(MaxAgeErrMsgKey);
        string key = DMUtility.GetDicMappedString(MaxAgeErrBtnKey);
        // A single positive button with no callback, so dismissing it triggers nothing else.
        UICommonDialog.Show(msg, UICommonDialog.ButtonStyle.Positive, key, null, true);
    }

    public static void ShowInEvolutionErrorDialog()
    {
        string msg = DMUtility.GetDicMappedString(OnEvolveErrMsgKey);
        string key = DMUtility.GetDicMappedString(OnEvolveErrBtnKey);
        UICommonDialog.Show(msg, UICommonDialog.ButtonStyle.Positive, key, null , true);
    }

    public static void ShowUnlockConditionsDialog(ICivilization civilization)
    {
        // Unlock conditions use their own prefab, which receives the civilization once it has
        // spawned.
        UISceneManager.Instance.AddScreen("Prefabs/Civilization/UnlockConditionsDialog",
            new TransitionDialog(), CategoryEnum.Civilization, go =>
            {
                go.GetComponent<UnlockConditionsDialog>().Init(civilization);
            });
    }
}

/*
 * Fills a soldier detail dialog item with a soldier type's stats, colors and icons and shows a
 * train, discontinue or dismiss button depending on mode. Both public Setup overloads activate the
 * button area and run the shared private Setup, which hides all three buttons. They then call
 * ModeSetUp, which reveals the button for the mode and creates the spinner that the train and
 * dismiss clicks open. Spinner completion and the discontinue notification both go to
 * OnTargetExecuteComplete. It either returns to the root screen in Train mode or sets a flag that
 * ActiveScreen later uses to remove this screen.
 */
using UnityEngine;
using DataModel;

/// <summary>
/// 兵種情報ダイアログアイテムクラス。
/// </summary>
public class SoldierViewDetailDialogItem : SoldierDetailDialogItem {

    /// <summary>
    /// Assigned only by the building overload of Setup; while null, Train mode shows no train
    /// button and discontinue does nothing.
    /// </summary>
    IProduceSoldierBuilding building = null;
    int soldierTypeId = 0;
    ISoldier soldier = null;
    /// <summary>
    /// Created only in Train mode with a building and in Dismiss mode; the train and dismiss
    /// buttons that call Show appear only in those cases.
    /// </summary>
    ISoldierCountSpinner spinner = null;
    float lastBlinkTime = 0f;
    bool isShowUp = false;
    /// <summary>
    /// Set after a non-train action completes; ActiveScreen checks it to remove this screen.
    /// </summary>
    bool isCompleteTargetExecute = false;
    /// <summary>
    /// Remembered so OnTargetExecuteComplete can choose between returning to root and deferred
    /// removal.
    /// </summary>
    Mode displayMode;

    // コンストラクタ

    public SoldierViewDetailDialogItem()
        : base() {
    }

    // メンバ関数

    /// <summary>
    /// 初期化する。
    /// </summary>
    /// <param name="soldierTypeId">兵種種別ID</param>
    /// <param name="mode">機能モード</param>
    /// <param name="showBasicParam">
    /// [マスター画面表示]兵士の基本パラメーターを表示するか。
    /// </param>
    public void Setup(int soldierTypeId, Mode mode, bool showBasicParam) {

        this.buttonArea.SetActive(true);
        this.Setup(soldierTypeId, showBasicParam);
        this.ModeSetUp(mode);
    }

    /// <summary>
    /// 初期化する。
    /// </summary>
    /// <param name="building">生産兵舎の建物</param>
    /// <param name="soldierId">兵士のID</param>
    /// <param name="mode">機能モード</param>
    /// <param name="showBasicParam">
    /// [マスター画面表示]兵士の基本パラメーターを表示するか。
    /// </param>
    public void Setup(IProduceSoldierBuilding building, int soldierId, Mode mode, bool showBasicParam) {

        this.buttonArea.SetActive(true);
        this.building = building;
        this.Setup(soldierId, showBasicParam);
        this.ModeSetUp(mode);
    }

    /// <summary>
    /// At or over capacity, including soldiers still in training, this shows an OK-only message and
    /// stops; otherwise it opens the train spinner.
    /// </summary>
    public void OnClickTrain() {

        if (this.CheckMaxSoldierCount()) {
            UICommonDialog.Show(
                DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_LIMIT_KEEP_SOLDIER_DES"),
                UICommonDialog.ButtonStyle.Positive,
                DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_LIMIT_KEEP_SOLDIER_OK"),
                (type) =>
                {
                    return;
                },
                true);

            return;
        }
        this.spinner.Show();
    }

    /// <summary>
    /// The confirmation appears only while the building has units not yet ready; with none queued,
    /// the click has no effect.
    /// </summary>
    public void OnClickDiscontinue() {
        if (this.building == null) {
            return;
        }

        bool isPositiveClick = false;
        if (0 < building.NumberNotReady) {
            string message = DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_CANCEL_PRODUCE_SOLDIER_DES");

            UICommonDialog.Show(
                string.Format(message, soldier.Name),
                UICommonDialog.ButtonStyle.Negative, DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_CANCEL_PRODUCE_SOLDIER_NO"),
                UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_CANCEL_PRODUCE_SOLDIER_OK"),
                (index) =>
                {
                    // Index 1 is the positive button, placed second in the call.
                    if (index == 1) // はい
                    {
                        // The queue is checked again because training may finish while the dialog
                        // is open. The order is: stop observing the building, stop its training,
                        // tell the home controller, then refresh the resource labels.
                        if (0 < building.NumberNotReady) {
                            Model.Instance.DObserver.RemoveOnProduceSoldierBuilding(building.BuildingId);
                            building.StopTraining();
                            Home.HomeCtrl.Instance.TrainSoldier(building.BuildingId, false);
                            UISceneManager.Instance.ResourcesUI.RefreshLabels();
                            isPositiveClick = true;
                        }
                    }
                },
                true,
                () =>
                {
                    // This second callback shows the notification only after a confirmed cancel,
                    // and the notification's completion finishes the action through
                    // OnTargetExecuteComplete.
                    if (isPositiveClick) {
                        UISceneManager.Instance.ShowNotificationText 
                            (DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_FINISH_CANCEL_PRODUCE_SOLDIER_DES"),
                            () => { this.OnTargetExecuteComplete(); },
                            true); 
                    }
                });
        }
    }

    /// <summary>
    /// Dismissal is blocked while any soldier of this type is still in training.
    /// </summary>
    public void OnClickDismiss() {
        if (Model.Instance.D.City.GetNumberSoldiersNotReady(this.soldierTypeId) > 0) {
            UICommonDialog.ButtonStyle actionStyle = 
                UICommonDialog.ButtonStyle.Positive;

            UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_NOT_DISMIS_TRAINING_DES"),
                actionStyle,
                DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_NOT_DISMIS_TRAINING_OK"),
                (type) =>
                {
                    return;
                },
                true);

            return;
        }
        this.spinner.Show();
    }

    /// <summary>
    /// Screenがアクティブ時に呼ばれる。
    /// </summary>
    public override void ActiveScreen() {
        // Removes the screen when it becomes active again after a completed dismiss or
        // discontinue.
        if (this.isCompleteTargetExecute) UISceneManager.Instance.RemoveScreen(false);
    }

    /// <summary>共通の初期化処理。</summary>
    /// <param name="soldierId">兵種種別ID</param>
    /// <param name="showBasicParam">
    /// [マスター画面表示]兵士の基本パラメーターを表示するか。
    /// </param>
    private void Setup(int soldierId, bool showBasicParam) {

        // With showBasicParam, the basic soldier data is loaded; otherwise, the player's soldier
        // data is used.
        this.soldierTypeId = soldierId;
        if (showBasicParam) {
            this.soldier = Model.Instance.D.DeckService.GetSoldierBasic(soldierId);
        }
        else {
            this.soldier = Model.Instance.D.DeckService.GetSoldier(soldierId);
        }
        this.headArea.SetActive(false);
        this.HeadTitle = "SOLDIER_DETAIL_MAIN_TITLE";
        this.topHeaderLabel.text = this.soldier.Master.Name;
        this.infoBarLabel.text = Model.Instance.D.UIDicMapping.Get("POOL_SOLDIER_NUMBER");
        this.infoBarValueLabel.text = Model.Instance.D.City.GetSoldierCount(this.soldier.ID).ToString();
        this.thumbnailSprite.spriteName = this.soldier.Graphic2d;
        this.SetNormalText();
        this.SetTextColor();
        this.SetPassiveIcon();
        this.descriptionLabel.text = this.soldier.Description;
        this.lastBlinkTime = 0f;
        this.isShowUp = false;
        this.isCompleteTargetExecute = false;
        ITechnology tec = this.soldier.RequiredTechnology;
        // A soldier with no required technology is treated as technology level 1.
        int techLevel = (tec == null) ? 1 : tec.Level;
        this.SetThumbnailLight(techLevel);
        this.DisplayTechnologyLevelIcon(techLevel);

        ICity city = Model.Instance.D.City;
        // 兵士不足時は緑ではなく赤でカウントの表示を行う（4.0）
        this.SetCountLabel(
            city.GetSoldierCount( soldierId ), city.SoldierCapacity, false );

        this.SetCategoryIconSpriteName(
            DMUtility.SoldierTypeToSpriteName(this.soldier.SoldierType, false)
            );

        // ボタンを非表示にする
        this.trainButton.gameObject.SetActive(false);
        this.discontinueButton.gameObject.SetActive(false);
        this.dismissButton.gameObject.SetActive(false);
    }

    private void ModeSetUp(Mode mode) {

        this.displayMode = mode;
        switch (mode) {
        case Mode.Train:
            if (this.building != null) {
                this.trainButton.gameObject.SetActive(true);
                // Dimmed when the city is full, but still clickable, so OnClickTrain can explain
                // the limit.
                this.trainButton.SetBrightnessImmediate(!this.CheckMaxSoldierCount());
                this.spinner = new SoldierForTrainSpinner(this.building, this.soldier.ID
                    , OnTargetExecuteComplete);
            }
            break;
        case Mode.Discontinue:
            this.discontinueButton.gameObject.SetActive(true);
            break;
        case Mode.Dismiss:
            this.dismissButton.gameObject.SetActive(true);
            // Dimmed while any of this soldier type is in training, which is the same case
            // OnClickDismiss refuses.
            this.dismissButton.SetBrightnessImmediate(Model.Instance.D.City.GetNumberSoldiersNotReady(this.soldierTypeId) == 0);
            var yari = new SoldierForDismissSpinner(
                this.soldier.ID,
                null,
                OnTargetExecuteComplete,
                null );
            this.spinner = yari;


            break;
        default:
            break;
        }
        // Re-lays out the grid after the button visibility changes, so only the shown buttons take
        // up slots.
        this.buttonArea.GetComponent<UISmartGrid>().Reposition();
    }

    #region 内部処理

    private void Update() {

    }

    /// <summary>
    /// テキスト内容更新。
    /// </summary>
    private void SetNormalText() {

        this.productionCostLabel.text = DMUtility.UINumberFormatter(this.soldier.ProductionCost, false, 0U, true);
        this.healthLabel.text = DMUtility.UINumberFormatter(this.soldier.Health, false, 0U, true);
        this.attackLabel.text = DMUtility.UINumberFormatter(this.soldier.Attack, false, 0U, true);
        this.defLabel.text = DMUtility.UINumberFormatter(this.soldier.Defense, false, 0U, true);
        this.rangeDefLabel.text = DMUtility.UINumberFormatter(this.soldier.RangeDefense, false, 0U, true);
        this.mobilityLabel.text = DMUtility.UINumberFormatter(this.soldier.MoveSpeed, false, 0U, true);
        this.atkRangeLabel.text = DMUtility.UINumberFormatter(this.soldier.MaxAttackRange, false, 0U, true);
        this.atkDerayLabel.text = DMUtility.UINumberFormatter(this.soldier.AttackSpeed, false, 2U, true);
    }

    /// <summary>
    /// テキストの色を変更する。
    /// </summary>
    private void SetTextColor() {
        this.SetAoeColor(this.productionCostLabel.GetComponent<UILabelAOE>(), this.soldier.ProductionCostFactor);
        this.SetAoeColor(this.healthLabel.GetComponent<UILabelAOE>(), this.soldier.HealthFactor);
        this.SetAoeColor(this.attackLabel.GetComponent<UILabelAOE>(), this.soldier.AttackFactor);
        this.SetAoeColor(this.defLabel.GetComponent<UILabelAOE>(), this.soldier.DefenseFactor);
        this.SetAoeColor(this.rangeDefLabel.GetComponent<UILabelAOE>(), this.soldier.RangeDefenseFactor);
        this.SetAoeColor(this.mobilityLabel.GetComponent<UILabelAOE>(), this.soldier.MoveSpeedFactor);
        this.SetAoeColor(this.atkRangeLabel.GetComponent<UILabelAOE>(), this.soldier.MaxAttackRangeFactor);
        this.SetAoeColor(this.atkDerayLabel.GetComponent<UILabelAOE>(), this.soldier.AttackSpeedFactor);
    }

    /// <summary>
    /// パッシブアイコン表示更新。
    /// </summary>
    private void SetPassiveIcon() {
        this.SetPassiveIcon(this.productionCostUpIcon, this.soldier.ProductionCostFactor);
        this.SetPassiveIcon(this.healthUpIcon, this.soldier.HealthFactor);
        this.SetPassiveIcon(this.attackUpIcon, this.soldier.AttackFactor);
        this.SetPassiveIcon(this.defUpIcon, this.soldier.DefenseFactor);
        this.SetPassiveIcon(this.rangeDefUpIcon, this.soldier.RangeDefenseFactor);
        this.SetPassiveIcon(this.mobilityUpIcon, this.soldier.MoveSpeedFactor);
        this.SetPassiveIcon(this.atkRangeUpIcon, this.soldier.MaxAttackRangeFactor);
        this.SetPassiveIcon(this.atkDerayUpIcon, this.soldier.AttackSpeedFactor);
    }

    /// <summary>
    /// テキスト内容にパーセント差分を代入。
    /// </summary>
    private void SetUpperText() {

        this.ChangeUpperText(this.productionCostLabel, this.soldier.ProductionCostFactor);
        this.ChangeUpperText(this.healthLabel, this.soldier.HealthFactor);
        this.ChangeUpperText(this.attackLabel, this.soldier.AttackFactor);
        this.ChangeUpperText(this.defLabel, this.soldier.DefenseFactor);
        this.ChangeUpperText(this.rangeDefLabel, this.soldier.RangeDefenseFactor);
        this.ChangeUpperText(this.mobilityLabel, this.soldier.MoveSpeedFactor);
        this.ChangeUpperText(this.atkRangeLabel, this.soldier.MaxAttackRangeFactor);
        this.ChangeUpperText(this.atkDerayLabel, this.soldier.AttackSpeedFactor);
    }

    private void ChangeUpperText(UILabel label, double factor) {
        if (DMUtility.GreaterThanZero(System.Math.Abs(factor - 1)))
            label.text = DMUtility.UINumberFormatter(factor - 1, true, 2U, true, DMUtility.UINFSignPlusMinus.plusMinus, true);
    }

    /// <summary>
    /// A factor of about 1 means the stat is unmodified and uses the default color; any other
    /// value, above or below 1 (for example 1.2 or 0.9), uses the highlight color.
    /// </summary>
    private void SetAoeColor(UILabelAOE label, double factor) {
        if (DMUtility.AboutEqualToZero(factor - 1)) {
            label.FontColor = UILabelAOE.FontColorType.Default;
        }
        else {
            label.FontColor = UILabelAOE.FontColorType.StatusUpLight;
        }
    }

    /// <summary>指定ターゲットの実行が完了したら呼ばれる。</summary>
    private void OnTargetExecuteComplete()
    {
        if (this.displayMode == Mode.Train) {
            // マスター画面の生産で詳細画面が下に隠れているのが見える場合があるので、常に最初のページまで戻すように変更
            UISceneManager.Instance.RemoveUntilRoot(true, false);
        }
        else {
            // ボタンのリアクションが終わるのを待ってスクリーンを削除する
            isCompleteTargetExecute = true;
        }
    }

    /// <summary>
    /// 指定の UISprite の表示、非表示を factor の値によって決める。
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="factor"></param>
    private void SetPassiveIcon(UISprite sprite, double factor) {
        // A null sprite is skipped. The icon is shown only when the factor differs from 1; for
        // example, 0.9 shows it and 1.0 hides it.
        if (null == sprite) {
            return;
        }
        sprite.gameObject.SetActive(DMUtility.GreaterThanZero(System.Math.Abs(factor - 1)));
    }

    /// <summary>
    /// 城内の兵士の最大値まで持てるかチェック
    /// </summary>
    /// <returns>true：不足、false：十分</returns>
    private bool CheckMaxSoldierCount() {
        ICity city = Model.Instance.D.City;
        int capacity = city.SoldierCapacity;
        int count = city.SoldierCount;
        int inOrderCount = city.GetNumberSoldiersNotReady();

        if (count + inOrderCount >= capacity)
            return true;

        return false;
    }

    #endregion
}

/*
 * Runs the world map screen. The static Show queues a PreloadCommand, which counts each asset load
 * and a server WorldMap call, and the command's callback adds the screen prefab and gives it the
 * effect loader and mode. On activation, Initialize spawns the map prefab, links the map, list and
 * pin controllers to each other, and starts the background and looping smoke. After that, either
 * the category-open sequence and clear effect play, or the tutorial path runs. The isLock flag
 * blocks input while a tutorial effector runs, and OnUnspawn undoes the setup so a reused instance
 * initializes again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DataModel;

public class WorldMapScreen : UISceneNode, IGuideObjectiveNode
{

    /// <summary>
    /// Shown only while a campaign event is running; Update toggles it every frame and OnUnspawn
    /// hides it and clears its labels.
    /// </summary>
    [SerializeField] private GameObject goCampaignInfo;
    [SerializeField] private UILabel eventUpperValueLabel;
    [SerializeField] private UILabel eventRemainTimeValueLabel;
    [SerializeField] private UILabel tierLabel; //マイヒストの段位名
    [SerializeField] private UILabel honorPointValueLabel; //マイヒストのランクポイント値
    /// <summary>
    /// Initialize resizes this widget to the icon width plus the point label width, and
    /// honorPointGrid is repositioned one frame later.
    /// </summary>
    [SerializeField] private UIWidget honorPointWidget;
    [SerializeField] private UISmartGrid honorPointGrid;
    [SerializeField] private UISprite honorPointIcon;

    [SerializeField] public UITexture bgTop;
    [SerializeField] public UITexture bgBottom;

    /// <summary>
    /// PreloadCommand loads these effects through EffectManager; Show copies the resulting loader
    /// into EfLoader, Initialize passes it to pinCtrl, and OnUnspawn disposes it.
    /// </summary>
    public static List<string> EfPaths = new List<string>() { "Tmp/effect/wmap001/wmap001_prefab" };
    public UIEffectLoader EfLoader;

    [SerializeField] public GameObject eventObject;

    /// <summary>
    /// Visible only when async battle is allowed and the list panel is closed, and hidden whenever
    /// the async battle tutorial is active.
    /// </summary>
    [SerializeField] public GameObject ReflushButton;
    [SerializeField] private GameObject tierButton;

    [SerializeField] private GameObject goSmokeTop;
    [SerializeField] private GameObject goSmokeBottom;
    /// <summary>
    /// Every entry gets the same smoke texture in Initialize and is set back to null in OnUnspawn.
    /// </summary>
    [SerializeField] private UITexture[] smoke;

    /// <summary>
    /// Show sets the mode, and SceneMove uses it when the close button fires: Normal removes this
    /// screen, while BattleScene and BattleResult both change the scene to Home.
    /// </summary>
    public enum Mode
    {
        Normal,
        BattleScene,
        BattleResult,
    }

    private Mode mode;

    /// <summary>
    /// Makes Initialize run its setup only once per spawn; OnUnspawn clears it so a pooled instance
    /// is set up again.
    /// </summary>
    private bool isInit;
    private WorldMapCtrl mapCtrl;
    private WorldMapListCtrl listCtrl;
    private WorldMapPinCtrl pinCtrl;

    /// <summary>
    /// Shared by the preload, which requests it with a Short lifetime, and by Initialize, which
    /// fetches the background texture from it, so both use the same key.
    /// </summary>
    private static string MapPath = "ui-bg-round-list.unity3d" + "|" + "ui-bg-round-list";

    /// <summary>
    /// Non-null only from the moment the click panel's ready callback spawns it until
    /// DisposeClearEffect runs; while it exists, Update and LateUpdate pass it the frame ticks.
    /// </summary>
    private Effect clearEffect = null;
    private ScreenClickPanel screenPanel;

    /// <summary>
    /// Both smoke tweens start at local zero and move to this point over 30 seconds, restarting
    /// from the beginning on each iteration.
    /// </summary>
    private static Vector3 smokeAnimEndPos = new Vector3(-1280, 0, 0);

    /// <summary>
    /// True only while ScreenLock(true) is in force, for example during the async battle tutorial
    /// effector.
    /// </summary>
    public bool IsLock { get { return isLock; } }

    // Update is called once per frame
    void Update()
    {
        // The label shows the resource rate minus one, so a rate of 1.5 passes 0.5 to the
        // formatter, and a rate of 1 passes 0.
        if (Model.Instance.D.CampaignService.IsEventModeNow)
        {
            goCampaignInfo.SetActive(true);
            eventUpperValueLabel.text = DMUtility.UINumberFormatter(Model.Instance.D.CampaignService.GetResourceEventRate() - 1f, true, 0, true, DMUtility.UINFSignPlusMinus.plusMinus, true);
            eventRemainTimeValueLabel.text = TimeFormat.RemainTime(Model.Instance.D.CampaignService.EventRemainingSeconds);
        } else {
            goCampaignInfo.SetActive(false);
        }

        // The clear effect does not tick itself, so Update and LateUpdate drive it here.
        if (clearEffect != null)
            clearEffect.Update();
    }

    void LateUpdate()
    {
        if (clearEffect != null)
            clearEffect.LateUpdate();
    }

    public void ChangeAsyncBattleButtons()
    {
        // Both buttons need the list closed and async battle allowed; the tutorial check below
        // runs afterwards, so it hides them even when that condition is true.
        bool btnActive = !listCtrl.IsShow && Model.Instance.D.BattleService.CanAsyncBattle;

        // 非同期対戦のボタン表示/非表示
        tierButton.SetActive(btnActive);
        ReflushButton.SetActive(btnActive);

        if (Model.Instance.D.BattleService.IsAsyncBattleTutorial)
        {
            ReflushButton.SetActive(false);
            tierButton.SetActive(false);
        }
    }

    public override UISceneAttributes Attributes
    {
        get
        {
            // Combines the close-button and sub-root flags for the scene manager.
            return UISceneAttributes.ButtonClose | UISceneAttributes.SubRoot;
        }
    }

    public void OnDanRankClick()
    {
        // Blocked while a tutorial holds the screen lock.
        if (isLock)
            return;

        WorldMapTierDialog.Show();
    }

    public void OnReflushClick()
    {
        if (isLock)
            return;

        // RefreshRevivalData is passed in as the confirm dialog's callback.
        WorldMapRevivalChangeComfirm.Show(RefreshRevivalData);
    }

    public override void OnUnspawn()
    {
        base.OnUnspawn();

        // The controllers are removed before the map object is returned. pinCtrl and mapCtrl sit
        // on that same object, so one Unspawn covers both.
        mapCtrl.Remove();
        listCtrl.Remove();
        pinCtrl.Remove();

        ResourceManager.Unspawn(mapCtrl.gameObject);

        // Resetting these makes the next activation run Initialize again and start unlocked.
        isInit = false;
        isLock = false;

        bgTop.mainTexture = bgBottom.mainTexture = null;

        foreach (var tex in smoke)
        {
            tex.mainTexture = null;
        }

        // Smoke 止める
        if (currentSmokeAnim != null)
        {
            // Each tween is completed and then destroyed, and the array is set to null so
            // Initialize builds fresh ones next time.
            foreach (var anim in currentSmokeAnim)
            {
                anim.complete();
                anim.destroy();
            }
            currentSmokeAnim = null;
        }

        goSmokeTop.SetActive(false);
        goSmokeBottom.SetActive(false);

        // Campaign info 消す
        goCampaignInfo.SetActive(false);
        eventUpperValueLabel.text = string.Empty;
        eventRemainTimeValueLabel.text = string.Empty;

        // Show assigns a new loader on the next opening, so this one is no longer used.
        EfLoader.Dispose();

        DisposeClearEffect();
    }

    protected override void OnShowing()
    {
        base.OnShowing();

        // isUnloadBank is set only by Show in BattleScene mode and cleared here, so the sound
        // banks are unloaded on the first showing only.
        if (this.isUnloadBank)
        {
            this.isUnloadBank = false;
            SoundManager.UnloadAllBank();
        }
        SoundManager.Instance.PlayBGM("Play_BGM_WORLDMAP");
    }

    protected override void OnActive()
    {
        base.OnActive();

        // A Unity coroutine runs up to its first yield inside StartCoroutine, so on the first
        // activation mapCtrl has already been set by the time of the null check below.
        StartCoroutine(Initialize());

        if (null != mapCtrl)
        {
            mapCtrl.SetUpEvent(true);
        }

        // カテゴリーが開放されたなら演出を入れます
        if (Model.Instance.D.CampaignService.IsShowOpenEffectCampaignCategory()) {
            UISceneManager.StartIndicator(false);
            new WorldMapOpenCategoryEffector(mapCtrl, listCtrl, pinCtrl).Start(() => {
              UISceneManager.StopIndicator();

              PlayCategoryClearEffect(() => {
                  Model.Instance.D.CampaignService.OpenEffectCampaignCategory();
                  AfterCategoryClearEffect ();
              });
            });
        } else {
            AfterCategoryClearEffect ();
        }
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        if (null != mapCtrl)
        {
            mapCtrl.SetUpEvent(false);
        }

        // 画面ロックを解除しておく
        isLock = false;
    }

    public override void OnBackKey()
    {
        // The first back key cancels a running clear effect without invoking its callback, so the
        // category is not marked as shown and AfterCategoryClearEffect is skipped on that path.
        if (!isDisposingEffect)
        {
            isDisposingEffect = true;
            DisposeClearEffect();
        }
        // 画面ロックチェック
        if (isLock)
            return;

        // The list and then the pin controller may consume the key; the base back handling runs
        // only when neither does.
        if (listCtrl.OnBackKey())
            return;

        if (pinCtrl.OnBackKey())
            return;

        base.OnBackKey();
    }

    private IEnumerator Initialize()
    {
        if (!isInit)
        {

            isInit = true;
            isLock = false;

            // Sends the close button through SceneMove so that the mode decides where it goes.
            buttonCloseOverride = SceneMove;

            Texture mainTex;
            // The top and bottom backgrounds use the same texture.
            bgBottom.mainTexture = mainTex = ResourceManager.Get<Texture2D>(MapPath, Daughters.CategoryEnum.Default);
            bgTop.mainTexture = mainTex;


            Texture2D texSmoke = ResourceManager.Get<Texture2D>("ui-bg-smoke.unity3d" + "|" + "ui-bg-smoke", Daughters.CategoryEnum.Default);
            foreach (var tex in smoke)
            {
                tex.mainTexture = texSmoke;
            }

            goSmokeTop.transform.localPosition = Vector3.zero;
            goSmokeBottom.transform.localPosition = Vector3.zero;

            // Both tweens share one config, so both smoke layers move in step.
            var config = new GoTweenConfig().localPosition(smokeAnimEndPos, false).setIterations(-1, GoLoopType.RestartFromBeginning);
            currentSmokeAnim = new GoTween[2];
            currentSmokeAnim[0] = Go.to(goSmokeTop.transform, 30, config);
            currentSmokeAnim[1] = Go.to(goSmokeBottom.transform, 30, config);

            goSmokeTop.SetActive(true);
            goSmokeBottom.SetActive(true);

            // The map prefab is spawned with no parent, and the map and pin controllers are read
            // from it; the list controller comes from this screen's own children.
            GameObject mapObj = ResourceManager.Spawn("Prefabs/WorldMap/WorldMapMap", null, Daughters.CategoryEnum.PreBattle, true);
            mapCtrl = mapObj.GetComponent<WorldMapCtrl>();
            pinCtrl = mapObj.GetComponent<WorldMapPinCtrl>();
            listCtrl = GetComponentInChildren<WorldMapListCtrl>();

            // Each controller receives references to the other two, so all three must be fetched
            // before any Setup call.
            mapCtrl.Setup(listCtrl, pinCtrl);
            listCtrl.Setup(this, mapCtrl, pinCtrl);
            pinCtrl.Setup(mapCtrl, listCtrl, EfLoader);

            ChangeAsyncBattleButtons();

            // The tier labels are filled only when async battle is allowed. For example, an icon
            // 40 wide and a label 60 wide give a widget 100 wide with the icon's height.
            if (Model.Instance.D.BattleService.CanAsyncBattle)
            {
                // 非同期バトルデータのセット
                tierLabel.text = Model.Instance.D.PlayerService.TierInformation.CurrentClassName;
                honorPointValueLabel.text = Model.Instance.D.PlayerService.TierInformation.CurrentPoint.ToString();

                var width = honorPointIcon.width + honorPointValueLabel.width;
                honorPointWidget.SetDimensions(width, (int)honorPointIcon.height);
            }

            // This is the coroutine's only yield, so everything above runs synchronously; the grid
            // is repositioned at the end of the frame.
            yield return new WaitForEndOfFrame();
            honorPointGrid.Reposition();
        }
    }

    private void AfterCategoryClearEffect() 
    {
        // If the tutorial has not been displayed yet, the screen is locked and the tutorial
        // effector runs, unlocking when it finishes. If it has been displayed, the pin moves
        // straight to the async battle target. Without the tutorial, the simple world map guide is
        // shown.
        if (Model.Instance.D.BattleService.IsAsyncBattleTutorial) {
            if (!Model.Instance.D.BattleService.IsClearAsyncBattleTutorialDisplay) {
                ScreenLock (true);

                new WorldMapTutorialEffector(mapCtrl, listCtrl, pinCtrl).Start(() => {
                  ScreenLock (false);
                });
            } else {
                pinCtrl.MovePinForAsyncBattleTutorial();
            }
        } else {
            EasyTutorialUI.ShowWorldMap(null);
        }
    }

    /// <summary>
    /// Locking disables the back button, map events and pins, and it also resets the current pin
    /// and closes the list. Unlocking re-enables input but does not reopen anything.
    /// </summary>
    private void ScreenLock(bool needLock)
    {
        isLock = needLock;
        BackButton.SetEnable(!isLock);

        mapCtrl.SetUpEvent(!isLock);
        pinCtrl.SetEnablePin(!isLock);
        if (isLock)
        {
            pinCtrl.ResetCurrentPin();
            listCtrl.Close();
        }
    }

    private void PlayCategoryClearEffect(Action callback = null)
    {
        // The callback is passed on through the click, active and delayed-dispose handlers, and
        // isDisposingEffect makes sure only the first of them to dispose the effect runs it.
        ScreenClickPanel.Show(new TransitionOverlay(), Category,
            (ctrl) => {
                screenPanel = ctrl;
                screenPanel.SetButtonEnable(false);
                screenPanel.OnScreenClick = () => { OnScreenPanelClick(callback); };
                screenPanel.OnScreenActive = () => { OnScreenPanelActive(callback); };
                clearEffect = new Effect("Effects/WorldMap/wmap002/wmap002", Category);
                // The effect is spawned under the click panel, so closing the panel in
                // DisposeClearEffect takes the effect's visuals with it.
                clearEffect.Spawn(screenPanel.transform, Vector3.zero);

                var tex = ResourceManager.Get<Texture2D>("ui-bg-category-clear.unity3d" + "|" + "ui-bg-category-clear", Category);

                var uiTex = clearEffect.CachedTransform.FindChild("back-ground").GetComponent<UITexture>();
                uiTex.mainTexture = tex;

                var label = clearEffect.CachedTransform.FindChild("txt-description").GetComponent<UILabel>();
                // The description formats the subject of the category returned for argument 1 into
                // the localized clear message.
                var cat = Model.Instance.D.CampaignService.GetBeforeCategoryFromNewest(1);
                label.text = string.Format(Model.Instance.D.UIDicMapping.Get("CAMPAIGN_CATEGORY_CLEAR_DES"), cat.CategorySubject);
            });
    }

    private void OnScreenPanelClick(Action callback)
    {
        // This guard, shared with DelayedEffectDispose and OnBackKey, lets the callback run at
        // most once per effect.
        if (isDisposingEffect)
            return;

        isDisposingEffect = true;
        DisposeClearEffect();

        if (callback != null)
            callback();
    }

    private void OnScreenPanelActive(Action callback)
    {
        // The animation plays once and is not auto-disposed, so this screen owns its disposal. The
        // guard is reset here so that either a click or the timer can end it.
        clearEffect.SetLoopCount(1);
        clearEffect.IsAutoDispose = false;
        isDisposingEffect = false;
        clearEffect.Play("wmap002_anim", false, () =>
        {
            // The panel accepts clicks only after the animation finishes, so a tap cannot cut it
            // short.
            screenPanel.SetButtonEnable(true);
            StartCoroutine(DelayedEffectDispose(callback));
        });
        SoundManager.Instance.PlaySE("Play_UI_MAP_NEWMAP_OPEN");
    }

    /// <summary>
    /// The timer ends the effect four seconds after the animation finishes, unless something else
    /// already did. For example, a click two seconds in sets the flag, so the coroutine exits
    /// without running the callback a second time.
    /// </summary>
    private IEnumerator DelayedEffectDispose(Action callback)
    {
        yield return new WaitForSeconds(4.0f);

        if (isDisposingEffect)
            yield break;

        isDisposingEffect = true;
        DisposeClearEffect();

        if (callback != null)
            callback();
    }

    /// <summary>
    /// Both fields are set to null, so a second call does nothing.
    /// </summary>
    private void DisposeClearEffect()
    {
        if (clearEffect != null)
        {
            clearEffect.Dispose();
            clearEffect = null;
        }
        if (screenPanel != null)
        {
            screenPanel.Close();
            screenPanel = null;
        }
    }

    private void RefreshRevivalData()
    {
        // The close button is disabled by a no-op override while the request runs. It is restored
        // after the pin refresh completes on success, or after the dialog button is pressed on
        // failure.
        Action preCallback = buttonCloseOverride;
        buttonCloseOverride = () => { };

        UISceneManager.StartIndicator(true);
        Model.Instance.D.BattleService.WorldMap(
            true,
            () => {
                UISceneManager.StopIndicator();

                pinCtrl.RefreshRevival(
                    () => {
                        this.buttonCloseOverride = preCallback;
                    }
                );
                // The resource labels are refreshed after a successful request.
                UISceneManager.Instance.ResourcesUI.RefreshLabels();
            },
            () => {
                UISceneManager.StopIndicator();

                UICommonDialog.Show(
                    Model.Instance.D.UIDicMapping.Get("BATTLE_RIVAL_CHANGE_INFO_NOT_FIND"),
                    UICommonDialog.ButtonType.Positive,
                    (e) => {
                       this.buttonCloseOverride = preCallback;
                    }
                );
            }
        );
    }

    private void SceneMove()
    {
        // 画面ロックチェック
        if (isLock)
            return;

        // Normal resets the list, hides the map object and removes this screen; BattleScene and
        // BattleResult both go to Home.
        switch (mode)
        {
            case Mode.Normal:
                listCtrl.ResetWorldMapList();
                mapCtrl.gameObject.SetActive(false);

                UISceneManager.Instance.RemoveScreen(false);
                break;

            case Mode.BattleScene:
                // Homeに戻る
                Game.Instance.ChangeScene(SceneName.Home, true);
                break;

            case Mode.BattleResult:
                Game.Instance.ChangeScene(SceneName.Home, true);
                break;
        }
    }

    /// <summary>
    /// required counts each load or step that has been started and done counts each one that
    /// completes. isDone also waits for the effect loader to exist and report loaded, which
    /// required does not track.
    /// </summary>
    private class PreloadCommand : ILoadingIndicatorCommand
    {
        public UIEffectLoader EfLoader { get; private set; }

        public bool isDone
        {
            get { return required == done && EfLoader != null && EfLoader.IsLoaded; }
        }

        private int required = 0;
        private int done = 0;

        public void Process()
        {
            // Assets already held are reserved instead, and they are not added to required.
            if (!ResourceManager.ReserveIfContains("Prefabs/WorldMap/WorldMapMap"))
            {
                ++required;
                ResourceManager.AddLoadRequest("Prefabs/WorldMap/WorldMapMap", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }

            if (!ResourceManager.ReserveIfContains("Prefabs/WorldMap/WorldMapListCell"))
            {
                ++required;
                ResourceManager.AddLoadRequest("Prefabs/WorldMap/WorldMapListCell", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }

            // Spliceの仕方によって必要になるマップのアセットバンドルを洗い出します
            IList<string> bundlePath = new List<string>();
            // required grows by the number of distinct paths. For example, three map infos that
            // resolve to two bundle paths add 2 and go out as one batched request.
            var mapInfos = Model.Instance.D.CampaignService.GetCampaignWorldMapInfoForSplice(Sisters.WorldMapGraphicType.ground);
            
            if (mapInfos.Count > 0) 
            {
              foreach (var mi in mapInfos) {
                var path = DMUtility.CampaignMapSpriteToAssetBundle(mi.AssetPath);
                if (bundlePath.Contains(path)) {
                  continue;
                }

                bundlePath.Add(path);
              }
              required += bundlePath.Count;
              ResourceManager.AddLoadRequest<GameObject>(bundlePath,
                                    Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }


            if (!ResourceManager.ReserveIfContains("Prefabs/Atlas/ui-WorldMapLayAtlas"))
            {
                ++required;
                ResourceManager.AddLoadRequest<GameObject>("Prefabs/Atlas/ui-WorldMapLayAtlas", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/WorldMap/WorldMapLayer"))
            {
                ++required;
                ResourceManager.AddLoadRequest("Prefabs/WorldMap/WorldMapLayer", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/WorldMap/WorldMapBase"))
            {
                ++required;
                ResourceManager.AddLoadRequest("Prefabs/WorldMap/WorldMapBase", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }

            if (!ResourceManager.ReserveIfContains("Prefabs/WorldMap/WorldMapScenarioPin"))
            {
                ++required;
                ResourceManager.AddLoadRequest("Prefabs/WorldMap/WorldMapScenarioPin", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/WorldMap/WorldMapCategoryPin"))
            {
                ++required;
                ResourceManager.AddLoadRequest("Prefabs/WorldMap/WorldMapCategoryPin", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }

            if (!ResourceManager.ReserveIfContains("Prefabs/WorldMap/WorldMapOpponent"))
            {
                ++required;
                ResourceManager.AddLoadRequest("Prefabs/WorldMap/WorldMapOpponent", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/WorldMap/WorldMapTreasure"))
            {
                ++required;
                ResourceManager.AddLoadRequest("Prefabs/WorldMap/WorldMapTreasure", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }

            if (!ResourceManager.ReserveIfContains("Prefabs/WorldMap/WorldMapRevivalChangeComfirm"))
            {
                ++required;
                ResourceManager.AddLoadRequest("Prefabs/WorldMap/WorldMapRevivalChangeComfirm", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }

            if (!ResourceManager.ReserveIfContains(WorldMapScreen.MapPath))
            {
                ++required;
                // Unlike the other assets, the background is requested with a Short lifetime.
                ResourceManager.AddLoadRequest<Texture2D>(WorldMapScreen.MapPath, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.Short, LoadComplete);
            }

            // Counting the WorldMap step before the call keeps required above done until the
            // response arrives. The success callback adds its own loads first and then counts this
            // step through LoadComplete(null, null).
            ++required;
            Model.Instance.D.BattleService.WorldMap(
                false,
                () => {
                    // These assets load only when the category-open effect will play, which is the
                    // same check OnActive makes.
                    if (Model.Instance.D.CampaignService.IsShowOpenEffectCampaignCategory()) {
                        if (!ResourceManager.ReserveIfContains("Effects/WorldMap/wmap002/wmap002"))
                        {
                            ++required;
                            ResourceManager.AddLoadRequest("Effects/WorldMap/wmap002/wmap002", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
                        }
                        if (!ResourceManager.ReserveIfContains("ui-bg-category-clear.unity3d" + "|" + "ui-bg-category-clear"))
                        {
                            ++required;
                            ResourceManager.AddLoadRequest<Texture2D>("ui-bg-category-clear.unity3d" + "|" + "ui-bg-category-clear", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
                        }
                    }

                    string bundle = "worldmap-area000.unity3d" + Daughters.Constants.separatorAssetBundle + "worldmap-area000";
                    ++required;
                    ResourceManager.AddLoadRequest(bundle, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
                    // A fog bundle is requested for each campaign category with no
                    // ReserveIfContains check, so each one adds to required.
                    foreach (var item in Model.Instance.D.CampaignService.CampaignCategories) {
                        string fogBundle = item.FogAssetBundle + ".unity3d" + Daughters.Constants.separatorAssetBundle + item.FogAssetBundle;
                        ++required;
                        ResourceManager.AddLoadRequest (fogBundle, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
                    }
                    IBuilding b = null;
                    // The loop stops at the town centre, which the map draws. If none is
                    // found, b is left as the last building visited.
                    foreach (var id in Model.Instance.D.City.GetBuildingIds()) {
                        b = Model.Instance.D.City.GetBuilding (id);

                        if (Sisters.BuildingCategory.town_center == b.BuildingCategory) {
                            break;
                        }
                    }

                    string bName = DMUtility.GetBuildingAssetBundleName (b.BuildingClassId, b.CivilizationAge, b.CivilizationId);
                    string aName = DMUtility.GetBuildingAtlasName (b.BuildingClassId, b.CivilizationAge, b.CivilizationId);
                    string buildingPath = DMUtility.AssetBundlePathOf(bName, aName);
                    if (!ResourceManager.ReserveIfContains(buildingPath))
                    {
                      ++required;
                      ResourceManager.AddLoadRequest<GameObject>(buildingPath, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
                    }

                    // The tutorial preload completes through its own done increment, not through
                    // LoadComplete.
                    ++required;
                    if (Model.Instance.D.TutorialService.IsNotClearBattle) {
                        EasyTutorialUI.PreloadBattle(() => { ++done; });
                    } else {
                        EasyTutorialUI.PreloadWorldMap(() => { ++done; });
                    }

                    // マップの登録完了
                    this.LoadComplete(null, null);
                },
                () => { }
            );

            if (!ResourceManager.ReserveIfContains("ui-bg-smoke.unity3d" + "|" + "ui-bg-smoke"))
            {
                ++required;
                ResourceManager.AddLoadRequest<Texture2D>("ui-bg-smoke.unity3d" + "|" + "ui-bg-smoke", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, LoadComplete);
            }
            // The effect loader arrives through this callback and is checked directly by isDone
            // rather than counted in required.
            EffectManager.Instance.Load(WorldMapScreen.EfPaths, Daughters.CategoryEnum.PreBattle, loader => EfLoader = loader);

            ++required;
            LoadThumbnailHelper.Load(() => { ++done; });
        }

        private void LoadComplete(Type t, string n)
        {
            ++done;
        }
    }

    /// <summary>
    /// Shared by OnBackKey, OnScreenPanelClick and DelayedEffectDispose; OnScreenPanelActive sets
    /// it back to false for each new effect.
    /// </summary>
    private bool isDisposingEffect = false;

    private GoTween[] currentSmokeAnim;

    /// <summary>
    /// Set by Show only in BattleScene mode and consumed once in OnShowing.
    /// </summary>
    private bool isUnloadBank; 
    public static void Show(Mode mode = Mode.Normal)
    {
        // The screen prefab is added only in the loading indicator command's callback, so the comm
        // fields are read after preloading.
        var comm = new PreloadCommand();
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(comm, () =>
        {
            UISceneManager.Instance.AddScreen("Prefabs/WorldMap/WorldMapScreen", Daughters.CategoryEnum.PreBattle,
                (go) =>
                {
                    var obj = go.GetComponent<WorldMapScreen>();
                    // The effect loader and mode are handed over before activation, which
                    // Initialize and SceneMove depend on.
                    obj.EfLoader = comm.EfLoader;
                    obj.mode = mode;
                    if (obj.mode == Mode.BattleScene)
                    {
                        obj.isUnloadBank = true;
                    }
                }
            );
        });
    }


    public object GetGuideTarget()
    {
        // Returns the pin and map controllers, in that order, as the guide targets.
        return new object[] { pinCtrl, mapCtrl };
    }


    /// <summary>
    /// Set by ScreenLock and cleared by Initialize, OnHidden and OnUnspawn. The click handlers,
    /// OnBackKey and SceneMove all return early while it is true.
    /// </summary>
    private bool isLock;
}

/*
 * Builds and runs one building on the home map. Static factories start a coroutine that spawns a
 * root object and picks a body model: the real model if it is already loaded, or an
 * under-construction placeholder while the real model downloads. The coroutine then adds the
 * category-specific component, a BuildingCtrl and a ResourceEffectCtrl, and passes the result to a
 * callback. Each frame, Update maps data-model status changes to BuildingCtrl states, keeps the
 * gauge, yes/no dialog and loading icon anchored to the model, and re-checks harvest status on a
 * timer. Touch handlers select, harvest or drag the building, and all UI pieces are spawned
 * through ResourceManager and anchored to a _CenterPoint child that InitUnderConstructionModel
 * creates.
 */
using Daughters;
using DataModel;
using Sisters;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BuildingClasses = DataModel.BuildingClasses;

namespace Home
{
    public class BuildingObject : BuildingBaseObject
    {
        private const int  ProgressBarOffset    = 0;
        private const int  YesNoUIOffset        = 0;
        private const int  LoadingIconOffset    = 0;
        /// <summary>
        /// Duration in seconds of the fade-in and fade-out of the progress gauge.
        /// </summary>
        private const float ProgressFadeTime    = 0.2f;
        
		/// <summary>
		/// Offset passed when the recovery icon widget is anchored to the center point object.
		/// </summary>
		[SerializeField]
		protected	int		RECOVER_ICON_OFFSET = 0; 
        
        /// <summary>
        /// Gates CheckStatusHarvest: while false, the periodic and tap-driven checks return early
        /// and the recovery icon is neither shown nor hidden by them.
        /// </summary>
        public  bool              IsCheckStatus       = false;
        protected RecoveryIconUI    recoveryIconUI      = null;
        /// <summary>
        /// Countdown until the next harvest status check. It starts at zero, so the first Update
        /// that has BuildData checks at once.
        /// </summary>
        private float               waitTime            = 0f;

        /// <summary>
        /// Model-local offset from the building's origin to its footprint center.
        /// InitUnderConstructionModel sets it, and CreateBeforeBuild adds it when centering the
        /// camera.
        /// </summary>
        public Vector3 CenterOffset { get { return centerOffset; } set { centerOffset = value; } }

        public YesNoUI YesNoUI { get { return yesNoUI; } set { yesNoUI = value; } }
        public int PrevClassId { get { return prevClassId; } set { prevClassId = value; } }
        public BuildingCtrl Ctrl { get { return ctrl; } set { ctrl = value; } }
        public BuildingCategory BuildingCategory { get { return buildingCategory; } set { buildingCategory = value; } }
        public string SelectSoundName { get { return selectSoundName; } set { selectSoundName = value; } }
        public string AmbientSoundName { get { return ambientSoundName; } set { ambientSoundName = value; } }
        /// <summary>
        /// True from the moment an asynchronous request for the final model is queued until
        /// OnFinishDownload swaps that model in.
        /// </summary>
        public bool IsLoadAssetBundle { get; private set; }
        /// <summary>
        /// Seconds between harvest status checks in Update. It is assigned to waitTime and
        /// decremented by Time.deltaTime.
        /// </summary>
        [SerializeField]
        protected int CHECK_INTERVAL = 1;
        protected float RecoveryIconFadeTime = 0.2f;
        private Vector3   modelSize         = Vector3.zero;
        private Vector3   startMapPos       = Vector3.zero;
        private Vector3   startModelPos     = Vector3.zero;
        [SerializeField]
        private float startAdjustParam   = 0.7f;

        protected Vector3 centerOffset = new Vector3(0f, 0f, 0f);
        private GameObject constructionBuilding = null;
        /// <summary>
        /// Captured from the placeholder renderers so that ChangeDefaultShader can restore them
        /// later.
        /// </summary>
        private List<Shader> constructionShaders; // 工事中モデルのシェーダー
        private Renderer[] constructionRenderers; // 工事中モデルのレンダラー

        private BuildingProgressCtrl    progressCtrl        = null;
        /// <summary>
        /// True while the gauge is fading in or out. Update skips repositioning during that time,
        /// and the fade callbacks clear the flag.
        /// </summary>
        private bool                    isGaugeFade         = false;

        private GameObject      yesNoGameObject     = null;
        private UIWidget        yesNoWidget         = null;
        private YesNoUI         yesNoUI             = null;
        /// <summary>
        /// The object the yes/no widget is re-anchored to every frame in Update. It is null while
        /// the dialog is hidden.
        /// </summary>
        private GameObject      yesNoRenderObject   = null;

        private UISprite        loadingSprite       = null;
        private GameObject      loadingObject       = null;
        /// <summary>
        /// Reference count of InitLoadingIcon calls. The icon is removed only when HideLoadingIcon
        /// brings the count to zero, or when it is forced.
        /// </summary>
        private int             loadingShowCallNum  = 0;

        /// <summary>
        /// Building class used before the building has data-model data. CanBuild and ChangeModel
        /// read it when buildData is null.
        /// </summary>
        private int                 prevClassId         = 0;
        private BuildingCtrl        ctrl                = null;
        public ResourceEffectCtrl   EffectCtrl          = null;
        private BuildingCategory    buildingCategory    = BuildingCategory.invalid;
        private string              selectSoundName     = string.Empty;
        private string              ambientSoundName    = string.Empty;
        /// <summary>
        /// Anchor point for the yes/no dialog, loading icon and recovery icon. It sits at the
        /// footprint center, 10 units up.
        /// </summary>
        public GameObject centerPointObj = null;

        /// <summary>
        /// Creates the object for a building that already exists in the data model. It runs the
        /// Create coroutine through the launcher, then attaches the data and snaps the object to
        /// the data's tile before invoking the callback.
        /// </summary>
        public static void Create(IBuilding buildData, System.Action<BuildingObject> callback)
        {
            Game.Instance.Launcher.Launch(
                Create(
                    buildData.BuildingClassId,
                    buildData.BuildingCategory,
                    buildData.SelectSE,
                    buildData.AmbientSE,
                    buildData.CivilizationAge,
                    buildData.CivilizationGraphicId,
                    (bo) =>
                    {
                        // BuildData is assigned only here, after the coroutine finishes. Update,
                        // the taps and the harvest checks all do nothing data-related until then.
                        bo.BuildData = buildData;

                        bo.TileX = buildData.X;
                        bo.TileY = buildData.Y;
                        bo.CachedTransform.position = Util.ConvTileToWorldPos(buildData.X, buildData.Y);

                        callback(bo);
                    }
                )
            );
        }

        /// <summary>
        /// Creates a building that has not been placed yet. Only prevClassId is set and BuildData
        /// stays null, so CanBuild checks build status rather than move status.
        /// </summary>
        public static void CreateBeforeBuild(int buildingClassId, BuildingCategory buildingCategory, string selectSoundName, string ambientSoundName, int ageLevel, int buildCiv, System.Action<BuildingObject> callback, int? x = null, int? y = null)
        {
            Game.Instance.Launcher.Launch(
                Create(
                    buildingClassId,
                    buildingCategory,
                    selectSoundName,
                    ambientSoundName,
                    ageLevel,
                    buildCiv,
                    (bo) => {
                        bo.PrevClassId = buildingClassId;

                        // ビルドの際は、建設位置が未定
                        if (!x.HasValue || !y.HasValue)
                        {
                            // With no tile given, the building is placed at the field point under
                            // the screen center, and its tile is derived from that point.
                            Vector3 scrPos = Util.GetScreenCenterPosition(LayerConst.FieldMask);
                            Vector2 pixel = Util.ConvScreenToTilePos(scrPos);
                            bo.CachedTransform.position = scrPos;
                            bo.TileX = (int)pixel.x; bo.TileY = (int)pixel.y;
                        }
                        else
                        {
                            bo.TileX = x.Value;
                            bo.TileY = y.Value;
                            bo.CachedTransform.position = Util.ConvTileToWorldPos(bo.TileX, bo.TileY);

                            // With an explicit tile, the camera is moved to the building's
                            // footprint center so the new building is in view.
                            HomeCamera cameraCtrl = HomeCtrl.Instance.CameraCtrl;
                            cameraCtrl.MoveForTarget(bo.CachedTransform.localPosition + bo.CenterOffset);
                        }

                        callback(bo);
                    }
                )
            );
        }

        /// <summary>
        /// Coroutine that assembles the building. If the model is reserved, it is spawned directly.
        /// If its bundle exists, it is loaded synchronously and spawned. Otherwise the
        /// under-construction model stands in as the body while the real model is requested
        /// asynchronously. The callback runs only after one end-of-frame wait.
        /// </summary>
        public static IEnumerator Create(int buildingClassId, BuildingCategory buildingCategory, string selectSoundName, string ambientSoundName, int ageLevel, int buildCiv, System.Action<BuildingObject> callback)
        {
            WaitForEndOfFrame weof = new WaitForEndOfFrame(); // フレームの終わりを待つ

            GameObject rootModel = new GameObject(string.Format("Building"));

            // 建物モデルのロード (アセットバンドルにあるか判定を行う)
            var assetBundleName = DMUtility.GetBuildingGraphic(buildingClassId, ageLevel, buildCiv);
            var assetBundlePath = Utility.ConvAssetBundleName(assetBundleName, "model");
            bool isLoadAssetBundle = false;
            GameObject model;
            // ReserveIfContains succeeding means the model can be spawned immediately in the else
            // branch below.
            if (!ResourceManager.ReserveIfContains(assetBundlePath))
            {
                var path = Utility.GetAssetBundleName(assetBundlePath);
                if (ResourceManager.Contains(path))
                {
                    // アセットバンドルを検索し、存在していた場合の処理
                    ResourceManager.AddLoadRequest(assetBundlePath, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
                    model = ResourceManager.Spawn(assetBundlePath);
                }
                else
                {
                    // Neither reserved nor known locally. The final model must be downloaded, so a
                    // placeholder body is used for now.
                    isLoadAssetBundle = true;

                    var constructionPath = Util.GetUnderConstructionModelName(buildingClassId);
                    var constructionPathABName = Utility.GetAssetBundleName(constructionPath);
                    if (!ResourceManager.ReserveIfContains(constructionPath) && ResourceManager.Contains(constructionPathABName))
                    {
                        ResourceManager.AddLoadRequest(constructionPath, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
                    }
                    // デフォルトモデルのロード処理(建築中モデル)
                    model = ResourceManager.Spawn(Util.GetUnderConstructionModelName(buildingClassId));
                    // Naming the body ConstructionName lets OnFinishDownload detect that the
                    // placeholder is still in use.
                    model.name = ConstructionName;
                }
            }
            else
            {
                model = ResourceManager.Spawn(assetBundlePath);
            }

            model.transform.parent = rootModel.transform;

            // 施設のカテゴリーによって、Childのオブジェクトを切り替える
            BuildingObject selfComponent = null;
            // Resource, soldier pool, expand and embassy categories get their own BuildingObject
            // subclasses. All other categories use this class itself.
            switch (buildingCategory)
            {
                case BuildingCategory.produce_resource_food:
                case BuildingCategory.produce_resource_wood:
                case BuildingCategory.produce_resource_stone:
                case BuildingCategory.produce_resource_gold:
                    selfComponent = rootModel.AddComponent<ResourceObject>();
                    selfComponent.ModelObject = rootModel;

                    ResourceObject type = selfComponent.GetComponent<ResourceObject>();
                    // The resource type is derived from the category, for example
                    // produce_resource_wood gives the wood resource type.
                    type.Type = Util.ConvCategoryToResType(buildingCategory);
                    break;

                case BuildingCategory.pool_soldier:
                    selfComponent = rootModel.AddComponent<PoolSoldierObject>();
                    selfComponent.ModelObject = rootModel;
                    break;

                case BuildingCategory.expand_object:
                    selfComponent = rootModel.AddComponent<ExpandObject>();
                    selfComponent.ModelObject = rootModel;
                    break;

                case BuildingCategory.embassy:
                    selfComponent = rootModel.AddComponent<EmbassyObject>();
                    selfComponent.ModelObject = rootModel;
                    break;

                default:
                    selfComponent = rootModel.AddComponent<BuildingObject>();
                    selfComponent.ModelObject = rootModel;
                    break;
            }

            selfComponent.SetParent(rootModel, null);
            // Creates the placeholder model, the footprint center offset and the _CenterPoint
            // anchor. This must run before any UI is anchored.
            selfComponent.InitUnderConstructionModel(buildingClassId);
            // Everything after this line, including the callback, runs one frame later at end of
            // frame.
            yield return weof;
            selfComponent.BodyObject = model;
            selfComponent.BuildingCategory = buildingCategory;
            selfComponent.SelectSoundName = selectSoundName;
            selfComponent.AmbientSoundName = ambientSoundName;
            selfComponent.InitUnderFloorModel(buildingClassId, buildCiv, ageLevel);
            selfComponent.CheckEffectAddTarget(buildingCategory, buildCiv);
            // Shows the body renderers. Through the override, this also hides the
            // under-construction model.
            selfComponent.SetEnableRenderer(true);

            // controlクラス の追加
            selfComponent.Ctrl = rootModel.AddComponent<BuildingCtrl>();

            // エフェクトの追加
            if (buildingCategory != BuildingCategory.expand_object)
            {
                selfComponent.EffectCtrl = selfComponent.ModelObject.AddComponent<ResourceEffectCtrl>();
                selfComponent.EffectCtrl.Change(0, false);
            }

            // asset bundle 判定
            selfComponent.IsLoadAssetBundle = isLoadAssetBundle;
            // While the real model downloads, the loading icon is shown and the whole building is
            // hidden.
            if (isLoadAssetBundle)
            {
                // OnFinishDownload ignores any path other than BuildAssetBundleName, which is set
                // on the next line.
                ResourceManager.AddLoadRequest(
                    assetBundlePath,
                    PriorityEnum.Asynchronous,
                    LifeTimeEnum.OnLevelChange,
                    selfComponent.OnFinishDownload
                );
                selfComponent.BuildAssetBundleName = assetBundlePath;

                // ローディング表示
                selfComponent.InitLoadingIcon();
                selfComponent.SetVisible(false);
            }

            // レイヤー設定
            Utility.SetLayerRecursively(rootModel, LayerConst.Building);

            callback(selfComponent);
        }

        /// <summary>
        /// Switches this building to a new model by name. If the model is already reserved, it
        /// swaps at once. Otherwise it queues an asynchronous load that OnFinishDownload completes.
        /// This path does not show the loading icon.
        /// </summary>
        public void LoadAssetBundle(string assetBundleName)
        {
            assetBundleName = Utility.ConvAssetBundleName(assetBundleName, "model");
            if (!ResourceManager.ReserveIfContains(assetBundleName))
            {
                ResourceManager.AddLoadRequest(
                    assetBundleName,
                    PriorityEnum.Asynchronous,
                    LifeTimeEnum.OnLevelChange,
                    OnFinishDownload
                );
                BuildAssetBundleName = assetBundleName;
                IsLoadAssetBundle = true;
            }
            else
            {
                ChangeModel(assetBundleName, string.Empty, "model", LayerConst.Building);
            }
        }

        /// <summary>
        /// Completes a pending model load. Calls for paths other than the currently awaited bundle
        /// are ignored, so a later request supersedes an earlier one.
        /// </summary>
        protected override void OnFinishDownload(System.Type type, string path)
        {
            if (path != BuildAssetBundleName)
                return;

            // Non-forced: decrements the loading icon count, and the icon is removed only if no
            // other show call is still pending.
            HideLoadingIcon(false);

            // 建物のデフォルトシェーダー (影モデル以外の)
            if (BodyObject.name == ConstructionName)
                ChangeDefaultShader();

            // 注意: 前のモデルはスポーン登録してあるので存在していたら自動でアンロードされる。
            ChangeModel(path, string.Empty, "model", LayerConst.Building);

            IsLoadAssetBundle = false;
        }

        /// <summary>
        /// After the base class swaps the model, the floor model is rebuilt for the current class,
        /// civilization and age. The yes/no dialog is re-anchored if it is showing.
        /// </summary>
        public override void ChangeModel(string assetBundleName, string textureBundleName, string keyName, int layer)
        {
            // モデルの切り替え基本処理
            base.ChangeModel(assetBundleName, textureBundleName, keyName, layer);

            // The old floor model is returned through ResourceManager.Unspawn rather than
            // destroyed.
            if (floorModel)
            {
                // ここではDestroyの呼び出しを避けます
                ResourceManager.Unspawn(floorModel);
                floorModel = null;
            }

            // 進化後の足元モデルの再初期化
            int classId;
            int civId;
            int age;
            // Before placement there is no data, so the pending class and the player's current
            // civilization and age are used.
            if (buildData == null)
            {
                DataModel.ICivilization civ = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
                classId = prevClassId;
                civId = civ.CivilizationID;
                age = civ.Age;
            }
            else
            {
                classId = buildData.BuildingClassId;
                civId = buildData.CivilizationGraphicId;
                age = buildData.CivilizationAge;
            }

            InitUnderFloorModel(classId, civId, age);
            CheckEffectAddTarget(buildingCategory);

            // モデルを変更したらYesNoUIの設定を適応する
            if (yesNoGameObject != null && yesNoGameObject.activeInHierarchy)
            {
                // The yes/no widget is re-anchored to the center point, and the silhouette shader
                // is applied to the floor.
                yesNoRenderObject = centerPointObj;
                ChangeSilhouetteShader(FloorName);
                NGUIToolsAOE.SetWidgetAnchorsToGameObjectNotRenderer(yesNoWidget, yesNoRenderObject, 0);
            }
        }

        /// <summary>
        /// Loads and spawns the placeholder for the building's footprint size, captures its
        /// renderers and shaders, and creates the _CenterPoint anchor. Only sizes 1, 2 and 4 are
        /// accepted. Any other size throws a UnityException.
        /// </summary>
        private void InitUnderConstructionModel(int buildingClassId)
        {
            string underConstructionModel = string.Empty;
            buildingSize = Model.Instance.D.City.GetBuildingSize(buildingClassId);
            // The footprint center, treating one tile as 10 units. For example, size 2 gives an
            // offset of (10, 0, 10).
            centerOffset.x = (buildingSize * 10) * 0.5f;
            centerOffset.z = (buildingSize * 10) * 0.5f;

            switch (buildingSize)
            {
                case 1: // 1x1
                    underConstructionModel = "building-under-construction-1x1.unity3d|model";
                    break;
                case 2: // 2x2
                    underConstructionModel = "building-under-construction-2x2.unity3d|model";
                    break;
                case 4: // 4x4
                    underConstructionModel = "building-under-construction-4x4.unity3d|model";
                    break;
                default:
                    throw new UnityException("unsupported building size");
            }

            var assetBundleName = Utility.GetAssetBundleName(underConstructionModel);
            // The bundle is loaded synchronously only when it is not already reserved and
            // ResourceManager knows it. Otherwise Spawn is called directly.
            if (!ResourceManager.ReserveIfContains(underConstructionModel) &&
                ResourceManager.Contains(assetBundleName))
            {
                ResourceManager.AddLoadRequest(underConstructionModel, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }
            constructionBuilding = ResourceManager.Spawn(
                underConstructionModel,
                CachedTransform
            );
            constructionBuilding.transform.localPosition = Vector3.zero;
            constructionBuilding.name = ConstructionName;

            constructionRenderers = constructionBuilding.GetComponentsInChildren<Renderer>();
            // The placeholder renderers are registered with the base class, and each of their
            // objects is renamed ConstructionName.
            AddRenderer(constructionRenderers);
            foreach (Renderer rend in constructionRenderers)
                rend.gameObject.name = ConstructionName;

            constructionShaders = GetShader(constructionRenderers); // 建設中のシェーダーを取得

            centerPointObj = new GameObject ("_CenterPoint");
            centerPointObj.transform.parent = CachedTransform;
            Vector3 radialOffset = new Vector3(0.0f, 10.0f, 0.0f);
            // The anchor sits at the footprint center, 10 units above the ground. For size 2 that
            // is (10, 10, 10) local.
            centerPointObj.transform.localPosition = centerOffset + radialOffset;
        }

        /// <summary>
        /// Also restores the shaders captured from the placeholder, which the base call does not
        /// cover.
        /// </summary>
        protected override void ChangeDefaultShader(Renderer[] renderers, List<Shader> shaders)
        {
            base.ChangeDefaultShader(renderers, shaders);
            base.ChangeDefaultShader(constructionRenderers, constructionShaders);
        }

        /// <summary>
        /// Returns the placeholder through ResourceManager. Does nothing when there is none.
        /// </summary>
        protected void DestoryUnderConstructionModel()
        {
            if (constructionBuilding != null)
            {
                ResourceManager.Unspawn(constructionBuilding);
                constructionBuilding = null;
            }
        }

        /// <summary>
        /// The placeholder is shown exactly when the body is hidden. Passing isConstruction as
        /// false leaves the placeholder as it is.
        /// </summary>
        public override void SetEnableRenderer(bool isShow, bool isConstruction = true)
        {
            base.SetEnableRenderer(isShow, isConstruction);

            if (isConstruction && constructionBuilding != null)
            {
                constructionBuilding.SetActive(!isShow);
                foreach (Renderer rend in constructionRenderers)
                    rend.enabled = !isShow;
            }
        }

        /// <summary>
        /// Per-frame driver. It reacts to status changes, keeps UI widgets following the model as
        /// the camera moves, and runs the harvest check every CHECK_INTERVAL seconds.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // 状態が変わったら、モデルも変える
            if (buildData != null)
            {
                // BuildingCtrl.Change is called only on the frame the status changes. Statuses
                // other than the four listed leave the controller state as it is.
                if (buildData.Status != oldBuildDataStatus)
                {
                    switch (buildData.Status)
                    {
                        case BuildingStatus.AVAILABLE:
                            Ctrl.Change(BuildingCtrl.State.STATIC);
                            break;

                        case BuildingStatus.RAISING_LEVEL:
                            Ctrl.Change(BuildingCtrl.State.RAISING_LEVEL);
                            break;

                        case BuildingStatus.REMOVING:
                            Ctrl.Change(BuildingCtrl.State.REMOVING);
                            break;

                        case BuildingStatus.REMOVED:
                            Ctrl.Change(BuildingCtrl.State.REMOVED);
                            break;
                    }
                }

                // 前の建物ステータスを保存する
                oldBuildDataStatus = buildData.Status;
            }

            // The gauge is rescaled and re-anchored every frame, except while a fade is running.
            if (progressCtrl != null && !isGaugeFade)
            {
                UpdateProgressScaleAndPosition();
            }

            if (yesNoRenderObject != null)
            {
                NGUIToolsAOE.SetWidgetAnchorsToGameObjectNotRenderer(yesNoWidget, yesNoRenderObject, 0);
            }

            if (loadingObject != null)
            {
                NGUIToolsAOE.SetWidgetAnchorsToGameObjectNotRenderer(loadingSprite, loadingObject, 0);
            }

            // With CHECK_INTERVAL 1, the check runs on the first frame and then roughly once per
            // second. waitTime keeps decrementing even when BuildData is null.
            if (BuildData != null && waitTime <= 0f)
            {
                waitTime = CHECK_INTERVAL;
                CheckStatusHarvest();
            }
            else
            {
                waitTime -= Time.deltaTime;
            }
        }

        /// <summary>
        /// Deactivates the gauge, yes/no dialog, loading icon and recovery icon. The spawned
        /// objects are kept, so WakeUp can reactivate them.
        /// </summary>
        public override void Sleep()
        {
            if (progressCtrl != null)
                progressCtrl.gameObject.SetActive(false);

            if (yesNoWidget != null)
                yesNoWidget.gameObject.SetActive(false);

            if (loadingSprite != null)
                loadingSprite.gameObject.SetActive(false);

            if (recoveryIconUI != null)
                recoveryIconUI.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reactivates the UI pieces hidden by Sleep. It then sets the body renderers to the
        /// opposite of the placeholder's current visibility, without touching the placeholder, and
        /// restores the default shaders.
        /// </summary>
        public override void WakeUp()
        {
            if (progressCtrl != null)
                progressCtrl.gameObject.SetActive(true);

            if (yesNoWidget != null)
                yesNoWidget.gameObject.SetActive(true);

            if (loadingSprite != null)
                loadingSprite.gameObject.SetActive(true);

            if (recoveryIconUI != null)
                recoveryIconUI.gameObject.SetActive(true);

            SetEnableRenderer(!constructionBuilding.activeInHierarchy, false);
            ChangeDefaultShader();

            UpdateProduceSoldierRemainingNumber();

            // The A* path update runs only when the controller reports it is needed.
            if (ctrl.IsUpdateAStarPath)
            {
                ctrl.UpdateAStarPath();
            }
        }

        /// <summary>
        /// Looks up this building's soldier production record by building id and calls
        /// DecrementNumber on it, if one exists. Expects buildData to be set.
        /// </summary>
        public void UpdateProduceSoldierRemainingNumber()
        {
            IProduceSoldierBuilding produceBuilding = Model.Instance.D.City.GetProduceSoldierBuilding(buildData.BuildingId);
            if (produceBuilding != null)
            {
                produceBuilding.DecrementNumber();
            }
        }

        /// <summary>
        /// Removes every spawned UI piece. The loading icon is forced off regardless of its show
        /// count.
        /// </summary>
        public override void OnDestroy()
        {
            HideProductionGauge();
            HideYesNoUI();
            HideLoadingIcon(true);
            HideRecoveryIcon();
        }

        /// <summary>
        /// Tap priority: first receive pending civilization experience, then harvest a shown or
        /// bonus harvest, and only otherwise select the building. Taps are ignored without data or
        /// while the building is being moved.
        /// </summary>
        public override void OnSimpleTap()
        {
            if (BuildData == null || ctrl.IsMove) return;

            // 旧国レベルの受け取りがある場合はハーベストする前に優先して処理する
            if (buildData.IsReceivableCivExp())
            {
                PlayCivExpEffect(BuildData.ReceiveCivilizationExp());
                // Re-checking right after receiving updates or hides the recovery icon at once,
                // instead of waiting for the next timer tick.
                CheckStatusHarvest();

                return;
            }

            HarvestStatus harvestStatus = BuildData.GetStatusHarvest();

            if (harvestStatus == HarvestStatus.AVAILABLE_SHOWN ||
                harvestStatus == HarvestStatus.RESOURCE_BONUS)
            {
                var result = BuildData.Harvest();
                PlayHarvestEffect(result.Value);

                CheckStatusHarvest();
                return;
            }

            // 何度も触らない様に既に選択されていたら戻る
            if (this == HomeCtrl.Instance.SelectBuildingObject)
            {
                return;
            }

            if (buildData == null || buildData.Status == BuildingStatus.REMOVED)
            {
                return;
            }

            // Selection shows the build guide, plays the select sound and registers this building
            // as selected with HomeCtrl.
            Ctrl.SetBuildGuide(true, false, -1);

            SoundManager.Instance.PlaySE(selectSoundName);
            HomeCtrl.Instance.SelectBuliding(this, buildData);
        }

        /// <summary>
        /// Starts a drag. Buildings being removed or already removed cannot be moved. OnMoveStart
        /// sets Ctrl.IsMove, which OnLongTap requires, and OnSwipeStart records the starting
        /// positions.
        /// </summary>
        public override void OnLongTapStart()
        {
            // 解体中のビルドに対しての移動は拒否
            if (buildData != null && (buildData.Status == BuildingStatus.REMOVING || buildData.Status == BuildingStatus.REMOVED))
            {
                return;
            }

            OnMoveStart();
            OnSwipeStart();
        }

        /// <summary>
        /// Moves the building by the drag delta measured on the field since OnSwipeStart. The
        /// result is clamped so the whole footprint stays inside the city, and the tile is
        /// recomputed from the clamped position.
        /// </summary>
        public override void OnLongTap()
        {
            if (!Ctrl.IsMove) return;

            // 建設中の位置が変更していたら再計算をする。
            Vector3 scrPoint = Util.ConvScreenToMapPos(Input.mousePosition, LayerConst.FieldMask, Vector3.zero);
            Vector3 mor_x = scrPoint - startMapPos;
            Vector3 newPosition = startModelPos + mor_x;

            // 施設を移動できる区域を制限
            if (newPosition.x < 0)    newPosition.x = 0;
            // The upper bound keeps the far edge inside the map. For example, if CITY_SIZE_X were
            // 40 and buildingSize 2, x would be capped at 400 - 20 = 380.
            if (newPosition.x > Constants.CITY_SIZE_X * 10 - buildingSize * 10)    newPosition.x = Constants.CITY_SIZE_X * 10 - buildingSize * 10;
            if (newPosition.z < 0)    newPosition.z = 0;
            if (newPosition.z > Constants.CITY_SIZE_Y * 10 - buildingSize * 10)    newPosition.z = Constants.CITY_SIZE_Y * 10 - buildingSize * 10;
            
            Vector2 impl = Util.ConvScreenToTilePos(newPosition);
            CachedTransform.position = newPosition;

            // タッチした位置から算出した移動先
            TileX = (int)impl.x;
            TileY = (int)impl.y;
        }

        /// <summary>
        /// Records the field point under the pointer and the model position. OnLongTap measures all
        /// later movement relative to these two values.
        /// </summary>
        public override void OnSwipeStart()
        {
            startMapPos = Util.ConvScreenToMapPos(Input.mousePosition, LayerConst.FieldMask, Vector3.zero);
            startModelPos = CachedTransform.position;
        }

        public override void OnSwipe()
        {
            OnLongTap();
        }

        /// <summary>
        /// Each Init*Progress spawns a different gauge prefab. The gauge type determines what
        /// UpdateProgressGauge and InitEvolveAgeProgress can set on it.
        /// </summary>
        public void InitBuildingProgress()
        {
            InitProgress("Prefabs/Common/UI/BuildingProgress/BuildingProgress");
        }

        public void InitTrainingProgress()
        {
            InitProgress("Prefabs/Common/UI/BuildingProgress/TrainingProgress");
        }

        public void InitEvolveAgeProgress()
        {
            InitProgress("Prefabs/Common/UI/BuildingProgress/EvolvingAgeProgress");

            // 文明アイコン設定
            int civId = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;

            // The civilization icon is set only when the spawned gauge is the evolving-age kind.
            if (progressCtrl is EvolvingAgeProgressCtrl)
            {
                (progressCtrl as EvolvingAgeProgressCtrl).SetCivilizationIcon(civId);
            }
        }

        /// <summary>
        /// Spawns a gauge under the UI root, positions it at once and fades it in. isGaugeFade
        /// suppresses per-frame repositioning until the fade completes.
        /// </summary>
        private void InitProgress(string prefabPath)
        {
            GameObject progressBar = ResourceManager.Spawn(
                prefabPath,
                NGUIToolsAOE.GetUIRoot().transform
            );
            progressCtrl = progressBar.GetComponent<BuildingProgressCtrl>();

            UpdateProgressScaleAndPosition();

            isGaugeFade = true;
            UIAnimationUtil.FadeIn(progressCtrl.Widget, ProgressFadeTime, 0, GoEaseType.Linear, () =>
            {
                isGaugeFade = false;
            });
        }

        /// <summary>
        /// Does nothing without a gauge. remainingNumber is used only by the training gauge.
        /// </summary>
        public void UpdateProgressGauge(float progressTime, float totalTime, int remainingNumber = 0)
        {
            if (progressCtrl != null)
            {
                progressCtrl.UpdateProgress(progressTime, totalTime);

                if (progressCtrl is TrainingProgressCtrl)
                {
                    TrainingProgressCtrl trainingProgressCtrl = progressCtrl as TrainingProgressCtrl;
                    trainingProgressCtrl.RemainingNumberUpdate(remainingNumber);
                }
            }
        }

        /// <summary>
        /// Scales the gauge from 0.75 at the camera's maximum distance to 1.0 at its minimum, then
        /// anchors it to the body. For example, with max 100, min 20 and distance 60, t is 0.5 and
        /// the scale is 0.875.
        /// </summary>
        private void UpdateProgressScaleAndPosition()
        {
            if (progressCtrl == null)
            {
                return;
            }

            HomeCamera cameraCtrl = HomeCtrl.Instance.CameraCtrl;
            float max = cameraCtrl.MaxDistance;
            float min = cameraCtrl.MinDistance;
            float t = (max - cameraCtrl.CameraDistance) / (max - min); // 反比例で補間の実数値取得

            float scale = 0.75f + 0.25f*t;
            progressCtrl.gameObject.transform.localScale = new Vector3(scale, scale, scale);

            NGUIToolsAOE.SetWidgetAnchorsToGameObject(progressCtrl.Widget, BodyObject, ProgressBarOffset);
        }

        /// <summary>
        /// Fades the gauge out and removes it when the fade ends. This only happens when the gauge
        /// object is pool-managed.
        /// </summary>
        public void FadeOutProductionGauge()
        {
            if (progressCtrl != null && ResourceManager.IsPoolManaged(progressCtrl.gameObject))
            {
                isGaugeFade = true;
                UIAnimationUtil.FadeOut(progressCtrl.Widget, ProgressFadeTime, 0, GoEaseType.Linear, HideProductionGauge);
            }
        }

        /// <summary>
        /// The object is unspawned only if it is pool-managed, but the reference and fade flag are
        /// cleared either way.
        /// </summary>
        public void HideProductionGauge()
        {
            if (progressCtrl != null)
            {
                if (ResourceManager.IsPoolManaged(progressCtrl.gameObject))
                {
                    ResourceManager.Unspawn(progressCtrl.gameObject);
                }
                isGaugeFade = false;
                progressCtrl = null;
            }
        }

        public void HideBuildingGuide()
        {
            Ctrl.SetBuildGuide(false, true, -1);
        }

        /// <summary>
        /// Spawns the confirmation dialog under the UI root and anchors it to the center point.
        /// Update keeps it anchored while yesNoRenderObject is set.
        /// </summary>
        public void InitYesNoUI()
        {
            yesNoGameObject = ResourceManager.Spawn(
                "Prefabs/SceneHome/UI/YesNoUI",
                NGUIToolsAOE.GetUIRoot().transform
            );

            yesNoWidget = yesNoGameObject.GetComponent<UIWidget>();
            yesNoUI = yesNoGameObject.GetComponent<YesNoUI>();

            yesNoRenderObject = centerPointObj;
            modelSize = GetBoundingBox().size;

            NGUIToolsAOE.SetWidgetAnchorsToGameObjectNotRenderer(yesNoWidget, yesNoRenderObject, YesNoUIOffset);
        }

        /// <summary>
        /// Cleanup is keyed on yesNoWidget. The YesNoUI reference exposed by the property is not
        /// cleared here.
        /// </summary>
        public void HideYesNoUI()
        {
            if (yesNoWidget != null)
            {
                ResourceManager.Unspawn(yesNoGameObject);
                yesNoGameObject = null;
                yesNoWidget = null;
                yesNoRenderObject = null;
            }
        }

        /// <summary>
        /// Only the first call spawns the icon. Every call increments the count that
        /// HideLoadingIcon must bring back to zero.
        /// </summary>
        public void InitLoadingIcon()
        {
            if (loadingSprite == null)
            {
                GameObject icon = ResourceManager.Spawn(
                    "Prefabs/Common/UI/LoadingIcon",
                    NGUIToolsAOE.GetUIRoot().transform
                );

                loadingSprite = icon.GetComponent<UISprite>();
                loadingObject = centerPointObj;
                NGUIToolsAOE.SetWidgetAnchorsToGameObjectNotRenderer(loadingSprite, loadingObject, LoadingIconOffset);
            }

            loadingShowCallNum++;
        }
        
        /// <summary>
        /// Count example: two InitLoadingIcon calls give 2. The first hide leaves 1 and returns,
        /// and the second reaches 0 and removes the icon. Calling with no pending show drops the
        /// count below zero, which also removes the icon and then resets the count to 0.
        /// </summary>
        public void HideLoadingIcon(bool isForce = false)
        {
            --loadingShowCallNum;
            if (loadingShowCallNum > 0 && !isForce)
                return;

            if (loadingSprite != null)
            {
                if (ResourceManager.IsPoolManaged(loadingSprite.gameObject))
                {
                    ResourceManager.Unspawn(loadingSprite.gameObject);
                }

                loadingSprite = null;
                loadingObject = null;
            }

            loadingShowCallNum = 0;
        }

        /// <summary>
        /// Decides whether the recovery icon should be shown for the current harvest status. Shown,
        /// bonus and storage-full statuses enable it. Hidden and not-available statuses keep it
        /// only if civilization experience is receivable. IMPOSSIBLE throws for resource buildings,
        /// and an unknown status always throws.
        /// </summary>
        public virtual void CheckStatusHarvest(bool isPopAnim = true)
        {
            bool hasBonus = false;
            if (BuildData == null)
            {
                return;
            }

            // 無効かどうか
            if (!IsCheckStatus)
            {
                return;
            }

            HarvestStatus harvestStatus = BuildData.GetStatusHarvest();

            // ハーベストの旧国レベル処理
            bool enableCivilizationExp = buildData.IsReceivableCivExp();

            switch (harvestStatus)
            {
                case HarvestStatus.AVAILABLE_HIDDEN:
                case HarvestStatus.NOT_AVAILABLE:
                    enableCivilizationExp |= hasBonus;
                    break;

                case HarvestStatus.AVAILABLE_SHOWN:
                case HarvestStatus.RESOURCE_BONUS:
                case HarvestStatus.STORAGE_FULL:
                    enableCivilizationExp = true;
                    break;

                case HarvestStatus.IMPOSSIBLE:
                    if (this is ResourceObject)
                    {
                        throw new UnityException("[ResourceObject-Update] HarvestStatus.IMPOSSIBLE");
                    }
                    enableCivilizationExp |= hasBonus;
                    break;

                default:
                    throw new UnityException("[ResourceObject-Update] unknown status");
            }

            // Enabling is not sufficient by itself: InitRecoveryIcon also requires receivable
            // civilization experience, and otherwise returns without hiding an icon already shown.
            if (enableCivilizationExp)
            {
                InitRecoveryIcon(harvestStatus,isPopAnim);
            }
            else
            {
                HideRecoveryIcon();
            }
        }

        /// <summary>
        /// Shows the icon and configures it with the player's current civilization and the bonus
        /// tooltip sprite. Tapping the icon runs OnSimpleTap, which receives the experience.
        /// </summary>
        public virtual void InitRecoveryIcon(HarvestStatus status,bool isPopAnim = true)
        {
            if (!buildData.IsReceivableCivExp())
            {
                return;
            }

            ShowRecoveryIcon(isPopAnim);

            // 文明アイコン設定
            int civId = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;
            recoveryIconUI.Set(civId, "btn-tooltip-bonus", false,OnSimpleTap);
        }

        /// <summary>
        /// The field is cleared before the fade, so a new icon can be shown while the old one fades
        /// out. The old object is unspawned when the fade finishes.
        /// </summary>
        public void HideRecoveryIcon()
        {
            if (recoveryIconUI == null)
            {
                return;
            }

            GameObject go = recoveryIconUI.gameObject;
            var uiWidget = recoveryIconUI.Widget;

            recoveryIconUI = null;

            UIAnimationUtil.FadeOut(uiWidget, RecoveryIconFadeTime, 0,GoEaseType.Linear, () =>
            {
                ResourceManager.Unspawn(go);
            });
        }

        /// <summary>
        /// Nothing is played when no experience was gained. On a level-up, picking, top buttons and
        /// the resources UI are disabled and any selected building is released before the effect
        /// plays.
        /// </summary>
        public void PlayCivExpEffect(BuildingClasses.ResultCivilzationExp result)
        {
            if (result.GainedExp <= 0)
            {
                return;
            }

            // レベルアップしている可能性がある
            if (result.IsLevelUp)
            {
                // エフェクト進行中は退避
                HomeCtrl.Instance.IsPickObjectEnable = false;
                HomeTopUI.ButtonEnable(false);
                UISceneManager.Instance.ResourcesUI.SetEnable(false,true);

                // 選択しているかもしれないのでハーベスト
                if (HomeCtrl.Instance.SelectBuildingObject != null)
                {
                    HomeCtrl.Instance.ReleaseBuliding();
                }
              
                (EffectCtrl as ResourceEffectCtrl).CivExpPlay(result);
            }
            else
            {
                (EffectCtrl as ResourceEffectCtrl).CivExpPlay(result);
            }
        }
        
        /// <summary>
        /// Plays the resource gain effect only for positive amounts.
        /// </summary>
        public void PlayHarvestEffect(int value = 0)
        {
            if(value <= 0){
                return;
            }

            EffectCtrl.ResourcePlay(value);
        }

        public void SetRecoveryIconDepth(int depth)
        {
            if (recoveryIconUI == null)
            {
                return;
            }

            recoveryIconUI.SetDepth(depth);
        }

        /// <summary>
        /// Does nothing if an icon already exists. Otherwise it spawns the icon under the UI root,
        /// anchors it to the center point with RECOVER_ICON_OFFSET, runs or skips the pop animation
        /// and fades it in.
        /// </summary>
        protected void ShowRecoveryIcon(bool isPopAnim = true)
        {
            if (this.recoveryIconUI != null)
            {
                return;
            }

            GameObject go = ResourceManager.Spawn(
                    "Prefabs/SceneHome/UI/RecoveryIcon",
                    NGUIToolsAOE.GetUIRoot().transform
                );
            recoveryIconUI = go.GetComponent<RecoveryIconUI>();
            Utility.SetLayerRecursively(this.gameObject, LayerConst.Building);

            NGUIToolsAOE.SetWidgetAnchorsToGameObject(recoveryIconUI.Widget,centerPointObj, RECOVER_ICON_OFFSET);
            
            
            if (isPopAnim)
            {
                recoveryIconUI.PlayPopAnim();
            }
            else
            {
                recoveryIconUI.SkipPopAnim();
            }

            // フェードインでアニメーションをかける
            UIAnimationUtil.FadeIn(recoveryIconUI.Widget, RecoveryIconFadeTime, 0,GoEaseType.Linear, null);
        }

        /// <summary>
        /// A placed building checks its move status at the current tile. An unplaced one checks the
        /// build status of prevClassId there.
        /// </summary>
        public bool CanBuild()
        {
            int buildingClassId = prevClassId;

            if (buildData != null)
                return (buildData.GetStatusMove(TileX, TileY) == BuildingClasses.MoveStatus.AVAILABLE);

            return Model.Instance.D.City.GetStatusBuild(buildingClassId, TileX, TileY) == BuildingClasses.BuildStatus.AVAILABLE;
        }

        /// <summary>
        /// Writes the dragged tile position into the data model only if CanMove allows it, and
        /// reports whether it did.
        /// </summary>
        public bool UpdateDataModelPos()
        {
            if (buildData.CanMove(TileX, TileY))
            {
                buildData.Move(TileX, TileY);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setting IsMove enables OnLongTap dragging and makes OnSimpleTap ignore taps.
        /// </summary>
        public virtual void OnMoveStart()
        {
            Ctrl.IsMove = true;

            // メニューが表示されているなら閉じる
            if (HomeBuildMenuUI.IsShow())
            {
                HomeBuildMenuUI.Hide();
            }
        }

        public virtual void OnMoveEnd()
        {
        }

        public virtual void OnLevelUpStart()
        {
            buildData.RaiseLevel();
            UISceneManager.Instance.ResourcesUI.RefreshLabels();
        }

        public virtual void OnRemoveStart()
        {
            buildData.Remove();
        }

        /// <summary>
        /// After cancelling, the resource labels are refreshed and the controller returns to the
        /// PLACED state.
        /// </summary>
        public virtual void OnBuildStopClick()
        {
            buildData.CancelBuild();
            UISceneManager.Instance.ResourcesUI.RefreshLabels();
            Ctrl.Change(BuildingCtrl.State.PLACED);
        }

        public virtual void OnLevelUpStopClick()
        {
            buildData.CancelRaiseLevel();
            UISceneManager.Instance.ResourcesUI.RefreshLabels();
        }

        public virtual void OnRemovingStopClick()
        {
            buildData.CancelRemove();
            UISceneManager.Instance.ResourcesUI.RefreshLabels();
        }


        /// <summary>
        /// Passes this building's id and the shorten type to the controller.
        /// </summary>
        public void OnShortenTime(ShortenType type)
        {
            Ctrl.OnShortenTime(BuildData.BuildingId, type);
        }

        public virtual void OnChangeMode(int mode)
        {
            // 必要であればオーバーライドする
        }
    }
}

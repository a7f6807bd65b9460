/*
 * Drives the battle loading screen through a fixed chain of asynchronous stages: shaders, an
 * optional tutorial preload, the map object prefab, a pass that gathers every asset name the
 * battle settings need, UI prefabs and effects, the map, hero sprites, atlases, motion-event
 * models and finally cached asset bundles. Each stage's completion callback starts the next, so
 * the order lives in the callbacks rather than in any single method. The gathering pass fills
 * request lists for the later stages, and each has a matching countdown list that the load
 * callbacks empty; a stage ends when its countdown list is empty. Each counted load advances the
 * progress bar through LoadProgress. The caller's callback runs only at the end of the whole
 * chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Daughters;
using PridaDor.MotionEvent;

namespace Battle
{
    public class BattleLoader : MonoBehaviour
    {
        LoadingScreen loadingScreen;
        EffectLoader effectLoader;
        /// <summary>
        /// Total number of counted loads: the four list sizes added in CreateResourceList plus one
        /// for the map in LoadMapBegin. Effects and the prefabs in InitLoadResources are not
        /// counted, so they do not move the progress bar.
        /// </summary>
        int loadResourceCount;
        /// <summary>
        /// Incremented once per counted load by LoadProgress and divided by loadResourceCount to
        /// give the progress fraction.
        /// </summary>
        int loadedResourceCount;
        Action loadedCallback;
        /// <summary>
        /// Set in LoadMapBegin and used again in LoadCachedAssetBundleCallback to release the map
        /// when a reboot dialog is open.
        /// </summary>
        BattleMapLoader mapLoader;

        /// <summary>
        /// Countdown list for hero sprites. It holds each requested name with
        /// Constants.prefixAssetBundle in front, because GraphicResourceLoadedCallback compares
        /// incoming keys against that form. atlasObjectMap plays the same role for
        /// atlasBundleNames.
        /// </summary>
        List<string> graphicResourceMap = new List<string>();	// 2Dグラフィックの取り込み溜め用
        List<string> atlasObjectMap = new List<string>();		// アトラスのキャッシュ溜め用
        List<string> modelResourceMap = new List<string>();		// FBXモデルのキャッシュ溜め用
        List<string> cachedAssetBundleMap = new List<string>();	// AssetBundleのキャッシュ溜め用

        /// <summary>
        /// Names actually passed to CacheAssetBundle in the last stage: AI, texture and model
        /// bundle names. cachedAssetBundleMap is filled identically and serves as its countdown
        /// list.
        /// </summary>
        List<string> assetBundleCacheList = new List<string>();	// AssetBundleキャッシュ用のリンクリスト
        List<string> modelList = new List<string>();			// FBXモデルキャッシュ用のリンクリスト

        List<string> assetBundleCacheNames = new List<string>();// キャッシュ対象のアセットバンドル名リスト

        List<string> aiPathNameList = new List<string>();		// キャッシュ対象のAI名リスト

        List<string> textureNames = new List<string>();			// キャッシュ対象のテクスチャ名リスト

        /// <summary>
        /// Motion-event preload paths collected from units, siege weapons and workers;
        /// CreateModelAssetBundleList copies them into modelList for the model stage.
        /// </summary>
        List<string> motionEventPaths = new List<string>();     // モーションイベントのパスリスト
        List<string> heroGraphicsNames = new List<string>();    // ヒーローのキャッシュ対象名リスト
        List<string> atlasBundleNames = new List<string>();     // アトラスのキャッシュ対象名リスト

        /// <summary>エフェクトリソースリスト</summary>
        List<string> effectResourceList = new List<string>();

        #region Public methods

        /// <summary>
        /// バトルスタート時の読み込み
        /// </summary>
        /// <param name="loadCallback">Load callback.</param>
        public void LoadBattleBegin(Action loadCallback)
        {
            // Nothing is requested until the loading screen is shown and the shaders are loaded.
            // In a tutorial the tutorial UI runs its preload command first and is handed
            // LoadMapObject to call when it is done.
            loadingScreen = LoadingScreen.Show(() =>
                {
                    ShaderLoader.Load(() =>
                        {
                            if (DataModel.BattleCondition.IsTutorial) {
                                TutorialUI.ExecPreLoadCommand(LoadMapObject);
                            }
                            else {
                                LoadMapObject();
                            }
                        });
                });

            var uiPanel = loadingScreen.GetComponent<UIPanel>();
            uiPanel.depth = 100; // Headerよりも手前に表示
            // Stored here and invoked only from LoadEnd, after the last stage completes.
            loadedCallback = loadCallback;
        }

        #endregion // Public methods

        /// <summary>
		/// マップオブジェクト情報の取得
		/// </summary>
		void LoadMapObject()
		{
			string path = DMUtility.GetBattleMapObjectBundlePath(DataModel.BattleCondition.SelectedMap.map_object);
			// The request callback ignores its arguments; MapObjectsListUp fetches the loaded
			// prefab itself through ResourceManager.Get with the same path.
			ResourceManager.AddLoadRequest<GameObject>(path, PriorityEnum.Asynchronous, LifeTimeEnum.Immediate, (t, n) => MapObjectsListUp());
		}

        /// <summary>
        /// 各リソースの読み込み開始
        /// </summary>
        void LoadStart()
        {
            // リソースリストの作成（既存プールにキャッシュ済みのものを除外する形で取得する）
            CreateResourceList();

            // バトルHeader, Footerの読み込み
            InitLoadResources();

            // エフェクトの取込み
            LoadEffects();
        }

        /// <summary>
        /// Requests the battle header, footer, UI atlas, effect manager and UI layer synchronously
        /// with level-change lifetime. None of these are added to loadResourceCount.
        /// </summary>
        void InitLoadResources()
        {
            ResourceManager.AddLoadRequest("Prefabs/SceneBattle/UI/BattleUIHeader", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            ResourceManager.AddLoadRequest("Prefabs/SceneBattle/UI/BattleUIFooter", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            ResourceManager.AddLoadRequest<GameObject>("Prefabs/Atlas/ui-BattleAtlas", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            ResourceManager.AddLoadRequest("Prefabs/SceneBattle/BattleEffectManager", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            ResourceManager.AddLoadRequest("Prefabs/SceneBattle/BattleUILayer", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
        }

        /// <summary>
        /// Gathers names for every battle setting by switching BattleCondition to each setting in
        /// turn. The loop relies on MyArmy, EnemyArmy, ReinforcementArmy, the AI lists and the
        /// selected map reflecting whichever setting is current.
        /// </summary>
        void CreateResourceList()
        {
            //ユーザー以外に使用するテクスチャ名
            AddEtcTextureName();

            // Reused for each setting and cleared at the end of the loop body, so each pass walks
            // only that setting's own armies.
            var armies = new List<DataModel.ActiveArmy>();
            
            for (int i = 0; i < DataModel.BattleCondition.BattleSettingCount; ++i)
            {
                DataModel.BattleCondition.SwitchBattleSetting(i);

                armies.Add(DataModel.BattleCondition.MyArmy);
                armies.Add(DataModel.BattleCondition.EnemyArmy);
                // Campaign battles add a third army, the reinforcements.
                if (DataModel.BattleCondition.IsCampaign) {
                    armies.Add(DataModel.BattleCondition.ReinforcementArmy);
                }

                // diffcount is fixed at loop start. armies holds two entries, or three in a
                // campaign.
                for (int j = 0, diffcount = armies.Count; j < diffcount; j++)
                {
                    var army = armies[j];
                    // 出現する領主のモデル関連
                    AddUnitModelName(army);

                    // 建造物
                    AddBuildingModelName(army);

                    // 攻城兵器
                    AddSiegeWeaponModelName(army);

                    // エフェクトリストの作成
                    AddBattleEffectList(army);

                    // ヒーローグラフィック
                    AddHeroGraphicsName(army);

					// 建物ニューバッヂ
					AddBuildingGraphicsName(army);
                }

                // AIリストの作成
                CreateAIPathNameList();

                // その他モデル関連
                AddEtcModelName();

                armies.Clear();
            }

            // Restores the first setting so that later stages see setting 0 as current.
            DataModel.BattleCondition.SwitchBattleSetting(0);

            //使用するすべてのモデルのキャッシュ取得リストを作成する
            CreateModelAssetBundleList();

            // Duplicates are removed before counting because the per-setting loop appends some
            // names again on each pass, such as the generic AI bundles and the fixed names in
            // AddEtcModelName. This way each name is requested and counted once, and each
            // countdown entry corresponds to one request.
            atlasBundleNames = atlasBundleNames.Distinct().ToList();
            atlasObjectMap = atlasObjectMap.Distinct().ToList();

            modelList = modelList.Distinct().ToList();
            modelResourceMap = modelResourceMap.Distinct().ToList();

            cachedAssetBundleMap = cachedAssetBundleMap.Distinct().ToList();
            assetBundleCacheList = assetBundleCacheList.Distinct().ToList();

            heroGraphicsNames = heroGraphicsNames.Distinct().ToList();

            // Example: 2 hero sprites, 3 atlases, 4 motion-event models and 10 bundles give 19.
            // LoadMapBegin adds 1 for the map, so when the map finishes first the bar shows 1/20 =
            // 0.05.
            loadResourceCount += heroGraphicsNames.Count;
            loadResourceCount += atlasBundleNames.Count;
            loadResourceCount += modelList.Count;
            loadResourceCount += assetBundleCacheList.Count;
        }

        /// <summary>
        /// Called once per completed counted load. The map has already been added to
        /// loadResourceCount before the first call, so the divisor is at least 1.
        /// </summary>
        void LoadProgress(string resName)
        {
            loadedResourceCount++;
            float resourcesProgress = (float)loadedResourceCount / loadResourceCount;

            loadingScreen.ProgressMain = resourcesProgress;

            loadingScreen.DebugAddTip(resName);
        }

        /// <summary>
        /// Expects a scene object at World/Ground carrying a BattleMapLoader. The map adds one to
        /// the progress total before its load begins.
        /// </summary>
        void LoadMapBegin()
        {
            var ground = GameObject.Find("World/Ground");
            mapLoader = ground.GetComponent<BattleMapLoader>();

            loadResourceCount++;
            mapLoader.LoadStart(MapResourceLoaded);
        }

        void MapResourceLoaded()
        {
            LoadProgress("battle_map");

            // Hero sprites are the stage that follows the map.
            Load2DGraphics();
        }

        /// <summary>
        /// Each valid unit with a skill contributes its skill effect path once. Invalid units and
        /// units without a skill add nothing.
        /// </summary>
        void AddBattleEffectList(DataModel.ActiveArmy army)
        {
            for (int i = 0; i < army.Length; i++)
            {
                var unit = army[i];
                if (!unit.isValid || unit.skill == null) {
                    continue;
                }

                string effect = EffectLoader.GenerateSkillEffectPath(unit.skill.SkillEffectType);
                if (!effectResourceList.Contains(effect)) {
                    effectResourceList.Add(effect);
                }
            }
        }

        /// <summary>
        /// Three fixed effect paths are appended if they are not already present. The whole list
        /// then goes to the EffectLoader in one call, and its completion starts the map stage.
        /// </summary>
        void LoadEffects()
        {
            // 必ずキャッシュするエフェクトを先頭に押し込んでおいて一括で取り込み最適化を計る
            // 領主ベースアニメ
            string effect = "Effects.unity3d|Effects/Skill/sk000/sk000_prefab";
            if (!effectResourceList.Contains(effect))
            {
                effectResourceList.Add(effect);
            }
            // ジャスト回避
            effect = "Effects.unity3d|Effects/Skill/sk100/sk100_prefab";
            if (!effectResourceList.Contains(effect))
            {
                effectResourceList.Add(effect);
            }
            effect = "Effects.unity3d|Effects/Battle/ba027/ba027_prefab";	//全領主襲撃
            if (!effectResourceList.Contains(effect))
            {
                effectResourceList.Add(effect);
            }

            effectLoader.Load(effectResourceList, () =>
                {
                    EffectResourceLoaded();
                });
        }

        void EffectResourceLoaded()
        {
            LoadMapBegin();
        }

        /// <summary>
        /// For each valid unit, this gathers the hero model, weapon, horse model and texture bundle
        /// names into textureNames and assetBundleCacheNames without duplicates, and appends
        /// motion-event preload paths. After the units, it adds the army civilization's worker and
        /// worker-helper bundles and their four worker motion-event sets.
        /// </summary>
        void AddUnitModelName(DataModel.ActiveArmy army)
        {
            for (int i = 0; i < army.Length; i++)
            {
                var unit = army[i];
                if (!unit.isValid)
                {
                    continue;
                }

                string modelAssetBundle = DMUtility.GetHeroModelAssetBundleName(unit.h_graphic);
                string weaponModel = unit.s_graphic + ".unity3d";

                string useBaseModel2 = modelAssetBundle + ".unity3d";
                string useBaseModelTexture = unit.s_tex_name + ".unity3d";

                // Horse models and textures are optional. A type of none leaves the name null, and
                // the null checks below skip it.
                string useHorseModel = null;
                if (unit.hero.HorseModelType != Sisters.HorseModelType.none) {
                    useHorseModel = DMUtility.GetHorseModelName(unit.hero.HorseModelType) + ".unity3d";
                }

                string horseModel = null;
                if (unit.s_horse_model_type != Sisters.HorseModelType.none) {
                    horseModel = DMUtility.GetHorseModelName(unit.s_horse_model_type) + ".unity3d";
                }

                string useHorseModelTexture = null;
                if (unit.hero.HorseTextureType != Sisters.HorseTextureType.none) {
                    useHorseModelTexture = DMUtility.GetHorseTextureName(unit.hero.HorseTextureType) + ".unity3d";
                }

                string horseModelTexture = null;
                if (unit.s_horse_texture_type != Sisters.HorseTextureType.none) {
                    horseModelTexture = DMUtility.GetHorseTextureName(unit.s_horse_texture_type) + ".unity3d";
                }

                // The hero model bundle name goes into textureNames as well as
                // assetBundleCacheNames. Both lists end up in assetBundleCacheList, where Distinct
                // collapses it to one entry.
                string path = useBaseModel2;
                if (!textureNames.Contains(path)) {
                    textureNames.Add(path);
                }

                if (useHorseModelTexture != null) {
                    path = useHorseModelTexture;
                    if (!textureNames.Contains(path)) {
                        textureNames.Add(path);
                    }
                }

                path = useBaseModelTexture;
                if (!textureNames.Contains(path)) {
                    textureNames.Add(path);
                }

                if (horseModelTexture != null) {
                    path = horseModelTexture;
                    if (!textureNames.Contains(path)) {
                        textureNames.Add(path);
                    }
                }

                if (!assetBundleCacheNames.Contains(useBaseModel2)) {
                    assetBundleCacheNames.Add(useBaseModel2);
                }

                if (useHorseModel != null && !assetBundleCacheNames.Contains(useHorseModel)) {
                    assetBundleCacheNames.Add(useHorseModel);
                }

                if (!assetBundleCacheNames.Contains(weaponModel)) {
                    assetBundleCacheNames.Add(weaponModel);
                }

                if (horseModel != null && !assetBundleCacheNames.Contains(horseModel)) {
                    assetBundleCacheNames.Add(horseModel);
                }

                var motionEventData = unit.h_motion_data;
                if (motionEventData != null)
                {
                    // The current motionEventPaths is passed in alongside the data, and the result
                    // is appended. The list therefore grows across units, armies and settings, and
                    // the Distinct on modelList removes any repeats.
                    var motionEventPathList = MotionEventUtility.GetPreloadPathListFromMotionEventData(motionEventData, motionEventPaths);
                    motionEventPaths.AddRange(motionEventPathList);
                }

                motionEventData = unit.s_motion_event;
                if (motionEventData != null)
                {
                    var motionEventPathList = MotionEventUtility.GetPreloadPathListFromMotionEventData(motionEventData, motionEventPaths);
                    motionEventPaths.AddRange(motionEventPathList);
                }

            }

            // 作業員モデル追加
            string workerModel = DMUtility.CivilizationToWorkerBundleName(army.Civ, true, false, false) + ".unity3d";
            // Worker bundles depend only on the civilization, so armies of the same civilization
            // share one entry.
            if (!assetBundleCacheNames.Contains(workerModel))
            {
                assetBundleCacheNames.Add(workerModel);
            }

            // 作業員子モデル追加
            string workerHelperModel = DMUtility.CivilizationToWorkerBundleName(army.Civ, true, false, true) + ".unity3d";
            if (!assetBundleCacheNames.Contains(workerHelperModel))
            {
                assetBundleCacheNames.Add(workerHelperModel);
            }

            // 作業員モーションデータ追加
            var workerMotionEventData = Model.Instance.D.MotionEventService.GetWorkerMotionEventData(army.Civ, false, false);
            // The four worker lookups differ only in their two boolean flags. Each null result is
            // skipped.
            if (workerMotionEventData != null)
            {
                var workerMotionEventPathList = MotionEventUtility.GetPreloadPathListFromMotionEventData(workerMotionEventData, motionEventPaths);
                motionEventPaths.AddRange(workerMotionEventPathList);
            }

            // 作業員子モーションデータ追加
            workerMotionEventData = Model.Instance.D.MotionEventService.GetWorkerMotionEventData(army.Civ, false, true);
            if (workerMotionEventData != null)
            {
                var workerHelperMotionEventPathList = MotionEventUtility.GetPreloadPathListFromMotionEventData(workerMotionEventData, motionEventPaths);
                motionEventPaths.AddRange(workerHelperMotionEventPathList);
            }

            // 作業員モーションデータ追加(死亡)
            workerMotionEventData = Model.Instance.D.MotionEventService.GetWorkerMotionEventData(army.Civ, true, false);
            if (workerMotionEventData != null)
            {
                var workerMotionEventPathList = MotionEventUtility.GetPreloadPathListFromMotionEventData(workerMotionEventData, motionEventPaths);
                motionEventPaths.AddRange(workerMotionEventPathList);
            }

            // 作業員子モーションデータ追加(死亡)
            workerMotionEventData = Model.Instance.D.MotionEventService.GetWorkerMotionEventData(army.Civ, true, true);
            if (workerMotionEventData != null)
            {
                var workerHelperMotionEventPathList = MotionEventUtility.GetPreloadPathListFromMotionEventData(workerMotionEventData, motionEventPaths);
                motionEventPaths.AddRange(workerHelperMotionEventPathList);
            }
        }

        /// <summary>
        /// Adds the graphic bundle of each available building, including buildings that may never
        /// be placed. When the underlay bundle resolves to a non-empty path, that bundle is added
        /// too.
        /// </summary>
        void AddBuildingModelName(DataModel.ActiveArmy army)
        {
            // 建造物情報に出現する可能性がある建造物の素材をすべて入力
            var buildings = army.AvailableBattleBuildings;
            bool hasKinkeep = false;
            foreach (var building in buildings.Values) {
                string path = building.Graphic + ".unity3d";
                if (!assetBundleCacheNames.Contains(path)) {
                    assetBundleCacheNames.Add(path);
                }

                if (!hasKinkeep) {
                    if (building.RequiredTechnology.Level == 4) {
                        hasKinkeep = true;
                    }
                }

                // 下敷きバンドル
                var path2 = DMUtility.GetAssetBundlePath(building.UnderlayBundleName);
                if (!string.IsNullOrEmpty(path2) && !assetBundleCacheNames.Contains(path2)) {
                    assetBundleCacheNames.Add(path2);
                }
            }
        }

        /// <summary>
        /// For every available siege weapon, adds its graphic bundle, its texture bundle and its
        /// motion-event preload paths.
        /// </summary>
        void AddSiegeWeaponModelName(DataModel.ActiveArmy army)
        {
            var siegeWeapons = army.AvailableWeaponSieges;
            for (int i = 0; i < siegeWeapons.Count; i++)
            {
                string path = siegeWeapons[i].Graphic + ".unity3d";
                if (!assetBundleCacheNames.Contains(path)) {
                    assetBundleCacheNames.Add(path);
                }

                string key = siegeWeapons[i].TextureName + ".unity3d";
                if (!textureNames.Contains(key)) {
                    textureNames.Add(key);
                }

                var motionEventData = siegeWeapons[i].MotionData;
                if (motionEventData != null)
                {
                    var motionEventPathList = MotionEventUtility.GetPreloadPathListFromMotionEventData(motionEventData, motionEventPaths);
                    motionEventPaths.AddRange(motionEventPathList);
                }
            }
        }

        /// <summary>
        /// Adds bundles that every battle uses regardless of army, plus the bundle for each listed
        /// map object type on the current setting's map data. Types for which GetObjectResourceName
        /// returns null are skipped.
        /// </summary>
        void AddEtcModelName()
        {
            // Deployable構成物
            assetBundleCacheNames.Add("building-resource.unity3d");
            // These two names are added without a Contains check on each setting pass; the
            // Distinct in CreateResourceList removes the repeats.
            assetBundleCacheNames.Add("building-under-construction-4x4-b.unity3d");

            BattleMapObjectPlacement.MapObjectType[] types =
                        new[]{ BattleMapObjectPlacement.MapObjectType.Tree0,
                                BattleMapObjectPlacement.MapObjectType.Tree1,
                                BattleMapObjectPlacement.MapObjectType.Tree2,
                                BattleMapObjectPlacement.MapObjectType.Forest0,
                                BattleMapObjectPlacement.MapObjectType.Forest1,
                                BattleMapObjectPlacement.MapObjectType.Stone0,
                                BattleMapObjectPlacement.MapObjectType.Stone1,
                                BattleMapObjectPlacement.MapObjectType.Stone2,
                           		BattleMapObjectPlacement.MapObjectType.StoneArea,
                                BattleMapObjectPlacement.MapObjectType.StoneAreaEx1,
                                BattleMapObjectPlacement.MapObjectType.StoneAreaEx2,
                                BattleMapObjectPlacement.MapObjectType.StoneAreaEx3,
                                BattleMapObjectPlacement.MapObjectType.StoneAreaEx4,
                                BattleMapObjectPlacement.MapObjectType.StoneAreaEx5,
                                BattleMapObjectPlacement.MapObjectType.StoneAreaEx6,
                                BattleMapObjectPlacement.MapObjectType.StoneAreaEx7,
                        		BattleMapObjectPlacement.MapObjectType.Pond };

            for (int i = 0, typeCount = types.Length; i < typeCount; i++)
            {
                var type = types[i];
                string path = BattleMapObjectPlacement.GetObjectResourceName(DataModel.BattleCondition.SelectedMap.map_data, type);
                if (path == null || assetBundleCacheNames.Contains(path)) {
                	continue;
				}
				
                assetBundleCacheNames.Add(path);
            }
        }

        /// <summary>
        /// Called once, before the per-setting loop, so this name enters textureNames a single
        /// time.
        /// </summary>
        void AddEtcTextureName()
        {
            // バトル画面で使用するテクスチャ
            textureNames.Add("ui-battle.unity3d");
        }

        /// <summary>
        /// Copies the gathered names into the request lists and their countdown twins. Motion-event
        /// paths go into modelList and modelResourceMap; AI, texture and model bundle names, in
        /// that order, go into assetBundleCacheList and cachedAssetBundleMap. Each pair is filled
        /// with the same adds, so after Distinct both hold the same set.
        /// </summary>
        void CreateModelAssetBundleList()
        {
            var motionEventPathCount = motionEventPaths.Count;
            for (int i = 0; i < motionEventPathCount; ++i)
            {
                var motionEventPath = motionEventPaths[i];
                modelList.Add(motionEventPath);
                modelResourceMap.Add(motionEventPath);
            }

            var pathListCount = aiPathNameList.Count;
            for (int i = 0; i < pathListCount; i++)
            {
                var aiPath = aiPathNameList[i];
                assetBundleCacheList.Add(aiPath);
                cachedAssetBundleMap.Add(aiPath);
            }

            // テクスチャ
            var textureCount = textureNames.Count;
            for (int i = 0; i < textureCount; ++i)
            {
                var texture = textureNames[i];
                assetBundleCacheList.Add(texture);
                cachedAssetBundleMap.Add(texture);
            }

            // モデル（AssetBundle）
            var assetCount = assetBundleCacheNames.Count;
            for (int i = 0; i < assetCount; ++i)
            {
                var assetBundle = assetBundleCacheNames[i];
                assetBundleCacheList.Add(assetBundle);
                cachedAssetBundleMap.Add(assetBundle);
            }
        }

        /// <summary>
        /// Ends the model stage and starts the cached-bundle stage. It is also called directly when
        /// there are no models.
        /// </summary>
        void LoadModelResourceCallback()
        {
            LoadCachedAssetBundle();
        }

        /// <summary>
        /// Last step of the chain. If a reboot dialog is open, the loaded map is released and
        /// LoadEnd is not reached; otherwise the loading screen is closed through WaitWindowClose.
        /// </summary>
        void LoadCachedAssetBundleCallback()
        {
            if (Game.IsOpenedRebootDialog)
            {
                // リブート時は、読み込んだ３Dモデルを解放する
                if (mapLoader != null) {
                    mapLoader.UnspawnMap();
                }

            }
            else {
                StartCoroutine(WaitWindowClose());
            }
        }

        /// <summary>
        /// 3Dモデルの取り込み開始
        /// </summary>
        void Load3DModels()
        {
            // An empty model list skips the request and goes straight to the cached-bundle stage.
            if (modelList.Count > 0) {
                ResourceManager.AddLoadRequest(modelList, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, ModelResourceLoadedCallback);
            } else {
                LoadModelResourceCallback();
            }
        }

        /// <summary>
        /// AssetBundleの取り込み
        /// </summary>
        void LoadCachedAssetBundle()
        {
            // Passes CategoryEnum.Battle, whereas the sprite and atlas stages pass
            // LifeTimeEnum.OnLevelChange.
            ResourceManager.CacheAssetBundle(assetBundleCacheList, CategoryEnum.Battle, CachedAssetBundleLoadedCallback);
        }

        /// <summary>
        /// モデルリソース読込み時のコールバック
        /// </summary>
        /// <param name="type">Resource Type.</param>
        /// <param name="key">resource key.</param>
        void ModelResourceLoadedCallback(Type type, string key)
        {
            // Each key is counted at most once. A key that is not in the list, or was already
            // removed, does not move the progress bar.
            if (modelResourceMap.Contains(key))
            {
                modelResourceMap.Remove(key);
                LoadProgress("3D Model : " + key);
            }

            // The stage ends once every requested model has been reported.
            if (modelResourceMap.Count == 0)
            {
                LoadModelResourceCallback();
            }
        }

        /// <summary>
        /// AssetBundle読み込み時コールバック
        /// </summary>
        /// <param name="type">Resource Type.</param>
        /// <param name="key">resource key.</param>
        void CachedAssetBundleLoadedCallback(Type type, string key)
        {
            if (cachedAssetBundleMap.Contains(key))
            {
                cachedAssetBundleMap.Remove(key);
                LoadProgress("CachedAssetBundle : " + key);
            }

            // Reaching zero means every AI, texture and model bundle has been reported.
            if (cachedAssetBundleMap.Count == 0)
            {
                LoadCachedAssetBundleCallback();
            }
        }

        /// <summary>
        /// Reads the loaded map-object prefab and registers each child's name, position and
        /// rotation with BattleMapObjectPlacement. The clear-and-register is repeated for every
        /// battle setting, the first setting is restored, and then the main loading pass begins.
        /// </summary>
        void MapObjectsListUp()
        {
            string path = DMUtility.GetBattleMapObjectBundlePath(DataModel.BattleCondition.SelectedMap.map_object);
            var original = ResourceManager.Get<GameObject>(path, CategoryEnum.Battle);

            for (int i = 0; i < DataModel.BattleCondition.BattleSettingCount; ++i)
            {
                DataModel.BattleCondition.SwitchBattleSetting(i);

                BattleMapObjectPlacement.ClearObject();
                // Only direct children of the prefab's root are walked; deeper descendants are not
                // registered.
                foreach (Transform child in original.transform)
                {
                    BattleMapObjectPlacement.RegisterMapObject(child.name, child.position, child.rotation);
                }
            }

            DataModel.BattleCondition.SwitchBattleSetting(0);

            LoadStart();
        }

        /// <summary>
        /// For each valid unit, adds its hero sprite bundle and thumbnail atlas bundle once each.
        /// The prefixed form of each new name goes into the matching countdown list.
        /// </summary>
        void AddHeroGraphicsName(DataModel.ActiveArmy army)
        {
            for (int i = 0; i < army.Length; i++)
            {
                var unit = army[i];
                if (!unit.isValid) {
                    continue;
                }

                string path = DMUtility.HeroSpriteToAssetBundle(unit.h_graphic);
                if (!heroGraphicsNames.Contains(path))
                {
                    heroGraphicsNames.Add(path);
                    graphicResourceMap.Add(Constants.prefixAssetBundle + path);
                }

                string thumbnail = DMUtility.HeroThumbnailToAssetBundleFIle(unit.h_graphic, false);
                if (!atlasBundleNames.Contains(thumbnail))
                {
                    atlasBundleNames.Add(thumbnail);
                    atlasObjectMap.Add(Constants.prefixAssetBundle + thumbnail);
                }
            }
        }

        /// <summary>
        /// Adds the common atlas bundle for each buildable building found in
        /// AvailableBattleBuildings. Buildables that are absent from that dictionary are skipped.
        /// </summary>
        void AddBuildingGraphicsName(DataModel.ActiveArmy army)
        {
            var buildables = army.BuildableBuildings;
            var buildables_length = buildables.Count;
            DataModel.BattleBuildingDeployable detail;
            for (int i = 0; i < buildables_length; i++) {
                if (!army.AvailableBattleBuildings.TryGetValue(buildables[i], out detail)) {
                    continue;
                }
                var civ = army.Civ;
                var common = detail.CommonBundle;
                string thumbnail = DMUtility.GetBattleAssetBundleName(civ, common);
                if (!atlasBundleNames.Contains(thumbnail)) {
                    atlasBundleNames.Add(thumbnail);
                    atlasObjectMap.Add(Constants.prefixAssetBundle + thumbnail);
                }
            }
        }

        /// <summary>
        /// Requests the de-duplicated hero sprite bundles. Progress is counted down in
        /// graphicResourceMap, which holds the same names with the prefix.
        /// </summary>
        void Load2DGraphics()
        {
            ResourceManager.CacheAssetBundle (heroGraphicsNames, LifeTimeEnum.OnLevelChange, GraphicResourceLoadedCallback);
        }

        void GraphicResourceLoadedCallback(Type type, string key)
        {
            if (graphicResourceMap.Contains(key))
            {
                graphicResourceMap.Remove(key);
                LoadProgress("Graphic : " + key);
            }

            // When every sprite has been reported, the atlas stage starts.
            if (graphicResourceMap.Count == 0)
            {
                LoadAtlasGraphics();
            }
        }

        /// <summary>
        /// Called once per battle setting, so the unconditional generic names are appended again on
        /// each pass. Enemy and reinforcement AI bundles are added only for campaigns and only when
        /// not already present.
        /// </summary>
        void CreateAIPathNameList()
        {
            // A null or empty player AI name is skipped.
            var ai = Battalion.CurrentPlayerAIBundleName();
            if (!string.IsNullOrEmpty(ai))
            {
                aiPathNameList.Add(ai);
            }

            // generic AI
            aiPathNameList.Add("ai-hero.unity3d");
            aiPathNameList.Add("ai-skill.unity3d");
            aiPathNameList.Add("ai-building.unity3d");
            aiPathNameList.Add("ai-weapon.unity3d");

            if (DataModel.BattleCondition.EnableAutoMode) {
                aiPathNameList.Add("ai-player-auto.unity3d");
            }

            if (!DataModel.BattleCondition.IsCampaign) {
                return;
            }

            foreach (var e in DataModel.BattleCondition.EnemyAI.Values) {
                var path = DMUtility.GetBattleAIBundleName(e);
                if (!aiPathNameList.Contains(path)) {
                    aiPathNameList.Add(path);
                }
            }

            foreach (var r in DataModel.BattleCondition.ReinforcementAI.Values) {
                var path = DMUtility.GetBattleAIBundleName(r);
                if (!aiPathNameList.Contains(path)) {
                    aiPathNameList.Add(path);
                }
            }
        }

        void LoadAtlasGraphics()
        {
            ResourceManager.CacheAssetBundle(atlasBundleNames, LifeTimeEnum.OnLevelChange, AtlasResourceLoadedCallback);
        }

        void AtlasResourceLoadedCallback(Type type, string key)
        {
            if (atlasObjectMap.Contains(key))
            {
                atlasObjectMap.Remove(key);
                LoadProgress("Atlas : " + key);
            }

            if (atlasObjectMap.Count == 0)
            {
                // When every atlas has been reported, the model stage starts.
                Load3DModels();
            }
        }

        /// <summary>
        /// バトルシーン初期化
        /// </summary>
        public void Awake()
        {
            // Reuses an EffectLoader already on this object or adds one, so LoadEffects has a
            // loader to call.
            effectLoader = GetComponent<EffectLoader>();
            if (effectLoader == null) {
                effectLoader = gameObject.AddComponent<EffectLoader>();
            }
        }

        /// <summary>
        /// Removes the current screen, drops the loading screen reference and runs the caller's
        /// callback if one was given.
        /// </summary>
        void LoadEnd()
        {
            UISceneManager.Instance.RemoveScreen(false);
            loadingScreen = null;

            // 引数で渡されたコールバックが登録されているならコールバックする
            if (loadedCallback != null) {
                loadedCallback();
            }
        }

        /// <summary>
        /// Waits frame by frame until the loading screen is the current screen, then a further 0.05
        /// s. This way the RemoveScreen call in LoadEnd acts while the loading screen is current.
        /// </summary>
        IEnumerator WaitWindowClose()
        {
            var weof = new WaitForEndOfFrame();
            while (!(UISceneManager.Instance.Current is LoadingScreen)) {
                yield return weof;
            }
            yield return new WaitForSeconds(0.05f);

            LoadEnd();
        }

    }
}

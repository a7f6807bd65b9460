/*
 * Builds and runs the battle view of one building, driven by its BattleBuildingModel. Create makes
 * a root object with a "scale" child from an asset bundle and attaches this component or a
 * subclass chosen by building type. It then links the model, adds the underlay and, while the
 * building is unfinished, a construction model, and for some types an AI tree and a sortie gauge.
 * From then on the model reports status changes through OnStatusShift. Completion swaps the
 * construction model for the finished building and opens its thumbnail. Breakage closes its UI and
 * starts a collapse, whose motion event or timer ends in DestroyDisplayObject. Every frame
 * OnUpdate refreshes the enemy thumbnail and the sortie gauge.
 */
using System.Collections.Generic;
using Daughters;
using UnityEngine;
using Battle.UI;
using Battle.Effect;
using System;
using BattleModel;

namespace Battle
{
    // 各軍の拠点基底クラス
    public class MilitaryCenter : DisplayObject
    {
        /// <summary>
        /// Set by OpenUnitThumb and cleared by CloseUnitThumb, BrokenUnitThumb and
        /// PlayLastConditionCollapsedAnimation; null means no thumbnail is handled by this
        /// building.
        /// </summary>
        protected BattleBuildingThumb buildingThumb;
        /// <summary>
        /// Instance spawned by CreateBuildingModel; CreateBuildingUnderlay reads it, so it must be
        /// set first, and DestroyDisplayObject unspawns it when the pool manages it.
        /// </summary>
        protected GameObject assetBundleModel;
        /// <summary>
        /// Holds the current fire effect, and after PlayCollapseAnimation the collapse effect, so
        /// that Pause, Resume and later disposal reach whichever is showing.
        /// </summary>
        protected BattleEffect buildingDamageEffect;
        /// <summary>
        /// Root object from CreateBuildingModel; on Completion its whole tree is moved to the
        /// Building layer.
        /// </summary>
        protected GameObject parent;
        /// <summary>
        /// Lives on the underlay instance when an underlay bundle exists, otherwise on the building
        /// model itself; DestroyDisplayObject relies on that difference.
        /// </summary>
        protected BuildingLine buildingLine;
        /// <summary>
        /// The "scale" child found by SetParent; construction model, damage, collapse and resource
        /// effects are attached here.
        /// </summary>
        protected Transform ScaleRoot { get; private set; }
        /// <summary>
        /// First BoxCollider of the model on the PathCollision layer; its bounds are sent to the
        /// pathfinding update when construction starts, on completion and on teardown.
        /// </summary>
        protected BoxCollider pathCollider;

        /// <summary>
        /// Static, so the collapse controllers are loaded once in Start and shared by every
        /// building.
        /// </summary>
        private static RuntimeAnimatorController collapseAnimeController;
        private static RuntimeAnimatorController collapseFloorAnimeController;

        /// <summary>
        /// Last status passed to SpawnDamageEffect, compared there so the same level is not
        /// respawned; it starts at None.
        /// </summary>
        private BuildingDamageStatus damageStatus = BuildingDamageStatus.None;
        private GameObject constructionObject;
        private Animator constructionAnim;
        private Renderer[] constructionRenderers;
        private Animator buildingAnim;
        private Animator floorAnim;

        /// <summary>
        /// Set to true only once a collapse has actually begun, and reset to false in
        /// CreateBuildingUnderlay.
        /// </summary>
        private bool isStartCollapseAnime;//二重実行防止用

        /// <summary>
        /// Created only for non-enemy garrison, frontline and siege workshop buildings, so any
        /// method using it must accept null.
        /// </summary>
        private BattleUIProductionGauge sortieGauge;

        private BattleEffect brBuildingEffect;

        /// <summary>
        /// Cached in LinkDataModel from the runtime type, so Garrison subclasses count too.
        /// </summary>
        private bool isGarrison;

        // damagestatus
        public enum BuildingDamageStatus
        {
            None,
            Small,
            Medium,
            Large,
            Destroyed
        }

        /// <summary>
        /// Set in LinkDataModel by a cast; most methods dereference it without a check, so
        /// LinkDataModel must have run with a building model.
        /// </summary>
        public BattleBuildingModel BuildingModel { get; private set; }

        // IBattleBasicModel

        public override BattleUIThumbBase Thumb { get { return buildingThumb; } }

        // 押しっぱなしでスタートし、離した時選択状態になる
        public override void OnSimpleTap()
        {
            // The select effect is shown in any state, while the thumbnail layer and ring menu are
            // only for finished buildings.
            base.OnSimpleTap();

            if (buildingLine != null)
            {
                buildingLine.ShowSelectEffect(true);
            }

            if (BuildingModel.Status == BattleBuildingModel.BuildingStatus.Completion)
            {
                if (buildingThumb != null)
                {
                    // Raises the thumbnail above the others while selected; OnDeviateOutOfSelect
                    // puts it back on its own PanelLayer.
                    BattleUIController.Instance.ChangeLayer(buildingThumb.CachedTransform, BattleUIController.BattleUILayer.SelectedThumbnail);
                }
                // The checks run in order: frontline bases get the hero menu, workshops the weapon
                // menu, and other buildings the destroy menu, except garrisons, which get no menu.
                if (BuildingModel is BattleFrontlineBaseModel)
                {
                    SpawnHeroRingMenu.Open(buildingThumb, BuildingModel);
                }
                else if (BuildingModel is BattleWorkshopModel)
                {
                    SpawnWeaponRingMenu.Open(buildingThumb, BuildingModel);
                }
                else if (!isGarrison)
                {
                    DestroyBuildingRingMenu.Open(buildingThumb, BuildingModel);
                }
            }
        }

        public override void OnDeviateOutOfSelect()
        {
            // Undoes OnSimpleTap: hides the select effect and returns the thumbnail to its own
            // layer.
            base.OnDeviateOutOfSelect();

            if (buildingLine != null)
            {
                buildingLine.ShowSelectEffect(false);
            }

            if (buildingThumb != null)
            {
                BattleUIController.Instance.ChangeLayer(buildingThumb.transform, buildingThumb.PanelLayer);
            }
        }

        public override bool IsBuilding()
        {
            return true;
        }

        public override void CreateTargetEffect()
        {
            // Only one target effect per building; later calls keep the existing one.
            if (CampaignTargetEffect != null)
            {
                return;
            }
            // The prefab depends on whether ModelAdaptor is in the player group.
            string effectName = ModelAdaptor.IsPlayerGroup()
                                    ? "Effects.unity3d|Effects/Battle/ba053-56/ba055_pre"
                                    : "Effects.unity3d|Effects/Battle/ba053-56/ba054_pre";
            // The effect is centred on the building with no offset and doubled in size.
            var basicTargetEffect = BattleEffectManager.Instance.PopTargetEffect(effectName, CachedTransform, Vector3.zero, Vector3.one * 2);
            CampaignTargetEffect = TargetEffect.Setup(basicTargetEffect);
        }

        // 勝利条件が城を破壊にされている場合に呼ばれます
        public void PlayLastConditionCollapsedAnimation(Action callback)
        {
            // With the field null, the later BrokenUnitThumb and CloseUnitThumb return at once and
            // leave the thumbnail alone; passing a callback also turns on the sky ray of a
            // garrison's collapse effect.
            buildingThumb = null;
            PlayCollapseAnimation(callback);
        }

        // 資源配給所獲得エフェクトの再生
        public void ShowBattleResourceBuildingEffect()
        {
            // The effect is attached to ScaleRoot so that it follows the building's scaled origin.
            brBuildingEffect = BattleEffectManager.Instance.PopBattleEffect("Effects.unity3d|Effects/Battle/ba066/ba066_prefab", ScaleRoot, Vector3.zero);
            // The timer disposes the effect after its Duration; the lambda reads the field when it
            // fires, not the effect it was made for.
            BattleEffectManager.Instance.AddUnspawnTimerEvent(brBuildingEffect, brBuildingEffect.Duration, () =>
            {
                if (brBuildingEffect != null)
                {
                    brBuildingEffect.Dispose();
                    brBuildingEffect = null;
                }
            });
            brBuildingEffect.Play();
            BattleSound.PlaySE("Play_SE_BATTLE_BR_GET", this.gameObject);
        }

        public virtual void ShowSortieGauge()
        {
            // Does nothing when no gauge was made (enemy or other building types) or its object is
            // gone.
            if (sortieGauge == null || sortieGauge.CachedGameObject == null)
            {
                return;
            }
            sortieGauge.CachedGameObject.SetActive(true);
        }

        public void HideSortieGauge()
        {
            if (sortieGauge == null || sortieGauge.CachedGameObject == null)
            {
                return;
            }
            sortieGauge.CachedGameObject.SetActive(false);
        }

        public override void PickupAttackTarget()
        {
            // The flag makes opening idempotent; CancelPickupAttackTarget mirrors it so the cursor
            // opens and closes once per pick.
            if (IsPickupAttackTarget)
            {
                return;
            }
            IsPickupAttackTarget = true;
            OpenTargetCursor();
        }

        public override void CancelPickupAttackTarget()
        {
            if (!IsPickupAttackTarget)
            {
                return;
            }
            IsPickupAttackTarget = false;
            CloseTargetCursor();
        }

        public override void DecideAttackedTarget()
        {
            DecidedTarget();
        }

        // レーザートラップやパルスキュレットの攻撃制御を簡単にするための計算用の構造体
        private struct Segment
        {
            /// <summary>
            /// A and B are the edge ends; Dir is B minus A, not normalized, so its length matters
            /// in the cross products of CrossPosition.
            /// </summary>
            public Vector3 A;
            public Vector3 B;
            public Vector3 Dir;

            public Segment(Vector3 a, Vector3 b)
            {
                A = a;
                B = b;
                Dir = b - a;
            }
        }

        /// <summary>
        /// Built lazily on the first CrossPosition from the collider bounds at that moment and
        /// never rebuilt.
        /// </summary>
        private Segment[] segments;

        /// <summary>
        /// Picks the outline edge whose two ends have the smallest summed squared distance to
        /// targetCenter, then intersects that edge's line with the line from targetCenter to
        /// BuildingModel.CenterPosition. Example: square at ±40 around the origin, target
        /// (0,0,-100), centre (0,0,0): edge (-40,0,-40)-(40,0,-40) scores 10400 and wins,
        /// v1=(0,0,100), v2=(-40,0,60), c1=(0,8000,0), c2=(0,4800,0), t=0.6, result (0,0,-40).
        /// </summary>
        public Vector3 CrossPosition(Vector3 targetCenter)
        {
            //交差位置の算出
            if (segments == null)
            {
                CreateSegments();
            }

            int shortestSegmentIndex = 0;
            float shortestDistance = float.MaxValue;

            // Strict less-than, so on a tie the first edge found wins.
            for (int i = 0, count = segments.Length; i < count; ++i)
            {
                float distA = Vector3.SqrMagnitude(segments[i].A - targetCenter);
                float distB = Vector3.SqrMagnitude(segments[i].B - targetCenter);

                float sumSqrDist = distA + distB;

                if (sumSqrDist < shortestDistance)
                {
                    shortestSegmentIndex = i;
                    shortestDistance = sumSqrDist;
                }
            }

            Segment shortestSegment = segments[shortestSegmentIndex];
            Vector3 v1 = BuildingModel.CenterPosition - targetCenter;
            Vector3 v2 = shortestSegment.A - targetCenter;
            Vector3 c1 = Vector3.Cross(v1, shortestSegment.Dir);
            Vector3 c2 = Vector3.Cross(v2, shortestSegment.Dir);

            float dot = Vector3.Dot(v2, c1);
            // A nonzero dot product means the two lines are not in one plane and cannot meet, so
            // the edge start A is returned.
            if (dot >= 0.00001f || dot <= -0.00001f)
            {
                return shortestSegment.A;
            }

            // t is the fraction of v1 from targetCenter to the crossing; if the lines are parallel
            // c1 is zero, t becomes NaN, both range tests fail and A is returned.
            float t = Vector3.Dot(c2, c1) / Vector3.SqrMagnitude(c1);
            // Only a crossing between the target and the centre counts; otherwise the edge start
            // is used.
            if (t >= 0 && t <= 1)
            {
                return targetCenter + v1 * t;
            }
            else
            {
                return shortestSegment.A;
            }
        }

        // MonoBehaviour

        protected override void Start()
        {
            // Loads happen only for the first building that starts, since the fields are static.
            if (collapseAnimeController == null)
            {
                collapseAnimeController = Resources.Load("Motions/Collapse/destroy-building-con") as RuntimeAnimatorController;
            }
            if (collapseFloorAnimeController == null)
            {
                collapseFloorAnimeController = Resources.Load("Motions/Collapse/destroy-richfloor-con") as RuntimeAnimatorController;
            }
        }

        protected override void OnUpdate()
        {
            // Nothing updates while the building is under construction; OnStatusShift handles the
            // switch to finished.
            if (!BuildingModel.IsCompletion())
            {
                return;
            }

            if (ModelAdaptor.IsEnemyGroup())
            {
                if (buildingThumb != null)
                {
                    // Enemy thumbnails show their bar only while within the absolute eyesight of
                    // the player's army group, and are hidden otherwise.
                    if (BuildingModel.IsAbsoluteWithinEyesight(DataModel.BattleCondition.MyArmy.GroupID))
                    {
                        buildingThumb.CurrentDisplayMode = BattleUIThumbBase.DisplayMode.BarOnly;
                    }
                    else
                    {
                        buildingThumb.CurrentDisplayMode = BattleUIThumbBase.DisplayMode.None;
                    }
                }
            }

            UpdateSortieGauge();
        }

        protected override void UpdateWithinEyesightDraw()
        {
            // Player buildings are always drawn; other buildings follow the player army's absolute
            // eyesight.
            var absoluteWithin =
                BuildingModel.IsPlayerGroup()
                    ? true
                    : BuildingModel.IsAbsoluteWithinEyesight(DataModel.BattleCondition.MyArmy.GroupID);
            // DisplayRenderer is called only when visibility changes, not every frame.
            if (inEyesight == absoluteWithin)
            {
                return;
            }

            inEyesight = absoluteWithin;
            DisplayRenderer(inEyesight);
        }

        protected void CreateSortieGauge()
        {
            // Enemy buildings get no gauge, which leaves sortieGauge null for the rest of their
            // life.
            if (ModelAdaptor.BattleDataModel.IsEnemyGroup())
            {
                return;
            }

            var productionGauge = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/BattleUIProductionGauge",
                BattleUIController.BattleUILayer.Other);
            sortieGauge = productionGauge.GetComponent<BattleUIProductionGauge>();
            sortieGauge.IsNoUpdateScale = false;
            var widget = sortieGauge.Widget;
            // Anchors the widget to this building's object so the gauge follows it on screen.
            NGUIToolsAOE.SetWidgetAnchorsToGameObjectNotRenderer(widget, CachedGameObject);

            // Spawned hidden; ShowSortieGauge makes it visible.
            productionGauge.SetActive(false);
        }

        protected void UpdateSortieGauge()
        {
            if (sortieGauge == null)
            {
                return;
            }
            // No producing object means nothing is being sent out, so the gauge is hidden.
            var productingObject = BuildingModel.ProductingObject;
            if (productingObject == null)
            {
                HideSortieGauge();
                return;
            }

            sortieGauge.ProgressValue = productingObject.SortieProgress;

            // Seconds are rounded up, so 2.1 remaining shows as 3 and the label reaches 0 only at
            // the end.
            var remainTime = Mathf.CeilToInt(productingObject.SortieRemainingTime);
            sortieGauge.RemainingTimeLabel = TimeFormat.BuildingTime(remainTime);
            // Reserve icons are rebuilt from the current reserve IDs on every update.
            List<int> currentKinds = ReserveAction.GetReserveIds(BuildingModel);
            sortieGauge.SetReserveIcon(currentKinds);
        }

        protected void PopBuildingDamageEffect()
        {
            // HPPercent is compared as a fraction: at 0.75 or above nothing happens, [0.5,0.75) is
            // Small, [0.25,0.5) Medium, above 0 and below 0.25 Large; e.g. 0.3 gives Medium. At 0
            // no effect is chosen here.
            float percent = (float)BuildingModel.HPPercent;
            if (percent >= 0.75f)
            {
                // Returning here leaves any earlier fire effect and damageStatus as they were.
                return;
            }
            if (percent >= 0.5f)
            {
                SpawnDamageEffect(BuildingDamageStatus.Small);
            }
            else if (percent >= 0.25f)
            {
                SpawnDamageEffect(BuildingDamageStatus.Medium);
            }
            else if (percent > 0.0f)
            {
                SpawnDamageEffect(BuildingDamageStatus.Large);
            }
        }

        // clear resources

        protected override void OnDestroy()
        {
            // Unhooks the status callback so the model no longer calls into this destroyed view.
            if (BuildingModel != null)
            {
                BuildingModel.OnBuildingStatusChanged = null;
            }

            // The resource effect may still be running when the object is destroyed before its
            // timer fires.
            if (brBuildingEffect != null)
            {
                brBuildingEffect.Dispose();
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Puts up the view of a building: its model under the buildings' root, its underlay, the
        /// construction model while it is being built, the sortie gauge of the buildings that send
        /// units out, and the AI of the castle and the watchtowers.
        /// </summary>
        public static MilitaryCenter Create(BattleBuildingModel model)
        {
            var param = model.BuildingParameter;
            GameObject bundleModel;
            GameObject root = CreateBuildingModel(param.GraphicName, out bundleModel, model.Position, param.BuildingScale);
            // The name carries group id and model key, which tells buildings apart in the
            // hierarchy.
            root.name = string.Format("Building({0}_{1})", model.GroupId, model.ModelKey);

            MilitaryCenter center;
            // Garrisons and watchtowers get their subclass component; every other type uses
            // MilitaryCenter itself.
            switch (param.buildingType)
            {
                case Sisters.BattleBuildingType.garrison:
                    center = GetSpecifiedComponent<Garrison>(root);
                    break;
                case Sisters.BattleBuildingType.watchtower:
                    center = GetSpecifiedComponent<WatchTower>(root);
                    break;
                default:
                    center = GetSpecifiedComponent<MilitaryCenter>(root);
                    break;
            }
            // Order matters: the model reference is needed by CreateBuildingUnderlay, SetParent
            // finds ScaleRoot for CreateConstructionObject, and LinkDataModel sets BuildingModel
            // and isGarrison, which both later steps read.
            center.assetBundleModel = bundleModel;
            center.parent = root;
            center.SetParent(root);
            center.LinkDataModel(model);
            center.CreateBuildingUnderlay(model);
            // Finished buildings skip the construction model, so constructionObject stays null for
            // them.
            if (!model.IsCompletion())
            {
                center.CreateConstructionObject(center.ScaleRoot);
            }
            var type = param.buildingType;
            // Only garrisons and watchtowers run an AI tree.
            if (type == Sisters.BattleBuildingType.garrison || type == Sisters.BattleBuildingType.watchtower)
            {
                center.InitAiTree("ai-building.unity3d|ai-building");
            }
            if (type == Sisters.BattleBuildingType.garrison || type == Sisters.BattleBuildingType.frontline || type == Sisters.BattleBuildingType.siege_workshop)
            {
                center.CreateSortieGauge();
            }
            center.InitGameObject();
            return center;
        }

        // Util

        protected override void LinkDataModel(BattleBasicModel battleModel)
        {
            // The cast leaves BuildingModel null for non-building models, yet targeting is still
            // registered.
            base.LinkDataModel(battleModel);
            BuildingModel = battleModel as BattleBuildingModel;
            if (BuildingModel != null)
            {
                BuildingModel.SetOnAttack(OnAttack);
                // Assignment, not +=, so this view replaces any earlier status listener; OnDestroy
                // clears it again.
                BuildingModel.OnBuildingStatusChanged = OnStatusShift;
            }
            RegisterTargetableObject(this);
            InitTargetCursor(battleModel);
            isGarrison = this is Garrison;
        }

        protected override void SetParent(GameObject child, GameObject parent = null)
        {
            // Without an explicit parent the building goes under the shared BuildingsRoot, as
            // Create does.
            if (parent == null)
            {
                parent = BuildingsRoot;
            }
            var ct = child.transform;
            ct.parent = parent.transform;
            // Finds the child named "scale" made by CreateBuildingModel, so these two methods
            // depend on that name.
            ScaleRoot = ct.FindChild("scale");
        }

        /// <summary>
        /// Builds root and "scale" child, spawns the bundle's "model" asset under the child and
        /// sizes a box collider on the root to the footprint, which is 40 units times
        /// buildingScale.
        /// </summary>
        protected static GameObject CreateBuildingModel(string bundleMapName,
            out GameObject assetBundleModel,
            Vector3 spawnPosition,
            float buildingScale = 1.6f)
        {
            // Root->Scaleの2枚構造で建物モデルを作成し返す
            var root = new GameObject();
            var rt = root.transform;
            rt.localPosition = spawnPosition;

            var scale = new GameObject("scale");
            var t = scale.transform;

            // 指定サイズで親オブジェクトの中心位置から拡大した際に外側に拡大するようオフセットの計算を行い原点位置を補正
            float displacement = 40.0f * (2.0f - buildingScale) * 0.5f;
            t.parent = rt;
            t.localPosition = new Vector3(displacement, 0.0f, displacement);
            t.localScale = Vector3.one * buildingScale;

            // アセットバンドルにマップ名終わりに .unity3d とつく
            string bundleUrl = bundleMapName + ".unity3d";

            // アセットバンドル内のアセット名が "model" という決りになっている
            const string type = "model";
            string assetUrl = bundleUrl + "|" + type;

            // A synchronous load is queued only when the asset is not already reserved and its
            // bundle is known; otherwise Spawn relies on what is loaded.
            if (!ResourceManager.ReserveIfContains(assetUrl))
            {
                if (ResourceManager.Contains(bundleUrl))
                {
                    ResourceManager.AddLoadRequest(assetUrl, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
                }
            }
            GameObject model = ResourceManager.Spawn(assetUrl, t, CategoryEnum.Battle);

            // The root tree is set to Building first, then the model is overridden to Invisible;
            // it becomes Building again only when OnStatusShift handles Completion.
            Utility.SetLayerRecursively(root, LayerConst.Building);
            Utility.SetLayerRecursively(model, LayerConst.Invisible);

            assetBundleModel = model;

            // Example: scale 1.6 gives size 64, so the collider is 64×32×64 centred at (32,16,32),
            // resting on the ground and starting at the root origin.
            float size = 40.0f * buildingScale;
            float offset = size * 0.5f;
            var boxCollider = GetSpecifiedComponent<BoxCollider>(root);
            boxCollider.center = new Vector3(offset, size * 0.25f, offset);
            boxCollider.size = new Vector3(size, offset, size);

            return root;
        }

        /// <summary>
        /// Adds the colored underlay when one is configured, binds the BuildingLine, and caches the
        /// path collider and animators of the model.
        /// </summary>
        protected void CreateBuildingUnderlay(BattleBasicModel model)
        {
            var parameterModel = model.ParameterModel as BattleBuildingParameterModel;

            // 建物アンダーレイ作成
            var underlayMapName = parameterModel.UnderlayBundleName;
            var underlayBundleName = DMUtility.GetAssetBundlePath(underlayMapName);
            if (!string.IsNullOrEmpty(underlayBundleName))
            {
                // ユニット配色
                int campID = DataModel.BattleCondition.MyArmy.Civ;
                if (model.IsEnemyGroup())
                {
                    campID = DataModel.BattleCondition.EnemyArmy.Civ;
                }

                // Buildings outside the player group take the enemy color, which picks both
                // texture and shared material.
                var colorType = (UnitMaterialManager.ColorType)(model.IsPlayerGroup()
                                    ? UnitMaterialManager.ColorType.Player
                                    : UnitMaterialManager.ColorType.Enemy);

                // マップオブジェクトはプレイヤー側かエネミー側に所属という縛りがある
                // モデル
                string underlayModelUrl =
                    DMUtility.AssetBundlePathOf(underlayBundleName, "model");

                // テクスチャ
                string underlayTexturePath =
                    DMUtility.AssetBundlePathOf(underlayBundleName, "tex-" + colorType.ColorTypeName());
                // Model and texture are each queued for a synchronous load only if the bundle is
                // known and the asset is not reserved yet.
                if (ResourceManager.Contains(underlayBundleName))
                {
                    if (ResourceManager.ReserveIfContains(underlayModelUrl) == false)
                    {
                        ResourceManager.AddLoadRequest(underlayModelUrl, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
                    }
                }
                if (ResourceManager.Contains(underlayBundleName))
                {
                    if (ResourceManager.ReserveIfContains(underlayTexturePath) == false)
                    {
                        ResourceManager.AddLoadRequest<Texture2D>(underlayTexturePath, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
                    }
                }
                // Spawned under this building's transform on the Invisible layer; Completion moves
                // it to Building through buildingLine.
                var underlayInstance = ResourceManager.Spawn(underlayModelUrl, CachedTransform, CategoryEnum.Battle);
                Utility.SetLayerRecursively(underlayInstance, LayerConst.Invisible);

                var underlayRenderers = underlayInstance.GetComponentsInChildren<Renderer>();

                // テクスチャが変更されてなかったら生成し、変更されていたら生成したものを返す.
                // 共通の素材のため外部で共有する.
                Material mat = UnitMaterialManager.Instance.GetUnitMaterial(colorType, underlayTexturePath);
                if (mat == null)
                {
                    // A copy of the first renderer's material gets the color texture and is
                    // registered for later buildings.
                    mat = Instantiate(underlayRenderers[0].material) as Material;
                    mat.mainTexture = ResourceManager.Get<Texture2D>(underlayTexturePath);
                    UnitMaterialManager.Instance.RegisterUnitMaterial(colorType, underlayTexturePath, mat);
                }

                for (int i = 0, length = underlayRenderers.Length; i < length; ++i)
                {
                    // sharedMaterial lets all renderers use the one registered material instead of
                    // each getting a copy.
                    underlayRenderers[i].sharedMaterial = mat;
                }
                buildingLine = GetSpecifiedComponent<BuildingLine>(underlayInstance);
                buildingLine.Initialize(model, parameterModel.BuildingScale);

                // floorAnim exists only with an underlay; PlayCollapseAnimation and
                // DestroyDisplayObject use it to know that.
                floorAnim = underlayInstance.GetComponentInChildren<Animator>();
            }
            else
            {
                // Without an underlay the line is taken from the building model, so it is released
                // together with assetBundleModel.
                buildingLine = GetSpecifiedComponent<BuildingLine>(assetBundleModel);
                buildingLine.Initialize(model, parameterModel.BuildingScale);
            }

            // Clears the collapse guard for this newly built view.
            isStartCollapseAnime = false;

            // Only the first BoxCollider on the PathCollision layer is kept.
            var boxes = assetBundleModel.GetComponentsInChildren<BoxCollider>();
            for (int i = 0, length = boxes.Length; i < length; ++i)
            {
                BoxCollider box = boxes[i];
                if (box.gameObject.layer == LayerConst.PathCollision)
                {
                    pathCollider = box;
                    break;
                }
            }

            buildingAnim = assetBundleModel.GetComponentInChildren<Animator>();
        }

        protected void StartCollapseAnime()
        {
            // A collapse runs once, and not at all after the battle has finished.
            if (isStartCollapseAnime || BattleWinLoseConditionModel.IsFinish)
            {
                return;
            }
            // 自壊の場合
            if (BuildingModel.IsOwnDestruction)
            {
                PlayOwnDemolishAnimation();
            }
            else
            {
                PlayCollapseAnimation();
            }
        }

        protected virtual void OnAttack()
        {
        }

        /// <summary>
        /// Spawns the construction model of a fixed bundle, colors it through the shared material
        /// cache and attaches it at the origin of root with unit scale.
        /// </summary>
        protected void CreateConstructionObject(Transform root)
        {
            var parameterModel = BuildingModel.ParameterModel as BattleBuildingParameterModel;

            // 建設中オブジェクト生成
            // ユニット配色
            var colorType =
                (UnitMaterialManager.ColorType)(BuildingModel.IsPlayerGroup()
                    ? UnitMaterialManager.ColorType.Player
                    : UnitMaterialManager.ColorType.Enemy);
            // モデル
            const string constructionBundlePath = "building-under-construction-4x4-b.unity3d";
            const string constructionModelUrl = constructionBundlePath + "|model";
            // テクスチャ
            string constructionTexUrl = constructionBundlePath + "|tex-"
                                        + colorType.ColorTypeName();
            if (ResourceManager.Contains(constructionBundlePath))
            {
                if (ResourceManager.ReserveIfContains(constructionModelUrl) == false)
                {
                    ResourceManager.AddLoadRequest(constructionModelUrl, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
                }
            }
            if (ResourceManager.Contains(constructionBundlePath))
            {
                if (ResourceManager.ReserveIfContains(constructionTexUrl) == false)
                {
                    ResourceManager.AddLoadRequest<Texture2D>(constructionTexUrl, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
                }
            }
            // Spawned without a parent and attached below, once its material and layer are set.
            constructionObject = ResourceManager.Spawn(constructionModelUrl, null);
            constructionRenderers = constructionObject.GetComponentsInChildren<Renderer>();

            // エネミー、プレイヤーで分離したとき.
            Material mat = UnitMaterialManager.Instance.GetUnitMaterial(colorType, constructionTexUrl);
            if (mat == null)
            {
                mat = Instantiate(constructionRenderers[0].material) as Material;
                mat.mainTexture = ResourceManager.Get<Texture2D>(constructionTexUrl);
                UnitMaterialManager.Instance.RegisterUnitMaterial(colorType, constructionTexUrl, mat);
            }

            for (int i = 0, length = constructionRenderers.Length; i < length; ++i)
            {
                constructionRenderers[i].sharedMaterial = mat;
            }
            // Registers the renderers for eyesight drawing; DeleteConstructionObject removes them
            // again.
            SetupWithinEyesightDraw(constructionRenderers);

            // レイヤー
            Utility.SetLayerRecursively(constructionObject, LayerConst.Building);

            //アタッチ
            var t = constructionObject.transform;
            t.parent = root.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;

            constructionAnim = constructionObject.GetComponent<Animator>();

            // Garrisons never trigger a path update here, and nothing happens without a path
            // collider.
            if (!isGarrison && pathCollider != null)
            {
                BattleCtrl.Instance.OnAStarPathUpdate(pathCollider.bounds);
            }
        }

        protected override void OnDestroyFromMotionEvent()
        {
            // Every collapse path ends here, and DestroyDisplayObject then tears the view down.
            base.OnDestroyFromMotionEvent();
            DestroyDisplayObject();
        }

        protected virtual void CloseRingMenu()
        {
        }

        // ポーズ -> レジューム

        protected override void Pause()
        {
            // Freezes line effect, animators and damage or collapse effect; Resume sets the same
            // things back to speed 1.
            base.Pause();

            if (buildingLine != null)
            {
                buildingLine.PauseEffect();
            }

            // 建設中オブジェクトが存在していたら
            if (constructionObject != null)
            {
                constructionAnim.speed = 0.0f;
            }
            if (buildingAnim != null)
            {
                buildingAnim.speed = 0.0f;
            }
            if (floorAnim != null)
            {
                floorAnim.speed = 0.0f;
            }
            if (buildingDamageEffect != null)
            {
                buildingDamageEffect.Pause();
            }
        }

        protected override void Resume()
        {
            base.Resume();

            if (buildingLine != null)
            {
                buildingLine.ResumeEffect();
            }

            // 建設中オブジェクトが存在していたら
            if (constructionObject != null)
            {
                constructionAnim.speed = 1.0f;
            }
            if (buildingAnim != null)
            {
                buildingAnim.speed = 1.0f;
            }
            if (floorAnim != null)
            {
                floorAnim.speed = 1.0f;
            }
            if (buildingDamageEffect != null)
            {
                buildingDamageEffect.Resume();
            }
        }

        protected override void OpenUnitThumb()
        {
            // The thumbnail is opened once and reused on later calls.
            if (buildingThumb == null)
            {
                buildingThumb = BattleBuildingThumb.Open(CachedGameObject, BuildingModel);
            }
            // Enemy thumbnails call AddShowAnti; others show the bar only.
            if (ModelAdaptor.IsEnemyGroup())
            {
                buildingThumb.AddShowAnti();
            }
            else
            {
                buildingThumb.CurrentDisplayMode = BattleUIThumbBase.DisplayMode.BarOnly;
            }
        }

        protected override void CloseUnitThumb()
        {
            if (buildingThumb == null)
            {
                return;
            }
            // Closes by model rather than by the cached thumbnail.
            BattleBuildingThumb.Close(BuildingModel);
            buildingThumb = null;
        }

        protected override void BrokenUnitThumb()
        {
            if (buildingThumb == null)
            {
                return;
            }
            // Plays the thumbnail's death state instead of closing it.
            buildingThumb.Dead(BuildingModel);
            buildingThumb = null;
        }

        private void SpawnDamageEffect(BuildingDamageStatus status)
        {
            // 同じエフェクトなら生成しない
            if (damageStatus == status)
            {
                return;
            }

            // 前のものはあればデストロイ
            if (buildingDamageEffect != null && !buildingDamageEffect.IsAlreadyDispose)
            {
                buildingDamageEffect.Dispose();
                buildingDamageEffect = null;
            }
            // Both fire loops are stopped first so that only the loop for the new level plays: A
            // for Medium, B for Large, none for Small.
            BattleSound.PlaySE("Stop_AMB_FIRE_A", CachedGameObject);
            BattleSound.PlaySE("Stop_AMB_FIRE_B", CachedGameObject);
            switch (status)
            {
                case BuildingDamageStatus.Medium:
                    BattleSound.PlaySE("Play_AMB_FIRE_A", CachedGameObject);
                    break;
                case BuildingDamageStatus.Large:
                    BattleSound.PlaySE("Play_AMB_FIRE_B", CachedGameObject);
                    break;
                default:
                    break;
            }
            damageStatus = status;

            // 生成
            buildingDamageEffect = BattleEffectManager.Instance.PopBuildingDamageEffect(ScaleRoot, damageStatus);
            buildingDamageEffect.Play();
        }

        private void OnStatusShift(BattleBuildingModel buildingModel)
        {
            switch (buildingModel.Status)
            {
                case BattleBuildingModel.BuildingStatus.Completion:
                    // Moves the model, which was Invisible until now, and the underlay to the
                    // Building layer.
                    Utility.SetLayerRecursively(parent, LayerConst.Building);
                    if (buildingLine != null)
                    {
                        Utility.SetLayerRecursively(buildingLine.CachedGameObject, LayerConst.Building);
                    }
                    // Removes the construction model before the finished building shows.
                    DeleteConstructionObject();

                    // 初回表示
                    if (this is WatchTower)
                    {
                        // A watchtower's AI object is first shown on completion.
                        aiPrefab.SetActive(true);
                    }

                    if (!isGarrison && pathCollider != null)
                    {
                        BattleCtrl.Instance.OnAStarPathUpdate(pathCollider.bounds);
                    }

                    // メニューは自身選択だけ絶対に閉じる
                    // 自分かそうでないか
                    BattleCamera camera = Camera.main.GetComponent<BattleCamera>();
                    // Completion deselects this building when it is currently picked, which closes
                    // its menu.
                    if (BattleCamera.CurrentPickedupObject == this)
                    {
                        camera.SendDeviateMessageToDisplayObject();
                    }

                    // 建設中にダメージを喰らい、半壊であった場合
                    if (buildingDamageEffect != null && !buildingDamageEffect.IsAlreadyDispose)
                    {
                        buildingDamageEffect.Dispose();
                        buildingDamageEffect = null;
                    }

                    OpenUnitThumb();
                    BattleSound.PlaySE("Stop_AMB_FIRE_A", this.gameObject);
                    BattleSound.PlaySE("Stop_AMB_FIRE_B", this.gameObject);
                    break;
                // On Breakage, the fire sounds stop, the thumbnail shows its death state, the
                // ring menu closes only if it belongs to this building, and the building collapses.
                case BattleBuildingModel.BuildingStatus.Breakage:
                    // 壊れるとエフェクトは消える
                    BattleSound.PlaySE("Stop_AMB_FIRE_A", this.gameObject);
                    BattleSound.PlaySE("Stop_AMB_FIRE_B", this.gameObject);
                    BrokenUnitThumb();
                    if (RingMenuBase.Current != null && RingMenuBase.Current.CheckOwner(buildingModel))
                    {
                        CloseRingMenu();
                    }
                    // The AI tree is removed before the collapse starts.
                    DestroyAiTree();
                    StartCollapseAnime();
                    break;
                default:
                    break;
            }
        }

        private void DeleteConstructionObject()
        {
            // Removes the renderers from eyesight drawing before the object goes.
            RemoveAddedRenderer(constructionRenderers);
            // Unspawned only when the pool manages it; the fields are cleared either way, so
            // Pause, Resume and PlayCollapseAnimation then treat the building as finished.
            if (constructionObject != null && ResourceManager.IsPoolManaged(constructionObject))
            {
                ResourceManager.Unspawn(constructionObject);
            }
            constructionObject = null;
            constructionAnim = null;
            constructionRenderers = null;
        }

        /// <summary>
        /// Releases gauges, thumbnail, map entry, animators, target effect, path area, model and
        /// line, then destroys this object.
        /// </summary>
        private void DestroyDisplayObject()
        {
            HideProductionGauge();
            if (sortieGauge != null)
            {
                var sortieGaugeCachedGameObject = sortieGauge.CachedGameObject;
                // The gauge is unspawned only while its object is still in use in the resource
                // manager.
                if (sortieGaugeCachedGameObject != null && ResourceManager.IsContainsUsed(sortieGaugeCachedGameObject))
                {
                    ResourceManager.Unspawn(sortieGaugeCachedGameObject);
                }
                sortieGauge = null;
            }
            CloseUnitThumb();

            // マップの建物情報から削除する
            BattleObjectMapInfo.AllMapRemoveBuilding(BuildingModel.Position, 8);

            // Clearing the controllers stops the collapse animators before their objects are
            // unspawned.
            if (buildingAnim)
            {
                buildingAnim.runtimeAnimatorController = null;
            }
            if (floorAnim)
            {
                floorAnim.runtimeAnimatorController = null;
            }
            if (CampaignTargetEffect != null)
            {
                CampaignTargetEffect.Delete();
                CampaignTargetEffect = null;
            }

            // Here, unlike the other path updates, garrisons are included.
            if (pathCollider != null)
            {
                BattleCtrl.Instance.OnAStarPathUpdate(pathCollider.bounds);
            }

            if (assetBundleModel != null && ResourceManager.IsPoolManaged(assetBundleModel))
            {
                ResourceManager.Unspawn(assetBundleModel);
                assetBundleModel = null;
            }

            if (buildingLine != null)
            {
                buildingLine.Finalize();
                // A non-null floorAnim means the line is on a separate underlay instance; without
                // one it was part of the model already unspawned above.
                if (floorAnim != null && ResourceManager.IsPoolManaged(buildingLine.CachedGameObject))
                {
                    ResourceManager.Unspawn(buildingLine.CachedGameObject);
                }
                buildingLine = null;
            }

            // 突っかかってしまった場合、最終的に強制終了させる.
            Destroy(gameObject);
        }

        private void PlayOwnDemolishAnimation()
        {
            // Both effect prefabs are loaded synchronously if not yet reserved, so they can spawn
            // right away.
            if (!ResourceManager.ReserveIfContains("Effects/Town/town001/town001_l_prefab"))
            {
                ResourceManager.AddLoadRequest("Effects/Town/town001/town001_l_prefab", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }
            if (!ResourceManager.ReserveIfContains("Effects/Town/town006/town006_l_prefab"))
            {
                ResourceManager.AddLoadRequest("Effects/Town/town006/town006_l_prefab", PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }
            var collapse = new BattleEffect("Effects/Town/town001/town001_l_prefab", CategoryEnum.Battle);
            var blast = new BattleEffect("Effects/Town/town006/town006_l_prefab", CategoryEnum.Battle);
            // The blast is placed under WorldRoot at twice the scale and offset (20,0,20), so it
            // outlives the building's Destroy.
            var effectRoot = new GameObject("collapse");
            var rt = effectRoot.transform;
            rt.parent = DisplayObject.WorldRoot.transform;
            rt.localScale = Vector3.one * 2;
            rt.position = ScaleRoot.transform.position + new Vector3(20, 0, 20);

            blast.Spawn(rt, Vector3.zero);
            collapse.Spawn(ScaleRoot, new Vector3(20, 0, 20));

            // At 2.2 seconds the collapse effect ends and the building is torn down; the blast
            // root is destroyed on its own at 2.7 seconds.
            BattleEffectManager.Instance.AddUnspawnTimerEvent(collapse, 2.2f, OnDestroyFromMotionEvent);
            BattleEffectManager.Instance.AddUnspawnTimerEvent(blast, 2.7f, () => Destroy(effectRoot));
            blast.Play();
            collapse.Play();
            BattleSound.PlaySE("Play_SE_TOWN006", CachedGameObject);
            // The guard is set after the effects start, which blocks a second collapse.
            isStartCollapseAnime = true;
        }

        private void PlayCollapseAnimation(Action customCallback = null)
        {
            //建設中だったら
            var anim = constructionObject != null ? constructionAnim : buildingAnim;
            // Without an animator nothing happens and the guard stays false, so a later call can
            // still start a collapse.
            if (anim)
            {
                BattleEffect collapseEffect = null;

                // A collapse effect is spawned only for finished buildings: ba063 for garrisons,
                // the "d" variant of ba050 for others.
                if (constructionObject == null)
                {
                    string bundleName = isGarrison
                        ? "Effects.unity3d|Effects/Battle/ba063/ba063_prefab"
                        : string.Format("Effects.unity3d|Effects/Battle/ba050/ba050_{0}_prefab", "d");
                    if (!ResourceManager.ReserveIfContains(bundleName))
                    {
                        ResourceManager.AddLoadRequest(bundleName, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
                    }
                    collapseEffect = new BattleEffect(bundleName, CategoryEnum.Battle);
                    collapseEffect.Spawn(ScaleRoot, Vector3.zero);
                    if (isGarrison)
                    {
                        // 空の爆発を拡張に合わせて表示非表示
                        var sky = collapseEffect.CachedTransform.FindChild("ray06");
                        // The sky ray is shown only when a custom callback is given, as in
                        // PlayLastConditionCollapsedAnimation.
                        sky.gameObject.SetActive(customCallback != null);
                    }
                }

                var anime = GetSpecifiedComponent<MilitaryUnitAnimation>(anim.gameObject);

                // Without a callback the motion event goes straight to teardown; with one, the
                // collapse effect is disposed, the callback runs, then teardown.
                if (customCallback == null)
                {
                    anime.SetOnDestroyFromMotionEvent(OnDestroyFromMotionEvent);
                }
                else
                {
                    anime.SetOnDestroyFromMotionEvent(() =>
                        {
                            if (collapseEffect != null && !collapseEffect.IsAlreadyDispose)
                            {
                                collapseEffect.Dispose();
                            }
                            customCallback();
                            OnDestroyFromMotionEvent();
                        });
                }

                // Swapping in the shared collapse controller starts the collapse motion; the speed
                // is reset to 1 because Pause may have set it to 0.
                anim.runtimeAnimatorController = collapseAnimeController;
                anim.speed = 1.0f;

                if (floorAnim)
                {
                    floorAnim.runtimeAnimatorController = collapseFloorAnimeController;
                    floorAnim.speed = 1.0f;

                    GetSpecifiedComponent<MilitaryUnitAnimation>(floorAnim.gameObject);
                }

                isStartCollapseAnime = true;

                // 火災エフェクトが残っていたら破棄
                if (buildingDamageEffect != null)
                {
                    buildingDamageEffect.Dispose();
                    buildingDamageEffect = null;
                }
                if (collapseEffect != null)
                {
                    collapseEffect.Play();
                    // The timer removes the collapse effect after its Duration.
                    BattleEffectManager.Instance.AddUnspawnTimerEvent(collapseEffect, collapseEffect.Duration);
                    BattleSound.PlaySE(isGarrison ? "Play_SE_BREAK_EXPLOSION" : "Play_SE_BREAK_BUILDING",
                        this.gameObject);
                }
                // Stored as the damage effect so Pause and Resume also reach the collapse effect;
                // null when the building was unfinished.
                buildingDamageEffect = collapseEffect;
            }
        }

        /// <summary>
        /// Builds the four edges of a square on y = 0, 80 units wide regardless of BuildingScale,
        /// centred on the collider bounds.
        /// </summary>
        private void CreateSegments()
        {
            segments = new Segment[4];

            var bounds = collider.bounds;
            const float halfLine = 40.0f;
            var vertices = new[]
            {
                new Vector3(bounds.center.x - halfLine, 0.0f, bounds.center.z - halfLine),
                new Vector3(bounds.center.x + halfLine, 0.0f, bounds.center.z - halfLine),
                new Vector3(bounds.center.x + halfLine, 0.0f, bounds.center.z + halfLine),
                new Vector3(bounds.center.x - halfLine, 0.0f, bounds.center.z + halfLine)
            };
            // Edge i runs from vertex i to i+1, and the last edge wraps back to vertex 0 to close
            // the square.
            for (int i = 0, count = segments.Length; i < count; ++i)
            {
                int index = i + 1;
                if (index == count)
                {
                    index = 0;
                }
                segments[i] = new Segment(vertices[i], vertices[index]);
            }
        }
    }
}

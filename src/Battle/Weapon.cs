/*
 * Links a siege weapon's battle model to its Unity object. Create builds the mesh object, then
 * InitComponent attaches the Weapon component, links the model, sets up animation and AI,
 * subscribes to status changes and records the pair in a static lookup. Status events drive the
 * lifecycle: sortie snaps the unit onto the path graph, makes it visible and opens its thumbnail;
 * cancel destroys it; death stops the AI and breaks the thumbnail. Each frame OnUpdate copies the
 * model's position and facing and sets enemy thumbnail visibility from eyesight. Taps move the
 * thumbnail layer and toggle the shared unit-control flag.
 */
namespace Battle
{
    using Battle.UI;
    using BattleModel;
    using DataModel;
    using Pathfinding;
    using Sisters;
    using System.Collections.Generic;
    using UnityEngine;

    public class Weapon : MovableUnit
    {
        private BattleWeaponModel weaponModel;
        public override BattleUIThumbBase Thumb => this.weaponThumb;
        protected BattleWeaponModel WeaponModel => this.weaponModel;
        /// <summary>
        /// Shared by all weapons: Initialize empties it, InitComponent adds entries and OnDestroy
        /// removes them.
        /// </summary>
        private static Dictionary<BattleBasicModel, Weapon> weaponMap = new Dictionary<BattleBasicModel, Weapon>();
        private BattleWeaponThumb weaponThumb;
        /// <summary>
        /// Guards InitSortie so the snap onto the graph happens only on the first sortie.
        /// </summary>
        private bool isInitSortie;
        private AvoidanceUnit avoidanceUnit;
        private BattleWeaponParameterModel weaponParam;
        public static void Initialize()
        {
            weaponMap.Clear();
        }
        /// <summary>
        /// InitComponent works on the object returned by CreateWeaponModel, so the two calls stay
        /// in this order.
        /// </summary>
        public static void Create(BattleWeaponModel weaponModel)
        {
            GameObject weaponGameObject = CreateWeaponModel(weaponModel);
            InitComponent(weaponModel, weaponGameObject);
        }
        /// <summary>
        /// Returns null for a model never registered or already removed, since TryGetValue leaves
        /// the out value at its default.
        /// </summary>
        public static Weapon GetWeaponGameObject(BattleBasicModel battleModel)
        {
            Weapon weapon = null;
            weaponMap.TryGetValue(battleModel, out weapon);
            return weapon;
        }
        /// <summary>
        /// Selection moves the thumbnail into the SelectedThumbnail layer; OnDeviateOutOfSelect
        /// puts it back into its own PanelLayer.
        /// </summary>
        public override void OnSimpleTap()
        {
            base.OnSimpleTap();
            if (this.weaponThumb != null)
            {
                BattleUIController.Instance.ChangeLayer(this.weaponThumb.CachedTransform, BattleUIController.BattleUILayer.SelectedThumbnail);
            }
            // The anti display is only shown while the player weapon has an open thumb.
            if (ModelAdaptor.IsPlayerGroup())
            {
                if (this.weaponThumb != null)
                {
                    this.weaponThumb.ShowAnti();
                }
                // Shared static flag that OnDeviateOutOfSelect clears again.
                DisplayObject.IsUnitControl = true;
            }
        }
        /// <summary>
        /// Reverses OnSimpleTap: hides the anti display for player weapons, returns the thumbnail
        /// to its panel layer and clears the unit-control flag if set.
        /// </summary>
        public override void OnDeviateOutOfSelect()
        {
            base.OnDeviateOutOfSelect();

            if (this.weaponThumb != null)
            {
                if (ModelAdaptor.IsPlayerGroup())
                {
                    this.weaponThumb.HideAnti(ModelAdaptor.BattleDataModel);
                }
                BattleUIController.Instance.ChangeLayer(this.weaponThumb.CachedTransform, this.weaponThumb.PanelLayer);
            }

            if (ModelAdaptor.IsPlayerGroup() && DisplayObject.IsUnitControl == true)
            {
                DisplayObject.IsUnitControl = false;
            }
        }
        protected override void OnUpdate()
        {
            // Statuses not listed, such as SortieCancel, get no position sync for the frame.
            var weaponModel = ModelAdaptor.BattleDataModel as BattleWeaponModel;
            switch (weaponModel.Status)
            {
                case BattleWeaponModel.WeaponStatus.Preparing:
                    this.PreparedUpdate();
                    break;
                case BattleWeaponModel.WeaponStatus.Sortying:
                    this.SortieUpdate();
                    break;
                case BattleWeaponModel.WeaponStatus.Dead:
                    break;
            }

            // Eyesight drawing runs in every status, before the early return for weapons that are
            // not sortying.
            UpdateWithinEyesightDraw();

            if (this.WeaponModel.IsSortying() == false)
            {
                return;
            }
            // Enemy weapons show only a bar while inside the player army's eyesight and nothing
            // otherwise; player thumbnails are not changed here.
            if (ModelAdaptor.IsEnemyGroup() && this.weaponThumb != null)
            {
                if (this.WeaponModel.IsWithinEyesight(BattleCondition.MyArmy.GroupID) == true)
                {
                    this.weaponThumb.CurrentDisplayMode = BattleUIThumbBase.DisplayMode.BarOnly;
                }
                else
                {
                    this.weaponThumb.CurrentDisplayMode = BattleUIThumbBase.DisplayMode.None;
                }
            }
        }
        protected override void OnDestroy()
        {
            // Unsubscribes so the model stops calling into this component once it is destroyed.
            this.WeaponModel.OnWeaponStatusChanged -= this.OnStatusShift;

            this.HideProductionGauge();
            if (weaponMap.ContainsKey(ModelAdaptor.BattleDataModel) == true)
            {
                weaponMap.Remove(ModelAdaptor.BattleDataModel);
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Emits one effect per current target, from the weapon's center plus offsetPos to the
        /// target's center.
        /// </summary>
        public override void ThrowEffectEmit(int effectType, Vector3 offsetPos)
        {
            var fromPos = this.WeaponModel.CenterPosition + offsetPos;
            List<BattleBasicModel> targets = this.WeaponModel.AttackTargets;
            for (int i = 0, max = targets.Count; i < max; i++)
            {
                var model = targets[i];
                var toPos = model.CenterPosition;
                // For buildings the end point gets a random XZ offset scaled by 20 and a fixed
                // height of 20, spreading hits over the building instead of one point.
                if (model is BattleBuildingModel)
                {
                    float randomRadius = 20f;
                    toPos = toPos + RandomExtra.insideUnitCircleXZ * randomRadius;
                    var y = 20f;
                    toPos.y = y;
                }
                DMUtility.AttackEffectEmit(WeaponModel.WeaponSiegeType, fromPos, toPos);
            }
        }

        protected static Weapon InitComponent(BattleWeaponModel weaponModel, GameObject weaponObject)
        {
            // Order matters: LinkDataModel sets weaponModel, which the subscription below reads
            // through WeaponModel, and InitAiTree creates the constraint that InitSortie later
            // casts to AreaNNConstraint.
            var param = weaponModel.ParameterModel as BattleWeaponParameterModel;
            Weapon weapon = DisplayObject.GetSpecifiedComponent<Weapon>(weaponObject);
            weapon.SetParent(weaponObject, null);
            weapon.InitTargetCursor(weaponModel);
            weapon.LinkDataModel(weaponModel);
            weapon.InitAnimation(weaponObject, param.MotionEventData);
            weapon.InitAiTree($"ai-weapon.unity3d|ai-weapon");
            weapon.InitGameObject();

            weapon.WeaponModel.OnWeaponStatusChanged += weapon.OnStatusShift;
            // A model that is already registered keeps its first Weapon; the new one is still
            // subscribed and returned.
            if (weaponMap.ContainsKey(weaponModel) == false)
            {
                weaponMap.Add(weaponModel, weapon);
            }

            return weapon;
        }

        protected static GameObject CreateWeaponModel(BattleWeaponModel weaponModel)
        {
            var weaponParam = weaponModel.ParameterModel as BattleWeaponParameterModel;
            var graphicName = weaponParam.GraphicName;
            var textureName = weaponParam.TestureName;
            // Group 0 is drawn blue and every other group red.
            var colorType = weaponModel.GroupId == 0 ? UnitMaterialManager.ColorType.Blue : UnitMaterialManager.ColorType.Red;

            // The name comes from the group and model key, for example group 1 and key 5 give
            // "Weapon(1_5)".
            GameObject weaponGameObject = new GameObject(string.Format("Weapon({0}_{1})", weaponModel.GroupId, weaponModel.ModelKey));

            var unitMaterialManager = UnitMaterialManager.Instance;
            unitMaterialManager.CreateUnitModel(graphicName, textureName, HorseModelType.none, HorseTextureType.none, weaponGameObject, colorType);

            var sphereCollider = DisplayObject.GetSpecifiedComponent<SphereCollider>(weaponGameObject);
            sphereCollider.center = Vector3.zero;
            sphereCollider.radius = 50f;

            // The object starts on the Invisible layer; OnStatusShift moves it to Character when
            // the weapon sorties.
            Utility.SetLayerRecursively(weaponGameObject, LayerConst.Invisible);
            return weaponGameObject;
        }

        protected override void LinkDataModel(BattleBasicModel battleModel)
        {
            base.LinkDataModel(battleModel);

            // The as cast leaves weaponModel null for a non-weapon model, which skips the
            // parameter and motion handler setup.
            this.weaponModel = battleModel as BattleWeaponModel;
            if (this.weaponModel != null)
            {
                weaponParam = weaponModel.ParameterModel as BattleWeaponParameterModel;
                this.weaponModel.SetOneChangeMotionStateHandler(this.OnChangeMotionState);
            }
        }

        protected override string GetMotionResourceName()
        {
            return DMUtility.GetAnimationControllerResourcePath(weaponParam.GraphicName);
        }

        private void InitSortie()
        {
            if (this.isInitSortie == true)
            {
                return;
            }
            this.isInitSortie = true;

            //配置する座標を修正する
            if (AOEPathFinder.Instance != null)
            {
                // Snaps to the nearest node the constraint allows and sets both Position and
                // TargetPosition to it, so SortieUpdate sees no pending turn; that node then
                // becomes the constraint's start. With no path finder, the position stays
                // unchanged but the flag is still set.
                Vector3 nearPos = AOEPathFinder.Instance.GetNearestPosition(ModelAdaptor.Position, this.putableNnConstraint, true);
                ModelAdaptor.BattleDataModel.Position = nearPos;
                ModelAdaptor.BattleDataModel.TargetPosition = nearPos;
                Pathfinding.GraphNode node = AOEPathFinder.Instance.GetNode(nearPos, this.putableNnConstraint).node;
                (this.putableNnConstraint as Pathfinding.AreaNNConstraint).SetStart(node);
            }
        }

        protected void PreparedUpdate()
        {
            this.SetPosition(ModelAdaptor.Position);

        }

        protected void SortieUpdate()
        {
            this.SetPosition(ModelAdaptor.Position);
            // Rotation is set only when the target differs from the position, because LookRotation
            // of a zero vector has no direction.
            if (ModelAdaptor.TargetPosition != ModelAdaptor.Position)
            {
                this.SetRotation(Quaternion.LookRotation(ModelAdaptor.TargetPosition - ModelAdaptor.Position));
            }
            this.HideProductionGauge();
        }

        // 専用命令により死につつあるモデルをフィールドから完全に(記憶的に)取り除きます。
        protected override void OnDestroyFromMotionEvent()
        {
            base.OnDestroyFromMotionEvent();

            // CacheManagerに預けているならその処理をします。
            var unitTransform = this.CachedTransform.Find("unit(Clone)");
            // The pooled mesh child goes back to the pool first, so it is not destroyed along with
            // this object.
            if (unitTransform != null && unitTransform.gameObject != null && ResourceManager.IsPoolManaged(unitTransform.gameObject))
            {
                ResourceManager.Unspawn(unitTransform.gameObject);
            }
            // Unity defers Destroy to the end of the frame, so the avoidance cleanup below still
            // runs.
            Destroy(this.gameObject);

            // 回避モード用ユニットを取り除くならば
            if (avoidanceUnit != null && AvoidanceManager.Instance != null)
            {
                AvoidanceManager.Instance.RemoveAgent(avoidanceUnit);
                avoidanceUnit = null;
            }
        }

        protected override void OpenUnitThumb()
        {
            // The thumbnail is opened once and reused; player weapons show a bar and enemy weapons
            // get the anti display added.
            if (this.weaponThumb == null)
            {
                this.weaponThumb = BattleWeaponThumb.Open(this.CachedGameObject, this.WeaponModel);
            }
            if (ModelAdaptor.IsPlayerGroup())
            {
                this.weaponThumb.CurrentDisplayMode = BattleUIThumbBase.DisplayMode.BarOnly;
            }
            else
            {
                this.weaponThumb.AddShowAnti();
            }
        }
        protected override void CloseUnitThumb()
        {
            if (this.weaponThumb == null)
            {
                return;
            }
            BattleWeaponThumb.Close(this.WeaponModel);
            this.weaponThumb = null;
        }
        /// <summary>
        /// Unlike CloseUnitThumb, this ends the thumbnail through Dead; both clear the field, so
        /// later calls return early.
        /// </summary>
        protected override void BrokenUnitThumb()
        {
            if (this.weaponThumb == null)
            {
                return;
            }
            this.weaponThumb.Dead(this.WeaponModel);
            this.weaponThumb = null;
        }

        private void OnChangeMotionState(BattleMilitaryModel.MotionState changeState)
        {
            switch (changeState)
            {
                case BattleMilitaryModel.MotionState.Idle:
                    this.unitMotion.PlayIdle();
                    break;
                case BattleMilitaryModel.MotionState.Walk:
                    this.unitMotion.PlayWalk();
                    break;
                case BattleMilitaryModel.MotionState.Run:
                    this.unitMotion.PlayMove();
                    break;
                case BattleMilitaryModel.MotionState.Attack:
                    // Turns toward the first target only when the squared distance exceeds 0.0001,
                    // a length above 0.01, which keeps a near-zero vector out of LookRotation.
                    if (this.WeaponModel.AttackTargets != null && this.WeaponModel.AttackTargets.Count > 0)
                    {
                        Vector3 toPos = this.WeaponModel.AttackTargets[0].CenterPosition;
                        Vector3 dir = toPos - this.WeaponModel.CenterPosition;
                        if (Vector3.SqrMagnitude(dir) > 0.0001f)
                        {
                            this.SetRotation(Quaternion.LookRotation(dir));
                        }
                    }
                    this.unitMotion.PlayAttack();
                    break;
                case BattleMilitaryModel.MotionState.Death:
                    this.unitMotion.PlayDead();
                    break;
            }
        }

        private void OnStatusShift(BattleWeaponModel weaponModel)
        {
            switch (weaponModel.Status)
            {
                case BattleWeaponModel.WeaponStatus.Sortying:
                    {
                        // InitSortie runs before the layer change, AI activation and thumbnail, so
                        // the unit is already placed on the graph when it becomes visible and its
                        // AI starts.
                        this.InitSortie();

                        Utility.SetLayerRecursively(this.CachedGameObject, LayerConst.Character);
                        this.aiPrefab.SetActive(true);
                        this.OpenUnitThumb();
                        break;
                    }
                case BattleWeaponModel.WeaponStatus.SortieCancel:
                    {
                        this.SortieCancel();
                        break;
                    }
                case BattleWeaponModel.WeaponStatus.Dead:
                    {
                        this.DestroyAiTree();
                        this.BrokenUnitThumb();
                        break;
                    }
            }
        }

        private void SortieCancel()
        {
            this.DestroyAiTree();
            // Cancel removes the whole object at once; unlike death, no thumbnail call is made
            // here.
            Destroy(this.CachedGameObject);

            // 回避モード用ユニットを取り除くならば
            if (avoidanceUnit != null && AvoidanceManager.Instance != null)
            {
                AvoidanceManager.Instance.RemoveAgent(avoidanceUnit);
                avoidanceUnit = null;
            }
        }

        protected override void InitAiTree(string prefabName)
        {
            base.InitAiTree(prefabName);
            // Nearest-node lookups through this constraint, such as the one in InitSortie, return
            // only walkable nodes in the EnableArea area; path start and end points snap to nodes.
            this.putableNnConstraint = new AreaNNConstraint(10f)
            {
                constrainWalkability = true,
                constrainAroundArea = false,
                constrainAroundWalkability = false,
                constrainAroundTags = true,
                walkable = true,
                constrainArea = true,
                area = (int)AOEPath.EnableArea,
            };
            Path.Seeker.startEndModifier.exactStartPoint = StartEndModifier.Exactness.SnapToNode;
            Path.Seeker.startEndModifier.exactEndPoint = StartEndModifier.Exactness.SnapToNode;
        }
    }
}

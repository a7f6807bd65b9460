/*
 * Shows and drives one hero unit in battle: it is built over several frames by a creation
 * coroutine, then follows its data model through sortie, cancel and death. A hero is queued with
 * Create, stepped by CreateUpdate, and once finished it is registered in a static map that other
 * heroes read through GetHeroGameObject. After creation, model events (status shifts, damage,
 * skills, buffs) spawn effects, thumbnails and soldier actions, and ChangeHeroAI swaps the
 * behaviour tree. Each frame OnUpdate syncs the transform from the model, counts down a skipped
 * cutin and picks the enemy thumbnail mode. The static registries must be reset with Initialize or
 * Clear between battles.
 */
namespace Battle
{
    using BattleModel;
    using DataModel;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The shown code gets instances by adding this component to a new root object in
    /// InitComponents, not through the constructor.
    /// </summary>
    public class Hero : MilitaryUnit
    {
        /// <summary>
        /// Set in OnSortying only when AvoidanceManager.Instance exists; its Tag feeds the walkable
        /// tag mask, and both teardown paths remove it from the manager.
        /// </summary>
        private AvoidanceUnit avoidanceUnit;
        /// <summary>
        /// Behaviour tree spawned from the skill AI prefab in InitAiTree; for player heroes it is
        /// enabled only while auto mode is on, see StartCreate and ChangeAutoMode.
        /// </summary>
        private BehaviorDesigner.Runtime.BehaviorTree skillAI;

        /// <summary>
        /// Backing field for PickupTarget; the setter keeps each target's pickup marker in step
        /// with it.
        /// </summary>
        private DisplayObject pickupTarget;
        /// <summary>
        /// The AI that was active before the last change that went through in ChangeHeroAI;
        /// OnBuffRemove restores it when a confuse or escape buff ends.
        /// </summary>
        private HeroAIGroupID temporaryHeroAI;
        /// <summary>
        /// False while a confuse or escape buff holds; ChangeHeroAI then still updates widgets and
        /// segment length but returns before switching the AI.
        /// </summary>
        private bool canAIChange = true;
        protected GameObject parent;
        private FormationController formationController;

        /// <summary>
        /// Invocation effect and the delayed skill effect from ShowSkill3DEffect; OnUseSkillEnd
        /// disposes both and nulls them.
        /// </summary>
        private BattleEffect skillInvocationEffectObject, skillEffectObject;
        /// <summary>
        /// Indicator spawned by OnSkillAvailable; OnUpdate ticks it until it ends, Pause and Resume
        /// forward to it, and showing a skill or tearing down disposes it.
        /// </summary>
        private EffectBase skillAvailableEffect;

        private BattleUIHeroWidgets uiHeroWidgets;
        private Battle.UI.BattleHeroThumb heroThumb;

        /// <summary>
        /// Shared lookup from data model to Hero. StartCreate adds the entry as its last
        /// registration step, OnDestroy removes it, and Initialize and Clear empty it.
        /// </summary>
        private static Dictionary<BattleBasicModel, Hero> heroMap = new Dictionary<BattleBasicModel, Hero>();
        /// <summary>
        /// Creation coroutines still running; CreateUpdate advances each of them by one step per
        /// call.
        /// </summary>
        private static List<IEnumerator> createReserves = new List<IEnumerator>();
        /// <summary>
        /// Copy of the list last given to StartAttackProduction; ThrowEffectEmit aims at its first
        /// entry.
        /// </summary>
        private List<BattleBasicModel> attackTargets;
        /// <summary>
        /// At most one effect per effect type; OnBuffAdd ignores a second buff of a type already
        /// held, and OnBuffRemove disposes the entry.
        /// </summary>
        private Dictionary<Sisters.SkillEffectType, EffectBase> buffEffectObject = new Dictionary<Sisters.SkillEffectType, EffectBase>();
        /// <summary>
        /// Skill component of the cutin that is playing now, or null when none is on screen.
        /// </summary>
        private Skill executeSkillCutin;
        /// <summary>
        /// Seconds left to wait when an unseen enemy's cutin was skipped; OnUpdate counts it down
        /// and then calls OnSkillCutInEnd so the end callback still fires.
        /// </summary>
        private float noCutinDuration = 0f;
        /// <summary>
        /// False after InitAiTree and set true at the end of a player hero's sortie; ChangeHeroAI
        /// touches destination-point widgets only when it is true.
        /// </summary>
        private bool isInitSortie;
        /// <summary>
        /// True from ShowSkillCutIn until OnSkillCutInEnd; OnUpdate uses it to keep an off-screen
        /// enemy's thumbnail in Normal mode.
        /// </summary>
        private bool isShowSkillCutin;

        /// <summary>
        /// Manual aiming step: ReadyTarget sets Ready, DecideTarget sets Target, and TargetOff
        /// returns to None, cancelling soldier attacks if a target was set.
        /// </summary>
        private AimingStatus aiming;
        /// <summary>
        /// Stored by PlayLastConditionDeadMotion and called once from OnDestroyFromMotionEvent,
        /// then cleared.
        /// </summary>
        private System.Action lastConditionMotionCallback;
        private BattleHeroParameterModel heroParam;
        private GameObject motionRoot;
        /// <summary>
        /// Stored by ShowSkillCutIn and called by OnSkillCutInEnd, whether the cutin played or was
        /// skipped.
        /// </summary>
        private System.Action cutinEndCallback;
        private bool isSortieCancel;

        /// <summary>
        /// Raised by ChangeHeroAI only when the AI actually changes, with the new value.
        /// </summary>
        public event Action<HeroAIGroupID> OnHeroAIChanged;

        /// <summary>
        /// Created in StartCreate with capacity SoldierNum; soldiers are appended in index order,
        /// so list position matches the index passed to Soldier.Create.
        /// </summary>
        public List<Soldier> soldierList { get; private set; }

        public BattleHeroModel HeroModel { get; private set; }

        public HeroAIGroupID HeroAI { get; private set; }

        /// <summary>
        /// Target of this hero's pickup; assigning it moves the pickup marker between targets while
        /// leaving the marker on any target another hero of the group still aims at.
        /// </summary>
        public DisplayObject PickupTarget
        {
            get
            {
                return this.pickupTarget;
            }
            set
            {
                // The flag says whether the old target should lose its marker. Clearing to null:
                // true unless ManualTarget is set and has the old target's ModelKey. Replacing:
                // true when the keys differ. With no old target it stays false.
                bool flag = false;
                if (value == null)
                {
                    if (this.pickupTarget != null)
                    {
                        flag = ManualTarget == null;
                        if (!flag && this.pickupTarget.ModelAdaptor.BattleDataModel.ModelKey != ManualTarget.ModelAdaptor.BattleDataModel.ModelKey)
                        {
                            flag = true;
                        }
                    }
                }
                else if (this.pickupTarget != null)
                {
                    flag = this.pickupTarget.ModelAdaptor.BattleDataModel.ModelKey != value.ModelAdaptor.BattleDataModel.ModelKey;
                }
                // The new target is marked only when no other hero of this group already targets
                // it, since that hero's marker is already shown.
                if (value != null && !ExistSameTargetUnit(value))
                {
                    value.PickupAttackTarget();
                }
                // The old target is unmarked only if the flag is set and no other hero still
                // targets it. ExistSameTargetUnit reads the old target, so this must run before
                // the field is overwritten.
                if (flag && !ExistSameTargetUnit(this.pickupTarget))
                {
                    this.pickupTarget.CancelPickupAttackTarget();
                }
                this.pickupTarget = value;
            }
        }

        public override Battle.UI.BattleUIThumbBase Thumb
        {
            get
            {
                return this.heroThumb;
            }
        }


        public Hero()
        {
        }

        /// <summary>
        /// Resets the static registries before a battle; Clear also resets HeroEnumExtension.
        /// </summary>
        public static void Initialize()
        {
            Hero.heroMap.Clear();
            Hero.createReserves.Clear();
        }

        public static void Clear()
        {
            Hero.heroMap.Clear();
            Hero.createReserves.Clear();
            HeroEnumExtension.Clear();
        }

        /// <summary>
        /// Unit and animation bundle names are both derived from HeroGraphicName, so the same name
        /// is passed twice; horse model, horse texture and group id pass through unchanged.
        /// </summary>
        public static UnitMaterialManager.CreateResult CreateHeroModel(BattleHeroModel battleModel, GameObject root)
        {
            var parameters = battleModel.HeroParam;
            var unitName = DMUtility.GetHeroModelAssetBundleName(parameters.HeroGraphicName);
            var animName = DMUtility.GetHeroModelAssetBundleName(parameters.HeroGraphicName);
            return MilitaryUnit.CreateUnitModel(unitName, animName, parameters.HorseModelType, parameters.HorseTextureType, root, battleModel.GroupId);
        }

        public static void AddMilitaryUnitMotionEvent(Animator[] animators)
        {
            MovableUnit.AddMilitaryUnitAnimation(animators);
        }

        /// <summary>
        /// A null soldier is ignored.
        /// </summary>
        public void RemoveSoldier(Soldier soldier)
        {
            if (soldier != null)
            {
                soldierList.Remove(soldier);
            }
        }

        /// <summary>
        /// Nothing is built here; the coroutine is stored on the model as CreateHeroOrder so
        /// SortieCancel can take it out of the queue before it finishes.
        /// </summary>
        public static void Create(BattleHeroModel battleModel, bool isForceSortie = false)
        {
            IEnumerator enumerator = StartCreate(battleModel, isForceSortie);
            battleModel.CreateHeroOrder = enumerator;
            Hero.createReserves.Add(enumerator);
        }

        /// <summary>
        /// Advances every pending creation by one step and drops the ones that finished. The value
        /// each step yields is ignored here, so a yield only marks where one call's work ends.
        /// </summary>
        public static void CreateUpdate()
        {
            var count = Hero.createReserves.Count;
            if (count == 0)
            {
                return;
            }
            // Walks backwards so RemoveAt cannot shift entries not yet visited; with three
            // reserves, removing index 2 leaves indices 1 and 0 where they were.
            for (var index = count - 1; index > -1; index--)
            {
                if (!Hero.createReserves[index].MoveNext())
                {
                    Hero.createReserves.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Returns null for a model with no finished hero, because TryGetValue leaves the out value
        /// at its default.
        /// </summary>
        public static Hero GetHeroGameObject(BattleBasicModel battleModel)
        {
            Hero hero;
            Hero.heroMap.TryGetValue(battleModel, out hero);
            return hero;
        }

        /// <summary>
        /// Direct teardown: closes the thumbnail, drops motion, returns the pooled unit, disposes
        /// the indicator and removes the avoidance agent before destroying the object.
        /// </summary>
        public void Destroy()
        {
            CloseUnitThumb();
            DestroyUnitMotion(true);
            UnitPoolManager.ReturnHero(this.HeroModel.PoolKey);
            if (skillAvailableEffect != null)
            {
                skillAvailableEffect.Dispose();
            }
            skillAvailableEffect = null;
            if (avoidanceUnit != null && AvoidanceManager.Instance != null)
            {
                AvoidanceManager.Instance.RemoveAgent(avoidanceUnit);
                avoidanceUnit = null;
            }
            UnityEngine.Object.Destroy(gameObject);
        }

        /// <summary>
        /// After the base handling, turns the hero toward the mean centre of its attack targets;
        /// with targets at (0,0,10) and (20,0,10) it faces (10,0,10). With no targets the rotation
        /// is left as is.
        /// </summary>
        public override void OnChangeMotionState(BattleMilitaryModel.MotionState changeState)
        {
            base.OnChangeMotionState(changeState);

            var list = ModelAdaptor.BattleDataModel.AttackTargets;
            if (list.Count > 0)
            {
                var centerPos = Vector3.zero;
                for (int i = 0, max = list.Count; i < max; ++i)
                {
                    var target = list[i];
                    centerPos += target.CenterPosition;
                }
                centerPos /= list.Count;
                SetRotation(Quaternion.LookRotation(centerPos - ModelAdaptor.CenterPosition));
            }
        }

        /// <summary>
        /// Does nothing until StartAttackProduction has supplied a non-empty list.
        /// </summary>
        public override void ThrowEffectEmit(int effectType, Vector3 offsetPos)
        {
            if ( attackTargets == null || attackTargets.Count == 0 )
            {
                return;
            }
            var targetModel = attackTargets[0];

            var targetPos = targetModel.CenterPosition;
            if ( targetModel is BattleBuildingModel )
            {
                // A building target is hit at a random point up to 20 units away on the XZ plane,
                // so repeated throws spread over it.
                var randomRange = 20f;
                targetPos += RandomExtra.insideUnitCircleXZ * randomRange;
                targetPos.y = 20f;  // 建物の高さより高くないと、建物中に着弾する位置がランダムになるため。
            }

            // effectType arrives as an int and is cast to the battle effect enum.
            DMUtility.AttackEffectEmit((Sisters.BattleEffectType)effectType, CachedTransform, targetPos, offsetPos);
        }

        /// <summary>
        /// Clears the availability indicator and any leftover skill effects, then plays the cutin
        /// for active skills only, and always plays the 3D effect on this hero's own model.
        /// </summary>
        public void ShowSkillEffect(System.Action cutinEndCallback = null)
        {
            if (skillAvailableEffect != null)
            {
                skillAvailableEffect.Dispose();
            }
            skillAvailableEffect = null;

            OnUseSkillEnd();    // スキルが残っていたら消す

            if (heroParam.SkillType == Sisters.HeroSkillType.active)
            {
                ShowSkillCutIn(cutinEndCallback);   // アクティブスキル限定
            }
            ShowSkill3DEffect(HeroModel);
        }

        /// <summary>
        /// Same 3D effect for another hero's skill; the effect type, all-target flag and visibility
        /// come from target, while the effect is attached to this hero's transform.
        /// </summary>
        public void ShowSkillApplyEffect(BattleHeroModel target)
        {
            if (skillAvailableEffect != null)
            {
                skillAvailableEffect.Dispose();
            }
            skillAvailableEffect = null;
            ShowSkill3DEffect(target);
        }

        /// <summary>
        /// Spawns the cutin on the SubUI layer as a GUI-layer widget at depth 60. For an enemy
        /// outside the player's sight it is unspawned at once and only its Duration is kept, so the
        /// end callback fires later from OnUpdate.
        /// </summary>
        private void ShowSkillCutIn(System.Action callback)
        {
            isShowSkillCutin = true;
            cutinEndCallback = callback;
            var cutinObj = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/CutInEffect/battle_skill_cutin",
                BattleUIController.BattleUILayer.SubUI, true);
            if (cutinObj)
            {
                cutinObj.layer = LayerConst.GUI;

                UIWidget uniWidget = cutinObj.GetComponent<UIWidget>();
                // Depths are rewritten only when the root widget is not already at 60.
                if (uniWidget.depth != 60)
                {
                    NGUIToolsAOE.SetWidgetDepthsTo(cutinObj.transform, 60);
                }
                NGUIToolsAOE.SetUnifiedAnchorsToZero(uniWidget, uniWidget.cachedTransform.parent);
                executeSkillCutin = cutinObj.GetComponent<Skill>();

                if (ModelAdaptor.IsEnemyGroup() && !ModelAdaptor.BattleDataModel.IsWithinEyesight(BattleCondition.MyArmy.GroupID))
                {
                    // 自軍視界内でなければスキップ
                    noCutinDuration = executeSkillCutin.Duration;   // ここはまだスキルを発動してないので、SkillDataSetができないため、ここでもらう
                    ResourceManager.Unspawn(cutinObj);
                    executeSkillCutin = null;
                    return;
                }
                // Joins the sprite bundle name and the graphic name with '|', the same
                // bundle|asset form used for the other resource paths here.
                var info = "{0}|{1}".Fmt(DMUtility.HeroSpriteToAssetBundle(HeroModel.HeroGraphicName), HeroModel.HeroGraphicName);
                // OnSkillCutInEnd is passed as the completion callback so the stored
                // cutinEndCallback runs when playback finishes.
                executeSkillCutin.SetSkillInfo(info, HeroModel.HeroGraphicName, HeroModel.SkillName, HeroModel.SkillShortDescription, HeroModel.IsPlayerGroup(), OnSkillCutInEnd);
                executeSkillCutin.Play();

                BattleSound.PlaySE(HeroModel.SkillVoice);
            }
        }

        /// <summary>
        /// Two stages: the invocation effect appears at once, then after 1.5 seconds the effect for
        /// the target's skill type replaces it visually. Player-group targets always draw; enemy
        /// ones only inside the player's sight, judged when this is called.
        /// </summary>
        private void ShowSkill3DEffect(BattleHeroModel targetHeroModel)
        {
            var allTarget = targetHeroModel.HeroParam.HasAllTargetSkill;
            var isWithinEyesight = targetHeroModel.IsPlayerGroup() ? true : targetHeroModel.IsWithinEyesight(BattleCondition.MyArmy.GroupID);
            skillInvocationEffectObject = BattleEffectManager.Instance.PopInvokeSkillEffect(allTarget, CachedTransform, CachedTransform.position, isWithinEyesight, null);
            skillInvocationEffectObject.CachedTransform.localRotation = Quaternion.identity;
            // Registers the renderers so UpdateWithinEyesightDraw can toggle them as sight
            // changes; OnUseSkillEnd removes them again.
            SetupWithinEyesightDraw(skillInvocationEffectObject.Renderers);

            // The timer component sits on the invocation effect's object; the lambda captures
            // targetHeroModel and isWithinEyesight as they were at this call.
            SecondsLaterCallback secondsLater = DisplayObject.GetSpecifiedComponent<SecondsLaterCallback>(skillInvocationEffectObject.Target);
            secondsLater.time = 1.5f;
            secondsLater.OnComplete = () =>
            {
                skillEffectObject = BattleEffectManager.Instance.PopHeroSkillEffect(targetHeroModel.SkillEffectType, CachedTransform, CachedTransform.position, isWithinEyesight, false, null);
                skillEffectObject.CachedTransform.localRotation = Quaternion.identity;
                skillEffectObject.CachedTransform.localPosition = Vector3.zero;
                SetupWithinEyesightDraw(skillEffectObject.Renderers);
            };
            secondsLater.CountStart();
        }

        /// <summary>
        /// Plays the tap voice, expands the thumbnail onto the SelectedThumbnail layer, opens the
        /// ring menu and, in FreeMode, shows the destination point. Only player heroes switch on
        /// unit control.
        /// </summary>
        public override void OnSimpleTap()
        {
            BattleSound.PlaySE(HeroModel.TapVoice);
            base.OnSimpleTap();

            if (heroThumb != null)
            {
                heroThumb.CurrentDisplayMode = Battle.UI.BattleUIThumbBase.DisplayMode.Extended;
                BattleUIController.Instance.ChangeLayer(heroThumb.CachedTransform, BattleUIController.BattleUILayer.SelectedThumbnail);
                if (ModelAdaptor.IsPlayerGroup())
                {
                    heroThumb.ShowAnti();
                }
            }
            Battle.UI.HeroRingMenu.Open(heroThumb, HeroModel);

            if (HeroAI == HeroAIGroupID.FreeMode)
            {
                uiHeroWidgets.ShowDestinationPoint(true);
            }
            if (ModelAdaptor.IsPlayerGroup())
            {
                DisplayObject.IsUnitControl = true;
            }

        }

        /// <summary>
        /// Undoes OnSimpleTap: player thumbnails go back to Normal and hide the anti display, enemy
        /// ones to BarOnly, and the thumbnail returns to its own panel layer.
        /// </summary>
        public override void OnDeviateOutOfSelect()
        {
            base.OnDeviateOutOfSelect();

            if (ModelAdaptor.IsPlayerGroup() && DisplayObject.IsUnitControl)
            {
                DisplayObject.IsUnitControl = false;
            }

            if (heroThumb != null)
            {
                if (ModelAdaptor.IsPlayerGroup())
                {
                    heroThumb.CurrentDisplayMode = Battle.UI.BattleUIThumbBase.DisplayMode.Normal;
                    heroThumb.HideAnti(ModelAdaptor.BattleDataModel);
                }
                else
                {
                    heroThumb.CurrentDisplayMode = Battle.UI.BattleUIThumbBase.DisplayMode.BarOnly;
                }
                BattleUIController.Instance.ChangeLayer(heroThumb.CachedTransform, heroThumb.PanelLayer);
            }

            if (Battle.UI.HeroRingMenu.Menu != null)
            {
                Battle.UI.HeroRingMenu.Menu.Close();
            }

            if (HeroAI == HeroAIGroupID.FreeMode)
            {
                uiHeroWidgets.ShowDestinationPoint(false);
            }

        }

        /// <summary>
        /// Begins a manual swipe for a player hero in manual mode; enemies and auto mode return at
        /// once.
        /// </summary>
        public void StartSwipe()
        {
            if (ModelAdaptor.IsEnemyGroup())
            {
                return;
            }

            if (Battalion.IsAutoMode)
            {
                return;
            }

            IsManualPathComplete = false;

            // The voice is chosen from HeroAI before the switch below and is skipped when the hero
            // is already in FreeMode.
            if (HeroAI != HeroAIGroupID.FreeMode)
            {
                PlayAISelectVoice();
            }

            // The move anchor is cleared before the AI changes so the new FreeMode path starts
            // from nothing.
            ClearMoveAnchor();
            ChangeHeroAI(HeroAIGroupID.FreeMode);

            if (heroThumb != null)
            {
                heroThumb.CurrentDisplayMode = Battle.UI.BattleUIThumbBase.DisplayMode.Normal;
                heroThumb.ShowAnti();
            }

            if (Battle.UI.HeroRingMenu.Menu != null)
            {
                Battle.UI.HeroRingMenu.Menu.Close();
            }

            // Checked again after ChangeHeroAI because a confuse or escape buff can block the
            // switch, and then the destination point is not shown.
            if (HeroAI == HeroAIGroupID.FreeMode)
            {
                uiHeroWidgets.ShowDestinationPoint(true);
            }
            TargetOff();
            DisplayObject.IsUnitControl = true;
        }

        /// <summary>
        /// Cancels soldier attacks only when a target had been decided; from Ready it just resets
        /// the status.
        /// </summary>
        public void TargetOff()
        {
            if (aiming == AimingStatus.Target)
            {
                AttackCancel();
            }

            aiming = AimingStatus.None;
        }

        public void ReadyTarget()
        {
            aiming = AimingStatus.Ready;
        }

        /// <summary>
        /// Uses the ATKMode segment length and clears the manual move parameters and path so the
        /// hero stops following the swipe.
        /// </summary>
        public void DecideTarget()
        {
            aiming = AimingStatus.Target;
            ChangeSegmentLength(HeroAIGroupID.ATKMode);
            ClearManualMoveParameter();
            Path.Clear();
        }

        public bool IsTargetReady()
        {
            return aiming == AimingStatus.Ready;
        }

        public bool IsTargetDecide()
        {
            return aiming == AimingStatus.Target;
        }

        /// <summary>
        /// Opens a new thumbnail in Normal mode for the final-condition sequence.
        /// </summary>
        public void SetupLastCondition()
        {
            this.heroThumb = Battle.UI.BattleHeroThumb.Open(CachedGameObject, HeroModel);
            this.heroThumb.CurrentDisplayMode = Battle.UI.BattleUIThumbBase.DisplayMode.Normal;
        }

        /// <summary>
        /// Expects heroThumb to be set, as SetupLastCondition does. The thumbnail is marked dead
        /// and dropped, and the callback is kept until the death motion event destroys the hero.
        /// </summary>
        public void PlayLastConditionDeadMotion(System.Action callback)
        {
            this.heroThumb.Dead();
            this.heroThumb = null;
            this.lastConditionMotionCallback = callback;

            PlayLastConditionDeadMotion();
            
            if (soldierList != null && soldierList.Count > 0)
            {
                for (int i = 0, max = soldierList.Count; i < max; ++i)
                {
                    soldierList[i].PlayLastConditionDeadMotion();
                }
            }
        }

        /// <summary>
        /// ConfuseMode and EscapeMode have no case, so no voice plays for them.
        /// </summary>
        public void PlayAISelectVoice()
        {
            switch (HeroAI)
            {
                case HeroAIGroupID.ATKMode:

                    BattleSound.PlaySE(HeroModel.AISelectAttackVoice);
                    break;

                case HeroAIGroupID.DEFMode:

                    BattleSound.PlaySE(HeroModel.AISelectDefenceVoice);
                    break;

                case HeroAIGroupID.SearchMode:

                    BattleSound.PlaySE(HeroModel.AISelectSearchVoice);
                    break;

                case HeroAIGroupID.FreeMode:

                    BattleSound.PlaySE(HeroModel.AISelectOffVoice);
                    break;
            }
        }

        /// <summary>
        /// Preparing and Sortying sync the transform from the model; other statuses skip that step
        /// but still run the timer, thumbnail and sight updates below.
        /// </summary>
        protected override void OnUpdate()
        {
            switch (HeroModel.Status)
            {
                case BattleHeroModel.HeroStatus.Preparing:
                    this.PreparedUpdate();
                    break;
                case BattleHeroModel.HeroStatus.Sortying:
                    this.SortieUpdate();
                    break;
            }

            // Counts down with Time.fixedDeltaTime on every update; a 2-second Duration at 0.02
            // takes about 100 updates. The 0.001 threshold allows for float error in the sum.
            if (noCutinDuration > 0f)
            {
                noCutinDuration -= Time.fixedDeltaTime;
                if (noCutinDuration < 0.001f)
                {
                    OnSkillCutInEnd();
                    noCutinDuration = 0f;
                }
            }

            // Enemy thumbnail priority: tapped gives Extended, a cutin shown while off-screen
            // gives Normal, out of the player's sight gives None, anything else gives BarOnly.
            if (ModelAdaptor.IsEnemyGroup() && HeroModel.IsSortying())
            {
                if (heroThumb != null)
                {
                    if (isTapped)
                    {
                        heroThumb.CurrentDisplayMode = Battle.UI.BattleUIThumbBase.DisplayMode.Extended;
                    }
                    else if (isShowSkillCutin && !IsInViewport)
                    {
                        heroThumb.CurrentDisplayMode = Battle.UI.BattleUIThumbBase.DisplayMode.Normal;
                    }
                    else if (!HeroModel.IsWithinEyesight(BattleCondition.MyArmy.GroupID))
                    {
                        heroThumb.CurrentDisplayMode = Battle.UI.BattleUIThumbBase.DisplayMode.None;
                    }
                    else
                    {
                        heroThumb.CurrentDisplayMode = Battle.UI.BattleUIThumbBase.DisplayMode.BarOnly;
                    }
                }
            }

            UpdateWithinEyesightDraw();

            // The indicator is ticked only until it reports that it has ended.
            if (skillAvailableEffect != null
                && !skillAvailableEffect.IsEnd())
            {
                skillAvailableEffect.Update();
            }
        }

        /// <summary>
        /// Lets the tutorial drive the same per-frame logic.
        /// </summary>
        public void TutorialUpdate()
        {
            OnUpdate();
        }

        /// <summary>
        /// Unsubscribes the handlers added in InitComponents, finalizes the widgets, hides the
        /// gauge and closes the thumbnail; the map entry is removed after the base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            HeroModel.OnHeroStatusChanged -= OnStatusShift;
            HeroModel.ParameterModel.OnDamaged -= OnDamaged;


            if (uiHeroWidgets != null)
            {
                uiHeroWidgets.ManualFinalize();
            }

            this.HideProductionGauge();
            if (heroThumb != null)
            {
                heroThumb.OnDestroy();
            }
            Battle.UI.BattleHeroThumb.Close(HeroModel);

            base.OnDestroy();
            Hero.heroMap.Remove(this.ModelAdaptor.BattleDataModel);
            heroThumb = null;
        }

        /// <summary>
        /// Expects a BattleHeroModel; heroParam is read from its parameter model right away.
        /// </summary>
        protected override void LinkDataModel(BattleBasicModel battleModel)
        {
            base.LinkDataModel(battleModel);
            this.HeroModel = (battleModel as BattleHeroModel);
            this.heroParam = (HeroModel.ParameterModel as BattleHeroParameterModel);
        }

        /// <summary>
        /// When SoldierNum falls below the list size, the surplus at the end of the list starts
        /// dying: with 10 soldiers and SoldierNum 7, indices 9, 8 and 7. Soldiers are not removed
        /// from the list here.
        /// </summary>
        protected override void OnChangeSoldierCount()
        {
            var soldierCnt = this.soldierList.Count - this.heroParam.SoldierNum;
            for (var index = 0; index < soldierCnt; ++index)
            {
                var soldier = this.soldierList[this.soldierList.Count - index - 1];
                soldier.StartDeadProduction();
            }
        }

        /// <summary>
        /// The last-condition callback runs first, before the base handling and
        /// DestroyDisplayObject tear the hero down.
        /// </summary>
        protected override void OnDestroyFromMotionEvent()
        {
            if (lastConditionMotionCallback != null)
            {
                lastConditionMotionCallback();
                lastConditionMotionCallback = null;
            }
            
            base.OnDestroyFromMotionEvent();
            DestroyDisplayObject();
        }

        /// <summary>
        /// Also pauses the playing cutin and the availability indicator.
        /// </summary>
        protected override void Pause()
        {
            base.Pause();

            if (executeSkillCutin != null)
            {
                executeSkillCutin.Pause();
            }
            if (skillAvailableEffect != null)
            {
                skillAvailableEffect.Pause();
            }
        }

        /// <summary>
        /// Resumes the cutin and the indicator paused in Pause.
        /// </summary>
        protected override void Resume()
        {
            base.Resume();

            if (executeSkillCutin != null)
            {
                executeSkillCutin.Resume();
            }
            if (skillAvailableEffect != null)
            {
                skillAvailableEffect.Resume();
            }
        }

        /// <summary>
        /// Reuses an existing thumbnail. Player thumbnails are set to Normal; enemy ones get
        /// AddShowAnti instead.
        /// </summary>
        protected override void OpenUnitThumb()
        {
            if (heroThumb == null)
            {
                heroThumb = Battle.UI.BattleHeroThumb.Open(CachedGameObject, HeroModel);
            }

            if (ModelAdaptor.IsPlayerGroup())
            {
                heroThumb.CurrentDisplayMode = Battle.UI.BattleUIThumbBase.DisplayMode.Normal;
            }
            else
            {
                heroThumb.AddShowAnti();
            }
        }

        /// <summary>
        /// Closes the thumbnail outright, unlike BrokenUnitThumb, which plays its dead state.
        /// </summary>
        protected override void CloseUnitThumb()
        {
            if (heroThumb == null)
            {
                return;
            }
            Battle.UI.BattleHeroThumb.Close(HeroModel);
            heroThumb = null;
        }

        /// <summary>
        /// Plays the thumbnail's dead state and drops the reference; a second call does nothing.
        /// </summary>
        protected override void BrokenUnitThumb()
        {
            if (heroThumb == null)
            {
                return;
            }
            heroThumb.Dead();
            heroThumb = null;
        }

        /// <summary>
        /// Builds the root object named after group and key, puts the unit and optional horse at
        /// its origin, adds a hit sphere of radius 50 offset -10 on z, and sets up the Hero
        /// component. LinkDataModel must run before InitAiTree, which reads HeroModel.
        /// </summary>
        private static Hero InitComponents(BattleHeroModel battleModel, UnitMaterialManager.CreateResult unitModel)
        {
            var parameters = battleModel.HeroParam;

            var root = new GameObject(
                string.Format("Hero({0}_{1})", battleModel.GroupId, battleModel.ModelKey));

            var tmpTranform = unitModel.Unit.transform;
            tmpTranform.parent = root.transform;
            tmpTranform.localPosition = Vector3.zero;
            tmpTranform.localRotation = Quaternion.identity;

            if (unitModel.Horse != null)
            {
                var tmpTranformHorse = unitModel.Horse.transform;
                tmpTranformHorse.parent = root.transform;
                tmpTranformHorse.localPosition = Vector3.zero;
                tmpTranformHorse.localRotation = Quaternion.identity;
            }

            // 当たり判定
            var sphereCollider = DisplayObject.GetSpecifiedComponent<SphereCollider>(root);
            sphereCollider.center = new Vector3(0f, 0f, -10f);
            sphereCollider.radius = 50f;

            Hero heroGameObject = DisplayObject.GetSpecifiedComponent<Hero>(root);
            heroGameObject.parent = root;
            heroGameObject.SetParent(root, null);

            heroGameObject.LinkDataModel(battleModel);

            heroGameObject.InitTargetCursor(battleModel, false);

            heroGameObject.InitManualMoveParameter();

            heroGameObject.InitAiTree("ai-hero.unity3d|ai-hero");

            heroGameObject.InitGameObject();

            // Only player heroes get widgets, so uiHeroWidgets stays null for enemies.
            if (battleModel.IsPlayerGroup())
            {
                heroGameObject.uiHeroWidgets = DisplayObject.GetSpecifiedComponent<BattleUIHeroWidgets>(heroGameObject.gameObject);
                heroGameObject.uiHeroWidgets.Initialize(heroGameObject);
            }

            if (battleModel.IsPlayerGroup() && parameters.SkillType == Sisters.HeroSkillType.active)
            {
                // The availability handler is wired only for player heroes with an active skill;
                // everyone else gets just the end handler.
                battleModel.SetSkillHandler(heroGameObject.OnUseSkillEnd, heroGameObject.OnSkillAvailable);
            }
            else
            {
                // スキルがない場合も、スキル発動の通知が来るので、その時に通過させる
                battleModel.SetSkillHandler(heroGameObject.OnUseSkillEnd, null);
            }
            // Buff events drive OnBuffAdd and OnBuffRemove; DestroyDisplayObject removes these
            // handlers.
            battleModel.SetBuffHandler(heroGameObject.OnBuffAdd, heroGameObject.OnBuffRemove);
            // These two subscriptions are removed again in OnDestroy.
            heroGameObject.HeroModel.OnHeroStatusChanged += heroGameObject.OnStatusShift;
            heroGameObject.HeroModel.ParameterModel.OnDamaged += heroGameObject.OnDamaged;
            heroGameObject.aiming = AimingStatus.None;

            // The whole hierarchy stays on the Invisible layer until OnSortying moves it to the
            // Character and Soldier layers.
            Utility.SetLayerRecursively(root, LayerConst.Invisible);

            return heroGameObject;
        }

        /// <summary>
        /// Spreads creation across CreateUpdate calls: each call runs to the next yield. The hero
        /// exists after the second call, and registration and any forced sortie happen on call
        /// SoldierNum + 4; three soldiers finish on the seventh call.
        /// </summary>
        private static IEnumerator StartCreate(BattleHeroModel battleModel, bool isForceSortie)
        {
            // バトルで使用するリソースを取得
            var pooledUnit = UnitPoolManager.GetUnitPool(battleModel.PoolKey);
            WaitForEndOfFrame weof = new WaitForEndOfFrame();
            yield return weof;

            // 各モデルの初期化
            var selfComponent = InitComponents(battleModel, pooledUnit.Unit);
            // Capacity comes from SoldierNum, which also sets how many soldiers are created below.
            selfComponent.soldierList = new List<Soldier>(selfComponent.heroParam.SoldierNum);
            yield return weof;

            // A player hero's skill AI follows the auto-mode setting that holds when it is
            // created.
            if (selfComponent.ModelAdaptor.IsPlayerGroup())
            {
                if (Battalion.IsAutoMode)
                {
                    BehaviorDesigner.Runtime.BehaviorManager.instance.EnableBehavior(selfComponent.skillAI);
                }
                else
                {
                    BehaviorDesigner.Runtime.BehaviorManager.instance.DisableBehavior(selfComponent.skillAI);
                }
            }
            selfComponent.InitAnimation(pooledUnit.HeroMotion);
            yield return weof;

            // 兵士を生成し、登録
            int i = 0;
            var soldierCount = selfComponent.heroParam.SoldierNum;
            while (i < soldierCount)
            {
                yield return weof;
                // Soldier i takes the i-th pooled soldier and motion, so the pool must hold at
                // least SoldierNum of each.
                var soldier = Soldier.Create(selfComponent, i, pooledUnit.Soldiers[i], pooledUnit.SoldierMotions[i]);
                selfComponent.soldierList.Add(soldier);
                ++i;
            }

            // The guard keeps a repeated creation for the same model from throwing on Add.
            if (!heroMap.ContainsKey(battleModel))
            {
                heroMap.Add(battleModel, selfComponent);
            }

            DisplayObject.RegisterTargetableObject(selfComponent);

            // 先行出撃
            if (isForceSortie)
            {
                selfComponent.OnSortying(battleModel);
            }
        }

        /// <summary>
        /// Teardown after the death motion or a sortie cancel. A cutin still on screen is unspawned
        /// if the resource manager still uses it, and its end callbacks run as though it had
        /// finished.
        /// </summary>
        private void DestroyDisplayObject()
        {
            DestroyUnitMotion(true);

            UnitPoolManager.ReturnHero(this.HeroModel.PoolKey);
            if (executeSkillCutin != null)
            {
                if (ResourceManager.IsContainsUsed(executeSkillCutin.CachedGameObject))
                {
                    ResourceManager.Unspawn(executeSkillCutin.CachedGameObject);
                }
                OnSkillCutInEnd();
                OnUseSkillEnd();
            }
            if (HeroModel.IsPlayerGroup())
            {
                DisposeManualMoveParameter();
            }
            // Removes the buff handlers set in InitComponents and disposes the indicator before
            // the object is destroyed.
            HeroModel.RemoveBuffHandler(OnBuffAdd, OnBuffRemove);
            if (skillAvailableEffect != null)
            {
                skillAvailableEffect.Dispose();
            }
            skillAvailableEffect = null;
            OnDestroy();
            UnityEngine.Object.Destroy(gameObject);

            if (avoidanceUnit != null && AvoidanceManager.Instance != null)
            {
                AvoidanceManager.Instance.RemoveAgent(avoidanceUnit);
                avoidanceUnit = null;
            }
        }

        /// <summary>
        /// Handles only Sortying, SortieCancel and Dead; other statuses are ignored.
        /// </summary>
        private void OnStatusShift(BattleHeroModel heroModel)
        {
            switch (heroModel.Status)
            {
                case BattleHeroModel.HeroStatus.Sortying:
                    OnSortying(heroModel);
                    break;
                case BattleHeroModel.HeroStatus.SortieCancel:
                    SortieCancel();
                    break;
                case BattleHeroModel.HeroStatus.Dead:
                    // The thumbnail is broken only while the battle is not yet finished.
                    if (!BattleWinLoseConditionModel.IsFinish)
                    {
                        BrokenUnitThumb();
                    }
                    // The ring menu is closed only when it shows this hero.
                    if (Battle.UI.HeroRingMenu.Menu != null)
                    {
                        if (Battle.UI.HeroRingMenu.Menu.HeroModel == HeroModel)
                        {
                            Battle.UI.HeroRingMenu.Menu.Close();
                        }
                    }
                    DestroyAiTree();
                    BattleSound.PlaySE("Play_SE_HERO_DEATH");
                    BattleSound.PlaySE(HeroModel.DeadVoice);
                    if (CampaignTargetEffect != null)
                    {
                        CampaignTargetEffect.Delete();
                        CampaignTargetEffect = null;
                    }
                    // A dying player hero releases the marker on its target, preferring
                    // PickupTarget over ManualTarget, unless another hero of the group still
                    // targets it.
                    if(PickupTarget != null || ManualTarget != null)
                    {
                        if(ModelAdaptor.IsPlayerGroup())
                        {
                            DisplayObject cancelTarget = PickupTarget ?? ManualTarget;
                            if (!ExistSameTargetUnit(cancelTarget))
                            {
                                cancelTarget.CancelPickupAttackTarget();
                            }
                        }
                    }
                    // Works on a copy so that changes to soldierList during StartDeadProduction
                    // cannot disturb the loop.
                    var list = new List<Soldier>(soldierList);
                    for (int i = 0, max = list.Count; i < max; ++i)
                    {
                        list[i].StartDeadProduction();
                    }
                    list.Clear();
                    list = null;
                    break;
            }
        }

        /// <summary>
        /// Reports whether any other hero of this group has a pickup or manual target with the
        /// given ModelKey. The caller's own entry is skipped by key, and target must not be null.
        /// </summary>
        private bool ExistSameTargetUnit(DisplayObject target)
        {
            bool exist = false;
            var key = target.ModelAdaptor.BattleDataModel.ModelKey;
            var list = BattleBattalionModel.Get(ModelAdaptor.GroupId).GetHeroes(true);
            var myKey = ModelAdaptor.BattleDataModel.ModelKey;
            for (int i = 0, max = list.Count; i < max; ++i)
            {
                var other = Hero.GetHeroGameObject(list[i]);
                if (other.ModelAdaptor.BattleDataModel.ModelKey == myKey)
                {
                    // 自分自身も対象に放り込まれているかもしれないのでチェックを抜ける
                    continue;
                }
                
                if (other.PickupTarget != null && other.PickupTarget.ModelAdaptor.BattleDataModel.ModelKey == key)
                {
                    exist = true;
                    break;
                }
                if (other.ManualTarget != null && other.ManualTarget.ModelAdaptor.BattleDataModel.ModelKey == key)
                {
                    exist = true;
                    break;
                }
            }
            return exist;
        }

        /// <summary>
        /// The critical effect needs positive damage and a critical hit; the damage sound plays on
        /// every notification, zero damage included.
        /// </summary>
        private void OnDamaged(int damage, bool isCritical)
        {
            if (damage > 0 && isCritical)
            {
                BattleEffectManager.Instance.PopCriticalEffect(CachedTransform, Vector3.zero, 1f);
            }
            BattleSound.PlaySE("Play_SE_BATTLE_ICON_DMG");
        }

        /// <summary>
        /// Runs when the hero leaves preparation: sortie smoke if visible, formation setup, visible
        /// layers, passive skill effect, thumbnail and the campaign target effect; after that come
        /// avoidance, tag masks and snapping to walkable ground, then AI activation.
        /// </summary>
        private void OnSortying(BattleHeroModel heroModel)
        {
            var drawEffect = true;
            if (!HeroModel.IsPlayerGroup())
            {
                drawEffect = HeroModel.IsWithinEyesight(BattleCondition.MyArmy.GroupID);
            }

            if (drawEffect)
            {
                BattleEffectManager.Instance.PopSortieSmoke(CachedTransform.position);
            }
            formationController = DisplayObject.GetSpecifiedComponent<FormationController>(this.CachedGameObject);
            formationController.Setup(this.heroParam.SoldierNum, this.heroParam.MoveSpeed);
            Utility.SetLayerRecursively(CachedGameObject, LayerConst.Character);
            var soldierCount = soldierList.Count;
            for (int index = 0; index < soldierCount; ++index)
            {
                var soldier = soldierList[index];
                Utility.SetLayerRecursively(soldier.CachedGameObject, LayerConst.Soldier);
            }

            // Passive skills show their effect at sortie; ShowSkillEffect plays no cutin for them.
            if (heroModel.SkillType == Sisters.HeroSkillType.passive)
            {
                ShowSkillEffect();
            }

            OpenUnitThumb();

            if (heroModel.IsPlayerGroup())
            {
                BattleSound.PlaySE("Play_SE_HERO_COMES");
            }

            // For a target hero that is not an enemy, the method returns here, so the avoidance,
            // path and AI steps below do not run for it.
            if (TargetEffectCtrl.Instance.IsTargetHero(ModelAdaptor.BattleDataModel.ModelKey))
            {
                if(!ModelAdaptor.IsEnemyGroup())
                {
                    return;
                }
                var effect = BattleEffectManager.Instance.PopTargetEffect("Effects.unity3d|Effects/Battle/ba053-56/ba056_pre", CachedTransform
                    , Vector3.zero, Vector3.one * 2);
                this.CampaignTargetEffect = TargetEffect.Setup(effect, false);
                // The effect is built either way but played only while the hero is in sight.
                if(inEyesight)
                {
                    CampaignTargetEffect.PlayOnce();
                }
            }

            if (AvoidanceManager.Instance != null)
            {
                avoidanceUnit = AvoidanceManager.Instance.AddAgent(CachedGameObject, ModelAdaptor.BattleDataModel.UnwalkableRadius);
            }

            // Bit 0 (the default tag) is always walkable; the avoidance agent's own tag is added
            // so this hero can path through its own area. For example, with Tag 3 the mask is 1 |
            // 8 = 9. This needs avoidanceUnit, which is only set when AvoidanceManager.Instance
            // exists; without it only bit 0 is used.
            int walkableTag = avoidanceUnit != null ? 1 | 1 << avoidanceUnit.Tag : 1;
            Path.Seeker.traversableTags.tagsChange = walkableTag;
            putableNnConstraint.tags = walkableTag;
            // 出撃時に指定座標から歩ける場所に移動させる。
            if (AOEPathFinder.Instance != null)
            {
                Vector3 pos = AOEPathFinder.Instance.GetNearestPosition(this.ModelAdaptor.Position, putableNnConstraint, true);
                ModelAdaptor.BattleDataModel.Position = pos;
                ModelAdaptor.BattleDataModel.TargetPosition = pos;
                this.SetPosition(pos);
                var soldierCount2 = soldierList.Count;
                for (int index = 0; index < soldierCount2; ++index)
                {
                    soldierList[index].CachedTransform.localPosition = pos;
                }

                // Hero周辺から出国できないようになっているため、出国不可を無視した地点から禁止判定を行う。
                var node = AOEPathFinder.Instance.GetNode(pos, putableNnConstraint, false).node;
                (putableNnConstraint as Pathfinding.AreaNNConstraint).SetStart(node);
            }

            // Player heroes start in ATKMode; isInitSortie is set only after that call, so this
            // first change leaves the destination widgets alone.
            aiPrefab.SetActive(true);
            if (ModelAdaptor.IsPlayerGroup())
            {
                ChangeHeroAI(HeroAIGroupID.ATKMode);
                isInitSortie = true;
            }
        }

        // 出撃中止指令が出たので、その時の挙動
        private void SortieCancel()
        {
            for (int i = soldierList.Count - 1; i > -1; --i)
            {
                soldierList[i].SortieCancel();
            }
            DestroyAiTree();    // AIがループするのを防ぐため、オブジェクトを削除する前にAIを削除しておく

            DestroyDisplayObject();
            Hero.createReserves.Remove(HeroModel.CreateHeroOrder);
            HeroModel.CreateHeroOrder = null;
        }

        /// <summary>
        /// While preparing, the hero only follows the model's position.
        /// </summary>
        private void PreparedUpdate()
        {
            SetPosition(ModelAdaptor.Position);
        }

        /// <summary>
        /// Faces the movement direction only when the target differs from the position, which keeps
        /// LookRotation away from a zero vector.
        /// </summary>
        private void SortieUpdate()
        {
            SetPosition(ModelAdaptor.Position);
            if (ModelAdaptor.TargetPosition != ModelAdaptor.Position)
            {
                var toward = ModelAdaptor.TargetPosition - ModelAdaptor.Position;
                SetRotation(Quaternion.LookRotation(toward));
            }

            // The gauge is hidden and the formation refreshed every frame during sortie; in
            // FreeMode the drawn path and destination point are updated too.
            HideProductionGauge();
            ReflectFormation();

            if (HeroAI == HeroAIGroupID.FreeMode)
            {
                UpdateDisplayPath();
                if (uiHeroWidgets != null)
                {
                    uiHeroWidgets.UpdateDestinationPoint();
                }
            }
        }

        private void SendSoldierAttackTargetData()
        {
            if (HeroModel.IsAttacking)
            {
                formationController.IsAttacking = true;
            }
            else
            {
                formationController.IsAttacking = false;
            }
        }

        /// <summary>
        /// Pushes the current speed and soldier count to the formation every frame and resets both
        /// attack flags; it does nothing before the first sortie.
        /// </summary>
        private void ReflectFormation()
        {
            if (formationController == null)
            {
                return;
            }
            formationController.SetSpeed(this.heroParam.MoveSpeed);
            formationController.soldiersNum = this.heroParam.SoldierNum;
            formationController.IsGroupAttacking = false;
            formationController.IsSingleAttacking = false;
        }

        /// <summary>
        /// Reached from the cutin itself, from the skipped-cutin countdown and from teardown; the
        /// stored callback is invoked each time.
        /// </summary>
        private void OnSkillCutInEnd()
        {
            executeSkillCutin = null;
            isShowSkillCutin = false;
            if (cutinEndCallback != null)
            {
                cutinEndCallback();
            }
        }

        /// <summary>
        /// Each effect is disposed only while its Target still exists; both fields are nulled in
        /// any case.
        /// </summary>
        private void OnUseSkillEnd()
        {
            if (skillEffectObject != null && skillEffectObject.Target != null)
            {
                RemoveAddedRenderer(skillEffectObject.Renderers);
                skillEffectObject.Dispose();
                skillEffectObject = null;
            }
            if (skillInvocationEffectObject != null && skillInvocationEffectObject.Target != null)
            {
                RemoveAddedRenderer(skillInvocationEffectObject.Renderers);
                skillInvocationEffectObject.Dispose();
                skillInvocationEffectObject = null;
            }
            skillEffectObject = null;
            skillInvocationEffectObject = null;
        }

        /// <summary>
        /// Replaces any indicator already shown; the new one is turned -90 degrees about the y
        /// axis.
        /// </summary>
        private void OnSkillAvailable()
        {
            if (skillAvailableEffect != null)
            {
                skillAvailableEffect.Dispose();
            }
            skillAvailableEffect = BattleEffectManager.Instance.PopHeroSkillAvailableEffect(CachedTransform, Vector3.zero, null, Quaternion.Euler(0, -90, 0));
        }

        /// <summary>
        /// Confuse and escape force their AI and then lock changes; the lock must come after the
        /// switch, or ChangeHeroAI would refuse it. Only status ailments get a visible effect.
        /// </summary>
        private void OnBuffAdd(Buff buff)
        {
            if (buff == null)
            {
                return;
            }
            BattleEffect effect = null;

            // The duplicate check comes first, so a repeated buff type triggers no second AI
            // change. Only ailment buffs with an effect are stored, so other buffs never block.
            if (buffEffectObject.ContainsKey(buff.BuffEffectType))
            {
                // バフの種類として複数存在しない
                return;
            }

            if (buff.BuffTarget == Sisters.SkillStateChangeTarget.confuse)
            {
                ChangeHeroAI(HeroAIGroupID.ConfuseMode);
                canAIChange = false;
            }
            else if (buff.BuffTarget == Sisters.SkillStateChangeTarget.escape)
            {
                ChangeHeroAI(HeroAIGroupID.EscapeMode);
                canAIChange = false;
            }

            if (buff.IsStatusAilments)
            {
                // The completion lambda removes the renderers from sight tracking; it checks
                // effect for null because the variable is assigned only after this call returns.
                effect = BattleEffectManager.Instance.PopHeroSkillEffect(buff.BuffEffectType, CachedTransform, Vector3.zero, HeroModel.IsWithinEyesight(BattleCondition.MyArmy.GroupID), true,
                    () =>
                {
                    if (effect != null)
                    {
                        RemoveAddedRenderer(effect.Renderers);
                    }
                });
                if (effect != null)
                {
                    effect.CachedTransform.localPosition = Vector3.zero;
                    effect.CachedTransform.localRotation = Quaternion.identity;
                    buffEffectObject.Add(buff.BuffEffectType, effect);
                    SetupWithinEyesightDraw(effect.Renderers);
                }
            }
        }

        /// <summary>
        /// Ending confuse or escape unlocks the AI and restores the previous one: a hero in DEFMode
        /// before confusion returns to DEFMode. A player hero in auto mode gets ATKMode in place of
        /// FreeMode.
        /// </summary>
        private void OnBuffRemove(Buff buff)
        {
            if (buff == null)
            {
                return;
            }
            
            if(buff.BuffTarget == Sisters.SkillStateChangeTarget.escape
                || buff.BuffTarget == Sisters.SkillStateChangeTarget.confuse)
            {
                this.canAIChange = true;

                if (ModelAdaptor.IsEnemyGroup())
                {
                    ChangeHeroAI(temporaryHeroAI);
                }
                else
                {
                    var ai = temporaryHeroAI;
                    if (Battalion.IsAutoMode && ai == HeroAIGroupID.FreeMode)
                    {
                        ai = HeroAIGroupID.ATKMode;
                    }
                    ChangeHeroAI(ai);
                }
            }

            EffectBase effectBase = null;
            // A buff whose type has no stored effect is ignored here.
            if (buffEffectObject.TryGetValue(buff.BuffEffectType, out effectBase))
            {
                if (effectBase != null)
                {
                    effectBase.Dispose();
                }
                buffEffectObject.Remove(buff.BuffEffectType);
            }
        }

        /// <summary>
        /// Sends every living soldier to the formation slot for its Index; does nothing before the
        /// first sortie.
        /// </summary>
        public void StartMoveProduction()
        {
            if (formationController == null)
            {
                return;
            }

            var soldierCount = soldierList.Count;
            for (int index = 0; index < soldierCount; ++index)
            {
                var soldier = soldierList[index];
                if (soldier.MotionState == BattleMilitaryModel.MotionState.Death)
                {
                    continue;
                }
                var targetPosition = formationController.GetSoldierPosition(soldier.Index);
                soldier.SetMoveTarget(targetPosition);
            }
        }

        /// <summary>
        /// Splits SoldierNum evenly over the targets by integer division. With 10 soldiers and 3
        /// targets the share is 3, so soldiers 0-2, 3-5 and 6-8 take one target each and soldier 9
        /// gets none. With more targets than soldiers the share is 0.
        /// </summary>
        public void StartAttackProduction(List<BattleBasicModel> targets)
        {
            this.attackTargets = new List<BattleBasicModel>(targets);
            if (attackTargets.Count == 0)
            {
                return;
            }

            int targetCount = attackTargets.Count;
            int dispatchCount = 0;
            int soldierAttackCount = this.heroParam.SoldierNum / targetCount;

            for (int i = 0, max = attackTargets.Count; i < max; ++i)
            {
                var target = attackTargets[i];
                var other = DisplayObject.GetDisplayObject(target);
                if (other != null)
                {
                    // A target with no display object is skipped and does not move the start
                    // index.
                    dispatchCount += DispatchAttack(other, dispatchCount, soldierAttackCount);
                }
            }
        }

        /// <summary>
        /// Clears the attack target of every soldier, dead ones included.
        /// </summary>
        public void AttackCancel()
        {
            for (int i = 0, max = soldierList.Count; i < max; ++i)
            {
                soldierList[i].SetAttackTarget(null);
            }
        }

        /// <summary>
        /// Returns how many soldiers were given the target; dead soldiers are skipped and not
        /// counted.
        /// </summary>
        private int DispatchAttack(DisplayObject target, int commandedCount, int dispatchCount)
        {
            int resultCount = 0;

            // The loop assigns living soldiers from commandedCount onwards, up to the per-target
            // share passed in.
            for (int i = commandedCount; i < soldierList.Count && resultCount < dispatchCount; ++i)
            {
                var soldier = soldierList[i];

                if (soldier.MotionState == BattleMilitaryModel.MotionState.Death)
                {
                    continue;
                }
                
                // Hero targets are spread over their soldiers; any other target is attacked as a
                // building.
                if (target is Hero)
                {
                    SetHeroAttackTarget(soldier, target, i);
                }
                else 
                {
                    SetBuildingAttackTarget(soldier, target);
                }

                ++resultCount;
            }

            return resultCount;
        }

        /// <summary>
        /// The target is cleared first, so the soldier ends up with none if no living enemy soldier
        /// is found. The search starts at count modulo the enemy's soldier count, so soldier 7
        /// against 5 enemies starts at 2, and moves forward.
        /// </summary>
        private void SetHeroAttackTarget(Soldier soldier, DisplayObject target, int count)
        {
            soldier.SetAttackTarget(null);

            Hero hero = target as Hero;
            if (hero == null || hero.soldierList.Count == 0)
            {
                return;
            }

            int targetSoldierCount = hero.soldierList.Count;
            int searchSoldierIndex = count % targetSoldierCount;

            for (int i = searchSoldierIndex; i < targetSoldierCount; ++i)
            {
                var targetSoldier = hero.soldierList[i];
                if (!targetSoldier.IsDead)
                {
                    soldier.SetAttackTarget(targetSoldier);
                    break;
                }
            }
        }

        /// <summary>
        /// Attacks the target object itself, passing true as the second argument.
        /// </summary>
        private void SetBuildingAttackTarget(Soldier soldier, DisplayObject target)
        {
            soldier.SetAttackTarget(target, true);
        }

        /// <summary>
        /// Enemy heroes in a campaign battle get the campaign AI chosen by index; all others use
        /// the given prefab. Then the placement constraint and skill AI are set up, and the hero
        /// starts in ATKMode.
        /// </summary>
        protected override void InitAiTree(string prefabName)
        {
            if (!BattleMainModel.Instance.IsPlayerGroup(HeroModel.GroupId)
                && BattleCondition.IsCampaign)
            {
                InitCampaignBattleAI();
            }
            else
            {
                InitAsyncBattleAI(prefabName);
            }

            // The constraint limits placement to walkable nodes in the enabled area with allowed
            // tags; OnSortying fills in its tag mask and start node.
            Pathfinding.AreaNNConstraint ancs = new Pathfinding.AreaNNConstraint(HeroModel.UnwalkableRadius, true);
            ancs.constrainWalkability = true;
            ancs.constrainTags = true;
            ancs.constrainAroundArea = false;
            ancs.constrainAroundWalkability = false;
            ancs.constrainAroundTags = true;
            ancs.walkable = true;
            ancs.constrainArea = true;
            ancs.area = (int)AOEPath.EnableArea;
            putableNnConstraint = ancs;

            // The skill AI prefab is loaded synchronously if it is not already reserved, so Spawn
            // below can use it at once.
            if (!ResourceManager.ReserveIfContains("ai-skill.unity3d|ai-skill"))
            {
                ResourceManager.AddLoadRequest("ai-skill.unity3d|ai-skill", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
            }
            skillAI = ResourceManager.Spawn("ai-skill.unity3d|ai-skill", this.CachedTransform, Daughters.CategoryEnum.Battle, true).GetComponent<BehaviorDesigner.Runtime.BehaviorTree>();
            isInitSortie = false;
            // On a new Hero, HeroAI is 0, none of the named values, and canAIChange is true, so
            // this first change goes through.
            ChangeHeroAI(HeroAIGroupID.ATKMode);
        }

        private void InitAsyncBattleAI(string prefabName)
        {
            base.InitAiTree(prefabName);
        }

        /// <summary>
        /// A reinforcement reads its id from the reinforcement table and any other hero from the
        /// enemy table; a missing index leaves 0. The id is padded to four digits, so 12 becomes
        /// 0012.
        /// </summary>
        private void InitCampaignBattleAI()
        {
            int aiID = 0;
            if (HeroModel.IsReinforcement)
            {
                BattleCondition.ReinforcementAI.TryGetValue(HeroModel.Index, out aiID);
            }
            else
            {
                BattleCondition.EnemyAI.TryGetValue(HeroModel.Index, out aiID);
            }

            base.InitAiTree("ai-hero-campaign-{0:D4}.unity3d|ai-hero-campaign-{0:D4}".Fmt(aiID));
        }

        /// <summary>
        /// Widgets and segment length are updated even when the AI stays the same or is locked. A
        /// real change stores the old AI, raises the event, tells the model, clears the path and
        /// switches the tree by the enum's integer value.
        /// </summary>
        public void ChangeHeroAI(HeroAIGroupID ai)
        {
            if (uiHeroWidgets != null && ModelAdaptor.IsPlayerGroup() && isInitSortie)
            {
                if (ai == HeroAIGroupID.FreeMode)
                {
                    uiHeroWidgets.ShowDestinationPoint(true);
                }
                else
                {
                    uiHeroWidgets.HideDestinationPoint();
                }
            }

            if (HeroModel.IsPlayerGroup())
            {
                ChangeSegmentLength(ai);
            }

            if (HeroAI == ai
                || !canAIChange)
            {
                return;
            }
            this.temporaryHeroAI = HeroAI;
            HeroAI = ai;
            if (OnHeroAIChanged != null)
            {
                OnHeroAIChanged(ai);
            }
            HeroModel.OnAIChanged();
            Path.Clear();
            SwitchAI((int)ai);
        }

        /// <summary>
        /// Enemies are ignored. Turning auto on enables the skill AI and moves a FreeMode hero to
        /// ATKMode; turning it off resets the signal and disables the skill AI while keeping the
        /// current mode.
        /// </summary>
        public void ChangeAutoMode(bool isOn)
        {
            if(ModelAdaptor.IsEnemyGroup())
            {
                return;
            }
            if (isOn)
            {
                BehaviorDesigner.Runtime.BehaviorManager.instance.EnableBehavior(skillAI);
                if (HeroAI != HeroAIGroupID.FreeMode)
                {
                    return;
                }
                ChangeHeroAI(HeroAIGroupID.ATKMode);
            }
            else
            {
                HeroModel.SetOnSignal(BattleAIDefine.AISignal.none);
                BehaviorDesigner.Runtime.BehaviorManager.instance.DisableBehavior(skillAI);
            }
        }

        // チュートリアルで使う関数
        public void ChangeTutorialFreeMode()
        {
            this.ChangeSegmentLength(HeroAIGroupID.ATKMode);
            // FreeModeはAIにとっては[ステイ（迎撃）]モード、プレイヤーにとっては[FreeMODEタップで行動]なので、表記ゆれ対策にこのような措置を取る。
            this.SwitchAI(3);
        }

        /// <summary>
        /// Value 1 is ATKMode; like the free-mode variant, this bypasses ChangeHeroAI.
        /// </summary>
        public void ChangeTutorialAtkMode()
        {
            this.ChangeSegmentLength(HeroAIGroupID.ATKMode);
            this.SwitchAI(1);
        }

        /// <summary>
        /// The path starts from the hero's centre position.
        /// </summary>
        public void CreateTutorialMovePath(Vector3 targetPos)
        {
            this.Path.StartPath(this.HeroModel.CenterPosition, targetPos);
        }

        /// <summary>
        /// False until a path exists; true once the hero is within the squared distance 100, 10
        /// units, that IsDeadEndSqrDistance tests.
        /// </summary>
        public bool IsTutorialMoveEnd()
        {
            if (!this.Path.IsCreatedPath)
            {
                return false;
            }

            if (this.Path.IsDeadEndSqrDistance(this.HeroModel.CenterPosition, 10 * 10))
            {
                return true;
            }
            MoveToCommand moveToCommand = new MoveToCommand(this.HeroModel);
            moveToCommand.TargetPosition = this.Path.GetCurrentTargetPosition(this.HeroModel.CenterPosition, 10.0f);

            return false;
        }

        /// <summary>
        /// Steps of manual aiming, from no target through ready to decided.
        /// </summary>
        private enum AimingStatus : int
        {
            None = 0,
            Ready = 1,
            Target = 2,
        }

        /// <summary>
        /// Values are passed straight to SwitchAI as integers; the tutorial methods use 1 and 3
        /// directly.
        /// </summary>
        public enum HeroAIGroupID : int
        {
            ATKMode = 1,
            DEFMode = 2,
            FreeMode = 3,
            SearchMode = 4,
            ConfuseMode = 5,
            EscapeMode = 6,
        }
    }
}

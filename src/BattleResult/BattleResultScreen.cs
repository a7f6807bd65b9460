/*
 * Shows the outcome of a battle as a chain of windows: experience, then rewards, then a tier
 * window for async battles and an alliance window for allied wins, ending with a world map button.
 * Show first runs a LoadingCommand to preload the assets, then adds the prefab and calls Init,
 * which spawns the win or lose title effect, picks the backgrounds and plays a jingle. When the
 * node starts showing, InternalShow takes the results out of the model and opens the first window.
 * From then on, each window's two completion callbacks move currentState forward and re-arm the
 * one shared button. Init reads Model.Instance.battleResults, so it must run before Initialize
 * clears it.
 */
using System;
using System.Collections.Generic;
using DataModel;
using Common.View;

namespace BattleResult
{
    public class BattleResultScreen : UISceneNode, ISleeper
    {
        /// <summary>
        /// The Show states are set when a window opens, and OnScreenTapped acts only in those. The
        /// Wait states are set once the window's finish callback fires, and there a tap does
        /// nothing.
        /// </summary>
        public enum ResultState
        {
            Showing,
            ShowExpResult,
            WaitExpResult,
            ShowRewardResult,
            WaitRewardResult,
            ShowTierResult,
            WaitTierResult,
            ShowAllianceResult,
            WaitAllianceResult,
            Hiding
        }

        private const string WinSpriteName = "txt-victory";
        private const string LoseSpriteName = "txt-defeat";
        private const string RankingSpriteName = "txt-ranking";

        /// <summary>
        /// Localization keys for the shared button: the first when another window follows, the
        /// second when the chain ends.
        /// </summary>
        private const string NextButtonKey = "BATTLE_RESULT_TAP";
        private const string WorldMapButtonKey = "BATTLE_TEIR_RESULT_WIN_WORLD_MAP_BUTTON";

        /// <summary>
        /// Child labels of the spawned victory effect; the main label and its shadow both get the
        /// same localized header.
        /// </summary>
        private const string WinLabelName = "Label_title";
        private const string WinShadowLabelName = "Label_title_white";

        private const string LoseLabelName = "Label_title";

        [UnityEngine.SerializeField]
        private HeroSpriteUI heroSprite;

        [UnityEngine.SerializeField]
        private UnityEngine.Transform windowTitleParent;

        [UnityEngine.SerializeField]
        private UIEffectSprite windowTitle;

        [UnityEngine.SerializeField]
        private ExpResultWindow expResultWindow;

        [UnityEngine.SerializeField]
        private ResultWindow rewardResultWindow;
        
        [UnityEngine.SerializeField]
        private ResultWindow tierResultWindow;

        [UnityEngine.SerializeField]
        private ResultWindow allianceResultWindow;

        [UnityEngine.SerializeField]
        private UIButtonAOE button;

        [UnityEngine.SerializeField]
        private UITextureBackground background;

        [UnityEngine.SerializeField]
        private UITexture heroBackground;

        /// <summary>
        /// Spawned by Init and given back to the pool in OnUnspawn.
        /// </summary>
        private UnityEngine.GameObject titleEffectGO;

        /// <summary>
        /// Wraps titleEffectGO and is created in InternalShow; until then Update and LateUpdate do
        /// nothing.
        /// </summary>
        private EffectBase titleEffect;
        
        /// <summary>
        /// False until Initialize runs. It stops InternalShow from running twice and blocks taps
        /// before the results are loaded.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// The screen's own reference to the results, because Initialize sets the model's field to
        /// null.
        /// </summary>
        private DataModel.BattleResults results;

        private ResultState currentState;
        /// <summary>
        /// The window whose animation a tap would skip; taps are ignored while it is null.
        /// </summary>
        private ResultWindow currentWindow;

        /// <summary>
        /// Called at most once: FinishProcess calls it and then clears it.
        /// </summary>
        public System.Action finishCallback;

        private ResultState pressState;

        #region Properties
        public override string Name { get { return "BattleResult"; } }

        public override UISceneAttributes Attributes { get { return UISceneAttributes.SubRoot; } }
        #endregion

        #region Monobehaviour
        protected override void Awake()
        {
            base.Awake();

            // Each window reports two events. The first sets the screen Active and, for some
            // windows, arms the button. The second records the Wait state and offers the next
            // step.
            this.expResultWindow.HandleCompleteSlide  = this.OnCompleteDisplayExpResult;
            this.expResultWindow.HandleFinish = this.OnCompleteShowExpResult;
            // The experience window's background transition hides the button;
            // OnCompleteShowExpResult shows it again.
            this.expResultWindow.SetTransitionBackgroundAction(() => {
                this.button.gameObject.SetActive(false);    
            });
            this.rewardResultWindow.HandleCompleteSlide = this.OnCompleteDisplayRewardResult;
            this.rewardResultWindow.HandleFinish = this.OnCompleteShowRewardResult;
            this.tierResultWindow.HandleCompleteSlide = this.OnCompleteDisplayTierResult;
            this.tierResultWindow.HandleFinish = this.OnCompleteShowTierResult;
            this.allianceResultWindow.HandleCompleteSlide = this.OnCompleteDisplayAllianceResult;
            this.allianceResultWindow.HandleFinish = this.OnCompleteShowAllianceResult;
        }

        private void Update()
        {
            if (this.titleEffect == null)
                return;

            this.titleEffect.Update();
        }

        private void LateUpdate()
        {
            if (this.titleEffect == null)
                return;

            this.titleEffect.LateUpdate();
        }
        #endregion

        #region Static method
        /// <summary>
        /// Assumes Model.Instance.battleResults is set, since the win flag picks which assets to
        /// preload. Once loading finishes, the prefab is added with a fade and Init receives the
        /// callback.
        /// </summary>
        public static void Show(System.Action callback)
        {
            UISceneManager.Instance.ProcessLoadingIndicatorCommand(new LoadingCommand(Model.Instance.battleResults.DidWin), () => {
                UISceneManager.Instance.AddScreen
                ("Prefabs/BattleResult/BattleResultScreen", new TransitionFade(), Daughters.CategoryEnum.BattleResult,
                    (go) => {
                        var screen = go.GetComponent<BattleResultScreen>();
                        screen.Init(callback);
                    });
            }, true);
        }
        #endregion

        #region from UISceneNode

        public void Init(System.Action callback)
        {
            // Reset so that InternalShow runs again when a pooled instance is reused.
            this.initialized = false;

            this.finishCallback = callback;
            this.titleEffectGO = null;

            var isWinResult = Model.Instance.battleResults.DidWin;
            if (isWinResult)
            {
                this.titleEffectGO = ResourceManager.Spawn("Effects/Battle/bt009/bt009_prefab", this.windowTitleParent, Daughters.CategoryEnum.BattleResult, false);
                // Passing true also returns inactive labels, so labels are found even though the
                // spawned object starts inactive.
                foreach (var label in titleEffectGO.GetComponentsInChildren<UILabel>(true))
                {
                    if (label.name == WinLabelName || label.name == WinShadowLabelName)
                    {
                        if (label.GetComponent<UILabelAOE>() == null)
                        {
                            var aoe = label.gameObject.AddComponent<UILabelAOE>();
                            aoe.useDLFont = true;
                            aoe.FontSize = UILabelAOE.FontSizeType.BattleLarge;
                        }

                        var localize = label.GetComponent<UILocalizeAOE>();
                        if (localize == null)
                        {
                            localize = label.gameObject.AddComponent<UILocalizeAOE>();
                        }
                        // On a win the key is always overwritten and depends on whether this was a
                        // rob battle. In the lose branch below, the key is set only when the
                        // component is first added.
                        localize.Key = (BattleCondition.IsRob) ? "ROB_WIN_RESULT_HEADER" : "BATTLE_RESULT_VICTORY_TITLE";
                    }
                }
            }
            else
            {
                this.titleEffectGO = ResourceManager.Spawn("Effects/Battle/bt010/bt010_prefab", this.windowTitleParent, Daughters.CategoryEnum.BattleResult, false);
                foreach (var label in titleEffectGO.GetComponentsInChildren<UILabel>(true))
                {
                    if (label.name == LoseLabelName)
                    {
                        if (label.GetComponent<UILabelAOE>() == null)
                        {
                            var aoe = label.gameObject.AddComponent<UILabelAOE>();
                            aoe.useDLFont = true;
                            aoe.FontSize = UILabelAOE.FontSizeType.BattleLarge;
                        }

                        if (label.GetComponent<UILocalizeAOE>() == null)
                        {
                            var aoe = label.gameObject.AddComponent<UILocalizeAOE>();
                            aoe.Key = "BATTLE_RESULT_DEFEAT_TITLE";
                        }
                    }
                }
            }

            // Kept hidden at the parent's origin until ShowTitleEffect plays it.
            this.titleEffectGO.SetActive(false);
            this.titleEffectGO.transform.localPosition = UnityEngine.Vector3.zero;

            // These keys match the textures that LoadingCommand reserved or loaded.
            var backgroundPath = (isWinResult)? "ui-background.unity3d|bg-window-win":"ui-background.unity3d|bg-window-lose";
            this.background.mainTexture = ResourceManager.Get<UnityEngine.Texture2D>(backgroundPath, Daughters.CategoryEnum.Default);
            if (isWinResult)
            {
                this.heroBackground.mainTexture = ResourceManager.Get<UnityEngine.Texture2D>("ui-bg-hero-shine.unity3d|ui-bg-hero-shine", Daughters.CategoryEnum.Default);
            }

            // All sound banks are unloaded before the jingle starts.
            SoundManager.UnloadAllBank();

            var bgm = (isWinResult)?"Play_JINGLE_VICTORY":"Play_JINGLE_LOSE";
            SoundManager.Instance.PlayBGM(bgm);
        }

        public void WakeUp()
        {
            this.Status = BasicUIState.Active;
        }

        public void Sleep()
        {
        }

        /// <summary>
        /// The guards require a current window that allows skipping, this screen on top of the
        /// scene manager, Active status and completed initialization. Only then is the current
        /// window's animation skipped. During the experience window this also skips the title
        /// effect and the hero tween.
        /// </summary>
        public void OnScreenTapped()
        {
            if (currentWindow == null)
                return;

            if (!this.currentWindow.CanAnimationSkip)
                return;
           
            if (UISceneManager.Instance.Current != this)
                return;
           
            if (this.Status != BasicUIState.Active)
                return;
            
            if (!this.initialized)
                return;
            
            switch (this.currentState)
            {
                case ResultState.ShowExpResult:
                    this.titleEffect.Skip();
                    this.heroSprite.SkipAnimation();
                    this.expResultWindow.SkipAnimation();
                    break;
                
                case ResultState.ShowRewardResult:
                    this.rewardResultWindow.SkipAnimation();
                    break;
                    
                case ResultState.ShowTierResult:
                    this.tierResultWindow.SkipAnimation();
                    break;

                case ResultState.ShowAllianceResult:
                    this.allianceResultWindow.SkipAnimation();
                    break;
            }
        }

        /// <summary>
        /// When the button is visible, the back key runs the button's click handlers. Otherwise it
        /// acts as a tap.
        /// </summary>
        public override void OnBackKey()
        {
            if (this.button.gameObject.activeSelf)
            {
                EventDelegate.Execute(this.button.buttonEvent.onClick);
            }
            else
            {
                this.OnScreenTapped();
            }
        }

        /// <summary>
        /// For rob battles the rob info is cleared. The title effect is then returned to the pool
        /// before the base cleanup.
        /// </summary>
        public override void OnUnspawn()
        {
            if (DataModel.BattleCondition.IsRob)
            {
                Model.Instance.D.BattleRobService.ClearBattleRobInfo();
            }
            
            if (this.titleEffectGO != null)
            {
                ResourceManager.Unspawn(this.titleEffectGO);
                this.titleEffectGO = null;
            }
            base.OnUnspawn();
        }
        
        #endregion

        #region private
        /// <summary>
        /// Moves the results out of the model, so Model.Instance.battleResults is null afterwards.
        /// Show or Init would throw until it is set again.
        /// </summary>
        private void Initialize() 
        {
            this.initialized = true;
            this.results = Model.Instance.battleResults;
            Model.Instance.battleResults = null;

            if(Model.Instance.D.PlayerService.IsReadyTechnologyTutorial)
            {
                Model.Instance.D.PersonData.TechnologyTutorialProgress = DataModelImplements.TechnologyTutorialProgress.Started;
            }

            this.expResultWindow.Initialize(this.results);
            this.rewardResultWindow.Initialize(this.results);

            // The tier window is prepared only for async battles and the alliance window only for
            // allied wins. These are the only paths that can open them.
            if (this.results.IsAsyncBattle)
            {
                this.tierResultWindow.Initialize(this.results);
            }
            
            if (this.results.DidWin)
            {
                LoadHeroSprite(results.MainHero);

                if (this.results.IsAllied)
                {
                    this.allianceResultWindow.Initialize(this.results);
                }
            }
            else
            {
                ClearHeroSprite();
            }
        }

        /// <summary>
        /// Returns early once initialized, so a repeated OnShowing does not restart the chain. A
        /// lost async battle without an attack on the enemy garrison goes straight to the tier
        /// window and skips experience and rewards.
        /// </summary>
        private void InternalShow()
        {
            if (this.initialized)
                return;
            
            this.titleEffect = new AlreadyExistEffect(titleEffectGO);

            this.Initialize();

            this.ShowTitleEffect();

            if (this.results.DidWin) 
            {
                // 勝利した場合
                this.ShowExpResult();
            }
            else 
            {
                // 負けた場合
                if (this.results.IsAsyncBattle && !this.results.DidAttackEnemyGarrison)
                {
                    this.ShowTierResult();
                }
                else
                {
                    this.ShowExpResult();
                }
            }
        }

        protected override void OnShowing()
        {
            base.OnShowing();

            this.InternalShow();
        }

        /// <summary>
        /// Loading is asynchronous; the texture and key are applied only when the load callback
        /// runs.
        /// </summary>
        private void LoadHeroSprite(IHero hero)
        {
            var spriteName = hero.SpriteName;
            LoadHeroSpriteHelper.Load(hero.SpriteName, () =>
            {
                UnityEngine.Texture2D texture = LoadHeroSpriteHelper.Get(spriteName, Daughters.CategoryEnum.BattleResult);
                this.heroSprite.SetTexture(texture);
                this.heroSprite.SetKey(spriteName);
            });
        }


        private void ClearHeroSprite()
        {
            this.heroSprite.ClearTexture();
            this.heroSprite.SetKey(string.Empty);
        }

        /// <summary>
        /// On a win the handler is attached before the hero shows. This lets the hero background
        /// fade in after the hero tween ends.
        /// </summary>
        private void ShowTitleEffect()
        {
            if (this.results.DidWin)
            {
                this.titleEffect.Play("bt009_anim");
                this.heroSprite.OnComplete += this.OnCompleteHeroTween;
                this.heroSprite.Show();
            }
            else
            {
                this.titleEffect.Play("bt010_anim");
            }
        }

        /// <summary>
        /// The button stays disabled until the window reports that its display is complete.
        /// </summary>
        private void ShowExpResult()
        {
            this.expResultWindow.Show();

            this.currentState = ResultState.ShowExpResult;
            this.currentWindow = this.expResultWindow;

            this.DisableButton();
        }

        /// <summary>
        /// Queues up to two dialog chains, limit breaks and then technologies. Each queued action
        /// dequeues the next one itself and passes it as onComplete. With both queued, the limit
        /// break chain runs first, and its last dialog hands over to the technology chain, which
        /// gets null. With only one queued, it runs alone with null.
        /// </summary>
        private void ShowRewardResult()
        {
            this.expResultWindow.Hide();
            this.rewardResultWindow.Show();

            this.currentState = ResultState.ShowRewardResult;
            this.currentWindow = this.rewardResultWindow;

            this.DisableButton();

            Queue<Action> actionQueue = new Queue<Action>();
            if (this.results.LimitBreaks.Count > 0)
            {
                actionQueue.Enqueue(() =>
                {
                    Action action = (actionQueue.Count > 0) ? actionQueue.Dequeue() : null;
                    ShowLimitBreakDialog(this.results.LimitBreaks.GetEnumerator(), action);
                });
            }

            if (this.results.IsGetTechnology)
            {
                List<OtherReward> rewards = OtherReward.OfTechnologies(this.results.OtherRewardResults.TechnologyIds);
                actionQueue.Enqueue(() =>
                {
                    Action action = (actionQueue.Count > 0) ? actionQueue.Dequeue() : null;
                    ShowTechnologyNotification(rewards.GetEnumerator(), action);
                });
            }

            if (actionQueue.Count > 0)
            {
                Action action = actionQueue.Dequeue();
                action();
            }
        }

        /// <summary>
        /// Shows one dialog per limit break and recurses from each dialog's close callback. The
        /// shared enumerator advances one step per dialog. onComplete runs once the enumerator is
        /// exhausted, including right away when it is empty.
        /// </summary>
        private void ShowLimitBreakDialog(IEnumerator<IHeroLimitBreak> limitBreaks, Action onComplete)
        {
            if (!limitBreaks.MoveNext())
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }

            HeroLimitBreakDialog.Show(limitBreaks.Current, this.Category, () =>
            {
                this.ShowLimitBreakDialog(limitBreaks, onComplete);
            });
        }

        private void ShowTechnologyNotification(IEnumerator<OtherReward> rewards, Action onComplete)
        {
            if (!rewards.MoveNext())
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                return;
            }

            // Entries without a technology are skipped at once, with no dialog.
            if (rewards.Current.Technology == null)
            {
                ShowTechnologyNotification(rewards, onComplete);
                return;
            }

            TechnologyAutoUnlockSingleResultDialog.ShowCampaignRewardDialog(
                rewards.Current.Technology,
                category: Daughters.CategoryEnum.BattleResult,
                () => { this.ShowTechnologyNotification(rewards, onComplete); });
        }

        /// <summary>
        /// Currently just ends the screen through FinishProcess.
        /// </summary>
        private void ShowRepatriatedSoldierNotification()
        {
            this.FinishProcess();
        }

        /// <summary>
        /// Hiding the reward window also covers the loss path, where it was never shown.
        /// </summary>
        private void ShowTierResult()
        {
            this.rewardResultWindow.Hide();
            this.tierResultWindow.Show();

            this.currentState = ResultState.ShowTierResult;
            this.currentWindow = this.tierResultWindow;

            this.DisableButton();
        }
        
        private void ShowAllianceResult()
        {
            this.rewardResultWindow.Hide();
            this.tierResultWindow.Hide();
            this.allianceResultWindow.Show();

            this.currentState = ResultState.ShowAllianceResult;
            this.currentWindow = this.allianceResultWindow;

            this.DisableButton();
        }

        /// <summary>
        /// Handlers add up in the click list until DisableButton replaces it. After the tier and
        /// alliance windows, the button runs OnScreenTapped and then the next step, and
        /// OnScreenTapped does nothing in a Wait state.
        /// </summary>
        private void SetupButton(string localizeKey, EventDelegate.Callback callback)
        {
            this.button.gameObject.SetActive(true);
            this.button.buttonEvent.onClick.Add(new EventDelegate(callback));
            this.button.localize.Key = localizeKey;
        }

        private void SetupButton(string localizeKey, UnityEngine.MonoBehaviour target, string methodName)
        {
            this.button.gameObject.SetActive(true);
            this.button.buttonEvent.onClick.Add(new EventDelegate(target, methodName));
            this.button.localize.Key = localizeKey;
        }

        private void DisableButton()
        {
            // A fresh list drops every handler added by SetupButton.
            this.button.buttonEvent.onClick = new System.Collections.Generic.List<EventDelegate>();
            this.button.gameObject.SetActive(false);
        }

        private void OnCompleteDisplayExpResult()
        {
            this.Status = BasicUIState.Active;
            // Once the experience window has displayed, the button leads on to rewards.
            this.SetupButton(NextButtonKey, this.ShowRewardResult);
        }

        /// <summary>
        /// ExpResultの終了時処理
        /// </summary>
        private void OnCompleteShowExpResult()
        {
            this.currentState = ResultState.WaitExpResult;
            // Shows the button again with the handler already set, after the background transition
            // hid it.
            this.button.gameObject.SetActive(true);
        }

        private void OnCompleteDisplayRewardResult()
        {
            // The button is not armed here; the reward finish callback sets it.
            this.Status = BasicUIState.Active;
        }

        /// <summary>
        /// 報酬の終了時処理
        /// </summary>
        private void OnCompleteShowRewardResult()
        {
            this.currentState = ResultState.WaitRewardResult;

            // The async check comes first, so an allied async win reaches the alliance window
            // through the tier window's finish callback instead.
            if (this.results.IsAsyncBattle)
            {
                this.SetupButton(NextButtonKey, this.ShowTierResult);
            }
            else if (this.results.DidWin && this.results.IsAllied)
            {
                this.SetupButton(NextButtonKey, this.ShowAllianceResult);
            }
            else
            {
                this.SetupButton(WorldMapButtonKey, this.OnWorldMapButtonPressed);
            }
        }

        private void OnCompleteDisplayTierResult()
        {
            this.Status = BasicUIState.Active;
            // Pressing while the tier window still animates skips the animation, through
            // OnScreenTapped.
            this.SetupButton(NextButtonKey, this.OnScreenTapped);
        }

        private void OnCompleteShowTierResult()
        {
            this.currentState = ResultState.WaitTierResult;

            // Allied wins go on to the alliance window; every other outcome offers the world map.
            if (this.results.DidWin && this.results.IsAllied)
            {
                this.SetupButton(NextButtonKey, this.ShowAllianceResult);
            }
            else
            {
                this.SetupButton(WorldMapButtonKey, this.OnWorldMapButtonPressed);
            }
        }

        private void OnCompleteDisplayAllianceResult()
        {
            this.Status = BasicUIState.Active;
            this.SetupButton(NextButtonKey, this.OnScreenTapped);
        }

        private void OnCompleteShowAllianceResult()
        {
            this.currentState = ResultState.WaitAllianceResult;
            // The alliance window is always last, so only the world map remains.
            this.SetupButton(WorldMapButtonKey, this.OnWorldMapButtonPressed);
        }

        private void OnWorldMapButtonPressed()
        {
            // Both branches end in FinishProcess, since the repatriated soldier step goes straight
            // on to it.
            if (0 < this.results.RepatriatedSoldiersCount)
            {
                this.ShowRepatriatedSoldierNotification();
            }
            else
            {
                this.FinishProcess();
            }
        }

        /// <summary>
        /// The callback runs before the last window hides. The window hidden is chosen in this
        /// order: alliance if allied, else tier if async, else reward.
        /// </summary>
        private void FinishProcess()
        {
            if(this.finishCallback != null)
            {
                this.finishCallback();
                this.finishCallback = null;
            }

            if (this.results.IsAllied)
            {
                this.allianceResultWindow.Hide();
            }
            else if (this.results.IsAsyncBattle)
            {
                this.tierResultWindow.Hide();
            }
            else
            {
                this.rewardResultWindow.Hide();
            }

            this.DisableButton();
        }
        

        /// <summary>
        /// ヒーローの表示トゥイーンの終了時処理
        /// </summary>
        private void OnCompleteHeroTween()
        {
            // Unsubscribing first means a later hero tween will not start the fade again.
            this.heroSprite.OnComplete -= this.OnCompleteHeroTween;

            GoTween fadeIn = Go.to(this.heroBackground.cachedTransform, 0.4f, new GoTweenConfig()
            .onUpdate(t =>
            {
                // Alpha rises in step with elapsed time over 0.4 s; at 0.2 s it is 0.5, and at 0.4
                // s it is 1.
                this.heroBackground.alpha = t.totalElapsedTime / t.totalDuration;
            })
            );
            // The tween destroys itself once it completes.
            fadeIn.setOnCompleteHandler(_ => { fadeIn.destroy(); }); // we are done with this oen
            fadeIn.play();
        }
        #endregion
    }
}

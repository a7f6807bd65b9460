/*
 * Drives the exp part of the battle result screen as a per-frame state machine. Initialize lays
 * out the player, civilization and hero rows, primes each bar with before-battle values and
 * records how much exp each row still has to animate. Show fades the panel in and then enters
 * UpdateExp, where the gauges fill by at most 5 exp per frame. After that, player, civilization
 * and queued hero level-up screens open one at a time, each waiting for its next button, before
 * HandleFinish is invoked. SkipAnimation jumps to the after-battle values but keeps the level-up
 * screens.
 */
#region

using System;
using System.Collections.Generic;
using DataModel;
using Extensions;
using Localize;
using LocalizeProject;
using LevelUp;
using Logic;
using UI.Common;
using UnityEngine;
using Common.View;

#endregion

namespace BattleResult
{
    public class ExpPanelUI : UIObject, IUIFadeSupport, IUITweenSupport
    {
        [SerializeField] private UIPanel panel;
        [SerializeField] private ExpUI playerExp;
        [SerializeField] private ExpUI civilExp;
        [SerializeField] private HeroesExpUI heroExp;
        [SerializeField] private GameObject playerExpObj;
        [SerializeField] private GameObject civilExpObj;
        [SerializeField] private GameObject heroExpObj;

        private const string AlphaUpdateMethod = "OnUpdateAlpha";
        private const string CompleteFadeInMethod = "OnCompleteFadeIn";

        /// <summary>
        /// Vertical slots for the visible rows, from top to bottom. DisplayExp hands them out in
        /// row order, so a hidden row lets the rows below it move up.
        /// </summary>
        private static readonly List<Vector3> DisplayExpPosition = new List<Vector3> {
            Vector3.up * 148,
            Vector3.up * 108,
            Vector3.up * 68,
            Vector3.up * 28,
        };

        /// <summary>
        /// Current animation step. Update only acts on the four states registered in Awake, so
        /// Hide, Showing, the three level-up states and Finish wait for a callback to change State.
        /// </summary>
        public AnimationState State = AnimationState.Hide;
        /// <summary>
        /// Invoked when the sequence reaches Finish, and again if a next button is pressed while
        /// already in Finish.
        /// </summary>
        public Action HandleFinish;
        
        private BattleResults results;
        private ILevelUpService levelUpService;
        /// <summary>
        /// Exp still to be fed into each bar. Keys exist only for rows whose results are present,
        /// so a missing key counts as nothing remaining.
        /// </summary>
        private Dictionary<ExpType, int> remainExp;
        /// <summary>
        /// Heroes whose level-up screens have not been shown yet, in HeroResults order.
        /// </summary>
        private Queue<HeroLevelUpParam> levelUpHeroQueue;
        /// <summary>
        /// Holds the same level-up params, keyed by index into HeroResults.
        /// </summary>
        private Dictionary<int, HeroLevelUpParam> levelUpHeroDict;
        private Dictionary<AnimationState, Action> actions;
        private GoTween fadeAnim;
        /// <summary>
        /// Set by the owning window and run just before each level-up screen is opened.
        /// </summary>
        private Action HandleBeforeTransitionBackground;
        /// <summary>
        /// Makes UpdateExp start the gauge sounds once per fill run rather than on every frame.
        /// </summary>
        private bool isStartedGaugeSound;

        private void Awake()
        {
            // Maps each self-advancing state to its per-frame step. States outside this map only
            // change through fades, skips or next buttons.
            actions = new Dictionary<AnimationState, Action>();
            actions[AnimationState.UpdateExp] = UpdateExp;
            actions[AnimationState.CheckPlayerLevelUp] = CheckPlayerLevelUp;
            actions[AnimationState.CheckCivilizationLevelUp] = CheckCivilizationLevelUp;
            actions[AnimationState.CheckHeroLevelUp] = CheckHeroLevelUp;
        }

        private void Update()
        {
            // Before Initialize this does nothing, because State starts at Hide, which has no
            // action.
            if (actions.ContainsKey(State))
            {
                actions[State]();
            }
        }

        /// <summary>
        /// Call this before Show. UpdateExp reads the remaining exp built here, and the bars report
        /// level-ups through the handlers set here. The panel stays transparent until a fade or a
        /// skip.
        /// </summary>
        public void Initialize(BattleResults results)
        {
            levelUpService = Model.Instance.D.LevelUpService;
            
            this.results = results;
            heroExp.Initialize(results);
            panel.alpha = 0;

            SetDisplayData();
            SetRewardExp();
            RegisterLevelUpHeroes();
            SetUpHandler();

            isStartedGaugeSound = false;
        }

        public override void Show()
        {
            PanelFadeIn();
        }

        public override void Hide()
        {
            // A hide during the fill would otherwise leave the gauge sounds that UpdateExp started
            // without their stop events.
            StopGaugeUpSE();

            base.Hide();
        }

        public override void SkipAnimation()
        {
            // Alpha is forced to 1 because the skip may cut the fade-in short or come before any
            // fade started.
            panel.alpha = 1;
            ShowImmediate();
        }

        public void SetBeforeTransitionBackgroundAction(Action handler)
        {
            HandleBeforeTransitionBackground = handler;
        }

        private void SetDisplayData()
        {
            remainExp = new Dictionary<ExpType, int>();
            DisplayExp();
            InitExpBar();
        }

        /// <summary>
        /// Bars work in exp inside the current level. The accumulated exp for BeforeLevel is
        /// subtracted from the total BeforeExp, and the target is that level's requirement. For
        /// example, a total of 350 with 300 accumulated starts the bar at 50.
        /// </summary>
        private void InitExpBar()
        {
            if (results.PersonResults != null)
            {
                playerExp.Initialize(
                    results.RewardPersonExp,
                    results.PersonResults.BeforeLevel,
                    results.PersonResults.BeforeExp - levelUpService.AccumPersonExp(results.PersonResults.BeforeLevel),
                    levelUpService.NeedPersonExp(results.PersonResults.BeforeLevel));
            }

            if (results.CivilizationResults != null)
            {
                civilExp.Initialize(
                    results.RewardCivilizationExp,
                    results.CivilizationResults.BeforeLevel,
                    results.CivilizationResults.BeforeExp - levelUpService.AccumCivilExp(results.CivilizationResults.BeforeLevel),
                    levelUpService.NeedCivilExp(results.CivilizationResults.BeforeLevel));
            }
        }

        private void DisplayExp()
        {
            // Only rows whose results exist are shown, packed from the top slot. The hero row is
            // always shown and placed last, so without person results the civilization row sits at
            // y 148 and heroes at 108.
            var disps = new List<GameObject>();

            if (results.PersonResults != null)
            {
                disps.Add(playerExpObj);
                playerExpObj.SetActive(true);
            }
            else
            {
                playerExpObj.SetActive(false);
            }

            if (results.CivilizationResults != null)
            {
                disps.Add(civilExpObj);
                civilExpObj.SetActive(true);
            }
            else
            {
                civilExpObj.SetActive(false);
            }

            disps.Add(heroExpObj);

            for (var i = 0; i < disps.Count; i++)
            {
                disps[i].transform.localPosition = DisplayExpPosition[i];
            }
        }

        private void SetRewardExp()
        {
            if (results.PersonResults != null)
            {
                remainExp[ExpType.Player] = results.PersonResults.RewardExp;
            }

            if (results.CivilizationResults != null)
            {
                remainExp[ExpType.Civilization] = results.CivilizationResults.RewardExp;
            }

            // Only the largest hero reward is stored, so the single hero gauge run lasts as long
            // as the biggest reward needs. Null entries are ignored, and an all-null array gives
            // 0.
            if (results.HeroResults != null)
            {
                var tmp = 0;
                foreach (var value in results.HeroResults)
                {
                    if (value != null && tmp < value.RewardExp)
                    {
                        tmp = value.RewardExp;
                    }
                }
                remainExp[ExpType.Hero] = tmp;
            }
        }

        private void RegisterLevelUpHeroes()
        {
            levelUpHeroQueue = new Queue<HeroLevelUpParam>();
            levelUpHeroDict = new Dictionary<int, HeroLevelUpParam>();

            // HeroResults may be null, as SetRewardExp and CheckHeroLevelUp also allow.
            var heroResults = results.HeroResults;
            if (heroResults == null)
            {
                return;
            }

            for (var i = 0; i < heroResults.Length; i++)
            {
                var result = heroResults[i];
                if (result == null)
                {
                    continue;
                }

                // Heroes already at their level cap before the battle are skipped even when
                // IsLevelUp is set. Dictionary keys are array indexes, so Add never meets a
                // duplicate.
                var isLevelMax = result.Before.Level >= result.Before.CurrentLevelCap;

                if (isLevelMax)
                {
                    continue;
                }

                if (result.IsLevelUp)
                {
                    var param = HeroLevelUpParam.Of(result.Before, result.After);
                    levelUpHeroQueue.Enqueue(param);
                    levelUpHeroDict.Add(i, param);
                }
            }
        }

        private void SetUpHandler()
        {
            // When a bar fills, it calls back here so its level is raised and its target moves to
            // the next level's requirement.
            playerExp.HandleEffectStart = OnPlayerLvUpEffectStart;
            civilExp.HandleEffectStart = OnCivilizationLvUpEffectStart;
        }

        private void PanelFadeIn()
        {
            State = AnimationState.Showing;
            // Fades the panel's UIRect over 0.2 seconds with no delay. OnCompleteFadeIn then
            // starts the exp fill.
            fadeAnim = UIAnimationUtil.FadeIn(gameObject.GetComponent<UIRect>(), 0.2f, 0, GoEaseType.Linear, OnCompleteFadeIn);
        }

        private void OnUpdateAlpha(float value)
        {
            panel.alpha = value;
        }

        private void OnCompleteFadeIn()
        {
            State = AnimationState.UpdateExp;
        }

        private void ShowImmediate()
        {
            StopGaugeUpSE();
            isStartedGaugeSound = false;

            // Once State is past UpdateExp the bars already hold final values, so returning here
            // keeps the level-up flow from restarting.
            if (!IsBeforeUpdateExp())
            {
                return;
            }

            // The running fade is completed and destroyed so it cannot keep changing alpha after
            // the skip.
            if (fadeAnim != null)
            {
                fadeAnim.complete();
                fadeAnim.destroy();
                fadeAnim = null;
            }
            
            int level;
            int exp;

            if (results.PersonResults != null) {
                level = results.PersonResults.AfterLevel;
                // Level exp is again the total AfterExp minus the accumulated exp for AfterLevel,
                // shown against that level's requirement.
                exp = results.PersonResults.AfterExp - levelUpService.AccumPersonExp(level);
                playerExp.SetImmediate(results.RewardPersonExp, exp, levelUpService.NeedPersonExp(level), results.PersonResults.IsLevelUp);
            }

            if (results.CivilizationResults != null) {
                level = results.CivilizationResults.AfterLevel;
                exp = results.CivilizationResults.AfterExp - levelUpService.AccumCivilExp(level);
                civilExp.SetImmediate(results.RewardCivilizationExp, exp, levelUpService.NeedCivilExp(level), results.CivilizationResults.IsLevelUp);
            }

            heroExp.SetImmediate();
            
            // Skipping lands on the first check state, so the level-up screens still appear in
            // order.
            State = AnimationState.CheckPlayerLevelUp;
        }

        /// <summary>
        /// Runs once per frame while filling. Each row with exp left takes one step from
        /// GetRemainExp, and once every stored amount is 0 the sounds stop and the level-up checks
        /// begin.
        /// </summary>
        private void UpdateExp()
        {
            if (!isStartedGaugeSound)
            {
                PlayGaugeUpSE();
                isStartedGaugeSound = true;
            }

            if (HasRemainExp(ExpType.Player))
            {
                playerExp.AddExp(GetRemainExp(ExpType.Player));
            }

            if (HasRemainExp(ExpType.Civilization))
            {
                civilExp.AddExp(GetRemainExp(ExpType.Civilization));
            }

            if (HasRemainExp(ExpType.Hero))
            {
                heroExp.AddExp(GetRemainExp(ExpType.Hero));
            }

            if (HasNoRemainExp())
            {
                StopGaugeUpSE();
                isStartedGaugeSound = false;
                State = AnimationState.CheckPlayerLevelUp;
            }
        }

        /// <summary>
        /// Either opens the player level-up screen and waits in PlayerLevelUp for its next button,
        /// or moves straight on to the civilization check.
        /// </summary>
        private void CheckPlayerLevelUp()
        {
            if (results.PersonResults == null)
            {
                State = AnimationState.CheckCivilizationLevelUp;
                return;
            }

            if (results.PersonResults.IsLevelUp)
            {
                ShowPlayerLevelUpUI();
                State = AnimationState.PlayerLevelUp;
                return;
            }

            State = AnimationState.CheckCivilizationLevelUp;
        }

        private void ShowPlayerLevelUpUI()
        {
            // The background action runs before the screen is added. In the load callback, the
            // next button is hooked up before Initialize receives params built from the results.
            HandleBeforeTransitionBackground?.Invoke();
            UISceneManager.Instance.AddScreen(
                "Prefabs/LevelUp/PlayerLevelUp",
                new TransitionOverlay(),
                Daughters.CategoryEnum.BattleResult,
                go => {
                    var ctrl = go.GetComponent<PlayerLevelUpUI>();
                    ctrl.HandleNextButton += OnNextButtonPressed;
                    ctrl.Initialize(PlayerLevelUpParam.Of(results));
                }
            );
        }

        private void PlayerLevelUp()
        {
            // Raises the bar's level first and then requests that new level's requirement. The bar
            // has already kept its overflow exp as the current amount.
            playerExp.SetNextExp(levelUpService.NeedPersonExp(++playerExp.Level));
        }

        private void CheckCivilizationLevelUp()
        {
            if (results.CivilizationResults == null)
            {
                State = AnimationState.CheckHeroLevelUp;
                return;
            }

            if (results.CivilizationResults.IsLevelUp)
            {
                ShowCivilLevelUpUI();
                State = AnimationState.CivilizationLevelUp;
                return;
            }
            State = AnimationState.CheckHeroLevelUp;
        }

        private void CheckHeroLevelUp()
        {
            if (results.HeroResults == null)
            {
                State = AnimationState.Finish;
                HandleFinish?.Invoke();
                return;
            }

            // HeroLevelUp dequeues one hero and waits in HeroLevelUp. OnNextButtonPressed comes
            // back to this check while heroes remain.
            if (levelUpHeroQueue.Count > 0) {
                HeroLevelUp();
                return;
            }

            State = AnimationState.Finish;
            HandleFinish?.Invoke();
        }

        private void CivilizationLevelUp()
        {
            civilExp.SetNextExp(levelUpService.NeedCivilExp(++civilExp.Level));
        }

        private void ShowCivilLevelUpUI()
        {
            HandleBeforeTransitionBackground?.Invoke();
            CivilLevelUpUI.Show(
                Daughters.CategoryEnum.BattleResult,
                ctrl => {
                    ctrl.HandleNextButton += OnNextButtonPressed;
                    ctrl.Initialize(CivilLevelUpParam.Of(results));
                },
                UISceneAttributes.None
            );
        }

        private void HeroLevelUp()
        {
            State = AnimationState.HeroLevelUp;
            var param = levelUpHeroQueue.Dequeue();
            ShowHeroLevelUpUI(param);
        }

        private void ShowHeroLevelUpUI(HeroLevelUpParam param)
        {
            HandleBeforeTransitionBackground?.Invoke();
            UISceneManager.Instance.AddScreen(
                "Prefabs/LevelUp/HeroLevelUp",
                new TransitionOverlay(),
                Daughters.CategoryEnum.BattleResult,
                go => {
                    var ctrl = go.GetComponent<HeroLevelUpUI>();
                    ctrl.HandleNextButton += OnNextButtonPressed;
                    ctrl.Initialize(param);
                }
            );
        }

        private bool HasRemainExp(ExpType type)
        {
            // A missing key means that row had no results, so it has nothing to fill.
            if (!remainExp.ContainsKey(type))
            {
                return false;
            }
            return remainExp[type] > 0;
        }

        /// <summary>
        /// Also true for an empty dictionary, so a panel with no row results leaves UpdateExp on
        /// its first frame.
        /// </summary>
        private bool HasNoRemainExp()
        {
            foreach (var pair in remainExp)
            {
                if (pair.Value > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Takes one fill step of at most 5, and never more than the bar still needs, so a step can
        /// fill a bar exactly and trigger its level-up before more exp arrives. With 12 remaining
        /// and a need of 3, it returns 3 and leaves 9. With 4 remaining and a need of 5, it returns
        /// 4 and leaves 0.
        /// </summary>
        private int GetRemainExp(ExpType type)
        {
            if (!remainExp.ContainsKey(type))
            {
                return 0;
            }

            var amount = 0;

            switch (type)
            {
                case ExpType.Player:
                    amount = Mathf.Min(playerExp.NeedExp, 5);
                    break;
                case ExpType.Civilization:
                    amount = Mathf.Min(civilExp.NeedExp, 5);
                    break;
                case ExpType.Hero:
                    amount = Mathf.Min(heroExp.NeedExp, 5);
                    break;
                // Alliance has no bar here, so it uses the plain step of 5.
                default:
                    amount = 5;
                    break;
            }

            if (remainExp[type] > amount)
            {
                remainExp[type] -= amount;
                return amount;
            }
            var value = remainExp[type];
            remainExp[type] = 0;
            return value;
        }

        /// <summary>
        /// True in the states where the exp fill has not completed yet.
        /// </summary>
        private bool IsBeforeUpdateExp()
        {
            return State == AnimationState.Hide
                || State == AnimationState.Showing
                || State == AnimationState.UpdateExp;
        }

        private void PlayGaugeUpSE()
        {
            SoundManager.Instance.PlaySE("Play_UI_GAUGE");
            // The second sound plays only when hero exp is left to fill.
            if (HasRemainExp(ExpType.Hero))
            {
                SoundManager.Instance.PlaySE("Play_SE_GAUGE_UP");
            }
        }

        private void StopGaugeUpSE()
        {
            SoundManager.Instance.PlaySE("Stop_SE_GAUGE_UP");
            SoundManager.Instance.PlaySE("Stop_UI_GAUGE");
        }

        private void OnPlayerLvUpEffectStart()
        {
            PlayerLevelUp();
        }

        private void OnCivilizationLvUpEffectStart()
        {
            CivilizationLevelUp();
        }

        /// <summary>
        /// Shared by every level-up screen. The current State tells which screen closed and which
        /// step comes next.
        /// </summary>
        private void OnNextButtonPressed()
        {
            if (State == AnimationState.PlayerLevelUp)
            {
                State = AnimationState.CheckCivilizationLevelUp;
            }
            else if (State == AnimationState.CivilizationLevelUp)
            {
                State = AnimationState.CheckHeroLevelUp;
            }
            else if (State == AnimationState.HeroLevelUp)
            {
                if (levelUpHeroQueue.Count > 0)
                {
                    State = AnimationState.CheckHeroLevelUp;
                }
                else
                {
                    State = AnimationState.Finish;
                    HandleFinish?.Invoke();
                }
            }
            else if (State == AnimationState.Finish)
            {
                HandleFinish?.Invoke();
            }
        }

        public enum AnimationState
        {
            Hide,
            Showing,
            UpdateExp,
            CheckPlayerLevelUp,
            CheckCivilizationLevelUp,
            CheckHeroLevelUp,
            PlayerLevelUp,
            CivilizationLevelUp,
            HeroLevelUp,
            Finish,
        }

        public enum ExpType
        {
            Player,
            Civilization,
            Alliance,
            Hero,
        }
    }
}

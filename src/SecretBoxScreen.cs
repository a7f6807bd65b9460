/*
 * Builds and runs the screen that shows the active secret boxes: one tab per box, a paged and
 * self-advancing carousel of the selected box's promotion heroes, and a hero detail panel that
 * fades as pages change. The static Show fetches the active boxes and picks a primary one with
 * SelectPrimarySecretBox. A LoadingCommand then preloads its assets before the screen is spawned
 * and Setup is called. Tab clicks and purchases run the same load-then-rebuild path through
 * SetupBySecretBox, and Cleanup, DestroySmoke and DestroyHero tear down what the setup methods
 * spawn. Update drives auto-scrolling, page tracking, the fade state flags and the reload dialog
 * when the soonest-ending box expires.
 */
using System.Collections.Generic;

using UnityEngine;
using Daughters;
using DataModel;
using Sisters;
using Deb = Debug;
using SecretBoxType = DataModel.SecretBoxType;

public class SecretBoxScreen : UISceneNode
{
    /*
     * Inspector member
     */
    [SerializeField] private GameObject ctrlArea;
    [SerializeField] private GameObject tabs;
    [SerializeField] private UILabel remainingValueLabel;
    [SerializeField] private UILabel descriptionLabel;
    [SerializeField] private Transform cautionLabelTransform;
    [SerializeField] private SecretBoxPayButton payButton;
    [SerializeField] private SecretBoxOwnValue ownValue;
    [SerializeField] private GameObject secretBoxInfoArea;
    [SerializeField] private UITable secretBoxInfoTable;
    [SerializeField] private UILabel secretBoxName;
    [SerializeField] private GameObject heroInformationArea;
    [SerializeField] private UIWidget heroInformationWidget;
    [SerializeField] private UILabel heroNameLabel;
    [SerializeField] private UISprite heroCivIcon;
    [SerializeField] private HeroRarityRich heroRarity;
    [SerializeField] private UILabel heroSkillNameLabel;
    [SerializeField] private Transform heroSkillButtonTransform;
    [SerializeField] private UISprite heroSkillIcon;
    [SerializeField] private UISprite heroSkillIconFrame;
    [SerializeField] private UIWidget boostParamArea;
    [SerializeField] private UIGrid boostTargetIconGrid;
    [SerializeField] private GameObject boostTargetMilitiaIcon;
    [SerializeField] private GameObject boostTargetSpearManIcon;
    [SerializeField] private GameObject boostTargetCavalryIcon;
    [SerializeField] private GameObject boostTargetArcherIcon;
    [SerializeField] private GameObject boostParamArea1;
    [SerializeField] private UISprite boostParamIcon1;
    [SerializeField] private UILabel boostParamNameLabel1;
    [SerializeField] private UILabelAOE boostParamValueLabel1;
    [SerializeField] private GameObject boostParamArea2;
    [SerializeField] private UISprite boostParamIcon2;
    [SerializeField] private UILabel boostParamNameLabel2;
    [SerializeField] private UILabelAOE boostParamValueLabel2;
    [SerializeField] private GameObject boostParamArea3;
    [SerializeField] private UISprite boostParamIcon3;
    [SerializeField] private UILabel boostParamNameLabel3;
    [SerializeField] private UILabelAOE boostParamValueLabel3;
    /// <summary>
    /// Start and end positions, timings and fade timings for the bonus icon's slide-in in
    /// BonusAnimation.
    /// </summary>
    [SerializeField] private BonusAnimationState bonusIconAnimation;
    [SerializeField] private GameObject bonusArea;
    [SerializeField] private Transform bonusAreaTransform;
    [SerializeField] private UISprite bonusIcon;
    [SerializeField] private UILabel bonusLabel;
    [SerializeField] private UITexture background;
    [SerializeField] private UISprite headerBackgroundLeft;
    [SerializeField] private UISprite headerBackgroundRight;
    [SerializeField] private UISprite footerBackgroundLeft;
    [SerializeField] private UISprite footerBackgroundRight;
    [SerializeField] private GameObject goSmoke;
    [SerializeField] private UITexture[] smoke;
    [SerializeField] private UIScrollViewMod scrollView;
    [SerializeField] private UIPanelMod scrollViewPanel;
    [SerializeField] private UIScrollViewSetPage scrollViewSetPage;
    [SerializeField] private GameObject eventList;
    [SerializeField] private UIButtonAOE leftArrowButton;
    [SerializeField] private UIButtonAOE rightArrowButton;
    /// <summary>
    /// fadeDuration sets the length of each hero-panel fade tween, and waitTime sets the seconds
    /// Update waits before auto-advancing the carousel one page.
    /// </summary>
    [SerializeField] private SliderAnimationState sliderAnimation;

    /// <summary>
    /// Serializable so the animation values can be set in the Inspector; BonusAnimation reads every
    /// field of this struct.
    /// </summary>
    [System.Serializable]
    struct BonusAnimationState
    {
        public Vector3 startPos;
        public Vector3 endPos;
        public float moveDuration;
        public float moveDelay;
        public float fadeDuration;
        public float fadeDelay;
    }

    /// <summary>
    /// Serializable so the slider timings can be set in the Inspector alongside the screen's other
    /// members.
    /// </summary>
    [System.Serializable]
    struct SliderAnimationState
    {
        public float moveDuration;
        public float moveDelay;
        public float fadeDuration;
        public float fadeDelay;
        public float waitTime;
    }

    /*
     * Non-Inspector member
     */
    private const string path = "Prefabs/SecretBox/SecretBoxScreen";
    private const string tabPath = "Prefabs/SecretBox/SecretBoxTab";
    private const string secretBoxHeroPath = "Prefabs/SecretBox/SecretBoxHero";
    private const string smokePath = "ui-bg-smoke.unity3d|ui-bg-smoke";
    /// <summary>
    /// The same list is passed to EffectManager.Load during loading and to EffectManager.Get in
    /// BonusAnimation, so its first entry must be the bonus effect that is played.
    /// </summary>
    private static List<string> efPaths = new List<string>() { "Tmp/effect/SecretBox/BonusEffect" };

    private ISecretBox[] secretBoxes;
    private ISecretBox activeSecretBox = null;
    /// <summary>
    /// The shown box with the smallest positive RemainingSeconds, picked in SetupTab; Update shows
    /// the reload dialog once it reaches zero.
    /// </summary>
    private ISecretBox surveillanceTarget = null;
    private List<SecretBoxTab> secretBoxTabs = new List<SecretBoxTab>();
    private EffectBase effect;
    private GoTween currentSmokeAnim;
    /// <summary>
    /// Local Y of the caution label when the box is not Special; SetupBackground uses
    /// cautionLabelEventPosition for Special boxes.
    /// </summary>
    private readonly float cautionLabelDefaultPosition = 20.0f;
    private readonly float cautionLabelEventPosition   = 100.0f;
    private BalloonBase currentBalloon;
    private UICenterOnChild centerOnChild;
    /// <summary>
    /// Date format for the start and end dates substituted into the event term string in
    /// SetupComponents.
    /// </summary>
    private readonly string eventStartAndEndFormat = "MM/dd";
    /// <summary>
    /// Set by SetupScrollView so that whichever runs first, OnShowing or Update, recenters the
    /// carousel once and clears the flag.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// Gates everything in Update after the recenter step: true between OnShowing and OnHidden, and
    /// cleared while a purchase or the expiry reload is in progress.
    /// </summary>
    private bool isUpdate = false;
    /// <summary>
    /// True from the start of a fade-out or page fade until the fade-in finishes;
    /// FadeHeroInformation does nothing while it is set, so page changes during a drag start no
    /// second chain.
    /// </summary>
    private bool isSlideAnimation = false;
    /// <summary>
    /// isFadeOutAnimation marks a running fade-out; isFadeInAnimation marks that the fade-out has
    /// finished and a fade-in is waiting for the drag to end.
    /// </summary>
    private bool isFadeOutAnimation = false;
    private bool isFadeInAnimation = false;
    /// <summary>
    /// Auto-advance is on after each SetupScrollView and stays off once the user drags or taps an
    /// arrow, until the next rebuild.
    /// </summary>
    private bool isScroll = true;
    /// <summary>
    /// One-based page number matching the centered hero object's name; SetupScrollView sets it to
    /// CenterAt + 1, so the first item (named "1") counts as page 1.
    /// </summary>
    private int page = 0;
    /// <summary>
    /// Seconds accumulated toward sliderAnimation.waitTime; reset on each auto-advance and on each
    /// skill button click.
    /// </summary>
    private float scrollTime = 0.0f;
    private List<SecretBoxHero> secretBoxHeroList = new List<SecretBoxHero>();
    private readonly Vector3 balloonPosOffset = new Vector3(0.0f, 32.0f, 0.0f);
    private GoTweenChain heroFadeTweenChain;

    /// <summary>
    /// Counts pending asynchronous loads for one secret box: Process adds one to required per
    /// request it issues, and each load callback adds one to done.
    /// </summary>
    class LoadingCommand : ILoadingIndicatorCommand
    {
        private int required = 0;
        private int done = 0;
        private ISecretBox secretBox;

        public LoadingCommand(ISecretBox secretBox)
        {
            this.secretBox = secretBox;
        }

        /// <summary>
        /// Equal counts mean loaded, so the command reads as done before Process runs (0 == 0) and
        /// again after every request it issued has called back.
        /// </summary>
        public bool isDone
        {
            get { return done == required; }
        }
        
        /// <summary>
        /// The screen prefab is requested synchronously and is not counted. The box graphic and
        /// smoke texture are counted only when ReserveIfContains returns false. Hero bundles, the
        /// gacha tutorial preload and the bonus effect are always counted.
        /// </summary>
        public void Process()
        {
            if (!ResourceManager.ReserveIfContains(path)) {
                ResourceManager.AddLoadRequest(path, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }

            if (!ResourceManager.ReserveIfContains(secretBox.AssetGraphic)) {
                required++;
                ResourceManager.AddLoadRequest<Texture2D>(secretBox.AssetGraphic, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (System.Type t, string n) => {
                    done++;
                });
            }

            if (!ResourceManager.ReserveIfContains(smokePath))
            {
                required++;
                ResourceManager.AddLoadRequest<Texture2D>(smokePath, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (System.Type t, string n) =>
                {
                    done++;
                });
            }

            var spriteList = new List<string>();
            foreach(var h in secretBox.PromotionHeroes)
            {
                spriteList.Add(h.SpriteName);
            }
            // Hero sprite names are mapped to asset bundle paths, and required grows by the number
            // of bundle paths rather than the number of heroes, because each bundle fires its own
            // callback.
            List<string> assetBundleNames = DMUtility.HeroSpriteListToAssetBundlePathList(spriteList);

            required += assetBundleNames.Count;

            ResourceManager.AddLoadRequest<Texture2D>(assetBundleNames, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) =>
                {
                    done++;
                    // Fetching each loaded texture under CategoryEnum.SecretBox ties it to that
                    // category for the screen's lifetime.
                    ResourceManager.Get<Texture2D>(name, CategoryEnum.SecretBox);
                });

            // The tutorial preload and the effect load each add exactly one to required, matching
            // the single done++ in their callbacks.
            required += 1;
            EasyTutorialUI.PreloadGacha(() => { done++; });

            required += 1;
            EffectManager.Instance.Load(efPaths, CategoryEnum.Compose, (UIEffectLoader loader) => { done++; });
        }
    }

    /*
     * Override
     */
    public override UISceneAttributes Attributes
    {
        get
        {
            // The screen gets a close button and is treated as a sub-root scene.
            return UISceneAttributes.ButtonClose | UISceneAttributes.SubRoot;
        }
    }

    /*
     * Override(MonoBehaviour)
     */
    void OnEnable()
    {
        // OnDisable removes the handler, so re-enabling the screen never registers it twice.
        scrollView.onDragStarted += OnStartScroll;
    }

    void OnDisable()
    {
        scrollView.onDragStarted -= OnStartScroll;
    }

    void Update()
    {
        // This runs before the isUpdate check so the deferred recenter still happens if Update
        // runs before OnShowing has enabled updates.
        if (isInit)
        {
            isInit = false;
            centerOnChild.Recenter();
        }

        if (!isUpdate) return;

        // When the soonest-ending box runs out, updates stop so the dialog opens only once.
        // Confirming it tears down this screen's tabs, smoke and heroes, then calls the static
        // Show to fetch boxes and load again.
        if (null != surveillanceTarget && surveillanceTarget.RemainingSeconds <= 0)
        {
            surveillanceTarget = null;
            isUpdate = false;
            UICommonDialog.Show(
                DMUtility.GetDicMappedString("GACHA_ERROR_DIALOG_SALE_EVENT_END_RELOAD_DES"),
                UICommonDialog.ButtonStyle.Positive,
                DMUtility.GetDicMappedString("GACHA_ERROR_DIALOG_SALE_EVENT_END_RELOAD_OK"),
                (_) => { Cleanup(); DestroySmoke(); DestroyHero(); Show(); }
            );
            return;
        }

        // Once auto-scroll is off and the drag has ended, a fade-in left pending by
        // FadeOutHeroInformation's completion can now start.
        if (!isScroll && !scrollView.isDragging)
        {
            if (isFadeInAnimation)
            {
                FadeInHeroInformation();
            }
        }

        // Auto-advance pauses while a skill balloon is open and active, so the carousel does not
        // move under the balloon.
        if(isScroll)
        {
            if (null == currentBalloon || !currentBalloon.isActiveAndEnabled)
            {
                scrollTime += Time.deltaTime; 
                if (scrollTime > sliderAnimation.waitTime)
                {
                    scrollViewSetPage.CenterAt++;
                    // Wraps CenterAt back to the first page. For example, with 4 heroes, CenterAt
                    // goes 0, 1, 2 and is then reset to 0 when it reaches 3.
                    if (scrollViewSetPage.CenterAt >= secretBoxHeroList.Count - 1)
                    {
                        scrollViewSetPage.CenterAt = 0;
                    }
                    scrollTime = 0.0f;
                }
            }
        }

        if (null != centerOnChild)
        {
            if (null != scrollView.centerOnChild.centeredObject)
            {
                // Hero items are named by their one-based position in SetupScrollView, so the
                // parsed name is the page. For example, centering item "3" sets page 3 and
                // CenterAt 2, which keeps the arrows and the hero panel in step with drags.
                int t = int.Parse(centerOnChild.centeredObject.name);
                if (t != page)
                {
                    page = t;
                    scrollViewSetPage.CenterAt = page - 1;
                    UpdateArrowButton();

                    FadeHeroInformation();
                }
            }
        }
    }

    /*
     * Non-Override
     */
    public static void Show()
    {
        // With no active boxes the screen is not opened at all.
        ISecretBox[] secretBoxes = Model.Instance.D.SecretBoxService.GetActiveSecretBoxes();
        if (secretBoxes.Length < 1)
        {
            return;
        }

        // Only the primary box's assets are preloaded here; other tabs load theirs through their
        // own LoadingCommand in OnTabClick.
        ISecretBox activeSecretBox = SelectPrimarySecretBox(secretBoxes);

        LoadingCommand loading = new LoadingCommand(activeSecretBox);
        // The screen is added only after loading completes, and the boxes and the selected box
        // must be assigned before Setup, which reads both fields.
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(loading, () =>
            {
                UISceneManager.Instance.AddScreen(path, new TransitionBottom(), CategoryEnum.SecretBox, (GameObject go) =>
                    {
                        SecretBoxScreen screen = go.GetComponent<SecretBoxScreen>();
                        screen.secretBoxes = secretBoxes;
                        screen.activeSecretBox = activeSecretBox;
                        screen.Setup();
                    });
            },
            true);
    }

    /// <summary>
    /// Chooses the box the screen opens on. Premium wins unless a Special comes after it, and among
    /// Specials the one with the latest start time is kept. With no Special or Premium box, the
    /// first array entry is returned.
    /// </summary>
    private static ISecretBox SelectPrimarySecretBox(ISecretBox[] secretBoxes)
    {
        ISecretBox secretBox = null;
        int length = secretBoxes.Length;
        for (int i = 0; i < length; ++i)
        {
            if (secretBoxes[i].Type == SecretBoxType.Special)
            {
                // A Special replaces the current choice unless the current choice is not Premium
                // and started later. For example, [Special start 100, Special start 50] keeps the
                // first, [Premium, Special] picks the Special, and [Special, Premium] picks the
                // Premium.
                if (null != secretBox && secretBox.Type != SecretBoxType.Premium && secretBox.TimeStartSeconds > secretBoxes[i].TimeStartSeconds)
                {
                    continue;
                }

                secretBox = secretBoxes[i];
            }
            else if (secretBoxes[i].Type == SecretBoxType.Premium)
            {
                secretBox = secretBoxes[i];
            }
        }

        if (null != secretBox)
        {
            return secretBox;
        }
        // The caller guarantees a non-empty array; Show returns early when Length < 1.
        return secretBoxes[0];
    }

    /// <summary>
    /// Builds the tabs and the selected box's view, then lays out the smoke textures side by side
    /// and starts an endless scroll of their parent.
    /// </summary>
    public void Setup()
    {
        SetupTab(secretBoxes);
        SetupBySecretBox(activeSecretBox);

        Vector2 windowSize = scrollViewPanel.GetWindowSize();
        // Spacing is half a smoke texture plus half the panel window. For example, a 1200-wide
        // texture in a 960-wide window gives 600 + 480 = 1080, so the smoke sits at x = 0, 1080,
        // and so on.
        float offsetX = smoke[0].localSize.x / 2 + windowSize.x / 2;
        int smokeLength = smoke.Length;
        Texture2D tex = ResourceManager.Get<Texture2D>(smokePath, CategoryEnum.Default);
        for (int i = 0; i < smokeLength; ++i)
        {
            smoke[i].mainTexture = tex;
            Transform trans = smoke[i].cachedTransform;
            Vector3 p = trans.localPosition;
            p.x = (float)i * offsetX;
            trans.localPosition = p;
        }

        // The parent moves to -offsetX over 30 seconds and restarts from the beginning, so each
        // loop shifts the second texture into the first one's place.
        GoTweenConfig goSmokeMove = new GoTweenConfig()
                                     .localPosition(new Vector3((offsetX) *(-1.0f), 0.0f, 0.0f), false)
                                     .setIterations(-1, GoLoopType.RestartFromBeginning);

        currentSmokeAnim = Go.to(goSmoke.transform, 30.0f, goSmokeMove);

        goSmoke.SetActive(true);

        EasyTutorialUI.ShowGacha();
    }

    /// <summary>
    /// Unspawning releases the tabs, bonus effect, smoke tween and hero items created by the setup
    /// methods, so a reused instance starts empty.
    /// </summary>
    public override void OnUnspawn()
    {
        base.OnUnspawn();
        Cleanup();
        DestroySmoke();
        DestroyHero();
    }

    public override void OnBackKey()
    {
        // When a skill balloon exists, the first back press only closes it and the screen stays
        // open.
        if (CloseCurrentBalloon()) {
            return;
        }

        base.OnBackKey();
    }

    /*
     * Callback
     */
    public void OnProbabilityClick()
    {
        SecretBoxProbability.Show(activeSecretBox);
    }

    public void RightArrowButtonClick()
    {
        // Ignored on the last page or while a balloon is open; the clamp below keeps CenterAt
        // within 0 to Count - 1.
        if (scrollViewSetPage.CenterAt >= secretBoxHeroList.Count - 1 || (null != currentBalloon && currentBalloon.isActiveAndEnabled))
        {
            return;
        }

        scrollViewSetPage.CenterAt = Mathf.Clamp(scrollViewSetPage.CenterAt + 1, 0, secretBoxHeroList.Count - 1);
        UpdateArrowButton();
        secretBoxInfoTable.repositionNow = true;
        // Manual navigation turns auto-advance off until the carousel is rebuilt.
        isScroll = false;
    }

    public void LeftArrowButtonClick()
    {
        // Ignored on the first page or while a balloon is open, mirroring RightArrowButtonClick.
        if (0 >= scrollViewSetPage.CenterAt || (null != currentBalloon && currentBalloon.isActiveAndEnabled))
        {
            return;
        }

        scrollViewSetPage.CenterAt = Mathf.Clamp(scrollViewSetPage.CenterAt - 1, 0, secretBoxHeroList.Count - 1);
        UpdateArrowButton();
        secretBoxInfoTable.repositionNow = true;
        isScroll = false; 
    }

    /// <summary>
    /// Toggles the skill balloon. A balloon that exists but is inactive is cleared and a new one
    /// opened; an active one is closed and nothing more happens; with none, a balloon opens for the
    /// hero at CenterAt.
    /// </summary>
    public void OnSkillButtonClick()
    {
        if ((null != currentBalloon) && (false == currentBalloon.isActiveAndEnabled))
        {
            CloseCurrentBalloon();
        }
        else
        {
            if (CloseCurrentBalloon())
            {
                return;
            }
        }
        // Restarting the timer gives the user a full waitTime before the next auto-advance once
        // the balloon closes.
        scrollTime = 0.0f;
        IHero hero = activeSecretBox.PromotionHeroes[scrollViewSetPage.CenterAt];
        currentBalloon = CommonBalloonBase.ShowHeroSkillOnParent(hero.Skill, heroSkillButtonTransform, CommonBalloonBase.ArrowDirection.BottomRight, balloonPosOffset);
        currentBalloon.Open();
    }

    /// <summary>
    /// A drag stops auto-advance for good and starts fading the hero panel out.
    /// </summary>
    void OnStartScroll()
    {
        isScroll = false;
        FadeOutHeroInformation();
    }

    /// <summary>
    /// Fades the hero panel from alpha 1 to 0 over fadeDuration. On completion it hands over to
    /// FadeInHeroInformation, which Update calls once the drag ends. A fade-out already running is
    /// not restarted.
    /// </summary>
    void FadeOutHeroInformation()
    {
        if (isFadeOutAnimation) return;

        isSlideAnimation = true;
        isFadeOutAnimation = true;
        isFadeInAnimation = false;
        // Destroying the previous chain first stops an earlier fade from writing to the same
        // widget's alpha.
        DestroyTween();
        GoTweenConfig info = new GoTweenConfig()
            .onUpdate((tw) =>
                {
                    heroInformationWidget.alpha = Mathf.Lerp(1.0f, 0.0f, tw.totalElapsedTime / tw.totalDuration);
                }
            ).onComplete((tw) => 
                {
                    // Leaves isSlideAnimation set, so page changes seen by Update stay ignored
                    // until the fade-in completes.
                    isFadeOutAnimation = false;
                    isFadeInAnimation = true;
                    DestroyTween();
                }
            );

        GoTweenCollectionConfig config = new GoTweenCollectionConfig().setId(UIAnimationUtil.AnimationId);
        heroFadeTweenChain = new GoTweenChain(config);
        heroFadeTweenChain.append(Go.to(heroInformationWidget, sliderAnimation.fadeDuration, info));

        heroFadeTweenChain.play();
    }

    /// <summary>
    /// Fades the panel back to alpha 1 and refreshes the hero details on every tween update. It
    /// runs only when a finished fade-out left isFadeInAnimation set, and it clears that flag at
    /// once so Update does not start it again.
    /// </summary>
    void FadeInHeroInformation()
    {
        if (isFadeOutAnimation || !isFadeInAnimation) return;
        DestroyTween();
        isFadeInAnimation = false;
        GoTweenConfig info = new GoTweenConfig()
            .onUpdate((tw) =>
                {
                    // Refreshing on each update shows whichever hero the drag settled on, even if
                    // centering finished during the fade.
                    heroInformationWidget.alpha = tw.totalElapsedTime / tw.totalDuration;
                    SetupHeroesInformation();
                }
            ).onComplete((tw) =>
                {
                    isSlideAnimation = false;
                    DestroyTween();
                }
            );

        GoTweenCollectionConfig config = new GoTweenCollectionConfig().setId(UIAnimationUtil.AnimationId);
        heroFadeTweenChain = new GoTweenChain(config);
        heroFadeTweenChain.append(Go.to(heroInformationWidget, sliderAnimation.fadeDuration, info));
        heroFadeTweenChain.play();
    }

    /// <summary>
    /// Used when the centered page changes without a drag fade in progress: fades out, swaps in the
    /// new hero's details while the panel is invisible, then fades back in as a single chain.
    /// </summary>
    void FadeHeroInformation()
    {
        if(isSlideAnimation) return;
        isSlideAnimation = true;
        GoTweenConfig infoFadeOut = new GoTweenConfig()
            .onUpdate((tw) =>
                {
                    heroInformationWidget.alpha = Mathf.Lerp(1.0f, 0.0f, tw.totalElapsedTime / tw.totalDuration);
                }
            ).onComplete((tw) =>
                {
                    // The details are swapped at the midpoint, while alpha is 0, so the old hero's
                    // text is never shown at full opacity after the page change.
                    SetupHeroesInformation();
                }
            );

        GoTweenConfig InfoFadeIn = new GoTweenConfig()
            .onUpdate((tw) =>
                {
                    heroInformationWidget.alpha = tw.totalElapsedTime / tw.totalDuration;
                }
            ).onComplete((tw) =>
                {
                    isSlideAnimation = false;
                    DestroyTween();
                    // Refreshing again at the end picks up a page change that happened during the
                    // chain, since such changes were ignored while isSlideAnimation was set.
                    SetupHeroesInformation();
                }
            );
        GoTweenCollectionConfig config = new GoTweenCollectionConfig().setId(UIAnimationUtil.AnimationId);
        heroFadeTweenChain = new GoTweenChain(config);
        heroFadeTweenChain.append(Go.to(heroInformationWidget, sliderAnimation.fadeDuration, infoFadeOut)).
                    append(Go.to(heroInformationWidget, sliderAnimation.fadeDuration, InfoFadeIn));

        heroFadeTweenChain.play();
    }

    protected override void OnShowing()
    {
        // Recenters here as well as in Update, so the carousel is centered whichever runs first
        // after SetupScrollView.
        base.OnShowing();

        if (isInit)
        {
            isInit = false;
            centerOnChild.Recenter();
        }

        isUpdate = true;
    }

    protected override void OnActive()
    {
        // Coming back to this screen refreshes each tab's badge and the pay and own-value
        // components, which may have changed while another screen was on top.
        base.OnActive();

        // バッジ更新
        int length = secretBoxTabs.Count;
        for (int i = 0; i < length; ++i)
        {
            secretBoxTabs[i].RefreshBadge();
        }

        SetupComponents(activeSecretBox);
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        // Stops expiry checks, auto-scroll and page tracking while the screen is hidden; OnShowing
        // turns them back on.
        isUpdate = false;
    }

    /*
     * HeroInforamtion設定
     */
    void SetupHeroesInformation()
    {
        // Shows the hero at CenterAt, so CenterAt must be a valid index into PromotionHeroes;
        // SetupScrollView creates exactly one carousel item per promotion hero.
        IHero hero = activeSecretBox.PromotionHeroes[(int)scrollViewSetPage.CenterAt];
        heroNameLabel      .text = hero.Name;
        heroSkillNameLabel .text = hero.Skill.Name;
        heroSkillIcon      .spriteName = hero.Skill.SkillIconName();
        heroSkillIconFrame .spriteName = hero.Skill.SkillIconFrameName();
        heroCivIcon.spriteName = DMUtility.CivilizationToIconName(hero.CivilizationMId, 0);
        heroRarity.SetRarity(hero.Rarity);

        // The grid is told to reposition because the icons switched on or off below change how
        // many cells it lays out.
        boostTargetIconGrid.repositionNow = true;

        Sisters.SoldierCategory category = hero.SoldierCategory;
        // The "all" category shows every boost target icon; any other category shows only the icon
        // matching it.
        if (category == Sisters.SoldierCategory.all)
        {
            boostTargetMilitiaIcon  .SetActive(true);
            boostTargetSpearManIcon .SetActive(true);
            boostTargetCavalryIcon  .SetActive(true);
            boostTargetArcherIcon   .SetActive(true);
        }
        else
        {
            boostTargetMilitiaIcon  .SetActive(category == Sisters.SoldierCategory.militia);
            boostTargetSpearManIcon .SetActive(category == Sisters.SoldierCategory.spear_man);
            boostTargetCavalryIcon  .SetActive(category == Sisters.SoldierCategory.cavalry);
            boostTargetArcherIcon   .SetActive(category == Sisters.SoldierCategory.archer);
        }

        SetupBonusParam(boostParamArea1, boostParamIcon1, boostParamNameLabel1, boostParamValueLabel1
            , hero.BonusParameter1, hero.Parameter1AddRate);
        SetupBonusParam(boostParamArea2, boostParamIcon2, boostParamNameLabel2, boostParamValueLabel2
            , hero.BonusParameter2, hero.Parameter2AddRate);
        SetupBonusParam(boostParamArea3, boostParamIcon3, boostParamNameLabel3, boostParamValueLabel3
            , hero.BonusParameter3, hero.Parameter3AddRate);
    }

    /// <summary>
    /// Hides the row when the bonus type is none. Otherwise it sets the icon, the mapped name and
    /// the value formatted with two decimals and a plus or minus sign.
    /// </summary>
    void SetupBonusParam(GameObject boostArea, UISprite iconSprite, UILabel nameLabel, UILabelAOE valueLabel, HeroBonusParameterType type, double? value)
    {
        if(type == HeroBonusParameterType.none) {
            boostArea.SetActive(false);
            return;
        }

        boostArea.SetActive(true);

        iconSprite.spriteName = type.ToSpriteIconName();
        nameLabel.text        = DMUtility.GetDicMappedString(type.GetParamenterName());
        valueLabel.Label.text = DMUtility.UINumberFormatter((double)value, 
                                                            true,
                                                            (uint)2, 
                                                            true,
                                                            DMUtility.UINFSignPlusMinus.plusMinus,
                                                            true);

        // The color depends on both the sign and the type's direction: a rise is good unless the
        // type is a minus-direction one. For example, +5 on a minus-direction type is WarningLight
        // and -5 on it is StatusUpLight, while zero stays Default.
        if (value != null) {
            if (value > 0) {
                if (type.IsMinusDirection()) {
                    valueLabel.FontColor = UILabelAOE.FontColorType.WarningLight;
                } else {
                    valueLabel.FontColor = UILabelAOE.FontColorType.StatusUpLight;
                }
            } else if (value < 0) {
                if (type.IsMinusDirection()) {
                    valueLabel.FontColor = UILabelAOE.FontColorType.StatusUpLight;
                } else {
                    valueLabel.FontColor = UILabelAOE.FontColorType.WarningLight;
                }
            } else {
                valueLabel.FontColor = UILabelAOE.FontColorType.Default;
            }
        } else {
            valueLabel.FontColor = UILabelAOE.FontColorType.Default;
        }
    }

    /*
     * Setup
     */
    private void SetupTab(ISecretBox[] secretBoxes)
    {
        // Reset first so only the boxes passed in this call compete to be the next expiry to
        // watch.
        surveillanceTarget = null;

        // Gives each tab its position among tabs of the same type. For example, [Special, Premium,
        // Special] are set up with 0, 0 and 1.
        IDictionary<SecretBoxType, int> typeCount = new Dictionary<SecretBoxType, int>();

        foreach (var secretBox in secretBoxes)
        {
            if (!typeCount.ContainsKey(secretBox.Type))
            {
                typeCount.Add(secretBox.Type, 0);
            }

            GameObject item = ResourceManager.Spawn(tabPath, tabs.transform, Daughters.CategoryEnum.SecretBox, true);
            SecretBoxTab tab = item.GetComponent<SecretBoxTab>();
            
            tab.Setup(secretBox, OnTabClick, typeCount[secretBox.Type]);
            typeCount[secretBox.Type] = typeCount[secretBox.Type] + 1;
            secretBoxTabs.Add(tab);

            // Boxes with no remaining time are skipped. Among the rest, the smallest
            // RemainingSeconds wins, so Update reloads when the first of them ends.
            var remainingSeconds = secretBox.RemainingSeconds;
            if (remainingSeconds > 0)
            {
                if (null == surveillanceTarget || surveillanceTarget.RemainingSeconds > remainingSeconds)
                {
                    surveillanceTarget = secretBox;
                }
            }
        }
        // The table is repositioned once, after all tabs have been spawned.
        tabs.GetComponent<UITable>().repositionNow = true;

    }

    private void OnTabClick(ISecretBox secretBox)
    {
        // The current bonus effect is disposed before loading, so it does not keep playing over
        // the next box.
        DestroyEffect();

        UISceneManager.Instance.ProcessLoadingIndicatorCommand(new LoadingCommand(secretBox), () =>
            {
                this.activeSecretBox = secretBox;
                this.activeSecretBox.RefreshPayInfo();
                SetupBySecretBox(secretBox);
                // bonusArea was just set from the new box's HasBonus in SetupComponents, so the
                // slide-in plays only for boxes with a bonus.
                if (bonusArea.activeSelf)
                {
                    BonusAnimation();
                }
            },
            true);
    }

    private void SetupBySecretBox(ISecretBox secretBox)
    {
        // Inactive tabs are included, so every tab's selected state is updated, not only the
        // visible ones.
        foreach(SecretBoxTab tab in tabs.GetComponentsInChildren<SecretBoxTab>(true))
        {
            tab.Selected = tab.SecretBox == secretBox;
        }

        // Reactivates the control area that Cleanup hides.
        ctrlArea.SetActive(true);

        SetupComponents(secretBox);
        // The old box's hero items must be unspawned before SetupScrollView adds new ones, because
        // item names and page numbers come from the list count.
        DestroyHero();
        SetupScrollView(secretBox);
        SetupHeroesInformation();
    }

    /// <summary>
    /// Refreshes the pay info and fills the name, description, term dates, background, bonus and
    /// pay button for one box; OnActive calls it again when the screen comes back.
    /// </summary>
    private void SetupComponents(ISecretBox secretBox)
    {
        secretBox.RefreshPayInfo();
        secretBoxName.text = secretBox.Name;
        secretBoxInfoTable.repositionNow = true;
        descriptionLabel.text = secretBox.Description;

        string eventTermDes = DMUtility.GetDicMappedString("UI_GACHA_LIST_SPECIAL_GACHA_START_END");

        // The mapped term string receives the start date and end date as its two format arguments,
        // each in the month/day format.
        remainingValueLabel.text = string.Format(eventTermDes,
                                                 new LocalDateTime(secretBox.TimeStartSeconds).ToStringSpecifyFormat(eventStartAndEndFormat),
                                                 new LocalDateTime(secretBox.TimeEndSeconds).ToStringSpecifyFormat(eventStartAndEndFormat));
        remainingValueLabel.gameObject.SetActive(SecretBoxUIHelper.VisibleRemainingTime(secretBox));

        SetupBackground(secretBox);

        bool hasBonus = secretBox.HasBonus;
        bonusArea.SetActive(hasBonus);
        if (hasBonus)
        {
            bonusIcon.spriteName = secretBox.BonusGraphic;
            bonusLabel.text = secretBox.BonusQuantity.ToString();
        }

        // With enough value the button buys directly. Otherwise a Gem shortage opens the virtual
        // money purchase and a GachaPoint shortage shows the helper dialog. Other pay types leave
        // the button without a Setup call here.
        if (secretBox.EnoughValue)
        {
            payButton.Setup(secretBox, OnBuyClick, true);
        }
        else
        {
            switch (secretBox.PayType)
            {
                case SecretBoxPayType.Gem: // ガチャチケットが不足
                    payButton.Setup(secretBox, OnBuyClickShortageGem, true);
                    break;
                case SecretBoxPayType.GachaPoint: // ガチャポイントが不足
                    payButton.Setup(secretBox, SecretBoxUIHelper.ShowDialogShortagePoint, false);
                    break;
            }
        }

        ownValue.Setup(secretBox);
    }

    /// <summary>
    /// Spawns one carousel item per promotion hero, sizes grid cells to the panel window and resets
    /// the carousel to the first page with auto-advance on.
    /// </summary>
    private void SetupScrollView(ISecretBox secretBox)
    {
        foreach(var hero in secretBox.PromotionHeroes)
        {
            GameObject item = ResourceManager.Spawn(secretBoxHeroPath, eventList.transform, Daughters.CategoryEnum.SecretBox, true);
            SecretBoxHero secretHero = item.GetComponent<SecretBoxHero>();
            secretHero.Setup(hero.SpriteName);
            secretBoxHeroList.Add(secretHero);
            // Items are named 1, 2, 3 and so on after being added, which Update parses back into
            // the page number.
            item.name = secretBoxHeroList.Count.ToString();
        }

        UIGrid grid = eventList.GetComponent<UIGrid>();
        UIPanelMod panel = scrollView.GetComponent<UIPanelMod>();
        Vector2 size = panel.GetWindowSize();
        // Rounding the cell size to whole units keeps each page exactly one window wide.
        grid.cellWidth = Mathf.Round(size.x);
        grid.cellHeight = Mathf.Round(size.y);

        centerOnChild = eventList.GetComponent<UICenterOnChild>();
        eventList.GetComponent<UIGrid>().Reposition();

        scrollView.ResetPosition();
        scrollViewSetPage.CenterAt = 0;
        Vector3 pos = scrollView.transform.localPosition;
        // With CenterAt 0 the offset is 0. Moving the view by -offset while shifting the clip by
        // +offset keeps the content in place inside the panel for any starting page.
        float scrollArea = scrollViewSetPage.CenterAt * grid.cellWidth;
        pos.x = -scrollArea;
        scrollView.transform.localPosition = pos;
        Vector2 clipOffset = panel.clipOffset;
        clipOffset.x = scrollArea;
        panel.clipOffset = clipOffset;

        panel.renderQueue = UIPanel.RenderQueue.Automatic;

        // The recenter is deferred to OnShowing or Update via isInit, after the grid reposition
        // has taken effect.
        isInit = true;
        isScroll = true;
        scrollTime = 0.0f;
        page = scrollViewSetPage.CenterAt + 1;
        UpdateArrowButton();
    }

    /// <summary>
    /// Sets the box's background texture, the four header and footer sprites by box type and the
    /// caution label height; only Special boxes show the info area and use the higher caution
    /// position.
    /// </summary>
    private void SetupBackground(ISecretBox secretBox)
    {
        var tex = ResourceManager.Get<Texture2D>(secretBox.AssetGraphic, CategoryEnum.SecretBox);
        background.mainTexture = tex;

        float fPos = cautionLabelDefaultPosition;

        switch (secretBox.Type)
        {
            case SecretBoxType.Premium:
                headerBackgroundLeft.spriteName = footerBackgroundRight.spriteName = footerBackgroundLeft.spriteName = headerBackgroundRight.spriteName = "bg-gacha-footer-premium";
                secretBoxInfoArea.SetActive(false);
                break;
            case SecretBoxType.Special:
                headerBackgroundLeft.spriteName = footerBackgroundRight.spriteName = footerBackgroundLeft.spriteName = headerBackgroundRight.spriteName = "bg-gacha-footer-event";
                secretBoxInfoArea.SetActive(true);
                fPos = cautionLabelEventPosition;
                break;
            default:
                headerBackgroundLeft.spriteName = footerBackgroundRight.spriteName = footerBackgroundLeft.spriteName = headerBackgroundRight.spriteName = "bg-gacha-footer-normal";
                secretBoxInfoArea.SetActive(false);
                break;
        }

        Vector3 p = cautionLabelTransform.localPosition;
        p.y = fPos;
        cautionLabelTransform.localPosition = p;
    }

    /// <summary>
    /// After a successful use, tabs are released and the active boxes are fetched and chosen again,
    /// because the set can change after a purchase. The chosen box's assets are then loaded and the
    /// screen is rebuilt through Setup.
    /// </summary>
    private void OnBuyClick()
    {
        SecretBoxUIHelper.Use(activeSecretBox, () =>
            {
                Cleanup();

                this.secretBoxes = Model.Instance.D.SecretBoxService.GetActiveSecretBoxes();
                this.activeSecretBox = SelectPrimarySecretBox(secretBoxes);
                UISceneManager.Instance.ProcessLoadingIndicatorCommand(new LoadingCommand(activeSecretBox), () =>
                    {
                        Setup();
                    },
                    true);
            });
        // Updates stop as soon as the purchase starts, so no expiry dialog or auto-scroll runs
        // during it.
        isUpdate = false;
    }

    private void OnBuyClickShortageGem()
    {
        // The player's own value is refreshed through the callback after the virtual money
        // purchase.
        SimpleBuyingDialog.ShowVirtualMoney(activeSecretBox.PayValue, activeSecretBox.RefreshOwnValue);
    }

    /// <summary>
    /// Returns true when a balloon was held, even if it was already inactive, and always clears the
    /// reference, which callers use to decide whether the input was consumed.
    /// </summary>
    private bool CloseCurrentBalloon()
    {
        if (null == currentBalloon)
        {
            return false;
        }
        currentBalloon.Close();
        currentBalloon = null;
        return true;
    }

    private void UpdateArrowButton()
    {
        // Left is enabled past the first page and right before the last. For example, with 3
        // heroes, CenterAt 0 enables only right and CenterAt 2 enables only left.
        bool leftActive  = scrollViewSetPage.CenterAt > 0;
        bool rightActive = scrollViewSetPage.CenterAt < secretBoxHeroList.Count - 1;

        leftArrowButton.isEnabled = leftActive;
        leftArrowButton.SetBrightnessImmediate(leftActive);

        rightArrowButton.isEnabled = rightActive;
        rightArrowButton.SetBrightnessImmediate(rightActive);
    }

    /// <summary>
    /// Slides the bonus area from startPos to endPos and fades it in. When the move ends, the
    /// preloaded bonus effect is fetched and played on the area.
    /// </summary>
    private void BonusAnimation()
    {
        bonusArea.SetActive(true);
        bonusAreaTransform.localPosition = bonusIconAnimation.startPos;
        // The tween and effect run only while this object is active; otherwise the area stays
        // shown at startPos.
        if (gameObject.activeSelf)
        {
            UIAnimationUtil.MoveToTarget(bonusAreaTransform, bonusIconAnimation.endPos, 
                                         bonusIconAnimation.moveDuration, bonusIconAnimation.moveDelay,
                                         null,
                                         () => {
                                             effect = EffectManager.Instance.Get(efPaths).GetResource(efPaths[0]);
                                             // The area is checked again, since a tab switch
                                             // during the move may have hidden it.
                                             if (null != effect && bonusArea.activeSelf) {
                                                 effect.Play(bonusAreaTransform, Vector3.zero, "BonusEffect");
                                             }
                                         },
                                         null, GoEaseType.CircOut);
            UIAnimationUtil.FadeIn(bonusArea.GetComponent<UIRect>(), bonusIconAnimation.fadeDuration, bonusIconAnimation.fadeDelay);
        }
    }

    /// <summary>
    /// Releases the tabs and bonus effect and hides the control area. It leaves the hero items and
    /// smoke to DestroyHero and DestroySmoke.
    /// </summary>
    private void Cleanup()
    {
        ctrlArea.SetActive(false);

        int length = secretBoxTabs.Count;
        for (int i = 0; i < length; ++i) {
            ResourceManager.Unspawn(secretBoxTabs[i].gameObject);
        }
        // The list must be cleared, or the next SetupTab would append its tabs after the
        // already-unspawned ones.
        secretBoxTabs.Clear();

        DestroyEffect();
    }

    /// <summary>
    /// Stops the looping smoke tween, returns the smoke parent to its origin and hides it, so the
    /// next Setup starts the loop from x = 0.
    /// </summary>
    private void DestroySmoke()
    {
        if (null != currentSmokeAnim)
        {
            currentSmokeAnim.destroy();
            currentSmokeAnim = null;
            goSmoke.transform.localPosition = Vector3.zero;
            goSmoke.SetActive(false);
        }
    }

    private void DestroyEffect()
    {
        if (null != effect) {
            effect.Dispose();
            effect = null;
        }
    }
    /// <summary>
    /// Unspawns every carousel item and empties the list that drives page numbers, item names and
    /// the arrow bounds.
    /// </summary>
    private void DestroyHero()
    {
        if (secretBoxHeroList.Count > 0)
        {
            foreach (SecretBoxHero hero in secretBoxHeroList)
            {
                ResourceManager.Unspawn(hero.gameObject);
            }
            secretBoxHeroList.Clear();
        }
    }

    /// <summary>
    /// Destroys the current hero fade chain so its callbacks no longer change the panel's alpha or
    /// flags.
    /// </summary>
    private void DestroyTween()
    {
        if (null != heroFadeTweenChain)
        {
            heroFadeTweenChain.destroy();
            heroFadeTweenChain = null;
        }
    }

    /// <summary>
    /// Returns the pay button's target and runs Setup first when payButton is null.
    /// </summary>
    public override object GetTarget()
    {
        if (payButton == null)
        {
            Setup();
        }
        return payButton.GetTarget();
    }
}

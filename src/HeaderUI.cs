/*
 * Drives the home screen's top bar, which shows food, wood, stone, gold and gem counts, capacity
 * bars, and the civilization level, icon and age, and slides the bar in and out. Callers queue
 * changes with RequestRefreshLabels or the Refresh methods, which compare model values with what
 * is currently shown and enqueue the differences. SkippedUpdate later hands each difference to its
 * resource button once that button is not animating, and plays queued civilization experience
 * gains one at a time. Setting Status starts the slide animations through OnStatusChanged, and
 * each slide sets the next Status when it ends. The same tick keeps the glow around the
 * civilization button in step with whether the age can advance, while AddHeader and RemoveHeader
 * slide a single replacement header over the background.
 */
using System;
using System.Collections.Generic;
using Daughters;
using DataModel;
using DataModel.BuildingClasses;
using Home;
using UnityEngine;

/// <summary>
/// Status implements the state interface, and every change to it goes through onStatusChanged, to
/// which Awake attaches OnStatusChanged. One assignment therefore both notifies outside listeners
/// and runs the slide logic.
/// </summary>
public class HeaderUI : SkippedUpdateBehaviour, IStateBase, IState<BasicUIState, HeaderUI>
{
    /// <summary>
    /// Raised by the Status setter only when the value changes, never when the same state is
    /// assigned again.
    /// </summary>
    public event Action<HeaderUI> onStatusChanged;

    /// <summary>
    /// One-shot callback that runs when Status reaches Active and is then cleared, so a listener
    /// added before a show fires once.
    /// </summary>
    public event Action onFinishShowing;

    [SerializeField]
    private UISprite background;

    [SerializeField]
    private List<HeaderResourceButton> resourceButtons;

    [SerializeField]
    private HeaderCivExpButton civExpButtons;

    [SerializeField]
    private UIProgressBar progressFood;

    [SerializeField]
    private UIProgressBar progressWood;

    [SerializeField]
    private UIProgressBar progressStone;

    [SerializeField]
    private UIProgressBar progressGold;

    [SerializeField]
    private UIProgressBar progressCiviLevel;

    [SerializeField]
    private UIButtonAOE menuButton;

    [SerializeField]
    private TweenScale civChangeTweenScale;

    [SerializeField]
    private TweenAlpha civChangeTweenAlpha;

    [SerializeField]
    private GameObject civEfRoot;

    [SerializeField]
    private UIWidget spCivEfFrontShine;

    [SerializeField]
    private UIWidget spCivEfBackShine1;

    [SerializeField]
    private UIWidget spCivEfBackShine2;

    [SerializeField]
    private UIWidget spCivEfBackShine3;

    [SerializeField]
    private UIWidget spCivEfBackShine4;

    /// <summary>
    /// Pending resource changes. An entry stays here until its button is free to animate, so
    /// several requests can wait across ticks.
    /// </summary>
    private List<HeaderUI.RefreshRequest> refreshList;

    /// <summary>
    /// Civilization experience gains waiting to play. SkippedUpdate starts one only after the
    /// previous civ-exp animation has ended, while the Refresh methods apply the whole queue at
    /// once.
    /// </summary>
    private Queue<ResultCivilzationExp> civExpGainedList;

    private BasicUIState state;

    /// <summary>
    /// Resting position, recorded in OnEnable after the anchors are applied.
    /// </summary>
    private Vector3 origPos;

    /// <summary>
    /// The resting position raised by the widget height, so the bar sits just out of view above its
    /// resting spot.
    /// </summary>
    private Vector3 hiddenPos;

    /// <summary>
    /// The first UIWidget found under this object in OnEnable. It is the part that slides and whose
    /// height is exposed, so Height and the slides depend on OnEnable having run.
    /// </summary>
    private UIWidget wgx;

    /// <summary>
    /// Held civilization glow tweens. AddTween creates the list on first use and CheckTween prunes
    /// entries that have stopped running, so a non-empty list means the effect is considered
    /// active.
    /// </summary>
    private IList<AbstractGoTween> tweens;

    /// <summary>
    /// Seconds taken by the show and hide slides.
    /// </summary>
    public float DurationApparition = 0.5f;

    /// <summary>
    /// Seconds a replacement header takes to slide in or out.
    /// </summary>
    [SerializeField]
    private float ReplaceHeaderDuration = 0.3f;

    public UIButtonAOE civButton;

    public UISprite civIcon;

    public UIDoubleSprite civAura;

    public UISprite ageIcon;

    public UILabel labelFood;

    public UILabel labelWood;

    public UILabel labelStone;

    public UILabel labelGold;

    public UILabel labelGem;

    public UILabel labelCiviLevel;

    public HeaderMsg MessageHandler;

    /// <summary>
    /// The single header spawned by AddHeader. While it is non-null, another AddHeader throws;
    /// RemoveHeader clears it at once, even while the old header is still sliding out.
    /// </summary>
    private GameObject replacementHeader;

    private int skippedUpdateId;

    public UIButtonAOE CivButton
    {
        get
        {
            return this.civButton;
        }
    }

    public UIButtonAOE MenuButton
    {
        get
        {
            return this.menuButton;
        }
    }

    /// <summary>
    /// Height of the sliding widget. wgx is assigned in OnEnable, so this has no widget to read
    /// before the first enable.
    /// </summary>
    public float Height
    {
        get
        {
            return this.wgx.height;
        }
    }

    /// <summary>
    /// True while any glow tween is held. CheckTween has to run first for tweens that have ended to
    /// stop counting.
    /// </summary>
    private bool isEnvolveAgeState
    {
        get
        {
            return this.tweens != null && this.tweens.Count > 0;
        }
    }

    /// <summary>
    /// Spawns a prefab under the background, slides it down into place and returns its T component.
    /// Only one replacement may exist, so RemoveHeader must come first or this throws. The prefab
    /// must carry both T and a UIWidget; if either is missing it throws after spawning, with
    /// replacementHeader already set.
    /// </summary>
    public T AddHeader<T>(string prefabPath) where T : MonoBehaviour
    {
        if (this.replacementHeader != null)
        {
            throw new UnityException("Replacement header already present, did you forget to remove it ?");
        }
        // The next depth is read before spawning, so the new widgets are layered above everything
        // already under the background.
        int depth = NGUITools.CalculateNextDepth(background.gameObject);
        this.replacementHeader = ResourceManager.Spawn(prefabPath, this.background.transform, CategoryEnum.Default, true);
        T component = this.replacementHeader.GetComponent<T>();
        UIWidget component2 = this.replacementHeader.GetComponent<UIWidget>();
        if (component == null)
        {
            throw new UnityException("Requested Monobehavior is not present");
        }
        if (component2 == null)
        {
            throw new UnityException("Could not find any UIRect in the prefab");
        }
        NGUIToolsAOE.SetWidgetDepthsTo(this.replacementHeader.transform, depth);
        // The anchor is removed right after being set so that anchor updates do not override the
        // position tween below.
        NGUIToolsAOE.SetUnifiedAnchorsToZero(component2, this.background.transform);
        NGUIToolsAOE.RemoveAnchor(component2);
        Vector3 localPositon = Vector3.zero;
        // The header starts one widget height above its resting spot. For example, a 100-high
        // prefab starts at y = 100 and slides to y = 0 over ReplaceHeaderDuration.
        Vector3 localPosition = new Vector3(0f, (float)component2.height, 0f);
        this.replacementHeader.transform.localPosition = localPosition;
        this.replacementHeader.transform.localPositionTo(ReplaceHeaderDuration, localPositon);
        return component;
    }

    /// <summary>
    /// With instant set, the header is unspawned at once. Otherwise it slides up by its own height
    /// and is unspawned when that tween finishes. Does nothing when no replacement is present.
    /// </summary>
    public void RemoveHeader(bool instant = false)
    {
        if (this.replacementHeader != null)
        {
            if (instant)
            {
                ResourceManager.Unspawn(this.replacementHeader);
                this.replacementHeader = null;
            }
            else
            {
                UIWidget component = this.replacementHeader.GetComponent<UIWidget>();
                Vector3 b = Vector3.zero;
                Vector3 localPosition = new Vector3(0f, (float)component.height, 0f);
                // The field is cleared before the tween starts, so AddHeader can spawn a new
                // header right away. The closure keeps its own reference so it can unspawn the old
                // one later.
                GameObject go = this.replacementHeader;
                this.replacementHeader = null;
                // Resetting to zero makes the slide-out always start from the resting spot, even
                // if the slide-in had not finished.
                go.transform.localPosition = b;
                go.transform.localPositionTo(ReplaceHeaderDuration, localPosition, delegate
                {
                    ResourceManager.Unspawn(go);
                });
            }
        }
    }

    public GameObject GetReplacementHeader()
    {
        return this.replacementHeader;
    }

    /// <summary>
    /// The handler and queues are created here, once per object, instead of in OnEnable. Requests
    /// queued before the Hidden state deactivates the object are therefore kept when it is shown
    /// again.
    /// </summary>
    private void Awake()
    {
        this.onStatusChanged = (Action<HeaderUI>)Delegate.Combine(this.onStatusChanged, new Action<HeaderUI>(this.OnStatusChanged));
        this.refreshList = new List<HeaderUI.RefreshRequest>();
        this.civExpGainedList = new Queue<ResultCivilzationExp>();
    }

    /// <summary>
    /// Reacts to each Status change. Showing and Hiding each start a slide whose completion sets
    /// Active or Hidden, which re-enters this method. A full show therefore runs Showing then
    /// Active, and a hide runs Hiding then Hidden.
    /// </summary>
    private void OnStatusChanged(HeaderUI obj)
    {
        switch (obj.Status)
        {
            case BasicUIState.Hidden:
                // Buttons are re-enabled before the object is deactivated, so the header is usable
                // when it next appears.
                this.SetEnable(true, true);
                base.gameObject.SetActive(false);
                break;
            case BasicUIState.Showing:
                // Buttons are disabled but stay bright during the slide, because grayOnDisable is
                // false.
                this.SetEnable(false, false);
                // Activated first, as OnEnable re-applies the anchor and reads the resting spot;
                // the anchor is then dropped so NGUI does not pull the widget back while it slides.
                base.gameObject.SetActive(true);
                NGUIToolsAOE.RemoveAnchor(this.wgx);
                this.wgx.transform.localPosition = this.hiddenPos;
                this.wgx.transform.localPositionTo(this.DurationApparition, this.origPos, delegate
                {
                    this.Status = BasicUIState.Active;
                });
                if (HomeTopUI.Instance)
                {
                    HomeTopUI.Instance.NaviAnimation(true);
                }
                break;
            case BasicUIState.Hiding:
                this.SetEnable(false, false);
                NGUIToolsAOE.RemoveAnchor(this.wgx);
                // Starting from origPos, even if a show slide was midway, makes the hide slide
                // always cover the full height.
                this.wgx.transform.localPosition = this.origPos;
                this.wgx.transform.localPositionTo(this.DurationApparition, this.hiddenPos, delegate
                {
                    this.Status = BasicUIState.Hidden;
                });
                if (HomeTopUI.Instance)
                {
                    HomeTopUI.Instance.NaviAnimation(false);
                }
                break;
            case BasicUIState.Active:
                // Input returns only after the slide has finished. The one-shot callback is
                // cleared after it is invoked, so a later show does not repeat it.
                this.SetEnable(true, true);
                if (this.onFinishShowing != null)
                {
                    this.onFinishShowing();
                    this.onFinishShowing = null;
                }
                break;
        }
    }

    /// <summary>
    /// SkippedUpdate ticks are spaced at the Every15 rate instead of running every frame.
    /// </summary>
    protected override SkippedUpdateBehaviour.Rate FrameSkips()
    {
        return SkippedUpdateBehaviour.Rate.Every15;
    }

    /// <summary>
    /// Anchors are re-applied first so that origPos is read from the anchored layout. hiddenPos is
    /// origPos moved up by the widget height; for example, a widget at y = 0 with height 100 hides
    /// at y = 100.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        this.wgx = base.GetComponentInChildren<UIWidget>();
        this.ResetAnchors();
        this.origPos = this.wgx.transform.localPosition;
        this.hiddenPos = this.wgx.transform.localPosition;
        this.hiddenPos.y = this.hiddenPos.y + (float)this.wgx.height;
    }

    protected override void SkippedUpdate()
    {
        // Starts at most one experience animation per tick, and only when the previous one has
        // ended. CheckCivilizationEffect is passed as its completion callback.
        if (this.civExpGainedList.Count > 0 && !this.civExpButtons.IsPlay)
        {
            this.civExpButtons.CivExpChangeEffect(this.civExpGainedList.Dequeue(), new Action(this.CheckCivilizationEffect));
        }
        this.ProcRefreshList();
        this.CanEnvoleAge();
    }

    /// <summary>
    /// Gives each queued request to the button at index (int)Type when that button is not
    /// animating, and leaves the requests of busy buttons for a later tick. A parallel list of
    /// flags records which entries were applied. resourceButtons must be ordered Food, Wood, Stone,
    /// Gold, Gem to match RefreshType.
    /// </summary>
    private void ProcRefreshList()
    {
        if (this.refreshList.Count > 0)
        {
            List<bool> list = new List<bool>();
            int i = 0;
            int count = this.refreshList.Count;
            while (i < count)
            {
                HeaderUI.RefreshRequest refreshRequest = this.refreshList[i];
                list.Add(false);
                if (!this.resourceButtons[(int)refreshRequest.Type].IsPlay)
                {
                    // A progress-only request moves the capacity bar by a fraction; any other
                    // request animates the count by an amount.
                    if (refreshRequest.IsProgressOnly)
                    {
                        this.resourceButtons[(int)refreshRequest.Type].ResourceChangeProgress(refreshRequest.Value);
                    }
                    else
                    {
                        this.resourceButtons[(int)refreshRequest.Type].ResourceChangeEffect(refreshRequest.Value);
                    }
                    list[i] = true;
                }
                i++;
            }
            int j = this.refreshList.Count;
            // Removal walks backward so the flag indexes still line up with the entries that
            // remain.
            for (int k = j - 1; k >= 0; k--)
            {
                if (list[k])
                {
                    this.refreshList.Remove(this.refreshList[k]);
                }
            }
        }
    }

    /// <summary>
    /// Starts the full-resource effect on the given button and stops it on every button whose Type
    /// differs. type must be Food through Gem, because it is used as a list index.
    /// </summary>
    public void ResourceMaxEffectJudgePlay(HeaderUI.RefreshType type)
    {
        this.resourceButtons[(int)type].ResourceMaxEffectJudgePlay();
        foreach (HeaderResourceButton current in this.resourceButtons)
        {
            if (current.Type != type)
            {
                current.ResourceMaxEffectStop();
            }
        }
    }

    /// <summary>
    /// All stops the effect on every button; any other value stops only that resource's button.
    /// </summary>
    public void ResourceMaxEffectStop(HeaderUI.RefreshType type = HeaderUI.RefreshType.All)
    {
        if (type == HeaderUI.RefreshType.All)
        {
            foreach (HeaderResourceButton current in this.resourceButtons)
            {
                current.ResourceMaxEffectStop();
            }
        }
        else
        {
            this.resourceButtons[(int)type].ResourceMaxEffectStop();
        }
    }

    /// <summary>
    /// Queues a change for the next tick. value is a difference, not a total: a count difference
    /// when progressOnly is false, or a bar-fraction difference when it is true.
    /// ProgressOnlySetting is called before Add because the request is a struct and the list stores
    /// a copy.
    /// </summary>
    public void RequestRefreshLabels(HeaderUI.RefreshType type, float value, bool progressOnly = false)
    {
        HeaderUI.RefreshRequest refreshRequest = new HeaderUI.RefreshRequest(type, value);
        if (progressOnly)
        {
            refreshRequest.ProgressOnlySetting();
        }
        this.refreshList.Add(refreshRequest);
    }

    /// <summary>
    /// The gain is played later by SkippedUpdate, or applied without animation by any Refresh call
    /// that runs first.
    /// </summary>
    public void RequestUpdateCivExpLabels(ResultCivilzationExp result)
    {
        this.civExpGainedList.Enqueue(result);
    }

    public bool IsPlayCivExpAnimation()
    {
        return this.civExpButtons.IsPlay;
    }

    /// <summary>
    /// Completes every running button animation whose target no longer matches the model, so new
    /// differences are measured from a settled value. The shown value is the label text for
    /// progress-only animations and CompVol otherwise. For example, food at 120 in the model with
    /// CompVol 100 gives vol 20, so that animation is completed. With isAbsolute set, every running
    /// animation is completed.
    /// </summary>
    private void RefreshAnimComplete(bool isAbsolute = false)
    {
        foreach (HeaderResourceButton current in this.resourceButtons)
        {
            if (current.IsPlay)
            {
                int vol = 0;
                int shownVol = 0; 
                switch (current.Type)
                {
                    case HeaderUI.RefreshType.Food:
                        // Convert.ToInt32 throws if the label holds text that is not an integer.
                        shownVol = (current.IsProgressOnly ? Convert.ToInt32(this.labelFood.text) : ((int)current.CompVol));
                        vol = Model.Instance.D.City.Player.Food - shownVol;
                        break;
                    case HeaderUI.RefreshType.Wood:
                        shownVol = (current.IsProgressOnly ? Convert.ToInt32(this.labelWood.text) : ((int)current.CompVol));
                        vol = Model.Instance.D.City.Player.Wood - shownVol;
                        break;
                    case HeaderUI.RefreshType.Stone:
                        shownVol = (current.IsProgressOnly ? Convert.ToInt32(this.labelStone.text) : ((int)current.CompVol));
                        vol = Model.Instance.D.City.Player.Stone - shownVol;
                        break;
                    case HeaderUI.RefreshType.Gold:
                        shownVol = (current.IsProgressOnly ? Convert.ToInt32(this.labelGold.text) : ((int)current.CompVol));
                        vol = Model.Instance.D.City.Player.Gold - shownVol;
                        break;
                    case HeaderUI.RefreshType.Gem:
                        shownVol = (current.IsProgressOnly ? Convert.ToInt32(this.labelGem.text) : ((int)current.CompVol));
                        vol = Model.Instance.D.PlayerService.VirtualMoney - shownVol;
                        break;
                }
                if (vol != 0 || isAbsolute)
                {
                    current.AnimComplete();
                }
            }
        }
    }

    /// <summary>
    /// When the header is not active and enabled, values are written directly. Otherwise stale
    /// animations are settled first. Then, for food, wood, stone and gold, the shown amount divided
    /// by capacity is compared with the bar, and the difference is queued as a progress-only
    /// request. For example, 500 shown with capacity 1000 gives 0.5, so a bar at 0.3 gets a +0.2
    /// request. A capacity of 0 gives an infinite or NaN ratio from float division rather than an
    /// exception.
    /// </summary>
    public void RefreshProgressBars()
    {
        if (!base.isActiveAndEnabled)
        {
            this.DirectRefreshLabels();
        }
        else
        {
            this.RefreshAnimComplete(false);
            HeaderResourceButton headerResourceButton = this.resourceButtons[0];
            // While a count animation runs, its CompVol stands in for the amount; otherwise the
            // label text is used.
            int shownFood = (headerResourceButton.IsPlay && !headerResourceButton.IsProgressOnly) ? ((int)headerResourceButton.CompVol) : Convert.ToInt32(this.labelFood.text);
            headerResourceButton = this.resourceButtons[1];
            int shownWood = (headerResourceButton.IsPlay && !headerResourceButton.IsProgressOnly) ? ((int)headerResourceButton.CompVol) : Convert.ToInt32(this.labelWood.text);
            headerResourceButton = this.resourceButtons[2];
            int shownStone = (headerResourceButton.IsPlay && !headerResourceButton.IsProgressOnly) ? ((int)headerResourceButton.CompVol) : Convert.ToInt32(this.labelStone.text);
            headerResourceButton = this.resourceButtons[3];
            int shownGold = (headerResourceButton.IsPlay && !headerResourceButton.IsProgressOnly) ? ((int)headerResourceButton.CompVol) : Convert.ToInt32(this.labelGold.text);
            ResourceSet capacity = Model.Instance.D.City.Capacity;
            float foodRate = (float)shownFood / (float)capacity.Food;
            float woodRate = (float)shownWood / (float)capacity.Wood;
            float stoneRate = (float)shownStone / (float)capacity.Stone;
            float goldRate = (float)shownGold / (float)capacity.Gold;
            if (foodRate != this.progressFood.value)
            {
                this.RequestRefreshLabels(HeaderUI.RefreshType.Food, foodRate - this.progressFood.value, true);
            }
            if (woodRate != this.progressWood.value)
            {
                this.RequestRefreshLabels(HeaderUI.RefreshType.Wood, woodRate - this.progressWood.value, true);
            }
            if (stoneRate != this.progressStone.value)
            {
                this.RequestRefreshLabels(HeaderUI.RefreshType.Stone, stoneRate - this.progressStone.value, true);
            }
            if (goldRate != this.progressGold.value)
            {
                this.RequestRefreshLabels(HeaderUI.RefreshType.Gold, goldRate - this.progressGold.value, true);
            }
            // Pending experience gains are applied without animation so the level bar set below
            // already includes them.
            while (0 < this.civExpGainedList.Count)
            {
                this.civExpButtons.UpdateImmediatery(this.civExpGainedList.Dequeue());
            }
            ICivilization currentCivilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
            this.labelCiviLevel.text = currentCivilization.Level.ToString();
            this.progressCiviLevel.value = this.CalcNextCiviLevelExpValue(currentCivilization.CurrentLevelExp, currentCivilization.NextLevelExp, currentCivilization.Exp);
            // Runs at once so that free buttons start animating without waiting for the next tick.
            this.ProcRefreshList();
        }
    }

    /// <summary>
    /// Follows the same pattern for the five counts. The shown value comes from CompVol while a
    /// count animation runs and from the label otherwise, and the model difference is queued; for
    /// example, 80 shown and 100 in the model queues +20. It also refreshes the civilization level,
    /// icon, aura and age sprite.
    /// </summary>
    public void RefreshLabels()
    {
        if (!base.isActiveAndEnabled)
        {
            this.DirectRefreshLabels();
        }
        else
        {
            this.RefreshAnimComplete(false);
            int food = Model.Instance.D.City.Player.Food;
            int wood = Model.Instance.D.City.Player.Wood;
            int stone = Model.Instance.D.City.Player.Stone;
            int gold = Model.Instance.D.City.Player.Gold;
            int virtualMoney = Model.Instance.D.PlayerService.VirtualMoney;
            HeaderResourceButton headerResourceButton = this.resourceButtons[0];
            int shownFood = (headerResourceButton.IsPlay && !headerResourceButton.IsProgressOnly) ? ((int)headerResourceButton.CompVol) : Convert.ToInt32(this.labelFood.text);
            headerResourceButton = this.resourceButtons[1];
            int shownWood = (headerResourceButton.IsPlay && !headerResourceButton.IsProgressOnly) ? ((int)headerResourceButton.CompVol) : Convert.ToInt32(this.labelWood.text);
            headerResourceButton = this.resourceButtons[2];
            int shownStone = (headerResourceButton.IsPlay && !headerResourceButton.IsProgressOnly) ? ((int)headerResourceButton.CompVol) : Convert.ToInt32(this.labelStone.text);
            headerResourceButton = this.resourceButtons[3];
            int shownGold = (headerResourceButton.IsPlay && !headerResourceButton.IsProgressOnly) ? ((int)headerResourceButton.CompVol) : Convert.ToInt32(this.labelGold.text);
            headerResourceButton = this.resourceButtons[4];
            int shownGem = (headerResourceButton.IsPlay && !headerResourceButton.IsProgressOnly) ? ((int)headerResourceButton.CompVol) : Convert.ToInt32(this.labelGem.text);
            if (shownFood != food)
            {
                this.RequestRefreshLabels(HeaderUI.RefreshType.Food, (float)(food - shownFood), false);
            }
            if (shownWood != wood)
            {
                this.RequestRefreshLabels(HeaderUI.RefreshType.Wood, (float)(wood - shownWood), false);
            }
            if (shownStone != stone)
            {
                this.RequestRefreshLabels(HeaderUI.RefreshType.Stone, (float)(stone - shownStone), false);
            }
            if (shownGold != gold)
            {
                this.RequestRefreshLabels(HeaderUI.RefreshType.Gold, (float)(gold - shownGold), false);
            }
            if (shownGem != virtualMoney)
            {
                this.RequestRefreshLabels(HeaderUI.RefreshType.Gem, (float)(virtualMoney - shownGem), false);
            }
            while (0 < this.civExpGainedList.Count)
            {
                this.civExpButtons.UpdateImmediatery(this.civExpGainedList.Dequeue());
            }
            ICivilization currentCivilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
            this.labelCiviLevel.text = currentCivilization.Level.ToString();
            // The level bar is left unchanged when NextLevelExp is negative.
            if (currentCivilization.NextLevelExp >= 0)
            {
                this.progressCiviLevel.value = this.CalcNextCiviLevelExpValue(currentCivilization.CurrentLevelExp, currentCivilization.NextLevelExp, currentCivilization.Exp);
            }
            // One icon name feeds both the aura and the icon. The age sprite name is built from
            // the age number.
            string spriteIconName = DMUtility.CivilizationToIconName(currentCivilization.CivilizationID, 1);
            this.civAura.spriteNameA = spriteIconName;
            this.civIcon.spriteName = spriteIconName;
            this.ageIcon.spriteName = string.Format("icon-age-{0}", currentCivilization.Age);
            this.ProcRefreshList();
        }
    }

    /// <summary>
    /// Writes every label, bar and icon straight from the model with no animation, after forcing
    /// every running button animation to complete. Does nothing when Model.Instance or its D is
    /// null.
    /// </summary>
    public void DirectRefreshLabels()
    {
        if (!(Model.Instance == null) && Model.Instance.D != null)
        {
            this.RefreshAnimComplete(true);
            int food = Model.Instance.D.City.Player.Food;
            int wood = Model.Instance.D.City.Player.Wood;
            int stone = Model.Instance.D.City.Player.Stone;
            int gold = Model.Instance.D.City.Player.Gold;
            this.labelFood.text = food.ToString();
            this.labelWood.text = wood.ToString();
            this.labelStone.text = stone.ToString();
            this.labelGold.text = gold.ToString();
            this.labelGem.text = Model.Instance.D.PlayerService.VirtualMoney.ToString();
            ICivilization currentCivilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
            this.labelCiviLevel.text = currentCivilization.Level.ToString();
            while (0 < this.civExpGainedList.Count)
            {
                this.civExpButtons.UpdateImmediatery(this.civExpGainedList.Dequeue());
            }
            ResourceSet capacity = Model.Instance.D.City.Capacity;
            this.progressFood.value = (float)food / (float)capacity.Food;
            this.progressWood.value = (float)wood / (float)capacity.Wood;
            this.progressStone.value = (float)stone / (float)capacity.Stone;
            this.progressGold.value = (float)gold / (float)capacity.Gold;
            this.progressCiviLevel.value = this.CalcNextCiviLevelExpValue(currentCivilization.CurrentLevelExp, currentCivilization.NextLevelExp, currentCivilization.Exp);
            string spriteIconName = DMUtility.CivilizationToIconName(currentCivilization.CivilizationID, 1);
            this.civAura.spriteNameA = spriteIconName;
            this.civIcon.spriteName = spriteIconName;
            this.ageIcon.spriteName = string.Format("icon-age-{0}", currentCivilization.Age);
        }
    }

    /// <summary>
    /// Runs after each experience animation, and acts only when the tutorial is cleared and
    /// finished and no more gains are queued. A stored value such as "3-4" starts the level-up
    /// production from level 3 to level 4. A missing or empty value instead restores object
    /// picking, the top buttons and the resources UI. A value that does not split into exactly two
    /// parts on '-', or whose parts are not integers, is ignored.
    /// </summary>
    public void CheckCivilizationEffect()
    {
        if (Model.Instance.D.PlayerService.IsTutorialClear && Model.Instance.TutorialModel.IsEndTutorialProgress && this.civExpGainedList.Count <= 0)
        {
            string @string = PlayerPrefs.GetString(PrefKey.PLAY_CIVILIZATIOM_LEVELUP, (string)null);
            if (string.IsNullOrEmpty(@string))
            {
                HomeCtrl.Instance.IsPickObjectEnable = true;
                HomeTopUI.ButtonEnable(true);
                UISceneManager.Instance.ResourcesUI.SetEnable(true, true);
            }
            else
            {
                string[] array = @string.Split(new char[]
                {
                    '-'
                });
                if (array.Length != 2)
                {
                    return;
                }
                int oldLv;
                int newLv;
                if (int.TryParse(array[0], out oldLv) && int.TryParse(array[1], out newLv))
                {
                    HomeCtrl.Instance.SetProductionCivilizationLevelUp(LevelUp.CivilLevelUpParam.Of(oldLv, newLv));
                }
            }
        }
    }

    /// <summary>
    /// Returns the fraction of the way from the current level's threshold to the next. Max level
    /// shows 0, and a range where current is not below next shows 1. Otherwise current 100, next
    /// 200 and exp 150 give 0.5. The result is not clamped, so experience outside the range gives
    /// values below 0 or above 1.
    /// </summary>
    private float CalcNextCiviLevelExpValue(int current, int next, int userExp)
    {
        if (Model.Instance.D.City.PlayerCivilization.CurrentCivilization.IsMaxLevel)
        {
            return 0f;
        }
        if (current >= next)
        {
            return 1f;
        }
        return (float)(userExp - current) / (float)(next - current);
    }

    /// <summary>
    /// Ignored while HomeCtrl is missing or its status is None, PreStart or StartHomeEvent.
    /// Otherwise it shows the max-age error, or the shortening confirmation when
    /// Util.IsAgeIncreasingCurrentCiv holds, or else the evolve dialog. That dialog's callback
    /// closes the UI down to the root and releases the held building.
    /// </summary>
    public void OnClickCiviButton()
    {
        if (HomeCtrl.Instance != null && HomeCtrl.Instance.CurrentStatus != HomeCtrl.Status.None && HomeCtrl.Instance.CurrentStatus != HomeCtrl.Status.PreStart && HomeCtrl.Instance.CurrentStatus != HomeCtrl.Status.StartHomeEvent)
        {
            if (Util.IsMaxAgeCurrentCiv())
            {
                CivilizationUIHelper.ShowMaxAgeErrorDialog();
            }
            else if (Util.IsAgeIncreasingCurrentCiv())
            {
                CivilizationUIHelper.ShowShorteningConfirmDialog();
            }
            else
            {
                EvolveAgeDialog.Show(delegate
                {
                    UISceneManager.Instance.RemoveUntilRoot(true, false);
                    HomeCtrl.Instance.ReleaseBuliding();
                });
            }
        }
    }

    /// <summary>
    /// Called every tick. The glow is wanted when the age status is NONE or RESOURCE_SHORTAGE, and
    /// tweens that have stopped are pruned first. While the glow is wanted, a held tween leaves
    /// things as they are and an empty list restarts the intro. When it is not wanted, held tweens
    /// are ended and the glow root is hidden.
    /// </summary>
    private void CanEnvoleAge()
    {
        IncreaseAgeStatus increaseAgeStatus = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.GetIncreaseAgeStatus();
        bool showEffect = increaseAgeStatus == IncreaseAgeStatus.NONE || increaseAgeStatus == IncreaseAgeStatus.RESOURCE_SHORTAGE;
        this.CheckTween();
        if (showEffect)
        {
            if (this.isEnvolveAgeState)
            {
                return;
            }
            this.InitCivEffect();
        }
        else if (this.isEnvolveAgeState)
        {
            this.ResetTween();
            this.civEfRoot.SetActive(false);
        }
    }

    /// <summary>
    /// A Go tween of 0.5 s with no properties on this transform serves only as a clock for
    /// OnTweenUpdate, which drives the aura shader's _Progress from 0 to 1. The NGUI scale and
    /// alpha tweens are restarted from their beginning.
    /// </summary>
    public void ChangeCivilizationEffect()
    {
        Go.to(base.gameObject.transform, 0.5f, new GoTweenConfig().onUpdate(new Action<AbstractGoTween>(this.OnTweenUpdate)));
        this.civAura.UpdateMaterialTextures();
        this.civChangeTweenScale.enabled = true;
        this.civChangeTweenScale.ResetToBeginning();
        this.civChangeTweenScale.PlayForward();
        this.civChangeTweenAlpha.enabled = true;
        this.civChangeTweenAlpha.ResetToBeginning();
        this.civChangeTweenAlpha.PlayForward();
        // Clearing first stops repeated calls from stacking OnTweenFinished handlers.
        this.civChangeTweenAlpha.onFinished.Clear();
        this.civChangeTweenAlpha.onFinished.Add(new EventDelegate(new EventDelegate.Callback(this.OnTweenFinished)));
    }

    private void OnTweenUpdate(AbstractGoTween tween)
    {
        // Elapsed time over duration, clamped to the 0 to 1 range by Lerp; for example, 0.25 s
        // into 0.5 s sets 0.5.
        float progress = Mathf.Lerp(0f, 1f, tween.totalElapsedTime / tween.totalDuration);
        this.civAura.drawCall.dynamicMaterial.SetFloat("_Progress", progress);
    }

    /// <summary>
    /// Pins _Progress to 1 so the shader ends in its final state even if the last update fell short
    /// of the full duration.
    /// </summary>
    private void OnTweenFinished()
    {
        this.civChangeTweenAlpha.enabled = false;
        this.civChangeTweenScale.enabled = false;
        this.civAura.drawCall.dynamicMaterial.SetFloat("_Progress", 1f);
    }

    /// <summary>
    /// Enables or disables every UIButtonAOE under this header, along with the resource buttons'
    /// click handling. When grayOnDisable is false, disabled buttons stay bright, which is how the
    /// slides use it.
    /// </summary>
    public void SetEnable(bool isEnable, bool grayOnDisable = true)
    {
        UIButtonAOE[] componentsInChildren = base.GetComponentsInChildren<UIButtonAOE>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            UIButtonAOE uIButtonAOE = componentsInChildren[i];
            uIButtonAOE.isEnabled = isEnable;
            uIButtonAOE.bright = (grayOnDisable ? isEnable : true);
        }
        int j = 0;
        int count = this.resourceButtons.Count;
        while (j < count)
        {
            this.resourceButtons[j].IsEnableOnClick = isEnable;
            j++;
        }
    }

    /// <summary>
    /// Enabling takes effect only when Util.CanEvolveCurrentCiv holds; otherwise the glow root is
    /// hidden.
    /// </summary>
    public void SetCivEffectEnable(bool isEnable)
    {
        if (isEnable && !Util.CanEvolveCurrentCiv())
        {
            this.civEfRoot.SetActive(false);
        }
        else
        {
            this.civEfRoot.SetActive(isEnable);
        }
    }

    /// <summary>
    /// Pins the widget's left, right and top edges to the same edges of the UI root. Its bottom is
    /// pinned to the root's top with an offset of -88, so the bar stays a band of fixed height
    /// along the top at any screen width.
    /// </summary>
    private void ResetAnchors()
    {
        Transform root = this.wgx.transform.root;
        List<NGUIToolsAOE.AnchorSetting> anchorSettings = new List<NGUIToolsAOE.AnchorSetting>
        {
            new NGUIToolsAOE.AnchorSetting(root, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
            new NGUIToolsAOE.AnchorSetting(root, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
            new NGUIToolsAOE.AnchorSetting(root, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Top, -88),
            new NGUIToolsAOE.AnchorSetting(root, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 0)
        };
        NGUIToolsAOE.SetAnchors(this.wgx, anchorSettings);
    }

    /// <summary>
    /// Sets up the intro: the shines start nearly transparent at fixed rotations, then a one-shot
    /// tween flow plays. The end of that flow starts the loop.
    /// </summary>
    private void InitCivEffect()
    {
        this.ResetTween();
        this.civEfRoot.SetActive(true);
        this.spCivEfFrontShine.alpha = 0f;
        this.spCivEfBackShine1.alpha = 0f;
        this.spCivEfBackShine2.alpha = 0f;
        this.spCivEfBackShine3.alpha = 0f;
        this.spCivEfBackShine4.alpha = 0.0088f;
        this.spCivEfBackShine1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 208.9f));
        this.spCivEfBackShine2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 124f));
        this.spCivEfBackShine3.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -3f));
        this.spCivEfBackShine4.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -0.18f));
        this.spCivEfFrontShine.transform.localScale.Set(0.47f, 0.47f, 1f);
        this.spCivEfBackShine1.transform.localScale.Set(0.0031f, 0.0031f, 1f);
        this.spCivEfBackShine2.transform.localScale.Set(0.0074f, 0.031f, 1f);
        this.spCivEfBackShine3.transform.localScale.Set(0.024f, 0.0125f, 1f);
        this.spCivEfBackShine4.transform.localScale.Set(0.0125f, 0.0125f, 1f);
        this.spCivEfBackShine4.transform.localPosition.Set(-0.4f, 0.62f, 0.833f);
        this.AddTween(this.SetCivEffect());
    }

    /// <summary>
    /// Sets up the loop: every shine is made visible at the same start rotations the intro uses,
    /// then the repeating flow starts. ResetTween runs first, so the finished intro is dropped
    /// before the loop is held.
    /// </summary>
    private void InitLoopCivEffect()
    {
        this.ResetTween();
        this.civEfRoot.SetActive(true);
        this.spCivEfFrontShine.alpha = 0.64f;
        this.spCivEfBackShine1.alpha = 1f;
        this.spCivEfBackShine2.alpha = 1f;
        this.spCivEfBackShine3.alpha = 1f;
        this.spCivEfBackShine4.alpha = 1f;
        this.spCivEfBackShine1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 208.9f));
        this.spCivEfBackShine2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 124f));
        this.spCivEfBackShine3.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -3f));
        this.spCivEfBackShine4.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -0.18f));
        this.spCivEfFrontShine.transform.localScale.Set(1f, 1f, 1f);
        this.spCivEfBackShine1.transform.localScale.Set(1.74f, 1.74f, 1f);
        this.spCivEfBackShine2.transform.localScale.Set(1.74f, 1.74f, 1f);
        this.spCivEfBackShine3.transform.localScale.Set(1.68f, 1.68f, 1f);
        this.spCivEfBackShine4.transform.localScale.Set(1.67f, 1.67f, 1f);
        this.spCivEfBackShine4.transform.localPosition.Set(-0.39f, 0.62f, 0.83f);
        this.AddTween(this.SetCivEffectLoop());
    }

    private AbstractGoTween SetCivEffect()
    {
        // Durations are counted in frames at Application.targetFrameRate, so they are positive
        // only when that rate is positive. At 30 fps a frame is about 0.033 s, which makes the
        // 30-frame intro delay 1 s and an 11-frame fade about 0.37 s.
        float frameTime = 1f / (float)Application.targetFrameRate;
        GoTweenFlow goTweenFlow = new GoTweenFlow(new GoTweenCollectionConfig().setId(UIAnimationUtil.AnimationId));
        goTweenFlow.autoRemoveOnComplete = true;
        float introDelay = frameTime * 30f;
        goTweenFlow.insert(introDelay, UIAnimationUtil.AlphaTo(this.spCivEfFrontShine, 0.64f, frameTime * 11f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.ScaleTo(this.spCivEfFrontShine, Vector3.one, frameTime * 11f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.AlphaTo(this.spCivEfBackShine1, 1f, frameTime * 11f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.ScaleTo(this.spCivEfBackShine1, new Vector3(1.73f, 1.74f, 1f), frameTime * 11f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.RotationTo(this.spCivEfBackShine1, new Vector3(0f, 0f, 568.9f), frameTime * 91f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.AlphaTo(this.spCivEfBackShine2, 1f, frameTime * 11f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.ScaleTo(this.spCivEfBackShine2, new Vector3(1.73f, 1.74f, 1f), frameTime * 11f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.RotationTo(this.spCivEfBackShine2, new Vector3(0f, 0f, -484f), frameTime * 91f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.AlphaTo(this.spCivEfBackShine3, 1f, frameTime * 11f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.ScaleTo(this.spCivEfBackShine3, new Vector3(2.42f, 2.42f, 1f), frameTime * 9f, 0f, GoEaseType.Linear, null));
        // Shines 3 and 4 scale in four stages of 9, 4, 14 and 50 frames, 77 frames in all, each
        // stage starting where the previous one ends and all finishing inside the 91-frame
        // rotation.
        goTweenFlow.insert(introDelay + frameTime * 9f, UIAnimationUtil.ScaleTo(this.spCivEfBackShine3, new Vector3(2.15f, 2.15f, 1f), frameTime * 4f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay + frameTime * 13f, UIAnimationUtil.ScaleTo(this.spCivEfBackShine3, new Vector3(1.85f, 1.86f, 1f), frameTime * 14f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay + frameTime * 27f, UIAnimationUtil.ScaleTo(this.spCivEfBackShine3, new Vector3(1.68f, 1.67f, 1f), frameTime * 50f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.RotationTo(this.spCivEfBackShine3, new Vector3(0f, 0f, -717f), frameTime * 91f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.AlphaTo(this.spCivEfBackShine4, 1f, frameTime * 11f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay, UIAnimationUtil.ScaleTo(this.spCivEfBackShine4, new Vector3(2.41f, 2.41f, 1f), frameTime * 9f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay + frameTime * 9f, UIAnimationUtil.ScaleTo(this.spCivEfBackShine4, new Vector3(2.15f, 2.15f, 1f), frameTime * 4f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay + frameTime * 13f, UIAnimationUtil.ScaleTo(this.spCivEfBackShine4, new Vector3(1.85f, 1.85f, 1f), frameTime * 14f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(introDelay + frameTime * 27f, UIAnimationUtil.ScaleTo(this.spCivEfBackShine4, new Vector3(1.66f, 1.66f, 1f), frameTime * 50f, 0f, GoEaseType.Linear, null));
        // This callback fires when shine 4's rotation ends, together with the other rotations at
        // 30 + 91 frames, and swaps the intro for the looping flow.
        goTweenFlow.insert(introDelay, UIAnimationUtil.RotationTo(this.spCivEfBackShine4, new Vector3(0f, 0f, -719.82f), frameTime * 91f, 0f, GoEaseType.Linear, new Action(this.InitLoopCivEffect)));
        goTweenFlow.play();
        return goTweenFlow;
    }

    private AbstractGoTween SetCivEffectLoop()
    {
        float frameTime = 1f / (float)Application.targetFrameRate;
        // An iteration count of -1 with RestartFromBeginning makes the flow repeat, with each pass
        // starting again from the first frame.
        GoTweenCollectionConfig goTweenCollectionConfig = new GoTweenCollectionConfig().setId(UIAnimationUtil.AnimationId).setIterations(-1, GoLoopType.RestartFromBeginning);
        GoTweenFlow goTweenFlow = new GoTweenFlow(goTweenCollectionConfig);
        // Spins the four back shines over 91 frames and keeps the front shine at the alpha and
        // scale the intro ended with.
        goTweenFlow.insert(0f, UIAnimationUtil.AlphaTo(this.spCivEfFrontShine, 0.64f, frameTime * 11f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(0f, UIAnimationUtil.ScaleTo(this.spCivEfFrontShine, Vector3.one, frameTime * 11f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(0f, UIAnimationUtil.RotationTo(this.spCivEfBackShine1, new Vector3(0f, 0f, 568.9f), frameTime * 91f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(0f, UIAnimationUtil.RotationTo(this.spCivEfBackShine2, new Vector3(0f, 0f, -484f), frameTime * 91f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(0f, UIAnimationUtil.RotationTo(this.spCivEfBackShine3, new Vector3(0f, 0f, -717f), frameTime * 91f, 0f, GoEaseType.Linear, null));
        goTweenFlow.insert(0f, UIAnimationUtil.RotationTo(this.spCivEfBackShine4, new Vector3(0f, 0f, -719.82f), frameTime * 91f, 0f, GoEaseType.Linear, null));
        goTweenFlow.play();
        return goTweenFlow;
    }

    /// <summary>
    /// Ignores null and creates the list on first use.
    /// </summary>
    private void AddTween(AbstractGoTween tween)
    {
        if (tween != null)
        {
            if (this.tweens == null)
            {
                this.tweens = new List<AbstractGoTween>();
            }
            this.tweens.Add(tween);
        }
    }

    /// <summary>
    /// Drops every tween whose state is not Running. The loop walks backward so RemoveAt does not
    /// skip entries.
    /// </summary>
    private void CheckTween()
    {
        if (this.tweens != null && this.tweens.Count != 0)
        {
            for (int i = this.tweens.Count - 1; i >= 0; i--)
            {
                if (this.tweens[i].state != GoTweenState.Running)
                {
                    this.tweens.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Each held tween is completed and then destroyed, after which the list is emptied.
    /// </summary>
    private void ResetTween()
    {
        if (this.tweens != null && this.tweens.Count != 0)
        {
            int i = 0;
            int count = this.tweens.Count;
            while (i < count)
            {
                this.tweens[i].complete();
                this.tweens[i].destroy();
                i++;
            }
            this.tweens.Clear();
        }
    }

    /// <summary>
    /// Assigning the current value again does nothing; only a different value raises
    /// onStatusChanged.
    /// </summary>
    public BasicUIState Status
    {
        get
        {
            return this.state;
        }
        set
        {
            if (value != this.state)
            {
                this.state = value;
                if (this.onStatusChanged != null)
                {
                    this.onStatusChanged(this);
                }
            }
        }
    }

    /// <summary>
    /// Food through Gem are 0 to 4 and are used directly as indexes into resourceButtons. All (-1)
    /// is meaningful only to ResourceMaxEffectStop.
    /// </summary>
    public enum RefreshType
    {
        All = -1,
        Food,
        Wood,
        Stone,
        Gold,
        Gem
    }

    /// <summary>
    /// One queued header change. Value holds a count difference, or a bar-fraction difference when
    /// the request is progress-only.
    /// </summary>
    public struct RefreshRequest
    {
        private HeaderUI.RefreshType type;

        private float value;

        private bool progressOnly;

        public RefreshRequest(HeaderUI.RefreshType type, float value)
        {
            this.type = type;
            this.value = value;
            this.progressOnly = false;
        }

        public HeaderUI.RefreshType Type
        {
            get
            {
                return this.type;
            }
        }

        public float Value
        {
            get
            {
                return this.value;
            }
        }

        public bool IsProgressOnly
        {
            get
            {
                return this.progressOnly;
            }
        }

        public void ProgressOnlySetting()
        {
            this.progressOnly = true;
        }
    }
}

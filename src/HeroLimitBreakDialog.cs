/*
 * Shows the modal result dialog after a hero's limit break. Show first runs a loading command that
 * waits for the hero thumbnail and the effect prefab, then adds the screen and calls Setup. Setup
 * resets the tween objects and picks one of two views. If the hero was already at the maximum it
 * shows the gained points. Otherwise it shows the before and after level cap, spawns a text effect
 * and slides two thumbnails together, and OnAnimationComplete chains into the scale, mask and
 * blink tweens. Taps and the back key close the dialog only after OnShowing has set isReady, and
 * the spawned effect is released on hiding.
 */
using UnityEngine;
using DataModel;
using System;
using Daughters;

public class HeroLimitBreakDialog : UISceneNode
{
    /// <summary>
    /// Counts requests and their finished callbacks; Process adds two requests, and each callback
    /// raises done by one.
    /// </summary>
    private class LoadingCommand : ILoadingIndicatorCommand
    {
        private int required;
        private int done;

        public bool isDone
        {
            // Both counters start at 0, so this already reads true before Process runs.
            get { return required == done; }
        }

        public void Process()
        {
            required++;
            LoadThumbnailHelper.Load(() => done++);

            required++;
            // Preloads the effect prefab so the later Spawn in SetupLimitBreak can use it.
            ResourceManager.AddLoadRequest(EfPaths, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) => done++);
        }
    }

    [SerializeField]
    private float delay = 1.0f;

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private Transform baseHero;

    [SerializeField]
    private UISprite baseHeroThumbnail;

    [SerializeField]
    private Transform gainHero;

    [SerializeField]
    private UISprite gainHeroThumbnail;

    [SerializeField]
    private GameObject LimitBreakObj;

    [SerializeField]
    private UILabel beforeLevelCapLabel;

    [SerializeField]
    private UILabel afterLevelCapLabel;

    [SerializeField]
    private UILabel transcendLabel;

    [SerializeField]
    private GameObject GainPointObj;

    [SerializeField]
    private UILabel pointLabel;

    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField]
    private int horizontalInterval;

    [SerializeField]
	private TweenScale heroScale;

    [SerializeField]
    private TweenAlpha heroMask;

    [SerializeField]
    private TweenColor heroBlink;
    
    [SerializeField]
    private TweenAlpha screenMask;

    private Action onClosed;

    /// <summary>
    /// Set true in OnShowing and cleared after a close, so extra taps after closing are ignored.
    /// </summary>
    private bool isReady;

    private GameObject txtEffect;
    private const string TxtLabelName = "txt-Transcenence";
    private const string WhiteLabelName = "white-Transcenence";

    private static Action cmz;

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.StrongDialog;
        }
    }

    /// <summary>
    /// The same path is used by the loading command and by the spawn in SetupLimitBreak.
    /// </summary>
    public static string EfPaths = "Tmp/effect/Enchant/com014_prefab";

    public override void OnBackKey()
    {
        OnTouchScreen();
    }

    public static void Show(IHeroLimitBreak limitBreak, Daughters.CategoryEnum category, Action onClosed = null )
    {
        // The screen is set up in the AddScreen callback, and onClosed is stored after Setup runs.
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(new LoadingCommand(), () =>
        {
            UISceneManager.Instance.AddScreen("Prefabs/HeroEnchant/HeroLimitBreakDialog", new TransitionDialog(), category, (go) =>
            {
                var screen = go.GetComponent<HeroLimitBreakDialog>();
                screen.Setup(limitBreak);
                screen.onClosed = onClosed;
            });
        }, true);
    }

    public void OnTouchScreen()
    {
        if(!isReady)
        {
            return;
        }
        // With a null onClosed a tap neither removes the screen nor clears isReady.
        if(onClosed != null)
        {
            UISceneManager.Instance.RemoveScreen(false);
            onClosed();
            isReady = false;
        }
    }

    public void OnHeroMaskComplete()
    {
        heroBlink.enabled = true;
        heroBlink.ResetToBeginning();
        heroBlink.PlayForward();
    }
    
    protected override void OnShowing()
    {
        base.OnShowing();
        isReady = true;
    }
    
    protected override void OnHiding()
    {
        base.OnHiding();
        EffectDispose();
    }

    /// <summary>
    /// The tween objects are put back to their first state before either view is chosen.
    /// </summary>
    private void Setup(IHeroLimitBreak limitBreak)
    {
        SetupThumbnail(limitBreak.Hero.SpriteName);

        heroMask.gameObject.SetActive(false);
        heroScale.transform.localScale = Vector3.one;
        heroScale.enabled = false;

        heroBlink.enabled = false;

        screenMask.gameObject.SetActive(false);
        
        // A hero already at the maximum limit break gets points instead of a level cap increase.
        if (limitBreak.IsAlreadyMaxLimitBreak)
        {
            SetupGainPoint(limitBreak.GainedPoint);
        }
        else
        {
            SetupLimitBreak(limitBreak);
        }
    }

    private void SetupLimitBreak(IHeroLimitBreak limitBreak)
    {
        gainHero.gameObject.SetActive(true);
        LimitBreakObj.SetActive(true);
        GainPointObj.SetActive(false);
        titleLabel.gameObject.SetActive(false);

        // The effect is spawned under the title label's parent and takes the place of the title,
        // which this view hides.
        txtEffect = ResourceManager.Spawn(HeroLimitBreakDialog.EfPaths, titleLabel.gameObject.transform.parent.transform, CategoryEnum.Default, true);
        TxtEffectAddComponent(txtEffect);

        descriptionLabel.text = DMUtility.GetDicMappedString("TRANSCENDENCE_DES");
        IHero hero = limitBreak.Hero;
    
        beforeLevelCapLabel.text = limitBreak.BeforeLevelCap.ToString();
        afterLevelCapLabel.text = limitBreak.AfterLevelCap.ToString();
        // Shows the count of cap increases over the maximum, e.g. "2 / 5".
        transcendLabel.text = string.Format("{0} / {1}", hero.LevelCapUpCount, hero.MaxLevelCap);
        DoAnimation();
    }
    
    private void SetupGainPoint(int point)
    {
        gainHero.gameObject.SetActive(false);
        LimitBreakObj.SetActive(false);
        GainPointObj.SetActive(true);
        titleLabel.gameObject.SetActive(true);

        titleLabel.text = DMUtility.GetDicMappedString("TRANSCENDENCE_MEDAL_PIC");
        descriptionLabel.text = DMUtility.GetDicMappedString("TRANSCENDENCE_MEDAL_DES");
        pointLabel.text = point.ToString();

        SoundManager.Instance.PlaySE("Play_SE_MEDAL");
    }

    private void SetupThumbnail(string spriteName)
    {
        UIAtlas atlas = LoadThumbnailHelper.Get(spriteName, Category);
        baseHeroThumbnail.atlas = atlas;
        baseHeroThumbnail.spriteName = spriteName;
        
        gainHeroThumbnail.atlas = atlas;
        gainHeroThumbnail.spriteName = spriteName;
    }

    /// <summary>
    /// With horizontalInterval 200, the base hero starts at x = -200 and the gain hero at x = 200,
    /// and both move linearly to x = 0 over 1 second after delay.
    /// </summary>
    private void DoAnimation()
    {
        var targetPos = new Vector3(0, baseHero.localPosition.y, baseHero.localPosition.z);
        Vector3 pos = baseHero.localPosition;

        pos.x = -horizontalInterval;
        baseHero.localPosition = pos;
        
        pos = gainHero.localPosition;
        pos.x = horizontalInterval;
        gainHero.localPosition = pos;

        UIAnimationUtil.MoveToTarget(baseHero, targetPos, 1, delay, null, new Action(OnAnimationComplete), () =>
        {
            // The sound action is passed only with the base hero's move, so it is not given twice.
            SoundManager.Instance.PlaySE("Play_SE_BREAKTHROUGH");
        }, GoEaseType.Linear);
        // Both moves pass OnAnimationComplete; whichever runs it first kills the tweens of both
        // transforms.
        UIAnimationUtil.MoveToTarget(gainHero, targetPos, 1, delay, null, new Action(OnAnimationComplete), null, GoEaseType.Linear);
    }

    private void OnAnimationComplete()
    {
        Go.killAllTweensWithTarget(baseHero);
        Go.killAllTweensWithTarget(gainHero);
        
        // The gain hero is hidden once the two thumbnails meet, leaving the base hero to be scaled
        // and masked.
        gainHero.gameObject.SetActive(false);
        screenMask.gameObject.SetActive(true);
        screenMask.enabled = true;
        screenMask.ResetToBeginning();
        screenMask.PlayForward();

        heroScale.enabled = true;
        heroScale.ResetToBeginning();
        heroScale.PlayForward();

        heroMask.gameObject.SetActive(true);
        heroMask.enabled = true;
        heroMask.ResetToBeginning();
        heroMask.PlayForward();
    }

    /// <summary>
    /// Looks through inactive children too. Components are added only when missing, so a reused
    /// effect does not collect duplicates.
    /// </summary>
    private void TxtEffectAddComponent(GameObject ef)
    {
        UILabel[] labels = ef.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel l in labels)
        {
            if (l.name == TxtLabelName
                || l.name == WhiteLabelName)
            {

                if (l.GetComponent<UILabelAOE>() == null)
                {
                    UILabelAOE labelAOE = l.gameObject.AddComponent<UILabelAOE>();

                    labelAOE.useDLFont = true;
                    labelAOE.FontSize = UILabelAOE.FontSizeType.ExtraExtraLarge;
                    labelAOE.FontColor = UILabelAOE.FontColorType.Default;
                }

                if (l.GetComponent<UILocalizeAOE>() == null)
                {
                    UILocalizeAOE localizeAOE = l.gameObject.AddComponent<UILocalizeAOE>();

                    localizeAOE.Key = "TRANSCENDENCE_PIC";
                }
            }
        }
    }
    /// <summary>
    /// Nulls the reference after unspawning, so a second hide does nothing.
    /// </summary>
    private void EffectDispose()
    {
        if (txtEffect != null)
        {
            ResourceManager.Unspawn(txtEffect);
            txtEffect = null;
        }
    }
}

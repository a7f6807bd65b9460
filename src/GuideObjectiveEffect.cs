/*
 * Shows an animated banner for the current guide objective. Show reads the objective from the
 * model and writes its name into the title label. It then either plays an intro that expands the
 * title and mission widgets and sweeps two reflection textures across them, or goes straight to
 * the idle state. Tweens are kept in a two-slot array: slot 0 holds the intro, loop or fade-out
 * flow, and slot 1 holds the looping icon pulse. When the intro completes, InitLoopAnimation
 * replaces it with a repeating reflection sweep. Hide fades the root out and then deactivates the
 * object. The static IsAnim flag decides whether the next Show reloads the objective and animates;
 * Show clears it, and ObjectiveClearEffect sets it to true again.
 */
using UnityEngine;

public class GuideObjectiveEffect : MonoBehaviour
{
    /// <summary>
    /// Peak alpha of the first reflection: it fades from 0 up to this over the first leg and back
    /// to 0 over the second. The mid values are the targets of the first leg, and the start and end
    /// positions come from the title width below.
    /// </summary>
    private const float ref1Alpha = 0.745f;
    private Vector3 ref1MidPos = new Vector3(-24.71259f, 2);
    private static readonly Vector3 ref1StartScale = Vector3.one;
    private static readonly Vector3 ref1MidScale = new Vector3(6.1f, 1, 1);
    private static readonly Vector3 ref1EndScale = new Vector3(341 / 310f, 1, 1);

    /// <summary>
    /// The second reflection peaks dimmer and has a longer first leg (8 frames against 5), so it
    /// trails the first one across the title.
    /// </summary>
    private const float ref2Alpha = 0.302f;
    private Vector3 ref2MidPos = new Vector3(0.21f, 1f, 1f);
    private static readonly Vector3 ref2StartScale = Vector3.one;
    private static readonly Vector3 ref2MidScale = new Vector3(5.42f, 1, 1);
    private static readonly Vector3 ref2EndScale = new Vector3(0.21f, 1, 1);

    /// <summary>
    /// Keyframes of the icon pulse, which swings between these start and end values; both init
    /// paths reset the icon to the start values.
    /// </summary>
    private const float iconStartAlpha = 1f;
    private const float iconEndAlpha = 0.55f;
    private static readonly Vector3 iconStartScale = Vector3.one;
    private static readonly Vector3 iconEndScale = new Vector3(1.2f, 1.2f, 1f);

    [SerializeField]
    private UIWidget widRoot;
    [SerializeField]
    private UIWidget widTitleRoot;
    [SerializeField]
    private UILabel labelTitle;
    [SerializeField]
    private UIWidget widMissionRoot;
    [SerializeField]
    private UITexture txReflection1;
    [SerializeField]
    private UITexture txReflection2;
    [SerializeField]
    private UISprite spIcon;

    /// <summary>
    /// Null until Show loads an objective and again after Close, which makes the next Show fetch it
    /// from the model.
    /// </summary>
    private DataModel.PersonObjective currentObjective = null;



    /// <summary>
    /// Positions are measured from the centre of widTitleRoot, so the sweep spans the current title
    /// width: for a width of 400, width &gt;&gt; 1 is 200, which gives a start x of -129.23 and an
    /// end x of 171.6 for the first reflection.
    /// </summary>
    private Vector3 ref1StartPos
    {
        get
        {
            return new Vector3(-(widTitleRoot.width >> 1) + 70.77f, 2);
        }
    }
    private Vector3 ref1EndPos
    {
        get
        {
            return new Vector3((widTitleRoot.width >> 1) - 28.4f, 2);
        }
    }
    private Vector3 ref2StartPos
    {
        get
        {
            return new Vector3(-(widTitleRoot.width >> 1) + 70.77f, 2);
        }
    }
    private Vector3 ref2EndPos
    {
        get
        {
            return new Vector3((widTitleRoot.width >> 1) - 41.18f, 2);
        }
    }



    /// <summary>
    /// When true, the next Show reloads the objective and plays the full intro; after a reload,
    /// Show sets it back to false.
    /// </summary>
    public static bool IsAnim = true;




    public void Show()
    {
        // Nothing is shown until the tutorial is cleared.
        if (!Model.Instance.D.PlayerService.IsTutorialClear) return;

        bool needDataSet = false;
        // The objective is reloaded only when none is held or an intro is due. For example, after
        // Hide cleared currentObjective with IsAnim false, Show reloads it but skips straight to
        // the idle state.
        if (currentObjective == null || IsAnim)
        {
            currentObjective = Model.Instance.D.ObjectiveService.GetAvailableGuideObject();
            Set(currentObjective);

            needDataSet = true;
        }

        if (!IsAnim)
        {
            InitNoneAnimation();
        }
        else
        {
            Open();
        }

        if (needDataSet)
        {
            IsAnim = false;
        }
    }

    public void Hide()
    {
        // Close starts the fade-out and forgets the objective, so the next Show fetches it again.
        Close(null);

        if (GuideObjectiveUI.Instance != null || GuideObjectiveUI.IsShow)
        {
            GuideObjectiveUI.Instance.EndSequence();
        }
    }

    public void OnGuidObjectiveClick()
    {
        // Only guide-type objectives open the GuideObjectiveUI.
        if (currentObjective == null || !currentObjective.IsGuide) return;

        GuideObjectiveUI.Show(currentObjective.ObjectiveId);
    }



    // Private
    private AbstractGoTween[] currentTweens = null;

    private void Set(DataModel.PersonObjective objective)
    {
        currentObjective = objective;
        labelTitle.text = objective.Objective.Name;
    }

    private void InitNoneAnimation ()
    {
        // All tweens are cleared first. InitLoopAnimation then applies the fully open layout and
        // starts the reflection loop in slot 0, and the icon pulse takes slot 1.
        ClearTween();

        gameObject.SetActive(true);

        labelTitle.gameObject.SetActive(true);

        spIcon.alpha = iconStartAlpha;
        spIcon.transform.localScale = iconStartScale;

        InitLoopAnimation();
        AddTween(SetLoopIconAnimation(), 1);
    }

    private void Open()
    {
        // The intro stays in slot 0 until its onComplete calls InitLoopAnimation; the icon pulse
        // starts right away in slot 1.
        InitAnimation();
        AddTween(SetAnimation(), 0);
        AddTween(SetLoopIconAnimation(), 1);
    }


    private void Close(System.Action callback)
    {
        // Clearing every tween also stops the icon pulse, so only the fade-out remains, in slot 0.
        InitEndAnimation();
        AddTween(SetEndAnimation(callback), 0);

        currentObjective = null;
    }







    /// <summary>
    /// Collapsed start state: the title root is at 16% width, the mission root at zero height, the
    /// label hidden and faint, and the reflections invisible at their start positions.
    /// </summary>
    private void InitAnimation ()
    {
        ClearTween();

        gameObject.SetActive(true);

        widRoot.alpha = 1f;

        widTitleRoot.cachedTransform.localScale = new Vector3(0.16f, 1, 1);
        widMissionRoot.cachedTransform.localScale = new Vector3(1, 0, 1);

        labelTitle.alpha = 0.1f;
        labelTitle.gameObject.SetActive(false);

        txReflection1.gameObject.SetActive(true);
        txReflection2.gameObject.SetActive(true);

        txReflection1.alpha = 0f;
        txReflection2.alpha = 0f;

        txReflection1.transform.localPosition = ref1StartPos;
        txReflection2.transform.localPosition = ref2StartPos;

        spIcon.alpha = iconStartAlpha;
        spIcon.transform.localScale = iconStartScale;
    }

    private AbstractGoTween SetAnimation ()
    {
        // Timings count frames at the target frame rate; at 30 fps oneFrame is about 0.033 s, so
        // the 10-frame title scale lasts about 0.33 s.
        float oneFrame = 1f / Application.targetFrameRate;

        GoTweenFlow flow = new GoTweenFlow(new GoTweenCollectionConfig().setId(UIAnimationUtil.AnimationId).onComplete(
            (AbstractGoTween abs) =>
            {
                InitLoopAnimation();
            }
        ));
        flow.autoRemoveOnComplete = true;


        // Frame timeline: the title widens over frames 0-10, the mission opens over 7-10 and then
        // activates the label, the label fades in over 12-16, and the reflections start at 24. The
        // second reflection finishes last, at frame 36 (about 1.2 s at 30 fps).
        flow.insert(0, UIAnimationUtil.ScaleTo(widTitleRoot, Vector3.one, oneFrame * 10));
        flow.insert(oneFrame * 7, UIAnimationUtil.ScaleTo(widMissionRoot, Vector3.one, oneFrame * 3, onComplete: () =>
        {
            labelTitle.gameObject.SetActive(true);
        }));
        flow.insert(oneFrame * 12, UIAnimationUtil.AlphaTo(labelTitle, 1f, oneFrame * 4));

        float reflectStartFrame = oneFrame * 24;
        // Each reflection runs two legs of matched scale, alpha and position tweens, start to mid
        // and then mid to end, so it flares wide and bright, then narrows and fades as it crosses.
        flow.insert(reflectStartFrame, UIAnimationUtil.ScaleFromTo(txReflection1, ref1StartScale, ref1MidScale, oneFrame * 5));
        flow.insert(reflectStartFrame, UIAnimationUtil.AlphaFromTo(txReflection1, 0f, ref1Alpha, oneFrame * 5));
        flow.insert(reflectStartFrame, UIAnimationUtil.PositionFromTo(txReflection1, ref1StartPos, ref1MidPos, oneFrame * 5));
        flow.insert(reflectStartFrame + (oneFrame * 5), UIAnimationUtil.ScaleFromTo(txReflection1, ref1MidScale, ref1EndScale, oneFrame * 4));
        flow.insert(reflectStartFrame + (oneFrame * 5), UIAnimationUtil.AlphaFromTo(txReflection1, ref1Alpha, 0f, oneFrame * 4));
        flow.insert(reflectStartFrame + (oneFrame * 5), UIAnimationUtil.PositionFromTo(txReflection1, ref1MidPos, ref1EndPos, oneFrame * 4));

        flow.insert(reflectStartFrame, UIAnimationUtil.ScaleFromTo(txReflection2, ref2StartScale, ref2MidScale, oneFrame * 8));
        flow.insert(reflectStartFrame, UIAnimationUtil.AlphaFromTo(txReflection2, 0f, ref2Alpha, oneFrame * 8));
        flow.insert(reflectStartFrame, UIAnimationUtil.PositionFromTo(txReflection2, ref2StartPos, ref2MidPos, oneFrame * 8));
        flow.insert(reflectStartFrame + (oneFrame * 8), UIAnimationUtil.ScaleFromTo(txReflection2, ref2MidScale, ref2EndScale, oneFrame * 4));
        flow.insert(reflectStartFrame + (oneFrame * 8), UIAnimationUtil.AlphaFromTo(txReflection2, ref2Alpha, 0f, oneFrame * 4));
        flow.insert(reflectStartFrame + (oneFrame * 8), UIAnimationUtil.PositionFromTo(txReflection2, ref2MidPos, ref2EndPos, oneFrame * 4));

        flow.play();

        return flow;
    }


    private void InitLoopAnimation()
    {
        // Only slot 0 is cleared, so the icon pulse in slot 1 keeps running through the switch
        // from intro to loop.
        ClearTween(0);

        widTitleRoot.cachedTransform.localScale = Vector3.one;
        widMissionRoot.cachedTransform.localScale = Vector3.one;

        widRoot.alpha = 1f;

        labelTitle.alpha = 1f;

        txReflection1.alpha = 0f;
        txReflection2.alpha = 0f;

        txReflection1.transform.localPosition = ref1StartPos;
        txReflection2.transform.localPosition = ref2StartPos;

        AddTween(SetLoopAnimation(), 0);
    }

    private AbstractGoTween SetLoopAnimation()
    {
        float oneFrame = 1f / Application.targetFrameRate;

        // setIterations(-1) makes the flow repeat without end.
        GoTweenFlow flow = new GoTweenFlow(new GoTweenCollectionConfig().setIterations(-1).setId(UIAnimationUtil.AnimationId));
        flow.autoRemoveOnComplete = true;

        // Each cycle waits 98 frames and then runs the same two-leg sweep as the intro, so one
        // pass ends at frame 110 (about 3.7 s at 30 fps).
        float reflectStartFrame = oneFrame * 98;
        flow.insert(reflectStartFrame, UIAnimationUtil.ScaleFromTo(txReflection1, ref1StartScale, ref1MidScale, oneFrame * 5));
        flow.insert(reflectStartFrame, UIAnimationUtil.AlphaFromTo(txReflection1, 0f, ref1Alpha, oneFrame * 5));
        flow.insert(reflectStartFrame, UIAnimationUtil.PositionFromTo(txReflection1, ref1StartPos, ref1MidPos, oneFrame * 5));
        flow.insert(reflectStartFrame + (oneFrame * 5), UIAnimationUtil.ScaleFromTo(txReflection1, ref1MidScale, ref1EndScale, oneFrame * 4));
        flow.insert(reflectStartFrame + (oneFrame * 5), UIAnimationUtil.AlphaFromTo(txReflection1, ref1Alpha, 0f, oneFrame * 4));
        flow.insert(reflectStartFrame + (oneFrame * 5), UIAnimationUtil.PositionFromTo(txReflection1, ref1MidPos, ref1EndPos, oneFrame * 4));

        flow.insert(reflectStartFrame, UIAnimationUtil.ScaleFromTo(txReflection2, ref2StartScale, ref2MidScale, oneFrame * 8));
        flow.insert(reflectStartFrame, UIAnimationUtil.AlphaFromTo(txReflection2, 0f, ref2Alpha, oneFrame * 8));
        flow.insert(reflectStartFrame, UIAnimationUtil.PositionFromTo(txReflection2, ref2StartPos, ref2MidPos, oneFrame * 8));
        flow.insert(reflectStartFrame + (oneFrame * 8), UIAnimationUtil.ScaleFromTo(txReflection2, ref2MidScale, ref2EndScale, oneFrame * 4));
        flow.insert(reflectStartFrame + (oneFrame * 8), UIAnimationUtil.AlphaFromTo(txReflection2, ref2Alpha, 0f, oneFrame * 4));
        flow.insert(reflectStartFrame + (oneFrame * 8), UIAnimationUtil.PositionFromTo(txReflection2, ref2MidPos, ref2EndPos, oneFrame * 4));

        flow.play();

        return flow;
    }

    private AbstractGoTween SetLoopIconAnimation ()
    {
        float oneFrame = 1f / Application.targetFrameRate;

        GoTweenFlow flow = new GoTweenFlow(new GoTweenCollectionConfig().setIterations(-1).setId(UIAnimationUtil.AnimationId));
        flow.autoRemoveOnComplete = true;

        // Each cycle waits until frame 12, grows to 1.2 and fades to 0.55 by frame 20 with
        // QuadOut, holds until frame 22, and returns with QuadIn by frame 27.
        float iconStartFrame = oneFrame * 12;

        // Loop
        flow.insert(iconStartFrame, UIAnimationUtil.ScaleFromTo(spIcon, iconStartScale, iconEndScale, oneFrame * 8, ease: GoEaseType.QuadOut));
        flow.insert(iconStartFrame, UIAnimationUtil.AlphaFromTo(spIcon, iconStartAlpha, iconEndAlpha, oneFrame * 8, ease: GoEaseType.QuadOut));

        flow.insert(iconStartFrame + (oneFrame * 10), UIAnimationUtil.ScaleFromTo(spIcon, iconEndScale, iconStartScale, oneFrame * 5, ease: GoEaseType.QuadIn));
        flow.insert(iconStartFrame + (oneFrame * 10), UIAnimationUtil.AlphaFromTo(spIcon, iconEndAlpha, iconStartAlpha, oneFrame * 5, ease: GoEaseType.QuadIn));

        flow.play();

        return flow;
    }





    /// <summary>
    /// The banner is snapped to its fully open state so the fade always starts from alpha 1,
    /// wherever the intro or loop had reached.
    /// </summary>
    private void InitEndAnimation()
    {
        ClearTween();

        widRoot.alpha = 1f;

        widTitleRoot.cachedTransform.localScale = Vector3.one;
        widMissionRoot.cachedTransform.localScale = Vector3.one;

        labelTitle.alpha = 1f;

        txReflection1.alpha = 0f;
        txReflection2.alpha = 0f;

        txReflection1.transform.localPosition = ref1StartPos;
        txReflection2.transform.localPosition = ref2StartPos;
    }

    private AbstractGoTween SetEndAnimation (System.Action callback)
    {
        // Fades the root to alpha 0 over 0.2 s; the callback runs before the object is
        // deactivated.
        return UIAnimationUtil.FadeOut(widRoot, 0.2f, endAlpha: 0f, onComplete: () =>
        {
            if (callback != null) callback();

            gameObject.SetActive(false);
        });
    }






    /// <summary>
    /// The array is created on first use with two slots, and indexes past 1 are ignored. A tween
    /// already in the slot is overwritten without being destroyed, so callers clear the slot first.
    /// </summary>
    private void AddTween (AbstractGoTween tween, int index)
    {
        if (currentTweens == null)
        {
            currentTweens = new AbstractGoTween[2];
        }

        if (currentTweens.Length <= index) return;

        currentTweens[index] = tween;
    }

    private void ClearTween (int index)
    {
        // Completes and destroys one slot but keeps the array, so the other slot keeps running.
        if (currentTweens == null || currentTweens.Length == 0 || currentTweens.Length <= index) return;

        if (currentTweens[index] == null) return;

        currentTweens[index].complete();
        currentTweens[index].destroy();

        currentTweens[index] = null;
    }

    private void ClearTween ()
    {
        // After every tween is completed and destroyed, the array is dropped, and the next
        // AddTween allocates a fresh one.
        if (currentTweens == null || currentTweens.Length == 0) return;

        for (int i = 0, count = currentTweens.Length; i < count; ++i)
        {
            if (currentTweens[i] == null) continue;

            currentTweens[i].complete();
            currentTweens[i].destroy();
        }

        currentTweens = null;
    }
}

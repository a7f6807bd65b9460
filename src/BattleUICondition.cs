/*
 * Pops up a window listing up to three battle win or lose conditions and pauses the battle while
 * it is shown. The static Show entry points spawn an instance, then call Setup and Open. The
 * instance moves through State: Open while rows fade in, None while waiting for a tap, Close while
 * fading out, Camera while TargetEffectCtrl plays target effects, and Skip when the player cuts
 * the sequence short. The normal path ends in OnCloseComplete, which calls the close callback; the
 * skip path fades the screen and calls the skip callback instead. Both resume the battle and
 * unspawn the object, and a clear also animates the achieved row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using BattleModel;

public class BattleUICondition : MonoBehaviour
{
    /// <summary>
    /// Lose switches the caption text and color and numbers rows with a dot. Clear plays the win
    /// sound in Setup, and ShowClear is the entry that supplies a clear index.
    /// </summary>
    public enum DisplayType
    {
        Win,
        Lose,
        Clear,
    }

    /// <summary>
    /// Read by OnClick to decide whether a tap closes, advances the camera, or skips.
    /// </summary>
    enum State
    {
        None,
        Open,
        Close,
        Camera,
        Skip,
    }

    /// <summary>
    /// Both durations are overwritten by Setup on every showing, to 0.2 s for opening and 0.25 s
    /// for closing.
    /// </summary>
    [HideInInspector] float openDuration = 0.5f;
    [HideInInspector] float closeDuration = 0.5f;
    /// <summary>
    /// Each row fades in over textFadeDuration, and consecutive rows start textDisplayDelay apart.
    /// </summary>
    [SerializeField] float textFadeDuration = 0.5f;
    [SerializeField] float textDisplayDelay = 0.1f;

    [SerializeField] UIWidget container;
    [SerializeField] BoxCollider bgCollider;
    [SerializeField] UIWidget background;
    [SerializeField] UILabel caption;
    [SerializeField] UILabel tapLabel;
    [SerializeField] ConditionComponent condition1;
    [SerializeField] ConditionComponent condition2;
    [SerializeField] ConditionComponent condition3;

    // Win or Lose ある時点で停戦して、閉じるときに開始するようにする

    System.Action onClose;
    /// <summary>
    /// Only one of onSkip and onClose runs per showing: ShowSkip calls onSkip, and OnCloseComplete
    /// calls onClose.
    /// </summary>
    System.Action onSkip;

    /// <summary>
    /// Rows in use for the current conditions, in order; set to null once they are hidden.
    /// </summary>
    ConditionComponent[] tweenTargets;

    State state;
    DisplayType currentType;

    GoTweenChain blinkAnimation;

    /// <summary>
    /// Timings of the clear effect in seconds; ShowSkip also uses checkDuration to decide whether
    /// the achievement still has to be reported.
    /// </summary>
    float checkDuration = 0.3f;
    float achieveDuration = 0.3f;
    float rippleDuration = 0.5f;
    float shineDuration = 0.5f;
    float shineStartTime = 1f;
    float fadeOutDuration = 0.5f;
    GoTweenFlow clearAnimation;
    /// <summary>
    /// -1 when no clear effect plays; 0 animates rows 1 and 2, and any other value animates rows 2
    /// and 3.
    /// </summary>
    int clearIndex;

    private const UILabelAOE.FontColorType WinCaptionColor = UILabelAOE.FontColorType.LightYellow;
    private const UILabelAOE.FontColorType LoseCaptionColor = UILabelAOE.FontColorType.Purple;

    GoTweenFlow showConditionAnimation;
    GoTween closeAnimation;

    /// <summary>
    /// Height each row adds to the background in Setup.
    /// </summary>
    int conditionRowHeight = 84;

    /// <summary>
    /// No clear effect plays on this path, so clearIndex is passed as -1.
    /// </summary>
    public static void Show(IList<BattleModel.BattleWinLoseCondition> conditions, DisplayType type, System.Action skipCallback = null, System.Action closeCallback = null)
    {
        Show(conditions, type, -1, skipCallback, closeCallback);
    }

    public static void ShowClear(IList<BattleModel.BattleWinLoseCondition> conditions, int clearIndex, System.Action closeCallback = null)
    {
        Show(conditions, DisplayType.Clear, clearIndex, null, closeCallback);
    }

    /// <summary>
    /// Pauses the battle before spawning, loading the prefab synchronously if it is not already
    /// reserved, then sets the window up and opens it. The matching resume happens in
    /// OnCloseComplete or ShowSkip.
    /// </summary>
    static void Show(
        IList<BattleModel.BattleWinLoseCondition> conditions,
        DisplayType type,
        int clearIndex,
        System.Action skipCallback,
        System.Action closeCallback)
    {
        // 戦闘停止して表示
        BattleModel.BattleMainModel.Instance.BattlePause();

        if (!ResourceManager.ReserveIfContains("Prefabs/SceneBattle/UI/BattleUICondition", null))
        {
            ResourceManager.AddLoadRequest("Prefabs/SceneBattle/UI/BattleUICondition", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
        }
        var go = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/BattleUICondition", BattleUIController.BattleUILayer.MainEffect, true);
        var window = go.GetComponent<BattleUICondition>();
        window.Setup(conditions, type, clearIndex, skipCallback, closeCallback);
        window.Open();

        Battle.BattleSound.EventManager.Instance.PlayWinOrLoseConditionEvent();
    }

    void Setup(IList<BattleModel.BattleWinLoseCondition> conditions,
               DisplayType type,
               int clearIndex,
               System.Action skipCallback,
               System.Action closeCallback)
    {
        openDuration = 0.2f;
        closeDuration = 0.25f;
        this.currentType = type;
        this.clearIndex = clearIndex;

        var parent = transform.parent;
        var panel = parent.GetComponent<UIPanel>();
        // Stretches this widget to its parent and sizes the background collider to the panel's
        // whole window.
        GetComponent<UIWidget>().SetUnifiedAnchorsToZero(parent);

        bgCollider.size = panel.GetWindowSize();

        var components = new[] { condition1, condition2, condition3 };
        var captionText = type == DisplayType.Lose ? "CAMPAIGN_BATTLE_CONDITION_DEFEAT_CONDITION" : "CAMPAIGN_BATTLE_CONDITION_VICTORY_CONDITION";
        caption.text = DMUtility.GetDicMappedString(captionText);
        caption.GetComponent<UILabelAOE>().FontColor = type == DisplayType.Lose ? LoseCaptionColor : WinCaptionColor;

        // Rows are taken from the three serialized components in order, one per condition.
        tweenTargets = new ConditionComponent[conditions.Count];
        for (int i = 0, count = conditions.Count; i < count; i++)
        {
            ConditionComponent condition = components[i];
            condition.Root.cachedGameObject.SetActive(true);
            condition.No.text = type == DisplayType.Lose ? "・" : (i + 1).ToString();
            condition.DetailText.text = conditions[i].Description;

            tweenTargets[i] = condition;
        }

        // Example: a caption 40 high with two rows gives 40 + 4 + 168 + 28 = 240.
        background.height = caption.height + 4 + tweenTargets.Length * conditionRowHeight + 28;

        this.onSkip = skipCallback;
        this.onClose = closeCallback;
        // Clears any click lock left from an earlier use of this spawned instance.
        this.isClick = false;
        if (type == DisplayType.Clear)
        {
            Battle.BattleSound.EventManager.Instance.PlayWinConditionEvent();
        }
    }

    /// <summary>
    /// Scales the container to full size over openDuration, then starts row fades 0.1 s later and
    /// textDisplayDelay apart. With the default 0.1 s delay, rows begin at 0.3, 0.4 and 0.5 s.
    /// </summary>
    void Open()
    {
        state = State.Open;
        var conf = new GoTweenConfig()
            .scale(Vector3.one, false)
            .setId(UIAnimationUtil.AnimationId);
        showConditionAnimation = new GoTweenFlow();
        showConditionAnimation.insert(0, Go.to(container.cachedTransform, openDuration, conf));

        var time = openDuration + 0.1f;
        for (int i = 0, count = tweenTargets.Length; i < count; i++)
        {
            showConditionAnimation.insert(time, CreateTween(tweenTargets[i]));
            time += textDisplayDelay;
        }

        showConditionAnimation.setOnCompleteHandler(_ =>
        {
            // State returns to None before PlayClearEffect, which refuses to run in any other
            // state; from here on a tap closes the window.
            state = State.None;

            showConditionAnimation.destroy();
            showConditionAnimation = null;

            if (clearIndex != -1)
            {
                var currentComponent = clearIndex == 0 ? condition1 : condition2;
                var nextComponent = clearIndex == 0 ? condition2 : condition3;
                PlayClearEffect(currentComponent, nextComponent);
            }
            else
            {
                ShowTapLabel();
            }
        });
        showConditionAnimation.play();
    }

    /// <summary>
    /// A tap is ignored for lockTime after the previous accepted one. While waiting, a tap closes
    /// the window. During the camera phase it asks TargetEffectCtrl to move to the next target and
    /// skips when there is none; in every other state it skips.
    /// </summary>
    public void OnClick()
    {
        if (isClick) return;
        isClick = true;
        if (state == State.None)
        {
            Close();
        }
        else if (state == State.Camera)
        {
            if (!TargetEffectCtrl.Instance.MoveCameraForNextTarget())
            {
                ShowSkip();
            }
        }
        else
        {
            ShowSkip();
        }
        Game.Instance.Launcher.Launch(UnlockClick());
    }

    /// <summary>
    /// Runs only from None. It fades the container alpha from 1 to 0 over closeDuration, then hands
    /// over to TargetEffectCtrl, passing ShowTapLabel and OnCloseComplete as callbacks.
    /// </summary>
    void Close()
    {
        if (state != State.None)
        {
            return;
        }
        state = State.Close;

        HideTapLabel();

        var config = new GoTweenConfig()
            .onUpdate(tween =>
            {
                var progress = tween.totalElapsedTime / tween.totalDuration;
                var scale = Mathf.Lerp(1f, 0f, progress);

                container.alpha = scale;
        })
            .onComplete(_ =>
        {
            // A skip started during the fade changes the state, and the normal hand-over is then
            // dropped.
            if (state != State.Close)
            {
                return;
            }
            // Hides the clear effect sprites, except the check mark, before the target effects
            // play.
            if (clearIndex != -1)
            {
                var currentComponent = clearIndex == 0 ? condition1 : condition2;
                var nextComponent = clearIndex == 0 ? condition2 : condition3;
                InitClearEffect(currentComponent, nextComponent);
            }

            state = State.Camera;
            if (currentType == DisplayType.Lose)
            {
                    // 失敗
                TargetEffectCtrl.Instance.CreateLoseTargetEffect(BattleWinLoseConditionModel.LoseConditions, ShowTapLabel, OnCloseComplete);
            }
            else
            {
                    // 勝利 or クリア
                TargetEffectCtrl.Instance.CreateWinTargetEffect(BattleWinLoseConditionModel.GetCurrentWinCondition(), ShowTapLabel, OnCloseComplete);
            }

            if (closeAnimation != null)
            {
                    // TargetEffectCtrl.Instance.CreateEffectが完了前にtweenがkillされると
                    // init値を設定してくれない
                closeAnimation.destroy();
            }
        });
        closeAnimation = Go.to(container, closeDuration, config);
    }

    /// <summary>
    /// Cuts every running animation, then under a screen fade puts the window and camera into their
    /// final state. Both target effects are created without callbacks, rows are hidden and the
    /// camera moves to the player's garrison. After the fade back in, the battle resumes, onSkip
    /// runs once and the object is unspawned.
    /// </summary>
    void ShowSkip()
    {
        if (state == State.Skip)
        {
            return;
        }
        state = State.Skip;

        // Read before clearAnimation is destroyed: true when a clear effect was due but had not
        // yet passed the check-mark tween, whose completion reports the achievement.
        var reportAchieve = clearIndex != -1 && (clearAnimation == null || clearAnimation.totalElapsedTime < checkDuration);
        if (showConditionAnimation != null)
        {
            showConditionAnimation.destroy();
            showConditionAnimation = null;
        }
        if (clearAnimation != null)
        {
            clearAnimation.destroy();
            clearAnimation = null;
        }

        Fade.Instance.FadeOut(fadein =>
        {
            // The clear effect may have been cut off before its check-mark tween reported the
            // achievement, so it is reported here in that case only.
            if (reportAchieve) Battle.BattleConditionCountManager.Instance.OnWinConditionAchieved();
            TargetEffectCtrl.Instance.CreateLoseTargetEffect(BattleWinLoseConditionModel.LoseConditions);
            TargetEffectCtrl.Instance.CreateWinTargetEffect(BattleWinLoseConditionModel.GetCurrentWinCondition());

            container.cachedTransform.localScale = new Vector3(1f, 0f, 1f);
            container.alpha = 1f;
            if (tweenTargets != null)
            {
                foreach (ConditionComponent component in tweenTargets)
                    {
                        component.Root.alpha = 0;
                        component.Root.cachedGameObject.SetActive(false);
                    }
            }
            tweenTargets = null;
            HideTapLabel();
            var garrison = BattleGarrisonModel.Get(DataModel.BattleCondition.MyArmy.GroupID);
            var mainCamera = Camera.main.GetComponent<Battle.BattleCamera>();
            mainCamera.MoveForTarget(garrison.CenterPosition, 0, null, true);

            Fade.Instance.FadeIn(fadeout =>
            {
                BattleMainModel.Instance.BattleResume(false);
                if (onSkip != null)
                {
                    onSkip();
                    onSkip = null;
                }
                if (ResourceManager.IsContainsUsed(gameObject))
                {
                    ResourceManager.Unspawn(gameObject);
                }
            });
        });
    }

    /// <summary>
    /// Starts a 1 s blinking loop on the tap prompt; HideTapLabel destroys it.
    /// </summary>
    void ShowTapLabel()
    {
        tapLabel.cachedGameObject.SetActive(true);
        tapLabel.alpha = 1f;
        blinkAnimation = UIAnimationUtil.BlinkingLoopAnimation(tapLabel, 1f);
        blinkAnimation.play();
    }

    void HideTapLabel()
    {
        if (blinkAnimation != null)
        {
            blinkAnimation.destroy();
        }
        tapLabel.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// Called by TargetEffectCtrl at the end of the normal path. It leaves the container collapsed
    /// to zero height with full alpha and hides the rows. Then it runs onClose, clears the tap
    /// prompt and clear effect, unspawns if the pool manages this object, and resumes the battle.
    /// </summary>
    void OnCloseComplete()
    {
        container.cachedTransform.localScale = new Vector3(1f, 0f, 1f);
        container.alpha = 1f;
        if (tweenTargets != null)
        {
            foreach (ConditionComponent component in tweenTargets)
            {
                component.Root.alpha = 0;
                component.Root.cachedGameObject.SetActive(false);
            }
        }
        tweenTargets = null;

        if (onClose != null)
        {
            onClose();
        }

        HideTapLabel();

        if (clearAnimation != null)
        {
            clearAnimation.destroy();
            clearAnimation = null;
        }

        if (ResourceManager.IsPoolManaged(gameObject))
        {
            ResourceManager.Unspawn(gameObject);
        }
        BattleMainModel.Instance.BattleResume(false);
    }

    /// <summary>
    /// Fades a row in along a QuadIn curve: easeFunc maps elapsed time to 0 to 1, so 0.25 s into a
    /// 0.5 s fade the alpha is 0.25. The first time alpha passes 0.01, both labels are marked as
    /// changed, once per tween through isMark.
    /// </summary>
    GoTween CreateTween(ConditionComponent component)
    {
        var isMark = false;
        var easeFunc = GoTweenUtils.easeFunctionForType(GoEaseType.QuadIn);

        return Go.to(component.Root.cachedGameObject, textFadeDuration, new GoTweenConfig()
            .onUpdate(tween =>
        {
            var progress = easeFunc(tween.totalElapsedTime, 0, 1, textFadeDuration);
            component.Root.alpha = Mathf.Lerp(0f, 1f, progress);
            if (!isMark && component.Root.alpha > 0.01f)
            {
                isMark = true;
                component.No.MarkAsChanged();
                component.DetailText.MarkAsChanged();
            }
        })
            .setId(UIAnimationUtil.AnimationId)
        );
    }

    /// <summary>
    /// Runs only in state None and when every needed sprite is assigned. The check mark shrinks
    /// from 3 to 1 over checkDuration and reports the achievement when done, while the achieve
    /// sprite shrinks from 2 to 1 and then fades. The ripple grows from 0.1 to 1 from checkDuration
    /// while fading. At shineStartTime the next row's shine widens from 0, then fades after 0.5 s,
    /// and the tap prompt appears about 1.5 s in.
    /// </summary>
    void PlayClearEffect(ConditionComponent currentComponent, ConditionComponent nextComponent)
    {
        if (state != State.None)
        {
            return;
        }

        if (currentComponent.CheckSprite == null ||
            currentComponent.AchieveSprite == null ||
            currentComponent.RippleSprite == null ||
            nextComponent.ShineSprite == null)
        {
            return;
        }

        var flow = new GoTweenFlow();

        // チェックマーク
        var checkConfig = new GoTweenConfig()
            .onInit(_ =>
            {
                currentComponent.CheckSprite.cachedTransform.localScale = Vector3.one * 3f;
                currentComponent.CheckSprite.cachedGameObject.SetActive(true);
            })
            .scale(Vector3.one)
            .setId(UIAnimationUtil.ForcePlayAnimationId)
            .onComplete(_ =>
            {
                Battle.BattleConditionCountManager.Instance.OnWinConditionAchieved();
            });
        flow.insert(0,
            Go.to(currentComponent.CheckSprite.cachedTransform, checkDuration, checkConfig)
          );

        // ... 達成
        var achieveConfig = new GoTweenConfig()
            .onInit(_ =>
            {
                currentComponent.AchieveSprite.cachedGameObject.SetActive(true);
                currentComponent.AchieveSprite.cachedTransform.localScale = Vector3.one * 2f;
                currentComponent.AchieveSprite.alpha = 1f;
            })
            .scale(Vector3.one)
            .onComplete(_ => CreateFadeOutTween(currentComponent.AchieveSprite))
            .setId(UIAnimationUtil.ForcePlayAnimationId);
        flow.insert(0,
            Go.to(currentComponent.AchieveSprite.cachedTransform, achieveDuration, achieveConfig)
          );

        // 波紋
        var rippleConfig = new GoTweenConfig()
            .onInit(_ =>
            {
                currentComponent.RippleSprite.cachedGameObject.SetActive(true);
                currentComponent.RippleSprite.cachedTransform.localScale = Vector3.one * 0.1f;
                currentComponent.RippleSprite.alpha = 1f;
            })
            .onBegin(_ => CreateFadeOutTween(currentComponent.RippleSprite))
            .scale(Vector3.one)
            .setId(UIAnimationUtil.ForcePlayAnimationId);
        flow.insert(checkDuration,
            Go.to(currentComponent.RippleSprite.cachedTransform, rippleDuration, rippleConfig)
          );

        // 光るやつ
        var shineConfig = new GoTweenConfig()
            .onInit(_ =>
            {
                nextComponent.ShineSprite.cachedGameObject.SetActive(true);
                nextComponent.ShineSprite.cachedTransform.localScale = new Vector3(0f, 1f, 1f);
                nextComponent.ShineSprite.alpha = 1f;
            })
            .scale(Vector3.one)
            .onComplete(_ =>
            {
                CreateFadeOutTween(nextComponent.ShineSprite, 0.5f);
                ShowTapLabel();
            })
            .setId(UIAnimationUtil.ForcePlayAnimationId);
        flow.insert(shineStartTime,
            Go.to(nextComponent.ShineSprite.cachedTransform, shineDuration, shineConfig)
          );

        flow.play();
        // Kept so ShowSkip can read its elapsed time and so ShowSkip or OnCloseComplete can
        // destroy it.
        clearAnimation = flow;
    }

    /// <summary>
    /// CubicIn fade over fadeOutDuration, optionally delayed.
    /// </summary>
    GoTween CreateFadeOutTween(UIRect animRoot, float delay = 0f)
    {
        return UIAnimationUtil.FadeOut(animRoot, UIAnimationUtil.ForcePlayAnimationId, fadeOutDuration, delay, GoEaseType.CubicIn, null);
    }

    /// <summary>
    /// Hides the ripple, achieve and shine sprites before the close path continues; the check mark
    /// stays visible.
    /// </summary>
    void InitClearEffect(ConditionComponent currentComponent, ConditionComponent nextComponent)
    {
        currentComponent.RippleSprite.cachedGameObject.SetActive(false);
        currentComponent.AchieveSprite.cachedGameObject.SetActive(false);
        nextComponent.ShineSprite.cachedGameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the tap lock after lockTime; OnClick launches this after every accepted tap.
    /// </summary>
    System.Collections.IEnumerator UnlockClick()
    {
        yield return new WaitForSeconds(lockTime);
        isClick = false;
    }

    private const float lockTime = 0.5f;
    private bool isClick;


    /// <summary>
    /// One condition row: Root, number and text for the listing, plus the sprites the clear effect
    /// uses. The check, ripple and achieve sprites belong to the cleared row, and the shine to the
    /// row after it.
    /// </summary>
    [Serializable]
    struct ConditionComponent
    {
        public UIWidget Root;
        public UILabel No;
        public UILabel DetailText;

        public UISprite CheckSprite;
        public UISprite RippleSprite;
        public UISprite AchieveSprite;
        public UISprite ShineSprite;
    }
}

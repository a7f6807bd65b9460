/*
 * Shows a battle's final win or lose condition as a banner spawned from a pooled prefab.
 * Initialize loads and spawns the prefab and runs Setup to cache the object and fill the condition
 * sprites and text. By default it also builds a show timeline that Open later plays: the banner
 * slides in from the left, holds, slides out right, then calls the caller's callback and unspawns.
 * Callers that drive the display themselves skip the timeline and use ShowPopup and HidePopup,
 * which slide the banner up from below the bottom edge and back. Objects must come from
 * Initialize, since every other method reads state that Setup caches.
 */
using UnityEngine;
using System;
using Daughters;
using Battle;

public class BattleUILastConditionLabel : MonoBehaviour
{
    #region serializeFields
    [SerializeField]
    UISprite[] conditionNo   = null;

    [SerializeField]
    UISprite            conditionIcon       = null;

    [SerializeField]
    UILabel             conditionLabel      = null;

    [SerializeField]
    UISprite            checkMark           = null;

    [SerializeField]
    UISprite            checkMarkEffect     = null;

    [SerializeField]
    UISprite            background          = null;
    #endregion serializeFields

    #region private fields
    bool                isWin               = false;
    GoTweenFlow         showTimeline        = null;
    Action              onComplete          = null;
    GameObject          cachedGameObject    = null;
    Transform           cachedTransform     = null;

    GoTween             tweenSlide          = null;
    /// <summary>
    /// Set in Setup to popupSlideOffset below and above the window's bottom edge; a window height
    /// of 640 gives -380 and -260.
    /// </summary>
    float               popupStartPosY      = 0;
    float               popupEndPosY        = 0;
    float               popupSlideOffset    = 60;

    Vector2             windowSize          = Vector2.zero;
    #endregion private fields

    #region Initialize
    public static BattleUILastConditionLabel Initialize(BattleModel.BattleWinLoseCondition condition, bool isWin, bool hasDefaultTimeline = true)
    {
        string resourcePath = isWin ? "Prefabs/SceneBattle/UI/BattleUILastWinCondition" : "Prefabs/SceneBattle/UI/BattleUILastLoseCondition";
        // A synchronous, long-lived load is requested only when the prefab isn't already reserved,
        // so it is loaded before Spawn asks for it.
        if( !ResourceManager.ReserveIfContains(resourcePath) )
        {
            ResourceManager.AddLoadRequest(resourcePath, PriorityEnum.Synchronous, LifeTimeEnum.Long);
        }
        GameObject obj = BattleUIController.Instance.Spawn(resourcePath, BattleUIController.BattleUILayer.MainEffect, false);
        BattleUILastConditionLabel label = obj.GetComponent<BattleUILastConditionLabel>();
        label.Setup(condition, isWin);

        // Without the default timeline, Open only stores its callback, and that callback never
        // runs, because only the timeline's completion handler calls it; such callers use
        // ShowPopup and HidePopup instead.
        if( hasDefaultTimeline ) { label.CreateShowTimeline(); }

        return label;
    }
    #endregion Initialize

    #region publics
    public void Open(Action callback = null)
    {
        onComplete = callback;

        if( showTimeline != null ) { showTimeline.play(); }
    }

    /// <summary>
    /// 外部で演出管理する場合はこれで制御
    /// </summary>
    public void ShowPopup()
    {
        // Cancels a slide still running so it doesn't keep moving the banner while the new one
        // starts.
        if( tweenSlide != null ){
            tweenSlide.destroy();
            tweenSlide = null;
        }

        Vector3 startPos = cachedTransform.localPosition;
        startPos.y = popupStartPosY;
        cachedTransform.localPosition = startPos;

        Vector3 goadPos = startPos;
        goadPos.y = popupEndPosY;

        cachedGameObject.SetActive(true);

        GoTweenConfig config = new GoTweenConfig();
        config.onBegin( tw => {
            background.alpha = 0;
            conditionIcon.alpha = 0;
        });
        config.onUpdate( tw => {
            // Alpha rises linearly with elapsed time, while the position follows the custom
            // circ-out curve from start to end over the 0.3 s tween.
            background.alpha = Mathf.Lerp(0, 1.0f, tw.totalElapsedTime / tw.totalDuration);
            conditionIcon.alpha = background.alpha;

            float cTime = Utility.GetEasingFuncCustomCircOut(tw.totalElapsedTime, 0, 1, tw.totalDuration);
            cachedTransform.localPosition = Vector3.Lerp(startPos, goadPos, cTime);
        });
        config.onComplete( tw => {
            background.alpha = 1.0f;
            conditionIcon.alpha = 1.0f;

            if( tweenSlide != null ){
                tweenSlide.destroy();
                tweenSlide = null;
            }
        });
        config.setId(UIAnimationUtil.AnimationId);
        tweenSlide = Go.to(cachedTransform, 0.3f, config);
    }
    public void HidePopup()
    {
        if( tweenSlide != null ){
            tweenSlide.destroy();
            tweenSlide = null;
        }

        // rTime is the fraction of the slide already travelled. Hiding from halfway (y = start +
        // 60 with the default offset) gives rTime 0.5 and a 0.05 s tween instead of 0.1 s.
        float rTime = (cachedTransform.localPosition.y - popupStartPosY) / (popupEndPosY - popupStartPosY);

        //自分の表示されている位置から逆にポップアップ前の位置へ
        Vector3 goalPos = cachedTransform.localPosition;
        goalPos.y = popupStartPosY;

        GoTweenConfig config = new GoTweenConfig();
        config.localPosition(goalPos, false);
        config.setEaseType( GoEaseType.Linear );
        config.onBegin( tw => {
            background.alpha = 1.0f;
            conditionIcon.alpha = 1.0f;
        });
        config.onUpdate( tw => {
            background.alpha = Mathf.Lerp(1.0f, 0, tw.totalElapsedTime / tw.totalDuration);
            conditionIcon.alpha = background.alpha;
        });
        config.onComplete( tw => {
            background.alpha = 0;
            conditionIcon.alpha = 0;

            // Returns the banner to the pool once it has faded out; this is the only unspawn on
            // the popup path.
            if( ResourceManager.IsPoolManaged(cachedGameObject) ){
                ResourceManager.Unspawn(cachedGameObject);
            }

            if( tweenSlide != null ){
                tweenSlide.destroy();
                tweenSlide = null;
            }
        });
        config.setId(UIAnimationUtil.AnimationId);
        tweenSlide = Go.to(cachedTransform, 0.1f * rTime, config);
    }
    #endregion publics

    #region privates
    private void Setup(BattleModel.BattleWinLoseCondition condition, bool isWin)
    {
        cachedGameObject = gameObject;
        cachedTransform  = transform;
        this.isWin       = isWin;

        // y is half the window height below the origin, and the popup slides between
        // popupSlideOffset below and above it.
        UIPanel panel = NGUIToolsAOE.GetUIRoot().GetComponent<UIPanel>();
        windowSize    = panel.GetWindowSize();

        float y = -windowSize.y * 0.5f;
        popupStartPosY = y - popupSlideOffset;
        popupEndPosY   = y + popupSlideOffset;

        // 前回の表示を非表示にする
        if (conditionNo != null)
        {
            // Only the sprite for the current condition index is re-enabled below, and only for
            // wins.
            for (int i = 0, max = conditionNo.Length; i < max; i++)
            {
                conditionNo[i].gameObject.SetActive(false);
            }
        }

        // チェック
        if( checkMark != null )
        {
            // The mark starts at zero scale so StartCheckEffect can stamp it in. checkMarkEffect
            // is reset together with it, so it is expected whenever checkMark is assigned.
            checkMark.cachedTransform.localScale = Vector3.zero;
            checkMarkEffect.cachedTransform.localScale = Vector3.zero;
            checkMarkEffect.alpha = 1.0f;
        }

        if (condition != null)
        {
            if ( isWin ){
                // ConditionIndex must be a valid index into conditionNo.
                conditionNo[condition.ConditionIndex].gameObject.SetActive(true);
            }
            conditionIcon.spriteName = DMUtility.GetConditionBackgroundName(isWin, condition);
            conditionLabel.text = condition.Description;
        }
    }

    void CreateShowTimeline()
    {
        //初期位置、windowサイズ変化時にずれるので、この中で計算する
        Vector3 position = cachedTransform.localPosition;
        // For example, a 960x640 window starts the banner at (-960, -160); it slides to x 0 and
        // later leaves to x 960.
        position.x = -windowSize.x;
        position.y = -windowSize.y / 4.0f;
        cachedTransform.localPosition = position;

        cachedGameObject.SetActive(true);

        showTimeline = new GoTweenFlow();
        GoTweenConfig config = new GoTweenConfig()
            .localPosition(new Vector3(0, position.y, position.z), false)
            .setEaseType(GoEaseType.CircOut);
        // Only wins stamp the check mark, at the moment the banner reaches centre.
        if( isWin ){
            config.onComplete( _ =>
            {
                StartCheckEffect();
            });
        }
        // The banner slides in over 0.3 s from time 0, holds until 2.0 s, then slides out over 0.3
        // s, so the whole show takes 2.3 s.
        showTimeline.insert( 0,     Go.to(cachedTransform, 0.3f, config) );
        showTimeline.insert( 2.0f,  Go.to(cachedTransform, 0.3f,
                new GoTweenConfig().localPosition(new Vector3(windowSize.x, position.y, position.z), false)
                .setEaseType(GoEaseType.CircIn) )
            );

        // The callback runs before the timeline is destroyed and the object unspawned.
        showTimeline.setOnCompleteHandler( _ => 
        {
	        // 終了時はコールバックを呼び出す
            if( onComplete != null ){ onComplete(); }

            // 終了時はタイムラインを破棄する
            showTimeline.destroy();
            showTimeline = null;

            if( ResourceManager.IsPoolManaged(cachedGameObject) ){
                ResourceManager.Unspawn(cachedGameObject);
            }
        });
    }

    void StartCheckEffect()
    {
        // The mark starts at 2.5x and shrinks to 1 over 0.1 s. The ring effect grows to 1.5x over
        // 0.5 s starting at 0.1 s, and its alpha fades from 1 to 0 between 0.3 s and 0.6 s.
        checkMark.cachedTransform.localScale = Vector3.one * 2.5f;

        GoTweenFlow timeline = new GoTweenFlow();
        timeline.insert( 0,   checkMark.cachedTransform.      scaleTo(0.1f, 1, false) );
        timeline.insert( 0.1f, checkMarkEffect.cachedTransform.scaleTo(0.5f, 1.5f, false) );
        timeline.insert( 0.3f, Go.to(checkMarkEffect.cachedGameObject, 0.3f,
            new GoTweenConfig().onUpdate( t => {
            
                float time = t.totalElapsedTime / t.duration;
                checkMarkEffect.alpha = 1 - time;
            }) ));

        // The flow destroys itself, so each win builds a fresh one.
        timeline.setOnCompleteHandler( _ => { timeline.destroy(); });

        timeline.play();
    }
    #endregion privates
}

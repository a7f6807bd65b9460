/*
 * Animates one row of the battle log: it slides in from the right onto a target x, fades in,
 * flashes, optionally plays a shine burst, and after its display time fades out to the left. The
 * owner calls Initialize once, then MoveStart to show a log entry or move a row already on screen,
 * and OnUpdate every frame with that frame's delta time. All timing lives in fields advanced by
 * OnUpdate. IsShowEnd is true after Initialize and again once the row has faded out; IsFlushEnd
 * reports that the flash has finished. The shine effect is one prebuilt GoTween flow reused across
 * entries and released by Destroy.
 */
using UnityEngine;
using System;
using Daughters;

public class BattleUILogObject : MonoBehaviour
{
    #region serializeFields
    [SerializeField]
    UISprite background = null;

    [SerializeField]
    UIDoubleSprite thumbnail = null;

    [SerializeField]
    UILabel logText = null;

    [SerializeField]
    UILabelAOE logTextAOE = null;

    [SerializeField]
    UISprite flushEffect = null;

    [SerializeField]
    UISprite[] shineEffects = null;
    #endregion serializeFields

    #region private fields
    UIWidget    root        = null;

    const float DisplaySec  = 3.0f;
    const float FadeInSec   = 0.3f;
    const float FadeOutSec  = 0.3f;

    /// <summary>
    /// Counts down from DisplaySec in OnUpdate; the fade-out may start once it goes negative.
    /// </summary>
    float       displayTime = 0; // 表示する秒数

    const float StartMoveDistance = 230;
    const float MoveTime = 0.4f;

    float       elapsedTime = 0;

    float       moveTime    = 0; // 加速度に使う秒数
    float       fadeOutTime = 0;
    bool        isShow      = false;
    /// <summary>
    /// Set once elapsedTime passes moveTime; both the fade-out and the flash wait for it.
    /// </summary>
    bool        isMoveEnd   = false;

    Vector3     targetPos;
    Vector3     startPos;

    /// <summary>
    /// ExpoOut ease taking (time, start, change, duration), used for the slide.
    /// </summary>
    Func<float, float, float, float, float> easeFunc;

    /// <summary>
    /// After the move ends, FlushWaitTime passes first, then the flash runs for FlushSec (0.6 s for
    /// special entries).
    /// </summary>
    const float FlushSec = 0.15f;
    const float FlushHalfTime = FlushSec / 2.0f;
    const float FlushWaitTime = 0.2f; // endまでの時間

    float       flushTime       = 0.0f;
    bool        isFlushStart    = false;

    /// <summary>
    /// Copied from the log entry in Setup; it selects the longer flash timing and the shine flow.
    /// </summary>
    bool        isSpecialEffect = false;

    /// <summary>
    /// Built once and reused for every entry; it is added to Go only while a special entry uses it.
    /// </summary>
    GoTweenFlow shineEffect     = null;
    #endregion private fields

    #region property
    public bool IsShowEnd { get; private set; }
    /// <summary>
    /// Normal entries finish at flushTime &gt; 0.35 s (0.15 + 0.2), special ones at 0.8 s (0.6 +
    /// 0.2). flushTime only starts counting after the move ends.
    /// </summary>
    public bool IsFlushEnd {
        get{
            float flushTimeScale = isSpecialEffect ? 0.6f : FlushSec;
            return flushTime > flushTimeScale + FlushWaitTime;
        }
    }

    public GameObject CachedObject { get; private set; }
    #endregion property

    #region publics
    /// <summary>
    /// Call once before use. It hides the row and copies the thumbnail material, so that SetTexture
    /// on _TexB in Setup changes only this row's thumbnail.
    /// </summary>
    public void Initialize()
    {
        CachedObject = gameObject;
        root         = GetComponent<UIWidget>();

        root.alpha = 0.0f;

        easeFunc = GoTweenUtils.easeFunctionForType(GoEaseType.ExpoOut);

        IsShowEnd   = true;
        isShow      = false;

        // replace material
        thumbnail.material = GameObject.Instantiate(thumbnail.material) as Material;

        // Create animation;
        if( shineEffect == null ){
            // Built only when no flow exists yet; later entries reuse the same flow.
            CreateShineEffect();
        }
    }

    public void SetActive(bool isActive)
    {
        CachedObject.SetActive(isActive);
    }

    /// <summary>
    /// When hidden, this starts a new entry: it resets the timers, places the row StartMoveDistance
    /// to the right of targetX and fills it from info, whose Value must then exist. When already
    /// showing, info is ignored and the row only retargets from its current position with a fresh
    /// 0.4 s slide.
    /// </summary>
    public void MoveStart(BattleModel.BattleLogModel.LogInfo? info, float targetX)
    {
        Vector3 pos = root.cachedTransform.localPosition;

        if( !isShow )
        {
            isShow         = true;
            displayTime    = DisplaySec;
            fadeOutTime    = 0;
            IsShowEnd      = false;
            isFlushStart   = false;
            root.alpha     = 0.0f;
            flushTime      = 0.0f;

            if( !CachedObject.activeSelf ){ SetActive(true); }

            // For example, targetX 0 places the row at x 230 before it eases in.
            pos.x = targetX + StartMoveDistance;
            root.cachedTransform.localPosition = pos;

            Setup(info.Value);
        }

        // y and z are kept from the current position; only x changes.
        targetPos        = pos;
        targetPos.x      = targetX;

        moveTime         = MoveTime;
        startPos         = pos;
        elapsedTime      = 0.0f;
        isMoveEnd        = false;
    }

    public void OnUpdate(float deltaTime)
    {
        if( !isShow ){ return; }

        // 表示中
        displayTime -= deltaTime;

        elapsedTime += deltaTime;

        Vector3 pos = root.cachedTransform.localPosition;

        // Fade-out needs all three conditions: display time used up, a target x of exactly 0, and
        // the slide finished. A row parked at any other x stays visible until it is moved to 0.
        if( displayTime < 0 && targetPos.x == 0 && isMoveEnd )
        {
            fadeOutTime += deltaTime;
            // Over FadeOutSec (0.3 s), alpha drops from 1 to 0 and x drifts 50 units left; alpha
            // under 0.001 ends the show and frees the row.
            root.alpha = Mathf.Lerp(1.0f, 0, fadeOutTime / FadeOutSec);
            if( root.alpha < 0.001f ){
                IsShowEnd = true;
                isShow = false;
            }

            // 外にフェードアウトして消していく
            pos.x = Mathf.Lerp(targetPos.x, targetPos.x - 50, fadeOutTime / FadeOutSec);
            root.cachedTransform.localPosition = pos;
        }
        else
        {
            // Fade-in tracks elapsedTime, which MoveStart resets. Alpha already at 1 is left
            // alone, but a retarget before the fade-in completes restarts it near 0.
            if( root.alpha < 1.0f ){
                root.alpha = Mathf.Clamp01(elapsedTime / FadeInSec);
            }
        }

        thumbnail.alpha = root.alpha;

        // The flash begins the frame after the move ends, because isFlushStart is only set further
        // down.
        if( isFlushStart )
        {
            float flushTimeScale = isSpecialEffect ? 0.6f : FlushSec;
            float flushHalfTime  = isSpecialEffect ? FlushHalfTime : FlushHalfTime;
            // flushTime keeps counting until it passes the scale plus the 0.2 s wait, which is the
            // same condition IsFlushEnd checks.
            if ( flushTime <= flushTimeScale + FlushWaitTime ){
                flushTime += deltaTime;

                // ft is the time since the wait ended, so the flash sprite is untouched during the
                // first 0.2 s.
                float ft = flushTime - FlushWaitTime;
    
                if( ft > 0 )
                {
                    Func<float, float, float, float, float> flushFunc = GoTweenUtils.easeFunctionForType(GoEaseType.QuadInOut);
                    // The eased value reaches 1 at ft = flushHalfTime (0.075 s in both cases),
                    // giving alpha 0.9. Lerp clamps, so curve values outside 0..1 afterwards stay
                    // within 0..0.9.
                    float alpha = Mathf.Lerp(0, 0.9f, flushFunc( ft, 0, 1, flushHalfTime) );
    
    
                    flushEffect.alpha = alpha;
                }
            }
        }


        // Once the slide time is over, the fade-out timer is zeroed (only on the first such frame)
        // and the flash is started once. Special entries also replay the shine flow from its
        // start. The early return skips the slide interpolation below.
        if( elapsedTime > moveTime )
        {
            if( !isMoveEnd ){
                fadeOutTime = 0;
            }
            isMoveEnd = true;

            if( !isFlushStart )
            {
                isFlushStart = true;
                if( isSpecialEffect ) {
                    shineEffect.goToAndPlay( 0 );
                }
            }
            return;
        }

        float time = easeFunc(elapsedTime, 0, 1, moveTime);

        // Snaps onto targetPos once the eased value passes 0.999, so the row rests exactly on its
        // target.
        if( time > 0.999f ) {
            root.cachedTransform.localPosition = targetPos;
        }
        else{
            root.cachedTransform.localPosition = Vector3.Lerp(startPos, targetPos, time);
        }
    }

    /// <summary>
    /// Only releases the shine flow; the GameObject is left to the owner.
    /// </summary>
    public void Destroy()
    {
        if( shineEffect != null ){
            shineEffect.destroy();
        }
    }
    #endregion publics

    #region privates
    private void Setup(BattleModel.BattleLogModel.LogInfo info)
    {
        background.spriteName = info.BgGraphic;
        logText.text          = info.Message;
        logTextAOE.FontColor  = info.FontColor;

        // Shine sprites are reset for every entry, special or not.
        InitShineEffect();
        isSpecialEffect = info.IsSpecialEffect;
        // Special entries register the flow with Go and jump it to its end, where it waits until
        // OnUpdate restarts it at 0 when the slide ends. Other entries take it out of Go so it
        // doesn't advance.
        if( isSpecialEffect ){
            Go.addTween(shineEffect);
            shineEffect.goToAndPlay( shineEffect.totalDuration );
        }
        else {
            Go.removeTween(shineEffect);
        }

        // Without a target, the thumbnail keeps its previous sprites and the respawn sound below
        // is skipped.
        if( info.TargetModel == null ){
            return;
        }

        // Sprite A is the player or enemy frame; sprite B, chosen below, is the target's own image
        // from its atlas.
        thumbnail.spriteNameA = info.TargetModel.IsPlayerGroup() ? "btn-unit-player" : "btn-unit-enemy";

        // 標的のサムネに応じて背景のpngを変える
        UIAtlas atlas = null;
        string spriteName  = string.Empty;
        if( info.TargetModel is BattleModel.BattleHeroModel )
        {
            BattleModel.BattleHeroModel model = info.TargetModel as BattleModel.BattleHeroModel;
            BattleModel.BattleHeroParameterModel paramModel = model.HeroParam;
            // Hero thumbnails come from per-hero bundles, loaded synchronously for the level if
            // not yet reserved. Buildings and weapons read the shared battle atlas, which is
            // fetched here without a load request.
            if( !ResourceManager.ReserveIfContains(paramModel.HeroThumbBundleName) )
            {
                ResourceManager.AddLoadRequest<GameObject>(paramModel.HeroThumbBundleName, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
            }

            GameObject obj = ResourceManager.Get<GameObject>(paramModel.HeroThumbBundleName, CategoryEnum.Default);
            atlas = obj.GetComponent<UIAtlas>();
            spriteName = model.HeroGraphicName;
        }
        else if( info.TargetModel is BattleModel.BattleBuildingModel )
        {
            BattleModel.BattleBuildingModel battleModel = info.TargetModel as BattleModel.BattleBuildingModel;
            BattleModel.BattleBuildingParameterModel paramModel = battleModel.ParameterModel as BattleModel.BattleBuildingParameterModel;
            GameObject obj = ResourceManager.Get<GameObject>("Prefabs/Atlas/ui-BattleAtlas", CategoryEnum.Default);
            atlas = obj.GetComponent<UIAtlas>();
            spriteName = DMUtility.GetBattleBuildingSpriteName(paramModel.buildingType);
        }
        else if( info.TargetModel is BattleModel.BattleWeaponModel )
        {
            BattleModel.BattleWeaponModel battleModel = info.TargetModel as BattleModel.BattleWeaponModel;
            BattleModel.BattleWeaponParameterModel paramModel = battleModel.ParameterModel as BattleModel.BattleWeaponParameterModel;
            GameObject obj = ResourceManager.Get<GameObject>("Prefabs/Atlas/ui-BattleAtlas", CategoryEnum.Default);
            atlas = obj.GetComponent<UIAtlas>();
            spriteName = DMUtility.GetBattleWeaponSpriteName(paramModel.WeaponType);
        }

        // Only the three target types above set atlas; with any other non-null type it is still
        // null here.
        thumbnail.material.SetTexture("_TexB", atlas.texture);
        thumbnail.atlasB = atlas;
        thumbnail.spriteNameB = spriteName;

        //召喚時の効果音
        if (info.Type == BattleModel.BattleLogModel.LogType.Respawn)
        {
            Battle.BattleSound.PlaySE("Play_SE_BATTLE_HERO_REVIVE");
        }
    }

    /// <summary>
    /// Restores each of the four shine sprites to hidden (alpha 0, zero scale) at its starting
    /// angle. The flow rotates relative to these angles, so every replay begins from the same pose.
    /// </summary>
    private void InitShineEffect()
    {
        shineEffects[0].alpha = 0;
        shineEffects[0].cachedTransform.localScale = Vector3.zero;
        shineEffects[0].cachedTransform.localEulerAngles = new Vector3( 0, 0, -0.18f );
        shineEffects[1].alpha = 0;
        shineEffects[1].cachedTransform.localScale = Vector3.zero;
        shineEffects[1].cachedTransform.localEulerAngles = new Vector3( 0, 0, -3 );
        shineEffects[2].alpha = 0;
        shineEffects[2].cachedTransform.localScale = Vector3.zero;
        shineEffects[2].cachedTransform.localEulerAngles = new Vector3( 0, 0, 131 );
        shineEffects[3].alpha = 0;
        shineEffects[3].cachedTransform.localScale = Vector3.zero;
        shineEffects[3].cachedTransform.localEulerAngles = new Vector3( 0, 0, -114 );
    }

    private void CreateShineEffect()
    {
        // ft is one frame at Application.targetFrameRate, so every time below is counted in
        // frames. At 60 fps the whole flow of 90 frames lasts 1.5 s. This assumes a positive
        // target frame rate.
        float ft = 1.0f / Application.targetFrameRate;

        shineEffect = new GoTweenFlow( new GoTweenCollectionConfig().setId(UIAnimationUtil.AnimationId) );
        // Keeps the flow after it completes so goToAndPlay can replay it for later entries.
        shineEffect.autoRemoveOnComplete = false;

        // count picks the sprite each block animates: 3, then 2, then 1, then 0.
        int count = 3;

        //============================
        // ぐるぐるしてるやつ
        // 側：ふちの光
        shineEffect.insert( 0.0f,
            Go.to(shineEffects[count].cachedTransform, ft * 11,
                new GoTweenConfig().rotation(new Vector3(0,0,-54), true) )
            );
        // Rotation is relative: -54 degrees over the first 11 frames, then 568 more over frames 11
        // to 90.
        shineEffect.insert( ft * 11,
            Go.to(shineEffects[count].cachedTransform, ft * 79,
                new GoTweenConfig().rotation(new Vector3(0,0,568), true) )
            );

        // Scale goes up to 1.74 by frame 11, eases out to 1.83 by frame 46, eases in back to 1.73
        // by frame 77, then drops to zero by frame 90.
        shineEffect.insert( 0.0f,
            Go.to(shineEffects[count].cachedTransform, ft * 11,
                new GoTweenConfig().scale(new Vector3(1.74f, 1.74f, 0), false) )
            );
        GoTweenConfig config = new GoTweenConfig();
        config.scale(new Vector3(1.83f, 1.83f, 0), false);
        config.easeType = GoEaseType.QuadOut;
        shineEffect.insert( ft * 11,
            Go.to(shineEffects[count].cachedTransform, ft * 35,
                config )
            );
        GoTweenConfig shrinkConfig = new GoTweenConfig();
        shrinkConfig.scale(new Vector3(1.73f, 1.73f, 0), false);
        shrinkConfig.easeType = GoEaseType.QuadIn;
        shineEffect.insert( ft * 46,
            Go.to(shineEffects[count].cachedTransform, ft * 31,
                shrinkConfig )
            );
        shineEffect.insert( ft * 77,
            Go.to(shineEffects[count].cachedTransform, ft * 13,
                new GoTweenConfig().scale(Vector3.zero, false) )
            );

        // These tweens move nothing; they only carry onUpdate callbacks that set alpha. Alpha goes
        // 0 to 1 over frames 0 to 11, 1 to 0.9 until frame 61, and 0.9 to 0 until frame 90.
        shineEffect.insert( 0.0f,
            Go.to(shineEffects[count].cachedTransform, ft * 11,
                new GoTweenConfig().onUpdate( tween =>
                    {
                        shineEffects[3].alpha = tween.totalElapsedTime / tween.totalDuration;
                    })
                )
            );
        shineEffect.insert( ft * 11,
            Go.to(shineEffects[count].cachedTransform, ft * 50,
                new GoTweenConfig().onUpdate(tween =>
                    {
                        shineEffects[3].alpha = Mathf.Lerp(1, 0.9f, tween.totalElapsedTime / tween.totalDuration);
                    })
                )
            );
        shineEffect.insert( ft * 61,
            Go.to(shineEffects[count].cachedTransform, ft * 29,
                new GoTweenConfig().onUpdate(tween =>
                    {
                        shineEffects[3].alpha = Mathf.Lerp(0.9f, 0, tween.totalElapsedTime / tween.totalDuration);
                    })
                )
            );

        // Sprite 2 repeats sprite 3's timing and its scale and alpha steps, reusing config and
        // shrinkConfig, but rotates -303 and then -720.
        count = 2;

        // 側：本体
        shineEffect.insert( 0.0f,
            Go.to(shineEffects[count].cachedTransform, ft * 11,
                new GoTweenConfig().rotation(new Vector3(0,0,-303), true) )
            );
        shineEffect.insert( ft * 11,
            Go.to(shineEffects[count].cachedTransform, ft * 79,
                new GoTweenConfig().rotation(new Vector3(0,0,-720), true) )
            );

        shineEffect.insert( 0.0f,
            Go.to(shineEffects[count].cachedTransform, ft * 11,
                new GoTweenConfig().scale(new Vector3(1.74f, 1.74f, 0), false) )
            );
        shineEffect.insert( ft * 11,
            Go.to(shineEffects[count].cachedTransform, ft * 35,
                config )
            );
        shineEffect.insert( ft * 46,
            Go.to(shineEffects[count].cachedTransform, ft * 31,
                shrinkConfig)
            );
        shineEffect.insert( ft * 77,
            Go.to(shineEffects[count].cachedTransform, ft * 13,
                new GoTweenConfig().scale(Vector3.zero, false) )
            );

        shineEffect.insert( 0.0f,
            Go.to(shineEffects[count].cachedTransform, ft * 11,
                new GoTweenConfig().onUpdate( tween =>
                    {
                        shineEffects[2].alpha = tween.totalElapsedTime / tween.totalDuration;
                    })
                )
            );
        shineEffect.insert( ft * 11,
            Go.to(shineEffects[count].cachedTransform, ft * 50,
                new GoTweenConfig().onUpdate(tween =>
                    {
                        shineEffects[2].alpha = Mathf.Lerp(1, 0.9f, tween.totalElapsedTime / tween.totalDuration);
                    })
                )
            );
        shineEffect.insert( ft * 61,
            Go.to(shineEffects[count].cachedTransform, ft * 29,
                new GoTweenConfig().onUpdate(tween =>
                    {
                        shineEffects[2].alpha = Mathf.Lerp(0.9f, 0, tween.totalElapsedTime / tween.totalDuration);
                    })
                )
            );

        // This sprite spins -720 over all 90 frames. Its scale pops to 2.4 by frame 9, settles
        // through 2.15 (frame 13) and 1.86 (frame 27) to 1.67 (frame 77), then shrinks to zero by
        // frame 90. Its alpha follows the same steps as the other sprites.
        count = 1;

        // 光の玉ちゃん～
        shineEffect.insert( 0.0f, Go.to(shineEffects[count].cachedTransform, ft * 90,
            new GoTweenConfig().rotation(new Vector3(0,0,-720), true) ));
        shineEffect.insert( 0.0f, Go.to(shineEffects[count].cachedTransform, ft * 9,
            new GoTweenConfig().scale(new Vector3(2.4f, 2.4f, 0), false) ));
        shineEffect.insert( ft * 9, Go.to(shineEffects[count].cachedTransform, ft * 4,
            new GoTweenConfig().scale(new Vector3(2.15f, 2.15f, 0), false) ));
        shineEffect.insert( ft * 13, Go.to(shineEffects[count].cachedTransform, ft * 14,
            new GoTweenConfig().scale(new Vector3(1.86f, 1.86f, 0), false) ));
        shineEffect.insert( ft * 27, Go.to(shineEffects[count].cachedTransform, ft * 50,
            new GoTweenConfig().scale(new Vector3(1.67f, 1.67f, 0), false) ));
        shineEffect.insert( ft * 77, Go.to(shineEffects[count].cachedTransform, ft * 13,
            new GoTweenConfig().scale(Vector3.zero, false) ));

        shineEffect.insert( 0.0f,
            Go.to(shineEffects[count].cachedTransform, ft * 11,
                new GoTweenConfig().onUpdate( tween =>
                    {
                        shineEffects[1].alpha = tween.totalElapsedTime / tween.totalDuration;
                    })
                )
            );
        shineEffect.insert( ft * 11,
            Go.to(shineEffects[count].cachedTransform, ft * 50,
                new GoTweenConfig().onUpdate(tween =>
                    {
                        shineEffects[1].alpha = Mathf.Lerp(1, 0.9f, tween.totalElapsedTime / tween.totalDuration);
                    })
                )
            );
        shineEffect.insert( ft * 61,
            Go.to(shineEffects[count].cachedTransform, ft * 29,
                new GoTweenConfig().onUpdate(tween =>
                    {
                        shineEffects[1].alpha = Mathf.Lerp(0.9f, 0, tween.totalElapsedTime / tween.totalDuration);
                    })
                )
            );

        // Sprite 0 repeats sprite 1's rotation, scale and alpha steps exactly.
        count = 0;

        // 光の玉ちゃん～
        shineEffect.insert( 0.0f, Go.to(shineEffects[count].cachedTransform, ft * 90,
            new GoTweenConfig().rotation(new Vector3(0,0,-720), true) ));
        shineEffect.insert( 0.0f, Go.to(shineEffects[count].cachedTransform, ft * 9,
            new GoTweenConfig().scale(new Vector3(2.4f, 2.4f, 0), false) ));
        shineEffect.insert( ft * 9, Go.to(shineEffects[count].cachedTransform, ft * 4,
            new GoTweenConfig().scale(new Vector3(2.15f, 2.15f, 0), false) ));
        shineEffect.insert( ft * 13, Go.to(shineEffects[count].cachedTransform, ft * 14,
            new GoTweenConfig().scale(new Vector3(1.86f, 1.86f, 0), false) ));
        shineEffect.insert( ft * 27, Go.to(shineEffects[count].cachedTransform, ft * 50,
            new GoTweenConfig().scale(new Vector3(1.67f, 1.67f, 0), false) ));
        shineEffect.insert( ft * 77, Go.to(shineEffects[count].cachedTransform, ft * 13,
            new GoTweenConfig().scale(Vector3.zero, false) ));

        shineEffect.insert( 0.0f,
            Go.to(shineEffects[count].cachedTransform, ft * 11,
                new GoTweenConfig().onUpdate( tween =>
                    {
                        shineEffects[0].alpha = tween.totalElapsedTime / tween.totalDuration;
                    })
                )
            );
        shineEffect.insert( ft * 11,
            Go.to(shineEffects[count].cachedTransform, ft * 50,
                new GoTweenConfig().onUpdate(tween =>
                    {
                        shineEffects[0].alpha = Mathf.Lerp(1, 0.9f, tween.totalElapsedTime / tween.totalDuration);
                    })
                )
            );
        shineEffect.insert( ft * 61,
            Go.to(shineEffects[count].cachedTransform, ft * 29,
                new GoTweenConfig().onUpdate(tween =>
                    {
                        shineEffects[0].alpha = Mathf.Lerp(0.9f, 0, tween.totalElapsedTime / tween.totalDuration);
                    })
                )
            );


        // Taken out of Go right after it is built, so it stays idle until Setup adds it back for a
        // special entry.
        Go.removeTween(shineEffect);
    }
    #endregion privates
}

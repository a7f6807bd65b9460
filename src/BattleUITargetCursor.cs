/*
 * Animates a pooled target cursor over a unit or building. The constructor loads the resources,
 * spawns the prefab at zero scale, and gives its two renderers new materials with the unit or
 * building textures. Open grows the cursor and starts a looping pulse, Decide shrinks it back
 * while flashing the effect layer, and Close shrinks it to nothing. SetAlpha works only after a
 * Decide flash finishes, and Destroy returns the prefab to the pool.
 */
using System;
using UnityEngine;

public class BattleUITargetCursor {
    private const string UseShader = "Sprites/Default";

    private GameObject targetCursor;

    private Transform cachedTransform;

    private Material cursorMaterial;
    private Material effectMaterial;

    /// <summary>
    /// Uniform scale once opened: 10 for units and 8 for buildings.
    /// </summary>
    private const int unitScale = 10;
    private const int buildingScale = 8;

    private readonly Vector3 openScale;
    /// <summary>
    /// Seconds per frame at the target rate; at 30 fps this is about 0.033, so frameMillis * 8 is
    /// about 0.27 seconds.
    /// </summary>
    private readonly float frameMillis = 1.0f/Application.targetFrameRate;

    private readonly float aimingStartScale = 1.4f;
    private readonly float aimingEndScale = 1.55f;

    /// <summary>
    /// The effect layer rests at transparent white and flashes to opaque white during Decide.
    /// </summary>
    private readonly Color startEfColor = new Color(1.0f,1.0f,1.0f,0.0f);
    private readonly Color endEfColor = Color.white;

    /// <summary>
    /// Set only when Decide's timeline completes, and until then SetAlpha does nothing.
    /// </summary>
    private bool isCompleteDecideEffect;

    public const string AimingUnitBgTexture = "ui-battle.unity3d|bg-unit-tap-aiming-enemy";
    public const string AimingUnitCursorEffectTexture = "ui-battle.unity3d|btef-unit-tap-aiming";
    public const string AimingBuildingBgTexture = "ui-battle.unity3d|bg-build-tap-aiming-enemy";
    public const string AimingBuildingCursorEffectTexture = "ui-battle.unity3d|btef-build-tap-aiming";

    /// <summary>
    /// Cleared by Decide and Close, so that if Open's intro tween still completes it does not start
    /// the pulse loop.
    /// </summary>
    private bool enableSelectedTween;
    private GoTween selectedTween;

    public BattleUITargetCursor(Transform parent, Vector3 initPosition, bool isBuilding) {
        LoadResource();

        targetCursor = ResourceManager.Spawn("Prefabs/SceneBattle/Object/TargetCursor",parent,Daughters.CategoryEnum.Battle, false);

        cachedTransform = targetCursor.transform;
        // Starts at zero scale, so nothing shows until Open grows it.
        cachedTransform.localScale = Vector3.zero;
        cachedTransform.localPosition = initPosition;

        Material cursorBgMaterial = new Material(Shader.Find(UseShader));
        Material cursorEffectMaterial = new Material(Shader.Find(UseShader));

        // The prefab must have the background as its first child and the effect as the
        // background's first child.
        var bgObj = cachedTransform.GetChild(0);
        var cursorEffObj = bgObj.GetChild(0);

        MeshRenderer  bgRenderer = bgObj.GetComponent<MeshRenderer>();
        MeshRenderer cursorEffRenderer = cursorEffObj.GetComponent<MeshRenderer>();

        bgRenderer.material      = cursorBgMaterial;
        cursorEffRenderer.material = cursorEffectMaterial;


        string bgTexture =  isBuilding ? AimingBuildingBgTexture : AimingUnitBgTexture;
        string effectTexture =  isBuilding ? AimingBuildingCursorEffectTexture : AimingUnitCursorEffectTexture;

        bgRenderer.material.mainTexture      = ResourceManager.Get<Texture2D>(bgTexture);
        cursorEffRenderer.material.mainTexture = ResourceManager.Get<Texture2D>(effectTexture);

        cursorMaterial = bgRenderer.material;
        effectMaterial = cursorEffRenderer.material;

        effectMaterial.color = startEfColor;

        targetCursor.SetActive(true);

        int scale      = isBuilding ? buildingScale : unitScale;
        openScale = new Vector3(scale, scale, scale);

        isCompleteDecideEffect = false;
    }

    public Vector3 Position{
        get{ return cachedTransform.position; }
    }


    public void Open() {
        DestroySelectedTween();

        isCompleteDecideEffect = false;
        enableSelectedTween = true;
        cursorMaterial.color = Color.white;
        cachedTransform.localScale = Vector3.zero;

        // Grows from 0 to 1.4 times openScale in 8 frames, for example to 14 for a unit.
        var tween2  = cachedTransform.scaleTo(frameMillis*8,openScale*aimingStartScale);
        tween2.setOnCompleteHandler(_ => {
            tween2.destroy();
            if(!enableSelectedTween) return;
            if(cachedTransform ==null) return;

            // Then pulses forever (iterations -1) between 1.4 and 1.55 times openScale, which is
            // 14 and 15.5 for a unit, taking 16 frames each way.
            var select = new GoTweenConfig()
                .scale(openScale*aimingEndScale)
                .setIterations(-1)
                .setId( UIAnimationUtil .AnimationId );
            select.loopType = GoLoopType.PingPong;

            selectedTween = Go.to( cachedTransform, frameMillis*16, select );
            selectedTween.play();
            Battle.BattleSound.EventManager.Instance.PlayTargetCursorEvent(false);
        });

    }

    public void Decide() {
        DestroySelectedTween();

        enableSelectedTween = false;
        cursorMaterial.color = Color.white;
        // Jumps to the pulse's largest size, then eases in to openScale over 6 frames.
        cachedTransform.localScale = openScale*aimingEndScale;

        GoTweenConfig openConfig = new GoTweenConfig().scale(openScale).setEaseType(GoEaseType.ExpoIn);
        GoTweenFlow timeline = new GoTweenFlow();
        // Not removed automatically on completion, so the completion handler destroys it itself.
        timeline.autoRemoveOnComplete = false;

        timeline.insert(0, Go.to(cachedTransform, frameMillis*6, openConfig));
        // The effect fades in from frame 4 to frame 10 and back out from frame 10 to frame 16, so
        // the whole timeline lasts 16 frames.
        timeline.insert(frameMillis*4, Go.to(effectMaterial, frameMillis*6, new GoTweenConfig().materialColor(endEfColor, "_Color")));
        timeline.insert(frameMillis*10, Go.to(effectMaterial, frameMillis*6, new GoTweenConfig().materialColor(startEfColor, "_Color")));
        timeline.setOnCompleteHandler(_ =>
        {
            timeline.destroy();
            isCompleteDecideEffect = true;
        });
        timeline.play();
        Battle.BattleSound.EventManager.Instance.PlayTargetCursorEvent(true);
    }

    public void Close() {
        DestroySelectedTween();
        enableSelectedTween = false;
        // Close leaves isCompleteDecideEffect as it was, so SetAlpha keeps working after a decided
        // cursor closes.
        GoTween tween = cachedTransform.scaleTo(frameMillis*8, Vector3.zero);
        tween.setOnCompleteHandler(_ => {
            tween.destroy();
        });
        tween.play();
    }

    public void Destroy() {
        if(targetCursor != null && ResourceManager.IsPoolManaged(targetCursor)) {
            ResourceManager.Unspawn(targetCursor);
        }

        // All references are cleared here, so no other method can be used on this instance
        // afterwards.
        targetCursor = null;
        cachedTransform = null;

        cursorMaterial = null;
        effectMaterial = null;
    }

    public void SetAlpha(float alpha) {
        if(!isCompleteDecideEffect ) return;
        Color current = cursorMaterial.color;
        // Skips the material write when the alpha already has the requested value.
        if(current.a == alpha) return;
        current.a = alpha;
        cursorMaterial.color = current;
    }


    private void DestroySelectedTween(){
        if(selectedTween != null ){
            selectedTween.destroy();
            selectedTween = null;
        }

        // Also kills any other tween on the transform, such as Open's intro or Close's shrink,
        // while tweens on effectMaterial keep running.
        Go.killAllTweensWithTarget(cachedTransform);
    }


    private void LoadResource() {
        // All four textures are requested whatever the target type, each only when not already
        // reserved, loaded synchronously and kept until the level changes.
        if( !ResourceManager.ReserveIfContains( "Prefabs/SceneBattle/Object/TargetCursor" ) ) {
            ResourceManager.AddLoadRequest( "Prefabs/SceneBattle/Object/TargetCursor" , Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange );
        }

        if( !ResourceManager.ReserveIfContains( AimingUnitBgTexture ) ) {
            ResourceManager.AddLoadRequest<Texture2D>( AimingUnitBgTexture, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange );
        }

        if( !ResourceManager.ReserveIfContains( AimingUnitCursorEffectTexture ) ) {
            ResourceManager.AddLoadRequest<Texture2D>( AimingUnitCursorEffectTexture, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange );
        }

        if( !ResourceManager.ReserveIfContains( AimingBuildingBgTexture ) ) {
            ResourceManager.AddLoadRequest<Texture2D>( AimingBuildingBgTexture, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange );
        }

        if( !ResourceManager.ReserveIfContains( AimingBuildingCursorEffectTexture ) ) {
            ResourceManager.AddLoadRequest<Texture2D>( AimingBuildingCursorEffectTexture, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange );
        }

    }
}

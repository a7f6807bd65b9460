/*
 * Shows a reinforcement cut-in: a background fade, a belt sliding across the screen, a hero
 * portrait with an offset shadow, and a localized caption, all driven by one tween timeline. Show
 * loads the prefab and the portrait bundle synchronously when they are not already reserved,
 * spawns the view on the main effect layer and runs Setup. It then plays at once, or after
 * sortieTime through a timer event. Play enables a window-sized collider and starts the timeline;
 * when the timeline ends, OnComplete destroys it, calls the optional callback and unspawns the
 * object.
 */
namespace Battle
{
using System;

using UnityEngine;


public class ReinforcementCutin
    : MonoBehaviour
{
    [SerializeField] private UISprite background;
    [SerializeField] private UISprite belt;
    [SerializeField] private UITextureAdvance heroImage;
    [SerializeField] private UITextureAdvance heroImageShadow;
    [SerializeField] private UILabel text;
    /// <summary>
    /// Seconds the caption and portrait stay fully shown; the exit tweens start at 1.3 plus this
    /// value.
    /// </summary>
    [SerializeField] private float displayTime;

    private GoTweenFlow timeline;
    private Action onCompleteCallback;
    private BoxCollider boxCollider;

    public static void Show(float sortieTime, string spriteName, Action onComplete = null)
    {
        const string prefabName = "Prefabs/SceneBattle/UI/CutInEffect/ReinforcementCutin";
        if (!ResourceManager.ReserveIfContains(prefabName))
        {
            ResourceManager.AddLoadRequest(prefabName, Daughters.PriorityEnum.Synchronous);
        }
        var view = BattleUIController.Instance.Spawn(
                prefabName,
                BattleUIController.BattleUILayer.MainEffect
            ).GetComponent<ReinforcementCutin>();

        var bundleId = DMUtility.HeroSpriteToAssetBundle(spriteName);
        var bundleName = Utility.ConvAssetBundleName(bundleId, spriteName);
        if (!ResourceManager.ReserveIfContains(bundleName))
        {
            ResourceManager.AddLoadRequest(bundleName, Daughters.PriorityEnum.Synchronous);
        }
        view.Setup(bundleName, spriteName, onComplete);
        // A sortieTime of zero or less plays immediately. A positive value defers Play, and until
        // then everything waits in the positions and zero alphas that Setup gave it.
        if (sortieTime > 0) {
            BattleEffectManager.Instance.AddTimerEvent(sortieTime, view.Play);
        }
        else {
            view.Play();
        }
    }

    private void Setup(string bundleName, string spriteName, Action onComplete = null)
    {
        var panel = base.GetComponent<UIPanel>();
        var size = panel.GetWindowSize();
        var w = Mathf.RoundToInt(size.x);
        // The collider is sized to the panel's window but stays disabled until Play enables it.
        this.boxCollider = base.collider as BoxCollider;
        this.boxCollider.size = size;
        this.boxCollider.enabled = false;
        this.onCompleteCallback = onComplete;

        this.belt.width = w;

        var position = belt.cachedTransform.localPosition;
        // The belt starts one window width to the right and later slides to x 0.
        position.x = this.belt.width;
        belt.cachedTransform.localPosition = position;

        this.heroImage.mainTexture = ResourceManager.Get<Texture2D>(bundleName);
        this.heroImage.Key = spriteName;
        this.heroImageShadow.mainTexture = heroImage.mainTexture;
        this.heroImageShadow.Key = spriteName;

        this.heroImage.alpha = 0;
        this.heroImageShadow.alpha = 0;

        position = heroImage.cachedTransform.localPosition;
        position.x = 0;
        this.heroImage.cachedTransform.localPosition = position;
        // The shadow starts 30 units to the right of the portrait.
        position.x += 30;
        this.heroImageShadow.cachedTransform.localPosition = position;

        // toTween
        float basePosition = -(w >> 1) + 20;
        // Resting x for portrait and shadow: for a window 1280 wide, w >> 1 is 640, so both settle
        // at -620.
        position.x = basePosition;
        // fromTween
        var tmp = position;
        // Exit point one full width to the left, for example -1280, used by the portrait's
        // slide-out.
        tmp.x = -w;

        this.text.text = DMUtility.GetDicMappedString("CAMPAIGN_BATTLE_REINFORCEMENT_EFFECT");

        this.timeline = new GoTweenFlow(
            new GoTweenCollectionConfig()
                .onComplete(this.OnComplete)
                .setId(UIAnimationUtil.AnimationId)
        );

        this.timeline.insert(0,    CreateFadeTween(background, 0.1f, true, 0.7f));
        timeline.insert(0, CreateMoveTween(belt.cachedTransform, 0, 0.15f));

        timeline.insert(0.15f, CreateFadeTween(heroImage, 0.2f, true));
        timeline.insert(0.15f, CreateFadeTween(heroImageShadow, 0.2f, true, 0.3f));
        timeline.insert(0.15f, CreateMoveTween(heroImage.cachedTransform, basePosition, 0.5f));
        timeline.insert(0.15f, CreateMoveTween(heroImageShadow.cachedTransform, basePosition, 0.7f));

        timeline.insert(0.4f, CreateFadeTween(text, 0.15f, true));

        // With displayTime 2, the background and belt enter at 0, the portrait at 0.15 and the
        // caption at 0.4. The caption fades out at 3.3, the portrait and shadow leave at 3.4, the
        // belt slides out at 3.7 and the background fade ends at 3.9, after which OnComplete runs.
        var displayEnd = 1.3f + displayTime;
        timeline.insert(displayEnd, CreateFadeTween(text, 0.3f, false));
        timeline.insert(displayEnd+0.1f, heroImage.cachedTransform.localPositionTo(0.1f, tmp, false));
        timeline.insert(displayEnd+0.1f, CreateFadeTween(heroImageShadow, 0.2f, false, 0.3f));
        timeline.insert(displayEnd+0.4f, CreateMoveTween(belt.cachedTransform, -belt.width, 0.15f));
        timeline.insert(displayEnd+0.5f, CreateFadeTween(background, 0.1f, false, 0.7f));
    }

    private void Play()
    {
        this.boxCollider.enabled = true;
        this.timeline.play();
        BattleSound.PlaySE("Play_SE_CUTIN_REINFORCEMENTS", null);
    }

    private void OnComplete(AbstractGoTween tween)
    {
        this.timeline.destroy();
        if (this.onCompleteCallback != null)
        {
            this.onCompleteCallback();
        }

        // Unspawn comes after the callback, so the callback runs while the object is still
        // spawned.
        ResourceManager.Unspawn(gameObject);
    }

    private GoTween CreateFadeTween(UIWidget target, float duration, bool isFadeIn, float endAlpha = 1)
    {
        // A fade-in goes from 0 to endAlpha. A fade-out starts from endAlpha and ends at 0, so a
        // background fade-out with 0.7 goes from 0.7 to 0.
        float startAlpha = (isFadeIn ? 0 : endAlpha);
        if (!isFadeIn)
        {
            endAlpha = 0;
        }
        return Go.to(target, duration, new GoTweenConfig()
            .onUpdate((tween) => {
                // Alpha is set by hand from elapsed over total time; Mathf.Lerp clamps t to the 0
                // to 1 range.
                float t = tween.totalElapsedTime / tween.totalDuration;
                target.alpha = Mathf.Lerp(startAlpha, endAlpha, t);
            })
        );
    }

    private GoTween CreateMoveTween(Transform target, float moveToX, float duration)
    {
        var position = target.localPosition;
        position.x = moveToX;
        var c = new GoTweenConfig();
        // Only x changes, to an absolute value; y and z keep the values they had when the tween
        // was created, and ExpoOut makes the slide slow down toward its end.
        c.localPosition(position, false);
        c.easeType = GoEaseType.ExpoOut;
        return Go.to(target, duration, c);
    }
}

} // namespace Battle

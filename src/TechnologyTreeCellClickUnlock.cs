/*
 * Drives the animations of a technology-tree cell that is unlocked by clicking. It has a looping
 * pulse on the disable sprite while the technology is unlockable, a looping label flash while such
 * a cell is selected, and a one-shot unlock sequence. Each loop lives in its own GoTweenChain
 * field, and each Set method completes and destroys the existing chain before building a new one,
 * so repeated calls never stack loops. Unlock blinks the unlock icon and runs three scale tweens
 * on the background sprite, each started from the previous one's completion delegate; the caller's
 * callback runs only after the last. HideObject and Dispose stop both loops.
 */
using UnityEngine;

[AddComponentMenu("")]
public class TechnologyTreeCellClickUnlock : TechnologyTreeCell
{
	[SerializeField] protected UIWidget commonObjects;		// グループ
	[SerializeField] protected UISprite unlockIcon;			// アンロックアイコン
	[SerializeField] protected UISprite classIcon;			// クラスアイコン
    [SerializeField] protected GameObject unlockText;
    [SerializeField] protected UIWidget unlockAnimText;
    /// <summary>
    /// Length of each half of the pulse, so one dark-to-faded-white-and-back cycle takes 2 × 1s =
    /// 2s.
    /// </summary>
    private readonly float UnlockAbleAnimDuration = 1f;
    /// <summary>
    /// Also the resting color of the disable sprite whenever no pulse is running.
    /// </summary>
    private readonly Color UnlockAbleAnimFromColor = new Color(0.12f, 0.12f, 0.12f, 1f);
    private readonly Color UnlockAbleAnimToColor = new Color(1f, 1f, 1f, 0.3f);
    /// <summary>
    /// The label flashes for 0.75s and then pauses for the 0.5s delay below, so a flash starts
    /// every 1.25s.
    /// </summary>
    private readonly float UnlockAbleLabelAnimDuration = 0.75f;
    /// <summary>
    /// During a flash the label stretches to 1.2 times its width and 1.8 times its height.
    /// </summary>
    private readonly Vector3 UnlockAbleLabelAnimScale = new Vector3(1.2f, 1.8f, 1f);
    private readonly float UnlockAbleLabelAnimDelay = 0.5f;

	private GoTweenChain unlockAbleAnim;
    private GoTweenChain unlockAbleLabelAnim;
    private GoTweenChain unlockIconAnim;
    /// <summary>
    /// Reused for each of the three successive scale steps of the unlock sequence; each step
    /// destroys the previous tween before storing the next.
    /// </summary>
    private GoTween unlockCellAnim;

    // UNLOCK演出開始、UNLOCK画像の点滅開始から、緑色に光って、スケールが戻るまでの期間
    private static float UnlockWaitDuration { get { return 1.75f; } }
    /// <summary>
    /// Blink period handed to the unlock icon's blink animation.
    /// </summary>
    private static float UnlockBlinkDuration { get { return 0.15f; } }
    /// <summary>
    /// Duration of the final shrink back to scale one, after which the unlock callback runs.
    /// </summary>
    private static float UnlockScaleDuration { get { return 1f; } }
	
	public void Unlock(EffectBase unlockEffect, System.Action callback)
	{
        // The callback runs about 1.75 + 0.2 + 1 = 2.95s later; unlockEffect is used once the
        // first step finishes and must not be null.
        SetUnlockAnimation(unlockEffect, callback);
	}
    
    public override void Dispose()
    {
        SetUnlockedCellAnim(false);
        SetUnlockAbleTextAnim(false);
        
        if (unlockIconAnim != null) {
            unlockIconAnim.complete();
            unlockIconAnim.destroy();
            unlockIconAnim = null;
        }
        if (unlockCellAnim != null) {
            unlockCellAnim.destroy();
            unlockCellAnim = null;
        }
        
        base.Dispose();
    }
	
	protected override void HideObject()
	{
		base.HideObject();
		commonObjects.gameObject.SetActive(false);
		unlockIcon.gameObject.SetActive(false);
		// Reset to the dark start color so that the next pulse starts from the same point.
		disableSprite.color = UnlockAbleAnimFromColor;
        SetUnlockedCellAnim(false); 
        SetUnlockAbleTextAnim(false);
	}

    protected override void CellClickAnim(bool select)
    {
        base.CellClickAnim(select);
        // The flash only plays while the cell is selected and its technology is AVAILABLE;
        // deselection, missing info or any other status stops it.
        if (select && TechInfo != null && TechInfo.Technology != null
            && TechInfo.Technology.UnlockStatus == DataModel.TechnologyUnlockStatus.AVAILABLE)
        {
            SetUnlockAbleTextAnim(true);
        }
        else
        {
            SetUnlockAbleTextAnim(false);
        }
    }

    protected void SetUnlockedCellAnim(bool play)
    {
        // Clear the old chain first so that only one pulse ever runs at a time.
        if (unlockAbleAnim != null)
        {
			unlockAbleAnim.complete();
			unlockAbleAnim.destroy();
			unlockAbleAnim = null;
        }

        if (play)
        {
            disableSprite.gameObject.SetActive(true);
            disableSprite.color = UnlockAbleAnimFromColor;
            GoTweenConfig fromWhiteConfig = new GoTweenConfig().onUpdate(
                (tw) =>
                {
                    // The fraction elapsed/duration runs from 0 to 1 over the 1s tween; at 0.5s
                    // the color is (0.56, 0.56, 0.56, 0.65).
                    disableSprite.color = Color.Lerp(UnlockAbleAnimFromColor, UnlockAbleAnimToColor, tw.totalElapsedTime / tw.totalDuration);
                }).onComplete(
                (tw) =>
                {
                    disableSprite.color = UnlockAbleAnimToColor;
                });
            GoTweenConfig toWhiteConfig = new GoTweenConfig().onUpdate(
                (tw) =>
                {
                    disableSprite.color = Color.Lerp(UnlockAbleAnimToColor, UnlockAbleAnimFromColor, tw.totalElapsedTime / tw.totalDuration);
                }).onComplete(
                (tw) =>
                {
                    disableSprite.color = UnlockAbleAnimFromColor;
                });
            // The tweens target the transform but animate no property; the color change comes only
            // from the onUpdate callbacks. With -1 iterations and a restart from the beginning,
            // the pulse repeats until the chain is destroyed.
            unlockAbleAnim = new GoTweenChain(
                new GoTweenCollectionConfig().setIterations(-1, GoLoopType.RestartFromBeginning)).append(
                new GoTween(transform, UnlockAbleAnimDuration, fromWhiteConfig)).append(
                new GoTween(transform, UnlockAbleAnimDuration, toWhiteConfig));
            unlockAbleAnim.play();
        }
        else
        {
            disableSprite.color = UnlockAbleAnimFromColor;
            disableSprite.gameObject.SetActive(false);
        }
    }

    private void SetUnlockAbleTextAnim(bool play)
    {
        if (unlockAbleLabelAnim != null)
        {
			unlockAbleLabelAnim.complete();
			unlockAbleLabelAnim.destroy();
			unlockAbleLabelAnim = null;
        }

        if (play)
        {
            // Start transparent at normal scale so that nothing shows before the first onBegin.
            unlockAnimText.alpha = 0f;
            unlockAnimText.transform.localScale = Vector3.one;
            unlockAnimText.gameObject.SetActive(true);
            unlockText.SetActive(true);

            GoTweenConfig fromWhiteConfig = new GoTweenConfig().scale(UnlockAbleLabelAnimScale).onBegin(
                (tw) =>
                {
                    unlockAnimText.transform.localScale = Vector3.one;
                    unlockAnimText.alpha = 1f;
                }
                ).onUpdate(
                (tw) =>
                {
                    // Alpha starts at 1 and eases out to 0 by the end of the 0.75s tween, while
                    // the scale tween stretches the label.
                    unlockAnimText.alpha = 1f - GoEaseCubic.EaseOut(tw.totalElapsedTime, 0f, tw.totalElapsedTime / tw.totalDuration, tw.totalDuration);
                }).onComplete(
                (tw) =>
                {
                    // Reset so that the label stays invisible and unstretched during the 0.5s
                    // delay.
                    unlockAnimText.transform.localScale = Vector3.one;
                    unlockAnimText.alpha = 0f;
                });
            unlockAbleLabelAnim = new GoTweenChain(
                new GoTweenCollectionConfig().setIterations(-1, GoLoopType.RestartFromBeginning)).append(
                new GoTween(unlockAnimText.transform, UnlockAbleLabelAnimDuration, fromWhiteConfig)).appendDelay(UnlockAbleLabelAnimDelay);
            unlockAbleLabelAnim.play();
        }
        else
        {
            unlockText.SetActive(false);
            unlockAnimText.gameObject.SetActive(false);
        }
    }
	
    //　アンロックアイコンが点滅する
    //　ボタンは　伸びたまま点滅して、縮む
	private void SetUnlockAnimation(EffectBase unlockEffect, System.Action callback)
	{
        // Blink the unlock icon between its current alpha and 0, with the sound event passed as
        // the last argument.
        unlockIconAnim = UIAnimationUtil.BlinkAnimation(unlockIcon, UnlockBlinkDuration, 0f, unlockIcon.alpha, 0f, true, "Play_UI_TECHNOLOGY_KEY");
		// First step: a 1.75s scale to one that serves as the wait while the icon blinks. On
		// completion it tears down every running tween before the effect plays.
		unlockCellAnim = UIAnimationUtil.ScaleTo(backgroundSprite, Vector3.one, UnlockWaitDuration, 0f, GoEaseType.Linear, delegate 
		{
            if (unlockIconAnim != null) {
                unlockIconAnim.complete();
                unlockIconAnim.destroy();
                unlockIconAnim = null;
            }
			if(unlockAbleAnim != null)
			{
				unlockAbleAnim.complete();
				unlockAbleAnim.destroy();
				unlockAbleAnim = null;
			}
            if (unlockAbleLabelAnim != null)
			{
				unlockAbleLabelAnim.complete();
				unlockAbleLabelAnim.destroy();
				unlockAbleLabelAnim = null;
			}
            if (unlockCellAnim != null)
            {
                unlockCellAnim.destroy();
                unlockCellAnim = null;
            }
            // The effect plays once, centred on the background sprite, and disposes of itself.
            unlockEffect.IsAutoDispose = true;
			unlockEffect.SetLoopCount(1);
            unlockEffect.SetStartSE("Play_UI_TECHNOLOGY");
            unlockEffect.Play(backgroundSprite.transform, Vector3.zero, "TechUnlockEffect", null, null);
            // Restore full alpha, since the blink may stop at any value, and then hide the icon.
            unlockIcon.alpha = 1f;
            unlockIcon.gameObject.SetActive(false);
            disableSprite.color = UnlockAbleAnimFromColor;
            disableSprite.gameObject.SetActive(false);
            // Second step: a 0.2s elastic pop to the selected scale.
            unlockCellAnim = UIAnimationUtil.ScaleTo(backgroundSprite, CellSelectedScale, 0.2f, 0f, GoEaseType.ElasticOut, delegate 
			{
                if (unlockCellAnim != null)
                {
                    unlockCellAnim.destroy();
                    unlockCellAnim = null;
                }
                // Third step: shrink back to scale one over 1s, then notify the caller.
                unlockCellAnim = UIAnimationUtil.ScaleTo(backgroundSprite, Vector3.one, UnlockScaleDuration, 0f, GoEaseType.Linear, delegate
                {
                    if (unlockCellAnim != null)
                    {
                        unlockCellAnim.destroy();
                        unlockCellAnim = null;
                    }
					// A null callback is allowed and simply skipped.
					if(callback != null)
					{
						callback();
					}
                });
            });
        });
	}
}

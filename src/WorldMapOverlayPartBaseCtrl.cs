/*
 * Provides the shared behaviour of world-map overlay pins. Setup stores the pin data and the pin,
 * map and list controllers, places the transform at the pin coordinates, sets the starting look
 * and enables the button. Three states set depth, scale and alpha through tweens: Current lifts
 * depth to 20 and scales to 1.25, NotCurrent dims alpha to 0.5, and Default returns to normal. At
 * most one scale, alpha, blink and shake tween are held at a time. ResetAnim destroys all of them
 * before any state change, so a subclass that blinks must restart the blink after calling a base
 * state method.
 */
using DataModel;
using UnityEngine;

public abstract class WorldMapOverlayPartBaseCtrl : MonoBehaviour
{
    // state
    protected enum State
    {
        Default,
        Current,
        NotCurrent
    }

    // animation
    protected const float AnimDuration = 0.15f;
    private const float CurrentStateScaleSize = 1.25f;
    private const float NotCurrentStateAlpa = 0.5f;

    // PIN
    // Widget
    [SerializeField] private UIWidget MeWidget;
    [SerializeField] private UIAutoAdjustDepth MeAdjuster;
    [SerializeField] public UILabel Label;
    [SerializeField] private UIButtonAOE BaseButton;

    /// <summary>
    /// Set only by Setup; subclasses read it through "as" casts, which yield null when the pin is
    /// of another interface.
    /// </summary>
    protected IWorldMapPin Data;
    // 親
    protected WorldMapPinCtrl pinCtrl;
    protected WorldMapCtrl mapCtrl;
    protected WorldMapListCtrl listCtrl;

    // State
    protected State state;
    // アニメーション
    private GoTween currentScaleAnim;
    private GoTween currentAlphaAnim;
    private GoTweenChain currentBlinkAnim;
    private GoTween currentShakeAnim;

    public UIWidget Widget
    {
        get
        {
            return MeWidget;
        }
    }

    // ブリンクアニメーション
    protected void StartBlinkAnim()
    {
        // The old chain is destroyed first so two blink chains never drive the alpha together.
        if (currentBlinkAnim != null)
        {
            currentBlinkAnim.destroy();
            currentBlinkAnim = null;
        }

        // Current has no case, so a current pin never blinks; Default and NotCurrent differ only
        // in the last two arguments.
        switch (state)
        {
            case State.Default:
                // 少し濃いめに絶え間なく
                currentBlinkAnim = UIAnimationUtil.BlinkAnimation(MeWidget, 0.5f, 0.5f, 1f, 0.45f);
                break;
            case State.NotCurrent:
                currentBlinkAnim = UIAnimationUtil.BlinkAnimation(MeWidget, 0.5f, 0.5f, 0.5f, 0.2f);
                break;
        }
    }

    protected void OnPress()
    {
        pinCtrl.IsPressing = true;
    }

    public void Shake()
    {
        if(currentShakeAnim != null)
        {
            // If a shake is already running, the transform is first snapped back to the pin
            // coordinates so the new shake starts from the resting position.
            SetPosition();
            currentShakeAnim.destroy();
            currentShakeAnim = null;
        }

        currentShakeAnim = transform.shake(0.2f, new Vector3(0.05f, 0.05f, 0f));
    }

    // 基本はこれ　派生クラスでどこにどんな情報が入っているのかを参照して適切な場所にデータを入れる
    public virtual void Setup(IWorldMapPin info, WorldMapPinCtrl pinCtrl, WorldMapCtrl mapCtrl, WorldMapListCtrl listCtrl
        , bool isFirstAnim = true)
    {
        // 基本参照
        this.pinCtrl = pinCtrl;
        this.mapCtrl = mapCtrl;
        this.listCtrl = listCtrl;
        this.Data = info;

        SetPosition();
        // With isFirstAnim set, the pin tweens into the Default look; otherwise it snaps to
        // Default at once with alpha 0, so it stays invisible until a later state or alpha change.
        if (isFirstAnim)
        {
            ResetState();
        }
        else
        {
            state = State.Default;
            MeWidget.depth = 0;
            MeAdjuster.AdjustDepths();
            MeWidget.transform.localScale = Vector3.one;
            MeWidget.alpha = 0f;
        }
        SetEnable(true);
    }

    public virtual void SetCurrentState()
    {
        // Repeated calls while current are ignored, so the tweens are not restarted.
        if (state == State.Current)
        {
            return;
        }
        state = State.Current;
        // AdjustDepths follows every depth change in this class.
        MeWidget.depth = 20;
        MeAdjuster.AdjustDepths();
        ResetAnim();
        currentScaleAnim = UIAnimationUtil.ScaleTo(MeWidget, Vector3.one * CurrentStateScaleSize, AnimDuration);
        currentAlphaAnim = UIAnimationUtil.AlphaTo(MeWidget, 1f, AnimDuration);
    }

    public virtual void SetNotCurrentState()
    {
        // Unlike SetCurrentState this has no guard, so a repeated call restarts both tweens.
        state = State.NotCurrent;
        MeWidget.depth = 0;
        MeAdjuster.AdjustDepths();
        ResetAnim();
        currentScaleAnim = UIAnimationUtil.ScaleTo(MeWidget, Vector3.one, AnimDuration);
        currentAlphaAnim = UIAnimationUtil.AlphaTo(MeWidget, NotCurrentStateAlpa, AnimDuration);
    }

    public virtual void ResetState()
    {
        state = State.Default;
        MeWidget.depth = 0;
        MeAdjuster.AdjustDepths();

        // アニメーション
        ResetAnim();
        currentScaleAnim = UIAnimationUtil.ScaleTo(MeWidget, Vector3.one, AnimDuration);
        currentAlphaAnim = UIAnimationUtil.AlphaTo(MeWidget, 1f, AnimDuration);
    }

    public virtual void ResetAnim()
    {
        // Each field is nulled after destroy, so a second call finds nothing left to destroy.
        if (currentScaleAnim != null)
        {
            currentScaleAnim.destroy();
            currentScaleAnim = null;
        }
        if (currentAlphaAnim != null)
        {
            currentAlphaAnim.destroy();
            currentAlphaAnim = null;
        }
        if (currentBlinkAnim != null)
        {
            currentBlinkAnim.destroy();
            currentBlinkAnim = null;
        }

        if (currentShakeAnim != null)
        {
            currentShakeAnim.destroy();
            currentShakeAnim = null;
        }
    }

    // オーバーライドはしなくていい親クラスだけで動く
    public virtual void SetEnable(bool isEnable)
    {
        BaseButton.isEnabled = isEnable;
    }

    private void SetPosition()
    {
        // z is always 0; x and y come from Data, so Data must be assigned before this runs, as
        // Setup does.
        var position = Vector3.zero;
        position.x = Data.PinX;
        position.y = Data.PinY;
        transform.localPosition = position;
    }
}

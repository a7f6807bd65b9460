/*
 * Drives the technology tree camera on top of CameraBaseCtrl. It provides zoom from 1x to 3x, a
 * start position near the tree's top-left corner, and scroll bounds whose margin shrinks as the
 * view zooms in. SetUp must run first, since InitCamera does nothing until the base reports
 * IsSetUp. Callers can veto pinches and swipes through the Func callbacks, and PressAction tells
 * them when a swipe starts and ends.
 */
using UnityEngine;
/// <summary>
/// Camera control script for the technology tree.
/// </summary>
public class TechnologyTreeCameraCtrl : CameraBaseCtrl
{

    #region Callback

    public System.Action<bool> PressAction;
    public System.Func<bool> SwipeAction;
    public System.Func<bool> PinchAction;
    #endregion

    #region Property

    /// <summary>
    /// camera max zoom rate.
    /// </summary>
    public override float MaxScale
    {
        get { return 3.0f; }
    }

    /// <summary>
    /// camera min zoom rate.
    /// </summary>
    public override float MinScale
    {
        get { return 1.0f; }
    }

    /// <summary>
    /// camera position.z.
    /// </summary>
    public override float CameraPosZ
    {
        get { return 0.0f; }
    }

    /// <summary>
    /// Inertia duration (sec)
    /// </summary>
    public override float InertiaAnimDuration
    {
        get { return 2.0f; }
    }
    #endregion

    #region Value

    Bounds targetBounds;
    float hMargin = 590f;
    float vMargin = 192f;
    float hInitMargin = 120f;
    float vInitMargin = 64f;

    #endregion

    #region Unity Function

    protected override void Update()
    {
        // Input and movement are processed only while the technology tree screen is the current
        // screen.
        if (Utility.IsCurrentScreen<TechnologyTreeScreen>() == false)
        {
            return;
        }
        base.Update();
    }

    #endregion
    public void SetUp(Vector3 size, Vector3 center, float? scl, Vector3? pos)
    {
        targetBounds = new Bounds(center, size);
        base.SetUp(targetBounds.size.x, targetBounds.size.y, center, 1);
        InitCamera(scl, pos);
    }

    public void InitCamera(float? scl, Vector3? pos)
    {
        if (IsSetUp == false) return;

        // Defaults are scale 1 and the computed start position. The move is applied immediately.
        float movedScl = scl == null ? 1 : scl.Value;
        Vector3 movedPos;

        if (pos == null)
        {
            movedPos = GetInitCameraPosition();
        }
        else
        {
            movedPos = pos.Value;
        }

        Move(movedPos, movedScl, true);
    }

    public void MovePosition(Vector3 pos, bool immediate = false)
    {
        Move(pos, scale, immediate);
    }

    public void MoveScale(float sc, bool immediate = false)
    {
        Move(position, sc, immediate);
    }

    #region overrides

    Vector3 GetInitCameraPosition()
    {
        // Half a screen, scaled by rootScale, spans from the view centre to an edge. This places
        // the visible left edge 120 units left of the tree and the top edge 64 units above it. x
        // is clamped to at least 0 and y to at most 0.
        return new Vector3( Mathf.Max(targetBounds.min.x - hInitMargin + Screen.width * rootScale / 2, 0),
                            Mathf.Min(targetBounds.max.y + vInitMargin - Screen.height * rootScale / 2, 0) );
    }
    protected override void CalulateBounds(float? baseScale = null, float? baseWidth = null, float? baseHeight = null)
    {
        float sc = scale;
        if (baseScale != null)
        {
            sc = baseScale.Value;
        }

        // t is 0 at MinScale and 1 at MaxScale. At scale 2, t = 0.5, so the horizontal margin is
        // about 393 per side (between 590 and 590/3) and the vertical margin is 128 (between 192
        // and 64). The bounds therefore grow by about 787 and 256.
        float t = (sc - MinScale) / (MaxScale - MinScale);
        float w = targetBounds.size.x + Mathf.Lerp(hMargin, hMargin / MaxScale, t) * 2;
        float h = targetBounds.size.y + Mathf.Lerp(vMargin, vMargin / MaxScale, t) * 2;

        base.CalulateBounds(sc, w, h);
    }

    protected override void OnPinch(Gesture gesture)
    {
        // A null PinchAction lets every pinch through. A PinchAction that returns false cancels
        // the pinch.
        if (PinchAction != null && !PinchAction())
            return;

        base.OnPinch(gesture);
    }

    protected override void OnSwipeStart(Gesture gesture)
    {
        base.OnSwipeStart(gesture);

        // 押下開始通知
        if (PressAction != null)
        {
            // PressAction is notified after the base handler runs: true at swipe start, false at
            // swipe end.
            PressAction(true);
        }
    }

    protected override void OnSwipeEnd(Gesture gesture)
    {
        base.OnSwipeEnd(gesture);

        // 押下終了通知
        if (PressAction != null)
        {
            PressAction(false);
        }
    }

    protected override void OnSwipe(Gesture gesture)
    {
        OnSwipeCore(gesture, SwipeAction);
    }
    #endregion
}

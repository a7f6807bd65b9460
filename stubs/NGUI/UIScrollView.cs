// Stand-in for the UI toolkit: content moved inside a clipping panel; the panel's clip offset follows it.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    /// <summary>How much of the speed the content keeps each second once it is let go.</summary>
    public float momentumAmount = 0.05f;

    /// <summary>The bar that shows and sets the vertical place of the content (0 at the top, 1 at the bottom).</summary>
    public UIProgressBar verticalScrollBar;

    /// <summary>Called when a drag first moves the content.</summary>
    public OnDragNotification onDragStarted;

    /// <summary>Called every frame that the content moves on by itself after a drag.</summary>
    public OnDragNotification onMomentumMove;

    /// <summary>Called when the content comes to rest after a drag.</summary>
    public OnDragNotification onStoppedMoving;

    bool mPressed;
    bool mDragStarted;
    Vector3 mMomentum;
    bool mMoving;

    /// <summary>Set by a UICenterOnChild that centres this scroll view's children.</summary>
    public UICenterOnChild centerOnChild = null;

    [System.NonSerialized] UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
    }

    /// <summary>Bounds of the content's widgets in the scroll view's space.</summary>
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
    }

    /// <summary>Moves the content by the given amount; the panel's clipped area moves the other way, so it stays put.</summary>
    public void MoveRelative(Vector3 relative)
    {
        Transform t = transform;
        t.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            co.x -= relative.x;
            co.y -= relative.y;
            p.clipOffset = co;
        }
    }

    /// <summary>True while the content is held and has been moved.</summary>
    public bool isDragging
    {
        get { return mPressed && mDragStarted; }
    }

    /// <summary>Takes hold of the content, or lets it go to move on by its speed.</summary>
    public void Press(bool pressed)
    {
        mPressed = pressed;
        if (pressed)
        {
            mDragStarted = false;
            mMomentum = Vector3.zero;
        }
        else if (mDragStarted)
        {
            mMoving = true;
        }
    }

    /// <summary>Moves the held content by the pointer's move, along the axes it may move on.</summary>
    public void Drag(Vector2 delta)
    {
        if (!mPressed) return;
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        if (root != null) delta *= root.pixelSizeAdjustment;
        Vector3 move = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
        if (move == Vector3.zero) return;
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null) onDragStarted();
        }
        MoveRelative(move);
        float dt = Mathf.Max(Time.deltaTime, 0.001f);
        mMomentum = move / dt;
    }

    void LateUpdate()
    {
        if (!mMoving || mPressed) return;
        float dt = Time.deltaTime;
        mMomentum *= Mathf.Pow(momentumAmount, dt);
        if (mMomentum.sqrMagnitude > 1f)
        {
            MoveRelative(mMomentum * dt);
            MoveRelative(CalculateConstrainOffset());
            if (onMomentumMove != null) onMomentumMove();
            return;
        }
        mMomentum = Vector3.zero;
        mMoving = false;
        MoveRelative(CalculateConstrainOffset());
        if (centerOnChild != null) centerOnChild.Recenter();
        if (onStoppedMoving != null) onStoppedMoving();
    }

    /// <summary>
    /// The move that brings a clipped content back over the clipped area, along the axes it may move on: a content
    /// smaller than the area to the area's left and top, a larger one by its edge that has come inside the area.
    /// </summary>
    public Vector3 CalculateConstrainOffset()
    {
        UIPanel p = panel;
        Bounds b = bounds;
        if (p == null || p.clipping == UIDrawCall.Clipping.None || b.size == Vector3.zero) return Vector3.zero;
        Vector4 clip = p.finalClipRegion;
        Vector3 move = Vector3.zero;
        if (canMoveHorizontally) move.x = -Constrain(-b.max.x, -b.min.x, -clip.x - clip.z * 0.5f, -clip.x + clip.z * 0.5f);
        if (canMoveVertically) move.y = Constrain(b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f);
        return move;
    }

    /// <summary>The move along one axis that keeps the content's span over the area's, a shorter one at the area's top.</summary>
    static float Constrain(float min, float max, float low, float high)
    {
        if (max - min <= high - low || max < high) return high - max;
        return min > low ? low - min : 0f;
    }

    /// <summary>Moves the content to the place that the vertical scroll bar shows.</summary>
    public void UpdatePosition()
    {
        UIPanel p = panel;
        if (p == null || verticalScrollBar == null || !canMoveVertically) return;
        Bounds b = bounds;
        Vector4 clip = p.finalClipRegion;
        float top = clip.y + clip.w * 0.5f;
        float overflow = Mathf.Max(b.size.y - clip.w, 0f);
        float move = top - (b.max.y - verticalScrollBar.value * overflow);
        if (move != 0f) MoveRelative(new Vector3(0f, move, 0f));
    }

    /// <summary>Scrolls back to the start: the content's top-left corner to the clipped area's top-left corner.</summary>
    public void ResetPosition()
    {
        UIPanel p = panel;
        if (p == null) return;
        Bounds b = bounds;
        if (b.size == Vector3.zero) return;
        Vector4 clip = p.finalClipRegion;
        float left = clip.x - clip.z * 0.5f;
        float top = clip.y + clip.w * 0.5f;
        Vector3 move = Vector3.zero;
        if (canMoveHorizontally) move.x = left - b.min.x;
        if (canMoveVertically) move.y = top - b.max.y;
        if (move != Vector3.zero) MoveRelative(move);
    }
}

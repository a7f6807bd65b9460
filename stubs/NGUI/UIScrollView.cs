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

    public Movement movement = Movement.Horizontal;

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

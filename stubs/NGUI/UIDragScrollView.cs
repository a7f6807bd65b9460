// Stand-in for the UI toolkit: hands the press and the drags that its object gets to the scroll view above it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    UIScrollView mScroll;

    void OnPress(bool pressed)
    {
        if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (mScroll != null && enabled) mScroll.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (mScroll != null && enabled) mScroll.Drag(delta);
    }
}

// Stand-in for the UI toolkit: scrolls its scroll view so that the child nearest the middle is centred.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    /// <summary>Called with the child that was centred.</summary>
    public OnCenterCallback onCenter;

    [System.NonSerialized] GameObject mCenteredObject;
    [System.NonSerialized] UIScrollView mScrollView;

    /// <summary>The child that was centred last.</summary>
    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    UIScrollView scrollView
    {
        get
        {
            if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            return mScrollView;
        }
    }

    protected virtual void OnEnable()
    {
        if (scrollView != null) scrollView.centerOnChild = this;
        Recenter();
    }

    /// <summary>Centres the active child nearest the middle of the clipped area.</summary>
    public void Recenter()
    {
        UIScrollView sv = scrollView;
        if (sv == null || sv.panel == null) return;
        Vector3 center = ClipCenter(sv.panel);
        Transform trans = transform;
        Transform closest = null;
        float min = float.MaxValue;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform t = trans.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float sqr = (t.position - center).sqrMagnitude;
            if (sqr < min)
            {
                min = sqr;
                closest = t;
            }
        }
        CenterOn(closest);
    }

    /// <summary>Scrolls so that the target sits in the middle of the clipped area, along the directions the view moves in.</summary>
    public void CenterOn(Transform target)
    {
        UIScrollView sv = scrollView;
        if (target == null || sv == null || sv.panel == null) return;
        Transform panelTrans = sv.panel.cachedTransform;
        Vector3 cp = panelTrans.InverseTransformPoint(target.position);
        Vector3 cc = panelTrans.InverseTransformPoint(ClipCenter(sv.panel));
        Vector3 offset = cp - cc;
        if (!sv.canMoveHorizontally) offset.x = 0f;
        if (!sv.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        if (offset != Vector3.zero) sv.MoveRelative(-offset);
        mCenteredObject = target.gameObject;
        if (onCenter != null) onCenter(mCenteredObject);
    }

    static Vector3 ClipCenter(UIPanel panel)
    {
        Vector3[] corners = panel.worldCorners;
        return (corners[0] + corners[2]) * 0.5f;
    }
}

// Stand-in for the UI toolkit: the top of a UI, which sets how many UI units the screen's height is.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        Flexible,
        Constrained,
        ConstrainedOnMobiles,
    }

    /// <summary>The roots that are enabled.</summary>
    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Constrained;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth = false;
    public bool fitHeight = true;

    /// <summary>The screen's height in UI units.</summary>
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible)
            {
                return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            }
            float screenAspect = Screen.height > 0 ? Screen.width / (float)Screen.height : 1f;
            float manualAspect = manualWidth / (float)manualHeight;
            if (fitWidth && (!fitHeight || screenAspect < manualAspect))
            {
                return Mathf.RoundToInt(manualWidth / screenAspect);
            }
            return manualHeight;
        }
    }

    /// <summary>UI units per screen pixel.</summary>
    public float pixelSizeAdjustment
    {
        get { return GetPixelSizeAdjustment(Screen.height); }
    }

    public float GetPixelSizeAdjustment(int height)
    {
        if (height <= 0) return 1f;
        return activeHeight / (float)height;
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    protected virtual void Start()
    {
        UpdateScale();
    }

    void Update()
    {
        UpdateScale();
    }

    /// <summary>Scales the root so that the screen's height is two world units.</summary>
    void UpdateScale()
    {
        int height = activeHeight;
        if (height <= 0) return;
        float size = 2f / height;
        Transform t = transform;
        Vector3 ls = t.localScale;
        if (!(Mathf.Abs(ls.x - size) <= float.Epsilon) || !(Mathf.Abs(ls.y - size) <= float.Epsilon) || !(Mathf.Abs(ls.z - size) <= float.Epsilon))
        {
            t.localScale = new Vector3(size, size, size);
        }
    }
}

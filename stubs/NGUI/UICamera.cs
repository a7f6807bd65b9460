// Stand-in for the UI toolkit: the UI's event source: which object is hovered and selected, and the messages sent to it;
// a touch's press, drags and release go to the object under the finger.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    /// <summary>One pointer: where it is and what it is over, pressing and dragging.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float clickTime = 0f;
    }

    /// <summary>Gets a copy of every event that is sent.</summary>
    public static GameObject genericEventHandler;

    /// <summary>The pointer of the event being sent.</summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public static int currentTouchID = -1;

    /// <summary>How far, in pixels, a touch moves before it drags.</summary>
    public static float touchDragThreshold = 40f;

    static bool mDragStarted;

    /// <summary>The event camera that sends the current event.</summary>
    public static UICamera current;

    /// <summary>The camera that sends the current event.</summary>
    public static Camera currentCamera;

    /// <summary>The object under the pointer.</summary>
    public static GameObject hoveredObject;

    static GameObject mSelected;
    /// <summary>The enabled event cameras, in the order they were enabled.</summary>
    static readonly List<UICamera> list = new List<UICamera>();
    static int mNotifying = 0;

    /// <summary>The object that has the focus; changing it sends OnSelect(false) to the old one and OnSelect(true) to the new.</summary>
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (value != null)
            {
                currentTouch.current = value;
                Notify(value, "OnSelect", true);
            }
        }
    }

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }

    /// <summary>Sends the message to the object (a receiver is not required) and to the generic event handler.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (mNotifying > 10) return;
        if (go == null || !go.activeInHierarchy) return;
        ++mNotifying;
        try
        {
            if (funcName == "OnPress" && obj is bool)
            {
                currentTouch.pressed = (bool)obj ? go : null;
                currentTouch.current = go;
            }
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            if (genericEventHandler != null && genericEventHandler != go)
            {
                genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            }
        }
        finally
        {
            --mNotifying;
        }
    }

    /// <summary>
    /// Finds the object under the screen point and makes it the hovered object. Of the objects of the UI that take
    /// touches (a collider, or a component that answers OnPress or OnDrag) and whose area holds the point, one that takes
    /// drags comes first (a list under its cells, which here carry nothing that hands it their drags), then the highest
    /// depth, then the smallest area, then the first in the hierarchy. An area is the collider's box, else the widget's
    /// rectangle, else a panel's clipped area (a list's), else (a blank part of a placeholder, whose collider is not here)
    /// what its parent's widgets cover. The UI root's origin is at the screen's centre and a screen pixel is
    /// pixelSizeAdjustment of its units.
    /// </summary>
    public static bool Raycast(Vector3 inPos)
    {
        hoveredObject = null;
        UIRoot root = UIRoot.list.Count > 0 ? UIRoot.list[0] : null;
        if (root == null) return false;
        Vector3 p = root.transform.TransformPoint((inPos - new Vector3(Screen.width, Screen.height) * 0.5f) * root.pixelSizeAdjustment);
        int best = 0;
        bool bestDrags = false;
        float bestArea = 0f;
        foreach (Transform t in root.GetComponentsInChildren<Transform>())
        {
            Collider[] c = t.gameObject.GetComponents<Collider>();
            UIWidget[] w = t.gameObject.GetComponents<UIWidget>();
            UIPanel[] panels = t.gameObject.GetComponents<UIPanel>();
            bool takes = c.Length > 0 && c[0].enabled, drags = false;
            foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
            {
                takes |= Answers(mb.GetType(), "OnPress");
                drags |= Answers(mb.GetType(), "OnDrag");
            }
            if (!takes && !drags) continue;
            Vector3 min, max;
            if (c.Length > 0) { min = c[0].bounds.min; max = c[0].bounds.max; }
            else if (w.Length > 0) { min = w[0].worldCorners[0]; max = w[0].worldCorners[2]; }
            else if (panels.Length > 0) { min = panels[0].worldCorners[0]; max = panels[0].worldCorners[2]; }
            else if (!ParentCover(t, out min, out max)) continue;
            if (p.x < min.x || p.x > max.x || p.y < min.y || p.y > max.y) continue;
            UIWidget d = w.Length > 0 ? w[0] : NGUITools.FindInParents<UIWidget>(t.gameObject);
            int depth = d == null ? 0 : d.depth + (d.panel != null ? d.panel.depth * 1000 : 0);
            float area = (max.x - min.x) * (max.y - min.y);
            if (hoveredObject == null || (drags != bestDrags ? drags : depth != best ? depth > best : area < bestArea))
            {
                best = depth;
                bestDrags = drags;
                bestArea = area;
                hoveredObject = t.gameObject;
            }
        }
        return hoveredObject != null;
    }

    /// <summary>What the widgets under the object's parent cover, looked up without the engine adding a missing one.</summary>
    static bool ParentCover(Transform t, out Vector3 min, out Vector3 max)
    {
        min = max = Vector3.zero;
        bool found = false;
        if (t.parent == null) return false;
        foreach (Transform u in t.parent.GetComponentsInChildren<Transform>())
        {
            foreach (UIWidget w in u.gameObject.GetComponents<UIWidget>())
            {
                if (!w.enabled) continue;
                Vector3[] wc = w.worldCorners;
                min = found ? Vector3.Min(min, wc[0]) : wc[0];
                max = found ? Vector3.Max(max, wc[2]) : wc[2];
                found = true;
            }
        }
        return found;
    }

    /// <summary>Whether the class or one of its bases has a method of that name, as SendMessage finds it.</summary>
    static bool Answers(System.Type type, string method)
    {
        for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            if (type.GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly) != null) return true;
        }
        return false;
    }

    /// <summary>
    /// Hands the engine's touch of this frame to the object under the finger, as the toolkit does for a touch: the
    /// press where it goes down, the drags (once it has moved touchDragThreshold) and the release where it lifts.
    /// </summary>
    public static void ProcessTouches()
    {
        if (Input.touchCount == 0) return;
        Touch touch = Input.GetTouch(0);
        MouseOrTouch t = currentTouch;
        if (touch.phase == TouchPhase.Began)
        {
            t.pos = t.lastPos = touch.position;
            t.delta = t.totalDelta = Vector2.zero;
            mDragStarted = false;
            Raycast(touch.position);
            t.dragged = hoveredObject;
            Notify(hoveredObject, "OnPress", true);
            return;
        }
        if (t.dragged == null) return;
        t.lastPos = t.pos;
        t.pos = touch.position;
        t.delta = t.pos - t.lastPos;
        t.totalDelta += t.delta;
        if (!mDragStarted && t.totalDelta.magnitude > touchDragThreshold)
        {
            mDragStarted = true;
            Notify(t.dragged, "OnDragStart", null);
        }
        if (mDragStarted && t.delta != Vector2.zero) Notify(t.dragged, "OnDrag", t.delta);
        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            if (mDragStarted) Notify(t.dragged, "OnDragEnd", null);
            Notify(t.dragged, "OnPress", false);
            t.dragged = null;
        }
    }

    protected virtual void OnEnable()
    {
        list.Add(this);
        if (current == null) current = this;
        if (currentCamera == null) currentCamera = cachedCamera;
    }

    /// <summary>Another enabled event camera, if any, stays current.</summary>
    protected virtual void OnDisable()
    {
        list.Remove(this);
        UICamera next = list.Count > 0 ? list[0] : null;
        if (current == this) current = next;
        if (currentCamera != null && currentCamera == cachedCamera) currentCamera = next != null ? next.cachedCamera : null;
    }
}

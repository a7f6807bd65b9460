// Stand-in for the UI toolkit: the UI's event source: which object is hovered and selected, and the messages sent to it.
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

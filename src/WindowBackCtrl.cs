/*
 * Drives a close/back button beside a window. It swaps the button sprite between two names and
 * records which is shown, and it lets callers add or clear click callbacks. On Initialize it
 * anchors the movable window sprite to a scene node and lifts this widget's depth above every
 * widget under its parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowBackCtrl : MonoBehaviour {
    #region SirializeField
    [SerializeField]
    private Transform movableObject;
    public float ShowCloseDuration = 0.3f;

    [SerializeField]
    private UIButtonAOE button;
    [SerializeField]
    private UISprite sprite;
    #endregion

    #region public event
    public event System.Action<WindowBackCtrl> onStatusChanged;
    #endregion

    #region public member
    public bool IsClose { get { return isClose; } }
    #endregion
    #region private member
    #region variables
    private readonly List<string> spriteNames = new List<string>() {"btn-close", "btn-back"};
    private bool isClose = true;
    #endregion

    #endregion

    #region public function
    public void SetButtonEvent(EventDelegate.Callback clickEvent) {
        EventDelegate.Add(button.GetComponent<UIButtonEvent>().onClick, clickEvent);
    }
    public void ResetButtonEvent() {
        // Removes every onClick callback, not only those added through SetButtonEvent.
        button.GetComponent<UIButtonEvent>().onClick.Clear();
    }
    public void SetEnable(bool enabled) {
        button.isEnabled = enabled;
    }
    public void ChangeIcon(bool isClose) {
        // True shows the first name and marks the state as close; false shows the second.
        sprite.spriteName = isClose?spriteNames[0]:spriteNames[1];
        this.isClose = isClose;

    }
    public void Initialize(UISceneNode node) {
        ResetAnchors(node);
        int depth = NGUIToolsAOE.GetDepth(transform.parent.gameObject) + 1;
        // Includes inactive children and this widget itself, and never goes below the parent's
        // depth plus one.
        foreach(var item in transform.parent.GetComponentsInChildren<UIWidget>(true)) {
            depth = Mathf.Max(depth, item.depth);
        }
        GetComponent<UIWidget>().depth = depth;
        GetComponent<UIAutoAdjustDepth>().AdjustDepths();
    }
    #endregion

    #region private function
    private void ResetAnchors(UISceneNode node) {
        Transform trans = node.transform;
        UISprite window = movableObject.GetComponent<UISprite>();
        List<NGUIToolsAOE.AnchorSetting> settings = new List<NGUIToolsAOE.AnchorSetting>()
        {
            new NGUIToolsAOE.AnchorSetting(trans, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
            new NGUIToolsAOE.AnchorSetting(trans, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Left, window.width),
            new NGUIToolsAOE.AnchorSetting(trans, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, 0),
            new NGUIToolsAOE.AnchorSetting(trans, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, window.height),
        };
        NGUIToolsAOE.SetAnchors(window, settings);
    }
    #endregion
}

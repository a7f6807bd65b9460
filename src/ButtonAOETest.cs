/*
 * Inspector-driven harness for a UIButtonAOE on the same GameObject. Start copies the button's
 * enabled and bright states and its animation target into the public fields and their caches.
 * Update compares each public field with its cached copy and pushes only changed values to the
 * button or its animation. Click, long-tap and, when respondToNGUIMessage is set, NGUI messages
 * format a text and pass it to Dump, whose body is empty.
 */
using System;
using UnityEngine;

public class ButtonAOETest : MonoBehaviour
{
	public bool isEnabled;
	public bool bright;
	public Color HoverColor = Color.white;
	public Color PressedColor = Color.white;
	public bool respondToNGUIMessage;

	public Transform AnimTarget;

	/// <summary>
	/// Last values pushed to the button; a public field that differs from its cache is treated as a
	/// new inspector edit.
	/// </summary>
	private bool isEnabledCache;
	private bool brightCache;
	private Transform animTarget;
	private Color hoverColor;
	private Color pressedColor;
	private UIButtonAOE buttonAOE;

	private void Start () 
	{
		// Needs a UIButtonAOE on this GameObject, since Update dereferences it every frame.
		this.buttonAOE = this.GetComponent<UIButtonAOE>();
		isEnabledCache = this.isEnabled = this.buttonAOE.isEnabled;
		brightCache = this.bright = this.buttonAOE.bright;
		hoverColor = HoverColor;
		pressedColor = PressedColor;
		if (this.buttonAOE.buttonAnimation != null)
		{
			this.AnimTarget = this.buttonAOE.buttonAnimation.MainTrans;
			animTarget = this.AnimTarget;
		}
	} // void Start
	
	private void Update () 
	{
		if (isEnabled != isEnabledCache)
		{
			isEnabledCache = isEnabled;
			buttonAOE.isEnabled = isEnabled;
		}
		if (bright != brightCache)
		{
			brightCache = bright;
			buttonAOE.bright = bright;
		}
		// Colors and the animation target belong to the animation component, so those checks are
		// skipped while it is absent.
		if (null == buttonAOE.buttonAnimation)
		{
			return;
		}
		if (hoverColor != HoverColor)
		{
			hoverColor = HoverColor;
			buttonAOE.buttonAnimation.BrightHover = hoverColor;
		}
		if (pressedColor != PressedColor)
		{
			pressedColor = PressedColor;
			buttonAOE.buttonAnimation.BrightPressed = pressedColor;
		}
		// A null AnimTarget is ignored rather than cleared on the animation.
		if (AnimTarget != null && !animTarget.Equals(AnimTarget))
		{
			animTarget = AnimTarget;
			buttonAOE.buttonAnimation.MainTrans = animTarget;
		}
	} // setter proxies

	public void OnClickEvent ()
	{
        Dump("clicked!");
    } // void OnClickEvent

	public void OnLongTapEvent ()
	{
        Dump("Long-Tapped!");
    } // void OnLongTapEvent

	private void Dump (string msg)
	{
    } // void Dump

	/// <summary>
	/// NGUI delivers these by method name; each one only forwards when respondToNGUIMessage is set.
	/// </summary>
	private void OnHover (bool isOver)
	{
        if (this.respondToNGUIMessage)
        {
            this.Dump(string.Format("OnHover({0})", isOver));
        }
    } // void OnHover

	private void OnPress (bool isPressed)
	{
        if (this.respondToNGUIMessage)
        {
            this.Dump(string.Format("OnPress({0})", isPressed));
        }
    } // void OnPress

	private void OnClick ()
	{
        if (this.respondToNGUIMessage)
        {
            this.Dump("OnClick()");
        }
    } // void OnClick

	private void OnDragStart ()
	{
        if (this.respondToNGUIMessage)
        {
            this.Dump("OnDragStart()");
        }
    } // void OnDragStart

	private void OnDragEnd ()
	{
        if (this.respondToNGUIMessage)
        {
            this.Dump("OnDragEnd()");
        }
    } // void OnDragEnd

	private void OnDragOut (GameObject go)
	{
        if (this.respondToNGUIMessage)
        {
            this.Dump(string.Format("OnDragOut({0})", go.name));
        }
    } // void OnDragOut

	private void OnDragOver (GameObject go)
	{
        if (this.respondToNGUIMessage)
        {
            this.Dump(string.Format("OnDragOver({0})", go.name));
        }
    } // void OnDragOver
} // class ButtonAOETest

/*
 * Provides a full-screen overlay scene that forwards its button's click to the OnScreenClick
 * action and exposes an action for each show and hide stage. Show loads the prefab through
 * UISceneManager, initializes it, and hands the component to the caller. Initialize stretches the
 * panel's anchors, sizes the box collider to the panel, and resets the button to enabled with its
 * sound off. Every public setter and lifecycle hook runs Initialize first if the init flag is
 * clear, and Close clears that flag before removing the screen.
 */
using UnityEngine;
using System;
using Daughters;



public class ScreenClickPanel : UISceneNode {
	public Action OnScreenClick;

	public Action OnScreenShowing;
	public Action OnScreenActive;
	public Action OnScreenHiding;
	public Action OnScreenHidden;

	[SerializeField]
	UIPanel panel;
	[SerializeField]
	UIButtonAOE panelButton;
	UIButtonEvent buttonEvent;

	bool init;

	public override UISceneAttributes Attributes
	{
		get { return UISceneAttributes.Overlay; }
	}

	public override string Name
	{
		get { return "ScreenClickPanel"; }
	}

	protected override void OnShowing()
	{
		base.OnShowing();

		if (!init) Initialize();
		if (OnScreenShowing != null)
		{
			OnScreenShowing();
		}
	}

	protected override void OnActive()
	{
		base.OnActive();

		if (!init) Initialize();
		if (OnScreenActive != null)
		{
			OnScreenActive();
		}
	}
	
	protected override void OnHiding()
	{
		base.OnHiding();

		if (!init) Initialize();
		if (OnScreenHiding != null)
		{
			OnScreenHiding();
		}
	}

	protected override void OnHidden()
	{
		base.OnHidden();

		if (!init) Initialize();
		if (OnScreenHidden != null)
		{
			OnScreenHidden();
		}
	}

	public static void Show(Transition transition, CategoryEnum category, Action<ScreenClickPanel> callback)
	{
		UISceneManager.Instance.AddScreen("Prefabs/Common/UI/ScreenClickPanel", transition, category, delegate(GameObject go) {
			ScreenClickPanel p = go.GetComponent<ScreenClickPanel>();
			// Initialize runs here unconditionally and before the callback, so settings the caller
			// applies in the callback, such as SetButtonSoundEnable(true), are not overwritten by
			// its reset.
			p.Initialize();
		
			if (callback != null)
				callback(p);
		});
	}

	public void Close(Action beforeRemove = null)
	{
		if (beforeRemove != null) beforeRemove();

		// With the flag cleared, the next hook or setter on this instance re-runs Initialize,
		// which again enables the button and silences its sound.
		init = false;

		UISceneManager.Instance.RemoveScreen(false);
	}

	public void SetButtonEnable(bool enabled)
	{
		if (!init) Initialize();
		panelButton.isEnabled = enabled;
	}

	public void SetButtonSoundEnable(bool playSE)
	{
		if (!init) Initialize();
		buttonEvent.isEnabledSound = playSE;
	}

	/// <summary>
	/// ボタンのSEを変更する
	/// </summary>
	/// <param name="enableSE"></param>
	/// <param name="disableSE"></param>
	public void SetButtonSoundEffect(string enableSE, string disableSE)
	{
		if (!init) Initialize();

		// Null or empty names leave the current effect in place, so one effect can be changed
		// without touching the other.
		if (!string.IsNullOrEmpty(enableSE))
			panelButton.SetButtonEnabledSE(enableSE);

		if (!string.IsNullOrEmpty(disableSE))
			panelButton.SetButtonDisabledSE(disableSE);
	}

	public void OnScreenButtonClick()
	{
		if(OnScreenClick != null)
		{
			OnScreenClick();
		}
	}

	void Initialize()
	{
		NGUIToolsAOE.SetUnifiedAnchorsToZero(panel, transform.root);
		BoxCollider bc = this.collider as BoxCollider;
		bc.size = new Vector3(panel.width, panel.height, 0);

		buttonEvent = panelButton.GetComponent<UIButtonEvent>();
		buttonEvent.isEnabledSound = false;
		panelButton.isEnabled = true;

		init = true;
	}
}

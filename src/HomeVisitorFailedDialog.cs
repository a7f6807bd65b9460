/*
 * Shows a dialog with a visitor's name and the social points gained, plays its open tweens, and
 * runs a close callback once on closing. While open, it listens for UI scene state changes and
 * closes itself when the Node state flag appears.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataModel;

public class HomeVisitorFailedDialog : MonoBehaviour 
{
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel spCountLabel;

	public Action closeCallBack;
	public TweenAlpha tweenAlphaOpen;
	public TweenScale tweenScaleOpen;
	private ICityVisitor visitor;

	/// <summary>
	/// Stores the callback and subscribes to state changes, which CloseDialog removes. Both tweens
	/// restart from the beginning on every open.
	/// </summary>
	public void OpenDialog(Action callback)
	{
		closeCallBack = callback;
		UISceneManager.Instance.onStateChanged += OnHomeStateChanged;
		tweenScaleOpen.enabled = true;
		tweenScaleOpen.ResetToBeginning();
		tweenScaleOpen.PlayForward();
		tweenAlphaOpen.enabled = true;
		tweenAlphaOpen.ResetToBeginning ();	
		tweenAlphaOpen.PlayForward ();
	}

	/// <summary>
	/// The callback is cleared after running, so a second close only unsubscribes and stops the
	/// tweens again.
	/// </summary>
	public void CloseDialog()
	{
		UISceneManager.Instance.onStateChanged -= OnHomeStateChanged;
		tweenScaleOpen.enabled = false;
		tweenAlphaOpen.enabled = false;
		if(closeCallBack != null)
		{
			closeCallBack();
			closeCallBack = null;
		}
	}

	/// <summary>
	/// The reward list must hold exactly one element, or it throws. The amount shown is that
	/// element's value when it is social points, otherwise 0, e.g. "+0".
	/// </summary>
	public void SetDialogData(ICityVisitor visitor,IList<IRewardElement> rewardList = null)
	{
		this.visitor = visitor;
		nameLabel.text = visitor.Person.Name;

		var amount = 0;
		if (rewardList == null || rewardList.Count != 1) {
			throw new UnityException ("treature hunting rewards are strange");
		}

		foreach (var item in rewardList) {
			if (item.GameElementType == Sisters.GameElementType.social_point){
				amount = item.Amount;
				break;
			}
		}

		spCountLabel.text = string.Format("+{0}",amount);
	}

	public void OnCloseButton()
	{
		CloseDialog();
	}

	public void OnHomeStateChanged(UISceneManager.StateEnum state)
	{
		// A bitwise test: closes whenever the Node flag is among the set flags, even when combined
		// with others.
		if ((state & UISceneManager.StateEnum.Node) == UISceneManager.StateEnum.Node) {//ブランチtutorial修正3 (Exception防止)
			CloseDialog();
		}
	}
}

/*
 * Shows the rewards earned from a visitor treasure search. SetDialogData fills in the visitor's
 * name and checks that the reward list holds exactly one social point and one item-like reward.
 * OpenDialog subscribes to scene state changes, replays the scale and alpha tweens and fires
 * openCallBack once, when the alpha tween finishes. CloseDialog is reached from the close button
 * or from a state carrying the Node flag; it unsubscribes and fires closeCallBack once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataModel;
using Sisters;

public class HomeVisitorSuccessDialog : MonoBehaviour
{
	[SerializeField] UILabel nameLabel;
	[SerializeField] UILabel spCountLabel;
	[SerializeField] UILabel itemCountLabel;
	[SerializeField] UISprite itemIconSprite;
	
	ICityVisitor visitor;
	
	public Action openCallBack;
	public Action closeCallBack;
	
	public TweenAlpha tweenAlphaOpen;
	public TweenScale tweenScaleOpen;
	
	public void OpenDialog(Action openCallBack, Action closeCallBack)
	{
		this.openCallBack = openCallBack;
		this.closeCallBack = closeCallBack;
		
		UISceneManager.Instance.onStateChanged += OnHomeStateChanged;
		
		tweenScaleOpen.enabled = true;
		tweenScaleOpen.ResetToBeginning();
		tweenScaleOpen.PlayForward();
		
		tweenAlphaOpen.enabled = true;
		tweenAlphaOpen.ResetToBeginning();
		tweenAlphaOpen.PlayForward();
		
		// Clearing first stops a reopened dialog from stacking finish handlers, so
		// OnTweenAlphaFinished runs once per alpha tween completion.
		tweenAlphaOpen.onFinished.Clear();
		tweenAlphaOpen.onFinished.Add(new EventDelegate(OnTweenAlphaFinished));
	}
	
	public void OnTweenAlphaFinished()
	{
		// Nulled after use, so the open callback fires at most once per OpenDialog.
		if(openCallBack != null)
		{
			openCallBack();
			openCallBack = null;
		}
	}
	
	public void CloseDialog()
	{
		UISceneManager.Instance.onStateChanged -= OnHomeStateChanged;
		
		tweenScaleOpen.enabled = false;
		tweenAlphaOpen.enabled = false;
		
		if (closeCallBack != null){
			closeCallBack();
			closeCallBack = null;
		}
	}

	public void SetDialogData(ICityVisitor visitor, IList<IRewardElement> rewardList)
	{
		this.visitor = visitor;
		
		nameLabel.text = visitor.Person.Name;
		// The name label is set before validation. For example, [social_point 5, gold 100] shows
		// "+5" and "+100" with gold's graphic, while [gold, wood] passes this count check but
		// throws below because no social point was seen.
		if(rewardList == null || rewardList.Count != 2)
			throw new UnityException("treature hunting rewards are strange");
		
		bool hasSP = false;
		bool hasItem = false;
		foreach(var reward in rewardList)
		{
			switch(reward.GameElementType)
			{
			case GameElementType.social_point:
				spCountLabel.text = string.Format("+{0}", reward.Amount);
				hasSP = true;
				break;
				
			case GameElementType.food:
			case GameElementType.gold:
			case GameElementType.wood:
			case GameElementType.stone:
			case GameElementType.money:
			case GameElementType.item:
			case GameElementType.shop_pack:
			case GameElementType.alliance_point:
			case GameElementType.person_title:
				itemIconSprite.spriteName = reward.Graphic;
				itemCountLabel.text = string.Format("+{0}", reward.Amount);
				hasItem = true;
				break;
				
			// Any element type outside the listed ones makes the whole reward list invalid.
			default:
				throw new UnityException("treature hunting rewards are strange");
			}
		}
		
		if(hasSP == false || hasItem == false)
			throw new UnityException("treature hunting rewards are strange");
	}

	public void OnCloseButton() 
	{
		CloseDialog();
	}

	public void OnHomeStateChanged(UISceneManager.StateEnum state)
	{
		if ((state & UISceneManager.StateEnum.Node) == UISceneManager.StateEnum.Node)
		{
			CloseDialog();
		}
	}
}

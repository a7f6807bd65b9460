/*
 * Shows a modal card for a city visitor. SetDialogData has to run first: it stores the visitor and
 * the status passed in, and for AVAILABLE or ALREADY_MAX it fills in the name, level, avatar and
 * request button. OpenDialog then plays the scale and alpha tweens, subscribes to scene state
 * changes and, for some statuses, adds an explore-bar header. Every exit goes through CloseDialog,
 * whether from the close button, the search button or a scene state that carries the Node flag; it
 * unsubscribes, removes any header it added and reports a ResultType to the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataModel;

public class HomeVisitorFriendDialog : MonoBehaviour
{
	[SerializeField] GameObject requestInfo;
	[SerializeField] UILabel nameLabel;
	[SerializeField] UILabel levelLabel;
	[SerializeField] UISprite avatarIcon;
	[SerializeField] UISprite allianceIcon;
	[SerializeField] UIButtonAOE explorerRequestButton;
	[SerializeField] UIButtonAnimation explorerRequestAnim;
	
	HomeVisitorExploreBar visitorExploreBar;

	ICityVisitor visitor;
	public Action<ResultType> closeCallBack;
	
	public TweenAlpha tweenAlphaOpen;
	public TweenScale tweenScaleOpen;
	
	public enum ResultType
	{
		None,
		RequestSearch,
	}

	/// <summary>
	/// Status given to SetDialogData; OpenDialog reads it to decide on the explore bar, so
	/// SetDialogData must be called before OpenDialog.
	/// </summary>
	DataModel.TreasureRequestStatus statusBeforeOpen;
	
	public void OpenDialog(Action<ResultType> callback)
	{ 
		closeCallBack = callback;
		
		UISceneManager.Instance.onStateChanged += OnHomeStateChanged;
		
		tweenScaleOpen.enabled = true;
		tweenScaleOpen.ResetToBeginning();
		tweenScaleOpen.PlayForward();
		
		tweenAlphaOpen.enabled = true;
		tweenAlphaOpen.ResetToBeginning();
		tweenAlphaOpen.PlayForward();
		
		// The explore bar is added as a header of this resources UI, so the header has to exist
		// before any bar can be attached.
		if(UISceneManager.Instance.ResourcesUI == null)
			throw new UnityException("resourceUI header doesnt exist!");
		
		// Any status other than NOT_RECEIVED or REQUESTED, for example AVAILABLE, adds the bar in
		// Limit mode; the stored reference tells CloseDialog whether a header needs removing.
		if(statusBeforeOpen != DataModel.TreasureRequestStatus.NOT_RECEIVED &&
		   statusBeforeOpen != DataModel.TreasureRequestStatus.REQUESTED)
		{
			visitorExploreBar = UISceneManager.Instance.ResourcesUI.AddHeader<HomeVisitorExploreBar>("Prefabs/SceneHome/UI/HomeVisitorExploreBar");
			visitorExploreBar.ShowExploreBar(HomeVisitorExploreBar.ExploreBarType.Limit);
		}
	}
	
	public void CloseDialog(ResultType res = ResultType.None)
	{
		UISceneManager.Instance.onStateChanged -= OnHomeStateChanged;
		
		tweenScaleOpen.enabled = false;
		tweenAlphaOpen.enabled = false;
		
		if(visitorExploreBar != null)
		{
			// Runs only when this dialog added a header, so a dialog opened without the bar never
			// removes another screen's header.
			UISceneManager.Instance.ResourcesUI.RemoveHeader(false);
			visitorExploreBar = null;
		}
		
		// Cleared after invoking, so a repeated CloseDialog does not report a result a second
		// time.
		if (closeCallBack != null){
			closeCallBack(res);
			closeCallBack = null;
		}
	}

	public void SetDialogData(ICityVisitor visitor, UIAtlas heroThumbAtlas, DataModel.TreasureRequestStatus statusBeforeOpen, IList<IRewardElement> rewardList = null)
	{
		this.visitor = visitor;
		this.statusBeforeOpen = statusBeforeOpen;
		
		// Only AVAILABLE and ALREADY_MAX fill the card; any other status leaves the widgets
		// untouched.
		switch(statusBeforeOpen)
		{
			case DataModel.TreasureRequestStatus.AVAILABLE:
			case DataModel.TreasureRequestStatus.ALREADY_MAX:
				requestInfo.SetActive(true);
				
				nameLabel.text = visitor.Person.Name;
				levelLabel.text = visitor.Person.Level.ToString();
			
				avatarIcon.spriteName  = visitor.Person.IconGraphic;
				// With a preloaded atlas the avatar shows at once. Otherwise the thumbnail bundle
				// loads asynchronously and the atlas is assigned in the callback; the sprite name
				// set above resolves once that atlas arrives.
				if(heroThumbAtlas != null)
				{
					avatarIcon.atlas = heroThumbAtlas;
				}
				else
				{
					string assetBundleName = DMUtility.HeroThumbnailToAssetBundle(visitor.Person.IconGraphic, false);
					ResourceManager.AddLoadRequest<GameObject>(Utility.ConvAssetBundleName(assetBundleName, assetBundleName), Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange,
			            (type, name) =>
						{
							var go = ResourceManager.Get<GameObject>(name, Daughters.CategoryEnum.Default);
							avatarIcon.atlas = go.GetComponent<UIAtlas>();
						});
				}
				
				allianceIcon.gameObject.SetActive(true);
			
				explorerRequestButton.gameObject.SetActive(true);
				// The button's look follows visitor.Status, not the statusBeforeOpen argument:
				// ALREADY_MAX dims it and passes false as the second LoadCommand flag, and any
				// other status keeps it bright.
				if(visitor.Status == DataModel.TreasureRequestStatus.ALREADY_MAX)
				{
					explorerRequestButton.SetBrightnessImmediate(false);
					explorerRequestAnim.LoadCommand(true, false, UIButtonEvent.State.Normal);
				}
				else
				{
					explorerRequestButton.SetBrightnessImmediate(true);
					explorerRequestAnim.LoadCommand(true, true, UIButtonEvent.State.Normal);
				}
			break;
		}
	}

	public void OnSearchButton()
	{
		// Only the enum's default value closes with RequestSearch; any other status shows the
		// limit message, whose button closes with None.
		if(visitor.Status == default(DataModel.TreasureRequestStatus))
		{
			CloseDialog(ResultType.RequestSearch);
		}
		else
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_LIMIT_QUEST_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_LIMIT_QUEST_OK"), i =>
			{
				CloseDialog(ResultType.None);
			});
		}
	}

	public void OnCloseButton() 
	{
		CloseDialog();
	}

	public void OnHomeStateChanged(UISceneManager.StateEnum state)
	{
		// StateEnum is tested as a bit flag, so any combined state that includes Node closes the
		// dialog.
		if ((state & UISceneManager.StateEnum.Node) == UISceneManager.StateEnum.Node)
		{
			CloseDialog();
		}
	}
}

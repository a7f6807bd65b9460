/*
 * Shows the result screen's bottom menu with city and map buttons. The campaign overload of Show
 * wires both button callbacks; the other shows a win or lose time-up text and leaves the callbacks
 * null, so its buttons do nothing. Both overloads request the prefab if needed, spawn it on the
 * SubUI layer, anchor it and fade it in. The first accepted click runs its callback and then
 * disables both buttons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



/// <summary>
/// バトル・リザルト画面のメニュー.
/// (UIResultMainの「街へ戻る」「マップへ戻る」等のボタンなど)
/// </summary>
public class BattleUIResultMenu : MonoBehaviour
{
	[SerializeField]
	private UIWidget rootWidget;
	[SerializeField]
	private GameObject campaignLoseContainer;
	[SerializeField]
	private UILabel asyncTimeupText;
	[SerializeField]
	private UIButtonAOE cityButton;
	[SerializeField]
	private UIButtonAOE mapButton;

	[SerializeField]
	private int campaignLoseMenuHeight = 140;
	[SerializeField]
	private int campaignLoseMenuBottomMargin = 20;
	[SerializeField]
	private int asyncTimeupLabelHeight = 100;
	[SerializeField]
	private int asyncTimeupLabelBottomMargin = 40;

	private Action onCityClick;
	private Action onMapClick;



	/// <summary>表示.</summary>
	public static void Show(Action onCityClick, Action onMapClick)
	{
		// リソース要求.
		if(ResourceManager.ReserveIfContains("Prefabs/SceneBattle/UI/BattleUIResultMenu") == false)
		{
			// A synchronous load that lasts until the level changes is requested only when the
			// prefab is not already reserved.
			ResourceManager.AddLoadRequest("Prefabs/SceneBattle/UI/BattleUIResultMenu",
										   Daughters.PriorityEnum.Synchronous,
										   Daughters.LifeTimeEnum.OnLevelChange);
		}

		var go = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/BattleUIResultMenu", BattleUIController.BattleUILayer.SubUI, true);
		var instance = go.GetComponent<BattleUIResultMenu>();

		// The campaign variant uses campaignLoseMenuHeight and campaignLoseMenuBottomMargin, 140
		// and 20 by default.
		instance.Setup(true, instance.campaignLoseMenuHeight, instance.campaignLoseMenuBottomMargin);
		instance.onCityClick = onCityClick;
		instance.onMapClick = onMapClick;
		instance.Open();
	}

	/// <summary>表示.</summary>
	public static void Show(bool isWin)
	{
		// リソース要求.
		if(ResourceManager.ReserveIfContains("Prefabs/SceneBattle/UI/BattleUIResultMenu") == false)
		{
			ResourceManager.AddLoadRequest("Prefabs/SceneBattle/UI/BattleUIResultMenu",
										   Daughters.PriorityEnum.Synchronous,
										   Daughters.LifeTimeEnum.OnLevelChange);
		}

		var go = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/BattleUIResultMenu", BattleUIController.BattleUILayer.SubUI, true);

		var instance = go.GetComponent<BattleUIResultMenu>();
		instance.Setup(false, instance.asyncTimeupLabelHeight, instance.asyncTimeupLabelBottomMargin);

		string key = isWin ? "BATTLE_RESULT_WIN_CONDITION_TEXT" : "BATTLE_RESULT_LOSE_CONDITION_TEXT";
		instance.asyncTimeupText.text = DMUtility.GetDicMappedString( key );
		instance.Open();
	}

	/// <summary>
	/// 「街へ戻る」ボタンを押された.
	/// UnityEventに直紐つける想定
	/// </summary>
	public void OnCityClick()
	{
		if(onCityClick == null)
		{
			return;
		}

		// The callback runs before ExclusiveTouches, so both buttons are cleared only after it
		// returns; a later tap finds a null callback and returns.
		onCityClick();

		ExclusiveTouches();
	}

	/// <summary>
	/// 「マップへ戻る」ボタンを押された.
	/// UnityEventに直紐つける想定
	/// </summary>
	public void OnMapClick()
	{
		if(onMapClick == null)
		{
			return;
		}

		onMapClick();

		ExclusiveTouches();
	}





	#region プライベート

	private void Setup(bool isCampaign, int height, int bottomMargin)
	{
		if(isCampaign)
		{
			campaignLoseContainer.SetActive(true);
		}
		else
		{
			asyncTimeupText.cachedGameObject.SetActive(true);
		}

		cityButton.isEnabled = true;
		mapButton.isEnabled = true;

		// The menu spans the root's full width. Its bottom sits bottomMargin above the root's
		// bottom and its top sits height above that: 140 and 20 give 20 to 160, and the time-up
		// defaults of 100 and 40 give 40 to 140.
		var anchorRoot = UISceneManager.Instance.Root.transform;
		var settings = new List<NGUIToolsAOE.AnchorSetting>()
		{
			new NGUIToolsAOE.AnchorSetting(anchorRoot, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
			new NGUIToolsAOE.AnchorSetting(anchorRoot, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
			new NGUIToolsAOE.AnchorSetting(anchorRoot, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, bottomMargin),
			new NGUIToolsAOE.AnchorSetting(anchorRoot, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, height + bottomMargin),
		};
		NGUIToolsAOE.SetAnchors(rootWidget, settings);
	}

	private void Open()
	{
		GoTween tween = null;
		tween = Go.to(rootWidget.cachedTransform,
						  0.3f,
						  new GoTweenConfig().onUpdate (info =>
														{
															// Alpha is elapsed time over total duration, so it
															// reaches 1 at 0.3 seconds; the tween destroys
															// itself when it completes.
															rootWidget.alpha = (info.totalElapsedTime / info.totalDuration);
														}));
		tween.setOnCompleteHandler(_ => { tween.destroy(); });
		tween.play();
	}

	private void OnDisable()
	{
		// Both variants are hidden on disable, so a reused instance shows only the one that Setup
		// turns on.
		campaignLoseContainer.SetActive(false);
		asyncTimeupText.cachedGameObject.SetActive(false);
	}

	/// <summary>タッチの排他を行う.</summary>
	private void ExclusiveTouches()
	{
		onCityClick = null;
		cityButton.isEnabled = false;
		onMapClick = null;
		mapButton.isEnabled = false;
	}

	#endregion
}

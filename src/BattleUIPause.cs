/*
 * Drives the pause and pre-battle conditions panel: Setup stores the mode, switches between the
 * pre-battle and in-battle objects, fills up to three win and lose rows and fades the panel in.
 * The two Setup overloads differ in the condition type they take; only the BattleWinLoseCondition
 * one sets the tutorial depth and can skip the fade-in when resuming. The resume and give-up
 * handlers act only while BattleCtrl reports Pause. Resuming and screen taps both fade out through
 * FadeDialog, which calls the stored closeCallback when it ends, and taps during a fade are
 * ignored through the shared isFading flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using BattleModel;
using Daughters;
using DataModel;
using UnityEngine;

/// <summary>
/// バトル画面の一時停止画面.
/// (メインUIで遷移の「一時停止」「やりなおす」などや、ポップアップクローズなど)
/// </summary>
public class BattleUIPause : MonoBehaviour
{
	private const string PreBattleConditionsTitleKey = "CAMPAIGN_BATTLE_DATA_CHECK_CONDITION_CHECK_TITLE";
	private const string BattleConditionsTitleKey = "CAMPAIGN_BATTLE_PAUSE_TITLE";
	private const string AsyncBattleWinConditionKey = "UI_SKIRMISH_BATTLE_CONDITION_VICTORY_CONDITION_DES";
	private const string AsyncBattleLoseConditionKey = "UI_SKIRMISH_BATTLE_CONDITION_DEFEAT_CONDITION_DES";
	private const string BattleTutorialWinConditionKey = "TUTORIAL_BATTLE_CONDITION_VICTORY_CONDITION_DES";
	private const string BattleTutorialLoseConditionKey = "TUTORIAL_BATTLE_CONDITION_DEFEAT_CONDITION_DES";

	private const int MaxConditionsCount = 3;

	/// <summary>
	/// PVP and CAMPAIGN share the values of AsyncBattle and CampaignBattle, so comparisons treat
	/// each pair alike.
	/// </summary>
	public enum BattleMode
	{
		PreBattle,
		AsyncBattle,
		CampaignBattle,
		CAMPAIGN = CampaignBattle,
		PVP = AsyncBattle,
	}

	[SerializeField]
	private UIPanel mainPanel;
	[SerializeField]
	private GameObject preBattleObj;
	[SerializeField]
	private GameObject battleObj;
	[SerializeField]
	private UILocalizeAOE titleLocalize;
	[SerializeField]
	private GameObject conditionObj;
	[SerializeField]
	private List<BattleConditionLabel> winConditionLabels = new List<BattleConditionLabel>();
	[SerializeField]
	private List<BattleConditionLabel> loseConditionLabels = new List<BattleConditionLabel>();
	[SerializeField]
	private UIButtonAOE giveupButton;

	private BattleMode battleMode;
	private Action closeCallback;
	/// <summary>
	/// Passed on to BattleResume; the ICampaignCondition overload sets it false and the other takes
	/// it from its argument.
	/// </summary>
	private bool isResume = false;
	private bool isFading = false;

	private bool isPreBattle
	{
		get { return (battleMode == BattleMode.PreBattle) ; }
	}

	/// <summary>
	/// True for both AsyncBattle and CampaignBattle.
	/// </summary>
	private bool isBattle
	{
		get { return !(isPreBattle); }
	}

	private bool isAsyncBattle
	{
		get { return (battleMode == BattleMode.AsyncBattle) ; }
	}

	private bool isCampaignBattle
	{
		get { return (battleMode == BattleMode.CampaignBattle) ; }
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public void Setup(BattleMode mode,
					  IList<ICampaignCondition> winConditions,
					  IList<ICampaignCondition> loseConditions,
					  Action closeCallback = null)
	{
		isResume = false;

		Initialize(mode, closeCallback);

		SetupDisplay(winConditions, loseConditions);

		StartCoroutine(FadeDialog(true));
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public void Setup(BattleMode mode,
					  IList<BattleWinLoseCondition> winConditions,
					  IList<BattleWinLoseCondition> loseConditions,
					  Action closeCallback = null,
					  bool isResume = false)
	{
		Initialize(mode, closeCallback);

		SetupDisplay(winConditions, loseConditions);

		this.isResume = isResume;

		// When resuming, the panel appears at full alpha at once with no fade-in.
		if(isResume)
		{
			mainPanel.alpha = 1f;
		}
		else
		{
			StartCoroutine(FadeDialog(true));
		}
	}

	/// <summary>
	/// 画面を閉じる.
	/// UnityEventに直紐つける想定
	/// </summary>
	public void OnScreenTapped()
	{
		// Ignoring taps during a fade keeps a second fade coroutine from writing alpha at the same
		// time.
		if (isFading)
		{
			return;
		}

		StartCoroutine(FadeDialog(false));
	}

	/// <summary>
	/// 戦闘を再開する.
	/// UnityEventに直紐つける想定
	/// </summary>
	public void OnReturnBattleClick()
	{
		if (BattleCtrl.Instance.CurrentStatus != BattleCtrl.Status.Pause)
		{
			return;
		}

		ResumeBattle();
	}

	/// <summary>
	/// あきらめる.
	/// UnityEventに直紐つける想定
	/// </summary>
	public void OnGiveUpClick()
	{
		if (BattleCtrl.Instance.CurrentStatus != BattleCtrl.Status.Pause)
		{
			return;
		}

		UICommonDialog.Show(
			DMUtility.GetDicMappedString("CAMPAIGN_DIALOG_CONFIRM_REWARD_DES"),
			UICommonDialog.ButtonStyle.Negative,
			DMUtility.GetDicMappedString("CAMPAIGN_DIALOG_CONFIRM_REWARD_NO"),
			UICommonDialog.ButtonStyle.Positive,
			DMUtility.GetDicMappedString("CAMPAIGN_DIALOG_CONFIRM_REWARD_OK"),
			type =>
			{
				// Type 1 first resumes the battle, which also starts the fade-out, and then ends
				// it through BattleEnd; any other type leaves the pause screen open.
				if(type == 1)
				{
					ResumeBattle();
					BattleMainModel.Instance.BattleEnd(false, false, true, null);
				}
			});
	}





	#region プライベート

	private void Initialize(BattleMode mode, Action closeCallback = null)
	{
		battleMode = mode;

		this.closeCallback = closeCallback;

		// 各モードによってパネルの切り替え
		preBattleObj.SetActive(isPreBattle);
		battleObj.SetActive(isBattle);

		// The give-up button is usable and shown bright only once the tutorial progress has ended.
		giveupButton.isEnabled = Model.Instance.TutorialModel.IsEndTutorialProgress;
		giveupButton.SetBrightnessImmediate(Model.Instance.TutorialModel.IsEndTutorialProgress);
	}

	/// <summary>表示部分のセットアップ.</summary>
	private void SetupDisplay(IList<ICampaignCondition> winConditions, IList<ICampaignCondition> loseConditions)
	{
		SetTitleKey();
		SetupConditions(winConditions, loseConditions);
	}

	/// <summary>表示部分のセットアップ.</summary>
	private void SetupDisplay(IList<BattleWinLoseCondition> winConditions, IList<BattleWinLoseCondition> loseConditions)
	{
		// Tutorial battles raise the panel to depth 201 instead of 60.
		mainPanel.depth = DataModel.BattleCondition.IsTutorial ? 201 : 60;

		SetTitleKey();
		SetupConditions(winConditions, loseConditions);
	}

	/// <summary>タイトルのテキストキーを設定.</summary>
	private void SetTitleKey()
	{
		if(isPreBattle)
		{
			// 戦闘前用の文言
			titleLocalize.Key = PreBattleConditionsTitleKey;
		}
		else
		{
			// 戦闘中用の文言
			titleLocalize.Key = BattleConditionsTitleKey;
		}
	}

	/// <summary>条件をセットアップ.</summary>
	private void SetupConditions(IList<ICampaignCondition> winConditions, IList<ICampaignCondition> loseConditions)
	{
		conditionObj.SetActive(true);

		// Both label lists need at least MaxConditionsCount entries. In AsyncBattle, row 0 gets
		// fixed text and the other rows are blanked, and the passed lists are ignored. Otherwise
		// conditions fill the rows in order, any beyond three are not shown and empty rows are
		// blanked: one win and two lose conditions give win rows c0, empty, empty and lose rows
		// c0, c1, empty.
		for(int i = 0; i < MaxConditionsCount; i++)
		{
			if(battleMode == BattleMode.AsyncBattle)
			{
				if(i == 0)
				{
					winConditionLabels[i].Setup(DMUtility.GetDicMappedString(AsyncBattleWinConditionKey));
					loseConditionLabels[i].Setup(DMUtility.GetDicMappedString(AsyncBattleLoseConditionKey));
				}
				else
				{
					winConditionLabels[i].Setup(string.Empty);
					loseConditionLabels[i].Setup(string.Empty);
				}
			}
			else
			{
				if(i < winConditions.Count)
				{
					winConditionLabels[i].Setup(winConditions[i].Description);
				}
				else
				{
					winConditionLabels[i].Setup(string.Empty);
				}

				if(i < loseConditions.Count)
				{
					loseConditionLabels[i].Setup(loseConditions[i].Description);
				}
				else
				{
					loseConditionLabels[i].Setup(string.Empty);
				}
			}
		}
	}

	/// <summary>条件をセットアップ.</summary>
	private void SetupConditions(IList<BattleWinLoseCondition> winConditions, IList<BattleWinLoseCondition> loseConditions)
	{
		conditionObj.SetActive(true);

		for(int i = 0; i < MaxConditionsCount; i++)
		{
			if(battleMode == BattleMode.AsyncBattle)
			{
				if(i == 0)
				{
					// Tutorial battles use the tutorial texts in place of the skirmish ones.
					string keyWin = DataModel.BattleCondition.IsTutorial ? BattleTutorialWinConditionKey : AsyncBattleWinConditionKey;
					winConditionLabels[i].Setup(DMUtility.GetDicMappedString(keyWin));
					string keyLose = DataModel.BattleCondition.IsTutorial ? BattleTutorialLoseConditionKey : AsyncBattleLoseConditionKey;
					loseConditionLabels[i].Setup(DMUtility.GetDicMappedString(keyLose));
				}
				else
				{
					winConditionLabels[i].Setup(string.Empty);
					loseConditionLabels[i].Setup(string.Empty);
				}
			}
			else
			{
				if(i < winConditions.Count)
				{
					// Here the label receives the whole condition object rather than a description
					// string.
					winConditionLabels[i].Setup(winConditions[i]);
				}
				else
				{
					winConditionLabels[i].Setup(string.Empty);
				}

				if(i < loseConditions.Count)
				{
					loseConditionLabels[i].Setup(loseConditions[i]);
				}
				else
				{
					loseConditionLabels[i].Setup(string.Empty);
				}
			}
		}
	}

	/// <summary>
	/// 戦闘を再開する.
	/// (この後にFadeDialogが走って遅れて閉じるので、他の画面遷移などに注意すること)
	/// </summary>
	private void ResumeBattle()
	{
		// The fade-out starts before BattleResume and runs over later frames, so the panel closes
		// and closeCallback fires after the battle has already resumed.
		StartCoroutine(FadeDialog(false));
		BattleMainModel.Instance.BattleResume(isResume);
	}

	/// <summary>ダイアログをフェードイン・アウト.</summary>
	private IEnumerator FadeDialog(bool isFadeIn)
	{
		var weof = new WaitForEndOfFrame();

		float time = 0f;
		float rate = 0f;

		// Fade-in goes from alpha 0 to 1, and fade-out from 1 to 0.
		int from = (isFadeIn) ? 0 : 1;
		int to = (isFadeIn) ? 1 : 0;

		isFading = true;

		// Rate is time divided by 0.3 seconds, so after 0.15 s a fade-in has alpha 0.5; Mathf.Lerp
		// clamps, so the last pass sets exactly the end alpha. Time advances by RealTime.deltaTime
		// after each frame end, not by the scaled game delta.
		while(rate < 1f)
		{
			rate = time / 0.3f;
			var alpha = Mathf.Lerp(from, to, rate);
			mainPanel.alpha = alpha;

			yield return weof;

			time += RealTime.deltaTime;
		}
		
		isFading = false;
		// The close callback fires only after a fade-out completes, never after a fade-in.
		if (isFadeIn == false && closeCallback != null)
		{
			closeCallback();
		}
	}

	#endregion
}

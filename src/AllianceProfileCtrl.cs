/*
 * Drives the alliance profile screen. The static Show checks for an embassy, then runs a
 * PreloadCommand behind the loading indicator to fetch the background texture, emblem atlas,
 * alliance info, latest board posts and thumbnails. It then either reports that there is no
 * alliance or opens the screen and fills it through InitAllianceProfile. InitAllianceProfile
 * stores the board posts in bbsList and renders the status, and LoadAllianceActivity turns the
 * first posts into pooled activity cells. Update refetches the board on a frame counter,
 * leader-only controls follow the isLeader flag, and a rename passes a text check and a confirm
 * dialog before it is sent.
 */
using Sisters;
using DataModel;
using System.Collections.Generic;
using UnityEngine;

public class AllianceProfileCtrl : BasicAllianceWidget
{
	/// <summary>
	/// The request badge object is shown only when the newest-member count plus the
	/// join-application count is above zero; see SetAllianceStatus.
	/// </summary>
	[SerializeField] private GameObject newRequestObj;
	[SerializeField] private BadgeCtrl  newRequestBadge;
	[SerializeField] private GameObject revengeCountObj;
	[SerializeField] private BadgeCtrl  revengeCountBadge;
	/// <summary>
	/// LoadAllianceActivity spawns up to three cells under this object and repositions its
	/// UISmartGrid after each rebuild.
	/// </summary>
	[SerializeField] private GameObject activityGrid;

	[SerializeField] private UISprite      countryFlagSprite;
	[SerializeField] private UIInputAOE    aoeNameInput;
	[SerializeField] private GameObject    reNameButton;
	[SerializeField] private UIButtonAOE   emblemButton;
	[SerializeField] private GameObject    leaveButton;
	[SerializeField] private GameObject    scoutSettingButton;
	[SerializeField] private GameObject    memberSettingButton;
	[SerializeField] private GameObject    dissolveButton;
	[SerializeField] private UILabel       levelLabel;
	[SerializeField] private UILabel       expLabel;
	[SerializeField] private UILabel       memberCountLabel;
	[SerializeField] private UILabel       rankingLabel;
	[SerializeField] private UILabel       pointTotalLabel;
	[SerializeField] private UILabel       pointPossessionLabel;
	[SerializeField] private UILabel       leaderLabel;
	[SerializeField] private UILabel       allianceNameInfoLabel;
	[SerializeField] private UISprite      emblemSprite;

	/// <summary>
	/// Holds the cells from the last LoadAllianceActivity; they go back through
	/// ResourceManager.Unspawn before each rebuild and in OnUnspawn.
	/// </summary>
	private List<GameObject>              activityList  = new List<GameObject>();
	private UIAtlas                       allianceAtlas;
	private UIAtlas                       heroThumbAtlas;
	/// <summary>
	/// Update refetches the board whenever frameCount is a multiple of frameTick.
	/// </summary>
	private int                           frameCount;
	private int                           frameTick;
	/// <summary>
	/// Set by SetAllianceStatus; it decides which buttons are visible and whether closing sends the
	/// alliance configuration first.
	/// </summary>
	private bool                          isLeader;
	/// <summary>
	/// Written by InitAllianceProfile and read by LoadAllianceActivity, so it has to be assigned
	/// before the cells are rebuilt.
	/// </summary>
	private IList<AllianceBbs>            bbsList;

	/// <summary>
	/// Set in Show's screen callback so that the next OnShowing builds the activity cells instead
	/// of only refreshing the labels.
	/// </summary>
	public bool IsFirstShowing = false;

	public static void Show(
		Transition transition	= null,
		bool cleanCache			= true,
		bool isFromSubmenu		= false)
	{
		// Without an embassy only a guidance dialog is shown and no loading is started.
		if (!Model.Instance.D.AllianceService.HasEmbassy())
		{
			// 大使館がない
			UICommonDialog.Show(
				DMUtility.GetDicMappedString(
				"ALLIANCE_DIALOG_GUIDANCE_ALLIANCE_DES"),
				UICommonDialog.ButtonStyle   .Positive,
				DMUtility.GetDicMappedString("ALLIANCE_DIALOG_GUIDANCE_ALLIANCE_OK"));

			return;
		}

		if (cleanCache)
		{
			Model.Instance.D.AllianceService.ClearAllianceCache();
		}

		var loadCommand = new PreloadCommand();
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(
			loadCommand,
			delegate
			{
				// A null allianceRes after the preload is treated as having no alliance. A direct
				// open reports this through OnNotInAlliance, while an open from a submenu offers
				// the scout board or founding an alliance.
				if (loadCommand.allianceRes == null)
				{
					if (!isFromSubmenu)
					{
						OnNotInAlliance();
					}
					else
					{
						UICommonDialog.Show(
							DMUtility.GetDicMappedString(
							"ALLIANCE_DIALOG_GUIDANCE_BUILD_EMBASSY_DES"),
							UICommonDialog.ButtonStyle   .Negative,
							DMUtility.GetDicMappedString("ALLIANCE_DIALOG_GUIDANCE_BUILD_EMBASSY_CANCEL"),
							UICommonDialog.ButtonStyle   .Neutral,
							DMUtility.GetDicMappedString("ALLIANCE_DIALOG_GUIDANCE_BUILD_EMBASSY_SEARCH"),
							UICommonDialog.ButtonStyle   .Neutral,
							DMUtility.GetDicMappedString("ALLIANCE_DIALOG_GUIDANCE_BUILD_EMBASSY_FOUND"),
							delegate(int index)
							{
								// The Negative cancel button matches neither branch and just
								// closes the dialog.
								if (index == (int)UICommonDialog.ButtonIndex.FirstNeutral)
								{
									BasicAllianceListUI.ShowAllianceScoutBoard();
								}
								else if (index == (int)UICommonDialog.ButtonIndex.SecondNeutral)
								{
									AllianceEstablishDialog.Show();
								}
							});
					}
				}
				else
				{
					UISceneManager.Instance.AddScreen(
						"Prefabs/Alliance/AllianceProfile",
						transition,
						Daughters.CategoryEnum.Alliance,
						delegate(GameObject go)
						{
							// The background texture was reserved or loaded by PreloadCommand, so
							// Get reads it from the resource cache here.
							var ctrl = go.GetComponent<AllianceProfileCtrl>();
							ctrl.IsFirstShowing = true;
							ctrl.textureBG.mainTexture = ResourceManager.Get<Texture2D>("ui-background.unity3d|bg-window-hero", Daughters.CategoryEnum.Alliance);
							ctrl.InitAllianceProfile(loadCommand.allianceRes, loadCommand.bbsLists);
						});
				}
			},
			true);
	}

	public bool CanRename
	{
		get
		{
			return Model.Instance.D.AllianceService.CanRename;
		}
	}

	///////////////////////////////////////////////
	// →　BasicAllianceWidget

	public override string Name
	{
		get { return "ALLIANCE_PROFILE_MAIN_TITLE"; }
	}

	public override UISceneAttributes Attributes
	{
		get
		{
			return
				UISceneAttributes.ButtonClose   |
				UISceneAttributes.ResourcesUI   |
				UISceneAttributes.WeakHeader    |
				UISceneAttributes.WeakFrame     |
				UISceneAttributes.SubRoot;
		}
	}

	protected override void OnShowing()
	{
		base.OnShowing();

		// On the first show frameCount is reset to 0, so the next Update makes it 1 and no refetch
		// fires at once. Thumbnails are loaded before the cells are built because
		// LoadAllianceActivity reads sender atlases through LoadThumbnailHelper.Get. Later shows
		// only re-render from MyAlliance and the stored bbsList.
		if (IsFirstShowing)
		{
			IsFirstShowing = false;
			frameCount = 0;
			LoadThumbnailHelper.Load(
				delegate()
				{
					LoadAllianceActivity();
				});
		}
		else
		{
			RefreshAllianceInfo();
		}
	}

	// →　BasicAllianceWidget
	///////////////////////////////////////////////

	protected override void Awake()
	{
		base.Awake();
		// The close button goes through OnSaveChange. frameTick is sixty seconds' worth of frames
		// at the target rate, e.g. 30 fps gives 1800 frames.
		buttonCloseOverride = OnSaveChange;
		frameTick = Application.targetFrameRate * 60;
	}

	public override void OnUnspawn()
	{
		base.OnUnspawn();

		foreach (var go in activityList)
		{
			if (go != null)
			{
				ResourceManager.Unspawn(go);
			}
		}

		activityList.Clear();
	}

	private void Update()
	{
		// With frameTick 1800, refetches run at frames 1800, 3600 and so on. In the callback,
		// InitAllianceProfile must run first because it stores the new list in bbsList, which
		// LoadAllianceActivity then reads.
		frameCount++;
		if (frameCount % frameTick == 0)
		{
			Model.Instance.D.AllianceService.GetLatestBbsMessageList(
				delegate(IList<AllianceBbs> bbsList)
				{
					InitAllianceProfile(Model.Instance.D.AllianceService.MyAlliance, bbsList);
					LoadAllianceActivity();
				},
				OnNotInAlliance);
		}
	}

	private void OnSaveChange()
	{
		// A leader's close sends the configuration and removes the screen only in the success
		// callback. Each error callback shows a dialog and leaves the screen open, while
		// non-leaders close at once.
		if (isLeader)
		{
			Model.Instance.D.AllianceService.AllianceConfiguration(
				delegate {UISceneManager.Instance.RemoveScreen(false);},
				OnNotInAlliance,
				OnNotMasterOfAlliance,
				delegate
				{
					UICommonDialog.Show(
						Model.Instance.D.UIDicMapping.Get("INPUT_DIALOG_SHORTAGE_DES"),
						UICommonDialog.ButtonType.Positive);
				},
				delegate
				{
					UICommonDialog.Show(
						Model.Instance.D.UIDicMapping.Get("ALLIANCE_ERROR_DIALOG_CANT_CHANGE_ALLIANCE_NAME_DES"),
						UICommonDialog.ButtonType.Positive);
				},
				delegate
				{
					UICommonDialog.Show(
						Model.Instance.D.UIDicMapping.Get("INPUT_DIALOG_NGWORD_DES"),
						UICommonDialog.ButtonType.Positive);
				},
				true);
		}
		else
		{
			UISceneManager.Instance.RemoveScreen(false);
		}
	}

	private void LoadAllianceActivity()
	{
		// The emblem atlas is one of the resources reserved or loaded by PreloadCommand.
		var loadAtlas = ResourceManager.Get<GameObject>("Prefabs/Atlas/ui-EmblemAtlas", Daughters.CategoryEnum.Alliance);
		allianceAtlas = loadAtlas.GetComponent<UIAtlas>();
		foreach (GameObject go in activityList)
		{
			if (go != null)
			{
				ResourceManager.Unspawn(go);
			}
		}

		activityList.Clear();
		// count is the smaller of bbsList.Count and 3, and a null or empty list builds no cells.
		// For example, 5 posts give cells named "0", "1" and "2".
		for (int i=0,count=(bbsList == null ? 0 : Mathf.Min(bbsList.Count, 3)); i<count; i++)
		{
			var activityObj = ResourceManager.Spawn("Prefabs/Alliance/AllianceActivityCell", activityGrid.transform, Daughters.CategoryEnum.Alliance, false);
			activityObj.name = i.ToString();
			// Each cell receives the thumbnail atlas of its own sender's icon, so after the loop
			// heroThumbAtlas holds only the last one.
			heroThumbAtlas = LoadThumbnailHelper.Get(bbsList[i].Sender.IconGraphic, Daughters.CategoryEnum.Alliance);
			activityObj.GetComponent<AllianceActivityCellCtrl>().SetupActivityCell(bbsList[i], heroThumbAtlas, allianceAtlas);
			activityObj.SetActive(true);
			activityList.Add(activityObj);
		}

		activityGrid.GetComponent<UISmartGrid>().Reposition();
	}

	public void InitAllianceProfile(PrivateAlliance myAlliance, IList<AllianceBbs> list)
	{
		// The player counts as leader when the alliance master's ID equals the player's ID. The
		// rename button's brightness follows CanRename, and its visibility is set in
		// SetAllianceStatus.
		SetAllianceStatus(myAlliance, myAlliance.MasterPerson.ID == Model.Instance.D.PlayerService.ID);
		bbsList = list;
		reNameButton.GetComponent<UIButtonAOE>().SetBrightnessImmediate(CanRename);
	}

	public void SetAllianceStatus(PrivateAlliance alliance, bool isLeader)
	{
		this.isLeader   = isLeader;
		levelLabel.text = alliance.Level.ToString();
		expLabel.text   = string.Format("{0} / {1}", alliance.CurrentExp, alliance.NextExp);
		memberCountLabel.text = string.Format("{0} / {1}", alliance.MemberCount, alliance.MaxMember);
		// A null Rank is shown as dashes instead of a number.
		rankingLabel.text = alliance.Rank == null ? "------" : alliance.Rank.Rank.ToString();
		pointTotalLabel.text = alliance.TotalAlliancePoint.ToString();
		pointPossessionLabel.text = alliance.CurrentAlliancePoint.ToString();
		emblemSprite.spriteName = alliance.CurrentEmblem.graphic;

		IAllianceService AllianceService = Model.Instance.D.AllianceService;
		// For example, 2 newest members and 3 applications show a badge of 5, and a total of 0
		// hides the badge.
		int newCount = AllianceService.AlliancNewestMemberCount + AllianceService.AllianceJoinApplicationCount;
		newRequestObj.SetActive(0 < newCount);
		newRequestBadge.Value = newCount;

		if (0 < AllianceService.NewRevengeCount)
		{
			revengeCountObj.SetActive(true);
			revengeCountBadge.Value = AllianceService.NewRevengeCount;
		}
		else
		{
			revengeCountObj.SetActive(false);
		}

		// Leaders see recruit settings, dissolve and rename, with an active emblem button, and
		// everyone else sees member settings and leave. The parent grid is repositioned because
		// the set of visible buttons changed.
		scoutSettingButton.SetActive(isLeader);
		memberSettingButton.SetActive(!isLeader);
		dissolveButton.SetActive(isLeader);
		leaveButton.SetActive(!isLeader);
		emblemButton.isEnabled = isLeader;
		reNameButton.SetActive(isLeader);

		scoutSettingButton.transform.parent.GetComponent<UISmartGrid>().Reposition();

		leaderLabel.text = alliance.MasterPerson.Name;
		countryFlagSprite.spriteName = alliance.Country.SymbolGraphic; //国旗の読み込み
		// Any open name edit is closed, and both name fields are reset to the alliance's stored
		// name.
		aoeNameInput.gameObject.SetActive(false);
		SetNameLabels(alliance.Name);
	}

	private void RefreshAllianceInfo()
	{
		// Setting -1 makes the next Update raise it to 0, and 0 % frameTick is 0, so a board
		// refetch runs on the very next frame.
		frameCount = -1;
		InitAllianceProfile(Model.Instance.D.AllianceService.MyAlliance, bbsList);
	}

	public void OnRenameClick()
	{
		if (CanRename)
		{
			EnableInputLabel(true);
		}
		else
		{
			// When a rename is not allowed yet, the dialog fills in the remaining wait, formatted
			// by TimeFormat.RemainTime.
			string message = string.Format(Model.Instance.D.UIDicMapping.Get("ALLIANCE_ERROR_DIALOG_CANT_CHANGE_ALLIANCE_NAME_DES"), TimeFormat.RemainTime(Model.Instance.D.AllianceService.CanRenameRemainTime));
			UICommonDialog.Show(
				message,
				UICommonDialog.ButtonStyle.Positive,
				DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_CANT_CHANGE_ALLIANCE_NAME_OK"));
		}
	}

	public void OnAllianceNameSubmit()
	{
		EnableInputLabel(false);

		// SetNameLabels writes FinalText back into aoeNameInput.value, so the unchanged-name check
		// below and the value sent by SaveName both use the checked text, not the raw input. If it
		// equals the stored name, nothing more happens.
		var namingStatusResult = Model.Instance.D.TextService.GetNamingStatus(aoeNameInput.value);
		SetNameLabels(namingStatusResult.FinalText);

		if (Model.Instance.D.AllianceService.MyAlliance.Name == aoeNameInput.value)
		{
			return;
		}

		// SHORT and NGWORD both stop the rename, and dismissing the dialog restores the stored
		// name. The NG-word message is formatted with the word that was found.
		if (namingStatusResult.Status == TextStatus.SHORT)
		{
			UICommonDialog.Show(
				DMUtility.GetDicMappedString("INPUT_DIALOG_SHORTAGE_DES"),
				UICommonDialog.ButtonStyle.Positive,
				DMUtility.GetDicMappedString("INPUT_DIALOG_SHORTAGE_OK"),
				delegate(int index)
				{
					SetNameLabels(Model.Instance.D.AllianceService.MyAlliance.Name);
				});
			return;
		}

		if (namingStatusResult.Status == TextStatus.NGWORD)
		{
			UICommonDialog.Show(
				string.Format(DMUtility.GetDicMappedString("INPUT_DIALOG_NGWORD_DES"), namingStatusResult.IncludedNgWord),
				UICommonDialog.ButtonStyle.Positive,
				DMUtility.GetDicMappedString("INPUT_DIALOG_NGWORD_OK"),
				delegate(int index)
				{
					SetNameLabels(Model.Instance.D.AllianceService.MyAlliance.Name);
				});
			return;
		}

		// On overflow the label's processedText replaces the input value, so the name that is
		// later confirmed is the text the label actually shows. If that equals the stored name,
		// the callback stops before the confirm dialog.
		if (aoeNameInput.IsOverflow)
		{
			SetNameLabels(aoeNameInput.label.processedText);
			UICommonDialog.Show(
				DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS"),
				UICommonDialog.ButtonStyle.Positive,
				DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS_OK"),
				delegate(int index)
				{
					if (aoeNameInput.value == Model.Instance.D.AllianceService.MyAlliance.Name)
					{
						return;
					}
					ShowAllianceNameChangeConfirmDialog();
				});
		}
		else
		{
			ShowAllianceNameChangeConfirmDialog();
		}
	}

	private void ShowAllianceNameChangeConfirmDialog()
	{
		// Negative is passed before Positive, and the chosen index goes to SaveName.
		UICommonDialog.Show(
			DMUtility.GetDicMappedString("ALLIANCE_DIALOG_ALLIANCE_NAME_CHANGE_ATTENTION_DES"),
			UICommonDialog.ButtonStyle.Negative,
			DMUtility.GetDicMappedString("ALLIANCE_DIALOG_ALLIANCE_NAME_CHANGE_ATTENTION_NO"),
			UICommonDialog.ButtonStyle.Positive,
			DMUtility.GetDicMappedString("ALLIANCE_DIALOG_ALLIANCE_NAME_CHANGE_ATTENTION_OK"),
			SaveName);
	}

	private void SaveName(int index)
	{
		// Index 1 counts as confirming, and any other index restores the stored name. On success a
		// banner appears and then the rename button is dimmed. The new name sent is
		// aoeNameInput.value, and each error dialog restores the stored name once it is dismissed.
		if (index == 1)
		{
			Model.Instance.D.AllianceService.AllianceConfiguration( delegate
			{
				NotificationBanner.Show(
					Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_COMPLETE_CHANGE_ALLIANCE_NAME_DES"),
					delegate {reNameButton.GetComponent<UIButtonAOE>().SetBrightnessImmediate(false);},
					true);
			},
			OnNotInAlliance,
			OnNotMasterOfAlliance,
			delegate
			{
				UICommonDialog.Show(
					Model.Instance.D.UIDicMapping.Get("INPUT_DIALOG_SHORTAGE_DES"),
					UICommonDialog.ButtonType.Positive,
					delegate
					{
						SetNameLabels(Model.Instance.D.AllianceService.MyAlliance.Name);
					});
			},
			delegate
			{
				UICommonDialog.Show(
					Model.Instance.D.UIDicMapping.Get("ALLIANCE_ERROR_DIALOG_CANT_CHANGE_ALLIANCE_NAME_DES"),
					UICommonDialog.ButtonType.Positive,
					delegate
					{
						SetNameLabels(Model.Instance.D.AllianceService.MyAlliance.Name);
						reNameButton.GetComponent<UIButtonAOE>().SetBrightnessImmediate(false);
					});
			},
			delegate
			{
				UICommonDialog.Show(
					Model.Instance.D.UIDicMapping.Get("INPUT_DIALOG_NGWORD_DES"),
					UICommonDialog.ButtonType.Positive,
					delegate
					{
						SetNameLabels(Model.Instance.D.AllianceService.MyAlliance.Name);
					});
			},
			true,
			aoeNameInput.value);
		}
		else
		{
			SetNameLabels(Model.Instance.D.AllianceService.MyAlliance.Name);
		}
	}

	private void EnableInputLabel(bool flg)
	{
		// Sound is muted while the name is edited and comes back when editing ends.
		SoundManager.CanPlaySound = !flg;

		// While editing, the input, its collider and its selection are on and the static name
		// label is hidden; false reverses all four.
		aoeNameInput.gameObject.SetActive(flg);
		aoeNameInput.GetComponent<BoxCollider>().enabled = flg;
		aoeNameInput.isSelected = flg;
		allianceNameInfoLabel.gameObject.SetActive(!flg);
	}

	private void SetNameLabels(string name)
	{
		aoeNameInput.value = name;
		allianceNameInfoLabel.text = name;
	}

	public void OnChangeEmblemClick()
	{
		BasicAllianceListUI.ShowAllianceEmblem();
	}

	public void OnRankingClick()
	{
		BasicAllianceListUI.ShowAllianceRanking();
	}

	public void OnMemberClick()
	{
		BasicAllianceListUI.ShowAllianceMemberList();
	}

	public void OnBBSClick()
	{
		BasicAllianceListUI.ShowBbsBoard();
	}

	public void OnRevengeClick()
	{
		BasicAllianceListUI.ShowAllianceRevengeBoard();
	}

	public void OnDonationClick()
	{
		BasicAllianceListUI.ShowAllianceContribution(AllianceContributionCtrl.Tabs.Contribute);
	}

	public void OnLeaveClick()
	{
		UICommonDialog.Show(
			Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_CONFIRM_RESIGN_DES"),
			UICommonDialog.ButtonStyle.Negative,
			Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_CONFIRM_RESIGN_NO"),
			UICommonDialog.ButtonStyle.Positive,
			Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_CONFIRM_RESIGN_OK"),
			delegate(int index)
			{
				// Only the second, Positive button leaves. LeaveAlliance's third callback is
				// treated like success, its second does nothing, and its fourth shows the
				// remaining wait before leaving is allowed.
				if (index == (int)UICommonDialog.ButtonIndex.Second)
				{
					Model.Instance.D.AllianceService.LeaveAlliance(
						OnLeaveSuccess,
						delegate {},
						delegate {OnLeaveSuccess();},
						delegate
						{
							UICommonDialog.Show(string.Format(
								DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_TIME_LIMIT_SECESSION_DES"),
								TimeFormat.RemainTime(Model.Instance.D.AllianceService.CanLeaveRemainTime)),
								UICommonDialog.ButtonStyle.Positive,
								DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_TIME_LIMIT_SECESSION_OK"));
						});
				}
			});
	}

	private void OnLeaveSuccess()
	{
		// The scene stack is popped to the root only after the banner's callback runs.
		NotificationBanner.Show(
			Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_COMPLETE_RESIGN_DES"),
			delegate {UISceneManager.Instance.RemoveUntilRoot();},
			true);
	}

	public void OnRecuitSettingClick()
	{
		AllianceRecruitSetting.Show();
	}

	public void OnDissolveClick()
	{
		// Dissolving needs two confirmations, and each needs the second button before
		// DissolveAlliance is called.
		UICommonDialog.Show(
			Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_CONFIRM_BREAK_UP_DES"),
			UICommonDialog.ButtonStyle.Negative,
			Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_CONFIRM_BREAK_UP_NO"),
			UICommonDialog.ButtonStyle.Positive,
			Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_CONFIRM_BREAK_UP_OK"),
			delegate(int index)
			{
				if (index == (int)UICommonDialog.ButtonIndex.Second)
				{
					UICommonDialog.Show(
						Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_CONFIRM_AGAIN_BREAK_UP_DES"),
						UICommonDialog.ButtonStyle.Negative,
						Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_CONFIRM_AGAIN_BREAK_UP_NO"),
						UICommonDialog.ButtonStyle.Positive,
						Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_CONFIRM_AGAIN_BREAK_UP_OK"),
						delegate(int ButtonIndex)
						{
							if (ButtonIndex == (int)UICommonDialog.ButtonIndex.Second)
							{
								Model.Instance.D.AllianceService.DissolveAlliance(delegate
								{
									NotificationBanner.Show(
										Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_COMPLETE_BREAK_UP_DES"),
										delegate {UISceneManager.Instance.RemoveUntilRoot();},
										true);
								},
								OnNotInAlliance,
								OnNotMasterOfAlliance);
							}
						});
				}
			});
	}

	/// <summary>
	/// Static so that Show and the service callbacks can use it without an instance. After the
	/// dialog is dismissed it clears the alliance cache and returns to the root screen.
	/// </summary>
	public static void OnNotInAlliance()
	{
		UICommonDialog.Show(
			DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_NOT_FOUND_DES"),
			UICommonDialog.ButtonStyle.Positive,
			DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_NOT_FOUND_OK"),
			delegate(int index)
			{
				Model.Instance.D.AllianceService.ClearAllianceCache();
				UISceneManager.Instance.RemoveUntilRoot();
			});
	}

	/// <summary>
	/// Follows the same flow as OnNotInAlliance, but with the not-leader message.
	/// </summary>
	public static void OnNotMasterOfAlliance()
	{
		UICommonDialog.Show(
			DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_NOT_LEADER_DES"),
			UICommonDialog.ButtonStyle.Positive,
			DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_NOT_LEADER_OK"),
			delegate(int index)
			{
				Model.Instance.D.AllianceService.ClearAllianceCache();
				UISceneManager.Instance.RemoveUntilRoot();
			});
	}

	public enum ShowErrorStatus
	{
		NO_EMBASSY,
		NO_ALLIANCE,
	}

	/// <summary>
	/// Keeps count of outstanding loads: each request adds to required, each completion adds to
	/// done, and the indicator finishes when they are equal.
	/// </summary>
	public class PreloadCommand : ILoadingIndicatorCommand
	{
		private int required = 0;
		private int done     = 0;

		public PrivateAlliance              allianceRes;
		public IList<AllianceBbs>           bbsLists;

		///////////////////////////////////////////////
		// → ILoadingIndicatorCommand

		public bool isDone
		{
			get {return done == required;}
		}

		public void Process()
		{
			// A resource already held is reserved and not counted, so with both cached only the
			// alliance info and thumbnails are waited on.
			if (!ResourceManager.ReserveIfContains("ui-background.unity3d|bg-window-hero"))
			{
				required++;
				ResourceManager.AddLoadRequest<Texture2D>(
					"ui-background.unity3d|bg-window-hero",
					Daughters.PriorityEnum.Asynchronous,
					Daughters.LifeTimeEnum  .OnLevelChange,
					LoadComplete);
			}

			if (!ResourceManager.ReserveIfContains("Prefabs/Atlas/ui-EmblemAtlas"))
			{
				required++;
				ResourceManager.AddLoadRequest<GameObject>(
					"Prefabs/Atlas/ui-EmblemAtlas",
					Daughters.PriorityEnum.Asynchronous,
					Daughters.LifeTimeEnum.OnLevelChange,
					LoadComplete);
			}

			// アライアンス一覧取得できたら、bbsListを取得する。
			required += 2;
			// The two units counted just above are one for the alliance info and one for the board
			// list. The board unit is completed on success and on failure alike, so a failed board
			// fetch leaves bbsLists null and the profile starts with no activity cells.
			Model.Instance.D.AllianceService.GetAllianceInfo(
				delegate(PrivateAlliance alliance, IList<AllianceMemberWithPersonInfo> memberList)
				{
					allianceRes = alliance;
					LoadComplete(null, null);

					Model.Instance.D.AllianceService.GetLatestBbsMessageList(
						delegate(IList<AllianceBbs> bbsList)
						{
							bbsLists = bbsList;
							LoadComplete(null, null);
						},
						delegate
						{
							LoadComplete(null, null);
						});
				});

			required++;
			// The thumbnail load adds its own unit, and its callback increments done directly.
			LoadThumbnailHelper.Load(
				delegate()
				{
					done++;
				});
		}

		// → ILoadingIndicatorCommand
		///////////////////////////////////////////////

		private void LoadComplete(
			System.Type type,
			string      name)
		{
			// Matches the load-request callback signature and ignores its arguments, so the
			// service callbacks call it with nulls.
			done++;
		}
	}
}

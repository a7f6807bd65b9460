/*
 * Builds and runs a profile screen for the current player, another player, or a battle NPC. Show
 * first loads the profile and avatar texture through LoadCommand behind the loading indicator and
 * adds the screen only if a person came back. ShowNPC builds a person from master data and adds
 * the screen at once. Both paths end in Setup, which stores the person, alliance and mode and then
 * fills every widget; isMe and mode decide which controls appear. Click handlers call the player,
 * alliance and friend services and show dialogs, and alliance actions set needCloseProfile so that
 * OnActive removes the screen when it becomes active again.
 */
using DataModel;
using Sisters;
using System;
using UnityEngine;

public class Profile : UISceneNode
{
	#region visual common

	[SerializeField] UILabel NameLabel;
	[SerializeField] GameObject NameEditArea;
	[SerializeField] UILabel NameEditLabel;
	[SerializeField] UIInputAOE NameEditInput;
	[SerializeField] UIButtonAOE NameEditButton;

	[SerializeField] GameObject FBIcon;

	[SerializeField] UITextureAdvance AvatarTex;
	[SerializeField] UISprite AvatarChangeableIcon;

	[SerializeField] UILabel LevelLabel;
	[SerializeField] GameObject ExpArea;
	[SerializeField] UILabel ExpLabel;
	[SerializeField] GameObject LvVerticalLine;

	[SerializeField] GameObject TitleArea;
	[SerializeField] TitleRibbon TitleRibbon;
	[SerializeField] GameObject TitleButton;
	/// <summary>
	/// Marker turned on by OnActive when the own player holds at least one unread title.
	/// </summary>
	[SerializeField] GameObject newIcon;

	[SerializeField] UISprite CivSprite;
	[SerializeField] UILabel CivNameLabel;
	[SerializeField] UILabel CivAgeValueLabel;
	[SerializeField] UILabel CivLvValueLabel;

	[SerializeField] UISprite TierSprite;
	[SerializeField] UISprite TierIconSprite;
	[SerializeField] UILabel TierLabel;
	[SerializeField] UIWidget TierWidget;
	[SerializeField] UISmartGrid TierGrid;

	[SerializeField] GameObject AllianceInfoArea;
	[SerializeField] UISprite AllianceIcon;
	[SerializeField] UISprite AllianceCountryFlagSprite;
	[SerializeField] UILabel AllianceNameLabel;
	[SerializeField] UILabel AllianceLvLabel;
	[SerializeField] UILabel AllianceMemberLabel;
	[SerializeField] GameObject AllianceButton;
	[SerializeField] GameObject NotjoinText;

	[SerializeField] GameObject FooterArea;
	[SerializeField] UISmartGrid FooterGrid;
	[SerializeField] GameObject cityButton;
	[SerializeField] GameObject allianceMemberDismissButton;
	[SerializeField] GameObject allianceLeaderTransferButton;
	[SerializeField] GameObject allianceRequestRejectButton;
	[SerializeField] GameObject allianceRequestApprovalButton;
	[SerializeField] GameObject revengeButton;
	/// <summary>
	/// Shown only in REVENGE_WIN mode, filled with the challenger's name.
	/// </summary>
	[SerializeField] UILabel revengeWinLabel;
	[SerializeField] GameObject friendRequestButton;
	[SerializeField] GameObject friendApprovalButton;
	[SerializeField] GameObject friendRemoveButton;

	#endregion visual common

	// Revenge
	private IAllianceRevengeInformation revengeInfo;

	#region member state
	/// <summary>
	/// Replaced by UpdateAvatar after an avatar change; its name and title_m_id are also edited in
	/// place after a rename or title change, so the close callback sees the edited person.
	/// </summary>
	Sisters.OtherPerson person;
	Sisters.OtherAlliance alliance;
	Profile.Mode mode = Profile.Mode.NORMAL;
	/// <summary>
	/// True when the shown person's ID equals the current player's ID; gates name, avatar and title
	/// editing and hides the footer.
	/// </summary>
	bool isMe;
	bool isSubRoot;
	bool isFromAllianceMember;
	bool isFromAllianceApproval;
	#endregion

	/// <summary>
	/// Set inside the completion of the banner shown after a successful alliance action; OnActive
	/// reads it to close this screen.
	/// </summary>
	private bool needCloseProfile = false;
	/// <summary>
	/// Invoked with the person by the close override installed in Setup.
	/// </summary>
	Action<OtherPerson> onCloseCallback;

	// プロフィールを表示する。
	public static void Show(int personId, bool isSubRoot, Mode mode = Mode.NORMAL, Action<OtherPerson> callback = null, IAllianceRevengeInformation revengeInfo = null)
	{
		// Both locals are captured by the load callback and by the completion lambda, which is how
		// the loaded data reaches Setup.
		OtherPerson person = null;
    	OtherAlliance alliance = null;
        Transition transition;
        // Opened as a sub root the screen fades in; otherwise it slides in from the bottom.
        if (isSubRoot)
        {
            transition = new TransitionFade();
        }
        else
        {
            transition = new TransitionBottom();
        }

		// The profile and the avatar texture are loaded behind the loading indicator first. The
		// screen is added only when that command reports done with a person loaded, and Setup then
		// gets the person and alliance captured here.
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(new LoadCommand(personId, (loadPerson, loadAlliance) => {
			person = loadPerson;
			alliance = loadAlliance;
		}), () => {
			// LoadCommand's failure path only counts the command as done without calling the load
			// callback, so person stays null and no screen is added.
			if (person == null) {
				return;
			}
			UISceneManager.Instance.AddScreen("Prefabs/Profile/Profile", transition, Daughters.CategoryEnum.Profile,
				(GameObject go) => {
					go.GetComponent<Profile>().Setup(person, alliance, mode, isSubRoot, callback, revengeInfo);
				});
		});
	}

	// リベンジプロフィールを表示する。
	public static void ShowRevenge(IAllianceRevengeInformation revengeInfo)
	{
		// A won revenge opens in REVENGE_WIN (win label in the footer); any other status opens in
		// REVENGE (revenge button).
		var mode = revengeInfo.Status == RevengeStatus.win ? Mode.REVENGE_WIN : Mode.REVENGE;
		// Opens the rival's profile, never as a sub root and with no close callback; revengeInfo
		// is passed on so the footer and OnClickRevenge can read it.
		Show(revengeInfo.RivalPerson.ID, false, mode, null, revengeInfo);
	}

	// NPCプロフィールを表示する。
	public static void ShowNPC(int battleNPCMasterId, bool isSubRoot, Mode mode = Mode.NORMAL, Action<OtherPerson> callback = null)
	{
		BattleNPCMaster npcMaster = DataModelImplements.G.battleMRepos.GetBattleNPCMaster(battleNPCMasterId);
		// The NPC person gets ID 0, which SetFooterButtons checks to skip the friend lookup; no
		// loading indicator is used, and the avatar still loads through ShowAvatar in Setup.
		OtherPerson person = new OtherPerson(0, npcMaster.name, npcMaster.level, npcMaster.title_m_id, npcMaster.civilization_m_id, npcMaster.civilization_age, npcMaster.civilization_level, 0, SnsType.no_sns, npcMaster.icon_hero_m_id, 0, npcMaster.tier_class_m_id);
		// NPCs have no alliance, so Setup shows the not-joined text.
		OtherAlliance alliance = null;
        Transition transition;
        if (isSubRoot)
        {
            transition = new TransitionFade();
        }
        else
        {
            transition = new TransitionBottom();
        }
        UISceneManager.Instance.AddScreen("Prefabs/Profile/Profile", transition, Daughters.CategoryEnum.Profile,
			(GameObject go) => {
				go.GetComponent<Profile>().Setup(person, alliance, mode, isSubRoot, callback);
			});
	}

	/// <summary>
	/// Stores all state before touching widgets, since SetupNameEditButton, ShowAvatar and
	/// SetFooterButtons read these fields.
	/// </summary>
	void Setup(OtherPerson person, OtherAlliance alliance, Mode mode, bool isSubRoot, Action<OtherPerson> callback = null, IAllianceRevengeInformation revengeInfo = null)
	{
		this.person = person;
		this.alliance = alliance;
		this.mode = mode;
		this.isMe = Model.Instance.D.PlayerService.ID == this.person.ID;
		this.isSubRoot = isSubRoot;
		this.needCloseProfile = false;
		this.onCloseCallback = callback;
		this.revengeInfo = revengeInfo;

		// The close button removes the screen, clears the override so it runs once, and then
		// reports this.person, which by then holds any edits made on this screen.
		buttonCloseOverride = () => {
			UISceneManager.Instance.RemoveScreen(false);
			buttonCloseOverride = null;

			if (onCloseCallback != null) {
				onCloseCallback(this.person);
			}
		};

		var playerService = Model.Instance.D.PlayerService;

		NameLabel.text = this.person.Name;
		// The input starts from the current name so an edit begins from it.
		NameEditInput.value = this.person.Name;
		if (isMe)
		{
			NameLabel.gameObject.SetActive (false);
			NameEditArea.SetActive (true);
			NameEditLabel.text = this.person.Name;
			SetupNameEditButton ();
			// The avatar's collider makes it clickable only on the own profile; OnClickAvatar also
			// checks isMe.
			AvatarTex.GetComponent<BoxCollider> ().enabled = true;
		}
		else
		{
			NameLabel.gameObject.SetActive (true);
			NameEditArea.SetActive (false);
			AvatarTex.GetComponent<BoxCollider> ().enabled = false;
		}

		FBIcon.SetActive (false);

		ShowAvatar ();
		AvatarChangeableIcon.enabled = isMe;

		LevelLabel.text = this.person.level.ToString ();
		if (isMe)
		{
			ExpArea.SetActive (true);
			LvVerticalLine.SetActive (true);
			// The right side is the exp threshold of the next level, got by adding the remaining
			// NextExp, clamped at 0, to the current Exp. Example: Exp 120 and NextExp 80 give "120
			// / 200"; NextExp -5 gives "120 / 120".
			ExpLabel.text = string.Format("{0} / {1}", playerService.Exp, (playerService.NextExp<0?0:playerService.NextExp)+playerService.Exp);
		}
		else
		{
			ExpArea.SetActive (false);
			LvVerticalLine.SetActive (false);
		}

		TitleArea.SetActive (true);
		TitleRibbon.Setup (this.person.Title, true);
		if (isMe)
		{
			TitleButton.SetActive (true);
		}
		else
		{
			TitleButton.SetActive (false);
		}

		CivSprite.spriteName = DMUtility.CivilizationToIconName (this.person.MainCivilizationID, 0);
		CivNameLabel.text = this.person.Civilization.Name;
		CivAgeValueLabel.text = DMUtility.AgeToRomanNum (this.person.Age);
		CivLvValueLabel.text = this.person.main_civilization_level.ToString ();

		TierSprite.spriteName = this.person.TierLargeSpriteName;
		TierLabel.text = this.person.TierText;
		TierIconSprite.spriteName = this.person.TierLargeIconSpriteName;
		// The tier widget is sized to the icon width plus the label width after the text is set,
		// with the tier sprite's height. Example: icon 40 and label 90 give width 130; the grid is
		// then laid out again.
		int tierWidth = TierIconSprite.width + TierLabel.width;
		TierWidget.SetDimensions (tierWidth, TierSprite.height);
		TierGrid.Reposition ();

		if (this.alliance == null)
		{
			AllianceInfoArea.SetActive (false);
			NotjoinText.SetActive (true);
		}
		else
		{
			AllianceInfoArea.SetActive (true);
			NotjoinText.SetActive (false);
			AllianceIcon.spriteName = this.alliance.CurrentEmblem.graphic;
			AllianceCountryFlagSprite.spriteName = this.alliance.Country.SymbolGraphic;
			AllianceNameLabel.text = this.alliance.Name;
			AllianceLvLabel.text = this.alliance.Level.ToString ();
			AllianceMemberLabel.text = this.alliance.MemberCount.ToString ();
			// The alliance button is hidden in the leader and member modes and shown in every
			// other mode, pending included.
			if (this.mode == Mode.ALLIANCE_LEADER || this.mode == Mode.ALLIANCE_MEMBER) {
				AllianceButton.SetActive (false);
			} else {
				AllianceButton.SetActive (true);
			}
		}

		// Runs last because it depends on mode and isMe, both set above.
		SetFooterButtons ();
	}

	void SetupNameEditButton()
	{
		var playerService = Model.Instance.D.PlayerService;
		// Only dims or brightens the button; a click still reaches OnClickEditName, which checks
		// again and shows the wait dialog.
		var isEnabled = playerService.CanUpdateName();
		NameEditButton.SetBrightnessImmediate(isEnabled);
	}

	void SetFooterButtons()
	{
		// The own profile has no footer actions.
		if (isMe) {
			FooterArea.SetActive (false);
			return;
		}

		FooterArea.SetActive (true);
		// Every footer control is hidden first so that each mode turns on only its own set; the
		// friend handlers call this method again, and this reset keeps old buttons from staying
		// on.
		cityButton.SetActive (false);
		allianceRequestRejectButton.SetActive (false);
		allianceRequestApprovalButton.SetActive (false);
		allianceMemberDismissButton.SetActive (false);
		allianceLeaderTransferButton.SetActive (false);
		revengeButton.SetActive (false);
		revengeWinLabel.gameObject.SetActive (false);
		friendRequestButton.SetActive (false);
		friendApprovalButton.SetActive (false);
		friendRemoveButton.SetActive (false);

		switch (mode) {
		case Mode.NORMAL:
			cityButton.SetActive (true);
			// The friend action beside the city button follows what the player is to this person.
			if (person.ID == 0) {
				break;
			}
			// The friend type arrives asynchronously, so the grid is laid out again in the
			// callback. At most one of the three buttons is shown: OTHER, APPROVAL or FRIEND; any
			// other type leaves all three hidden.
			Model.Instance.D.FriendService.GetFriendType (person.ID, type => {
				friendRequestButton.SetActive (type == FriendType.OTHER);
				friendApprovalButton.SetActive (type == FriendType.APPROVAL);
				friendRemoveButton.SetActive (type == FriendType.FRIEND);
				FooterGrid.Reposition ();
			});
			break;
		case Mode.ALLIANCE_LEADER:
			allianceMemberDismissButton.SetActive (true);
			allianceLeaderTransferButton.SetActive (true);
			FooterGrid.Reposition ();
			break;
		case Mode.ALLIANCE_PENDING: 
			allianceRequestRejectButton.SetActive (true);
			allianceRequestApprovalButton.SetActive (true);
			FooterGrid.Reposition ();
			break;
		// The revenge modes do not lay out the grid again. ALLIANCE_MEMBER has no case, so its
		// footer area is visible with every button hidden.
		case Mode.REVENGE: 
			revengeButton.SetActive (true);
			break;
		case Mode.REVENGE_WIN: 
			revengeWinLabel.gameObject.SetActive (true);
			var revengeSuccessTextKey = DMUtility.GetDicMappedString ("REVENGE_PROFILE_REVENGE_SUCCESS_NAME");
			// Reads revengeInfo, which ShowRevenge always supplies for this mode.
			revengeWinLabel.text = string.Format(revengeSuccessTextKey, revengeInfo.ChallengePerson.Name);
			break;
		}
	}

    public override string Name
    {
        get
        {
            return "PROFILE_MAIN_TITLE";
        }
    }

    public override UISceneAttributes Attributes
    {
        get
        {
            // Every profile has a close button and gets SubRoot when opened as one. The own
            // profile adds the resources UI with a weak header and frame; others get a strong
            // header and frame.
            var a = UISceneAttributes.ButtonClose;
            if (isSubRoot)
            {
                a |= UISceneAttributes.SubRoot;
            }
            if (isMe)
            {
                return a | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
            }
            return a | UISceneAttributes.StrongHeader | UISceneAttributes.StrongFrame;
        }
    }

	protected override void OnActive ()
	{
		base.OnActive ();

		newIcon.SetActive(false);

		// Stops at the first unread owned title, since one is enough to show the marker.
		if (isMe) {
			var ownTitles = Model.Instance.D.PlayerService.OwningTitles;

			foreach (var t in ownTitles) {
				var isRead = Model.Instance.D.PlayerService.IsTitleRead(t.id);

				if (!isRead) {
					newIcon.SetActive(true);
					break;
				}
			}
		}

		// The flag is cleared before the removal so the screen is removed only once.
		if (needCloseProfile) {
			needCloseProfile = false;
			UISceneManager.Instance.RemoveScreen(false);
		}
	}

	public bool IsAllianceRelated
	{
		get
		{
			// Pending join requests count as alliance related, unlike the NORMAL and revenge
			// modes.
			return mode == Mode.ALLIANCE_LEADER || mode == Mode.ALLIANCE_MEMBER || mode == Mode.ALLIANCE_PENDING;
		}
	}

	/// <summary>
	/// NORMAL is also the field's initial value before Setup runs.
	/// </summary>
	public enum Mode {
		NORMAL = 0,
		ALLIANCE_LEADER,
		ALLIANCE_MEMBER,
		ALLIANCE_PENDING,
		REVENGE_WIN,
		REVENGE,
	}

	#region ILoadingIndicatorCommand

	/// <summary>
	/// Counts one step: the profile request with its avatar texture, or the profile failure. isDone
	/// becomes true when done reaches 1.
	/// </summary>
	private class LoadCommand : ILoadingIndicatorCommand {
		int done = 0, required = 1;
		int personId;
		Action<OtherPerson, OtherAlliance> callback;

		public LoadCommand(int personId, Action<OtherPerson, OtherAlliance> callback){
			this.personId = personId;
			this.callback = callback;
		}
		public bool isDone { get { return done == required; } }
		public void Process(){
			// On success the avatar texture is loaded first, and the callback runs before done is
			// raised, so Show's locals are filled before the indicator sees the command as done.
			// On failure only done is raised.
			Model.Instance.D.PlayerService.GetProfile(personId, (person, alliance)=>{
				LoadPlayerIconGraphic(person.IconGraphic, () => {
					callback(person, alliance);
					done++;
				});
			}, ()=>{
				done++;
			});
		}

		private void LoadPlayerIconGraphic(string graphic, System.Action callback){
			// Uses the same "bundle|graphic" key form as ShowAvatar.
			string name = String.Format("{0}|{1}", DMUtility.HeroSpriteToAssetBundle(graphic), graphic);

			// A texture already held calls back at once instead of queuing a load.
			if(ResourceManager.ReserveIfContains(name)) {
				callback();
				return;
			}

			ResourceManager.AddLoadRequest<Texture2D>(name, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, (Type type, string name_) => {
				callback();
			});
		}

	}

	/// <summary>
	/// required starts at 0 and Process raises it to 1, so isDone reports true before Process runs
	/// and false until UpdateProfile's completion raises count.
	/// </summary>
	public class RenameCommand : ILoadingIndicatorCommand {
		int count = 0, required = 0;
		string name;

		public RenameCommand(string name){
			this.name = name;
		}

		public bool isDone { get { return required == count; } }

		public void Process(){
			required++;
			Model.Instance.D.PlayerService.UpdateProfile(name, null, () => {
				count ++;
			});
		}
	}

	#endregion ILoadingIndicatorCommand

	#region onClick

	public void OnClickEditName()
	{
		if (!Model.Instance.D.PlayerService.CanUpdateName()) {
			OnClickEditNameDisabled ();
			return;
		}

		// Sound stays off while the input has focus; OnSubmit turns it back on.
		SoundManager.CanPlaySound = false;
		// The collider lets the input take focus; OnSubmit disables it again.
		NameEditInput.GetComponent<BoxCollider>().enabled = true;
		NameEditInput.isSelected = true;
	}

	public void OnSubmit()
	{
		SoundManager.CanPlaySound = true;

		NameEditInput.label = NameEditLabel;
		NameEditInput.GetComponent<BoxCollider>().enabled = false;
		NameEditInput.GetComponent<UISprite>().enabled = false; 

		// The naming service decides the status and gives a final text that is written back into
		// the input before any check.
		var namingStatus = Model.Instance.D.TextService.GetNamingStatus(NameEditInput.value);
		NameEditInput.value = namingStatus.FinalText;
		// Submitting the current name does nothing further.
		if (NameEditInput.value == Model.Instance.D.PlayerService.Name) {
			return;
		}

		switch (namingStatus.Status) {
		case TextStatus.AVAILABLE:
			// An available name that overflows the input gets an error dialog. The next line runs
			// right after Show returns, before OK is tapped, so the input already holds the
			// label's shortened text when the dialog callback compares it and asks for
			// confirmation.
			if (NameEditInput.IsOverflow) {
				var errorText = DMUtility.GetDicMappedString ("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS");
				var okText = DMUtility.GetDicMappedString ("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS_OK");
				UICommonDialog.Show (
					errorText, 
					UICommonDialog.ButtonStyle.Positive,
					okText, 
					(int index) => {
						if (NameEditInput.value == Model.Instance.D.PlayerService.Name)
						{
							return;
						}
						ShowNameChangeConfirmDialog();
					}, 
					true
				);
				NameEditInput.value = NameEditInput.label.processedText;

			} else {
				ShowNameChangeConfirmDialog ();
			}
			break;
		// A too-short name is discarded and the input is reset to the current name once the dialog
		// is closed.
		case TextStatus.SHORT:
			var shortText = DMUtility.GetDicMappedString ("INPUT_DIALOG_SHORTAGE_DES");
			var shortOk = DMUtility.GetDicMappedString ("INPUT_DIALOG_SHORTAGE_OK");
			UICommonDialog.Show (
				shortText, 
				UICommonDialog.ButtonStyle.Positive,
				shortOk, 
				(int index) => {
					NameEditInput.value = Model.Instance.D.PlayerService.Name;
				}, 
				true
			);
			break;
		case TextStatus.NGWORD:
			var blockedText = DMUtility.GetDicMappedString ("INPUT_DIALOG_NGWORD_DES");
			var blockedOk = DMUtility.GetDicMappedString ("INPUT_DIALOG_NGWORD_OK");
			// The message is formatted with the blocked word the naming service found.
			UICommonDialog.Show (
				String.Format(blockedText, namingStatus.IncludedNgWord), 
				UICommonDialog.ButtonStyle.Positive,
				blockedOk, 
				(int index) => {
					NameEditInput.value = Model.Instance.D.PlayerService.Name;
				}, 
				true
			);
			break;
		}
	}

	private void ShowNameChangeConfirmDialog(){
		var confirmText = DMUtility.GetDicMappedString ("PROFILE_DIALOG_PLAYER_NAME_CHANGE_CONFIRM_DES");
		var confirmNo = DMUtility.GetDicMappedString ("PROFILE_DIALOG_PLAYER_NAME_CHANGE_CONFIRM_NO");
		var confirmYes = DMUtility.GetDicMappedString ("PROFILE_DIALOG_PLAYER_NAME_CHANGE_CONFIRM_YES");
		UICommonDialog.Show (
			String.Format(confirmText, NameEditInput.value), 
			UICommonDialog.ButtonStyle.Negative,
			confirmNo, 
			UICommonDialog.ButtonStyle.Positive,
			confirmYes,
			(int index) => {
				// Index 1 is the Yes button; any other answer restores the current name in the
				// input.
				if (index == 1) {
					UISceneManager.Instance.ProcessLoadingIndicatorCommand (
						new RenameCommand (NameEditInput.value), 
						() => {
							// The local person takes the name from the player service after the
							// rename, so the close callback reports the new name; the button's dim
							// state is refreshed as the rename may start a wait.
							person.name = Model.Instance.D.PlayerService.Name;
							SetupNameEditButton();
							var nameCompleteText = DMUtility.GetDicMappedString ("PROFILE_DIALOG_PLAYER_NAME_CHANGE_COMPLETE_DES");
							NotificationBanner.Show (String.Format(nameCompleteText, NameEditInput.value));
						}
					);
				} else {
					NameEditInput.value = Model.Instance.D.PlayerService.Name;
				}
			},
			true
		);
	}

	public void OnClickEditNameDisabled()
	{
		var playerService = Model.Instance.D.PlayerService;
		// The wait dialog shows the seconds left until renaming is allowed, formatted as a
		// remaining time.
		var remainingTimeText = TimeFormat.RemainTime(playerService.RemainingSecondsUntilRenamable);
		var dialogDescriptionText = DMUtility.GetDicMappedString ("PROFILE_DIALOG_PLAYER_NAME_CHANGE_ERROR_DES");
		var dialogConfirmText = DMUtility.GetDicMappedString ("PROFILE_DIALOG_PLAYER_NAME_CHANGE_ERROR_OK");
		UICommonDialog.Show(
			String.Format(dialogDescriptionText, remainingTimeText), 
			UICommonDialog.ButtonStyle.Positive, 
			dialogConfirmText,
			null,
			true
		);
	}

	public void OnClickAvatar()
	{
		if (!isMe) {
			return;
		}
		// The avatar picker returns an updated person, which replaces the stored one and reloads
		// the picture.
		HeroListScreen.ShowAvatarSelect ((otherPerson) => {
			UpdateAvatar(otherPerson);
		});
	}

	private void UpdateAvatar(OtherPerson person)
	{
		this.person = person;
		ShowAvatar ();
	}

	private void ShowAvatar()
	{
		var filename = person.IconGraphic;
		var assetBundle = DMUtility.HeroSpriteToAssetBundle(filename);
		// Texture key in the form "bundle|graphic"; the callback sets both the texture and its
		// Key.
		var key = String.Format("{0}|{1}", assetBundle, person.IconGraphic);
		ResourceManager.AddLoadRequest<UnityEngine.Texture2D>(key, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange,
			(System.Type type, string name) => {
				AvatarTex.mainTexture = ResourceManager.Get<Texture2D>(name, Daughters.CategoryEnum.Default);
				AvatarTex.Key = person.IconGraphic;
			});
	}

	public void OnClickEditTitle()
	{
		UISceneManager.Instance.AddScreen("Prefabs/Profile/ProfileTitleList", Daughters.CategoryEnum.Profile,
			(GameObject go) => {
				go.GetComponent<ProfileTitleList>().Setup(UpdateTitle);
			});
	}

	private void UpdateTitle(Sisters.PersonTitleMaster title)
	{
		// Only the local person's title id changes here; the ribbon is redrawn from the chosen
		// title.
		person.title_m_id = title.id;
		TitleRibbon.Setup (title, true);
	}

	public void OnClickAlliance()
	{
		if (alliance == null) {
			return;
		}
		OtherAllianceProfile.Show (alliance);
	}

	public void OnClickCity()
	{
		if (isMe) {
			return;
		}
		// Switches the home view to this person's city.
		Home.HomeCtrl.Instance.ChangeOtherHome(person.ID);
	}

	public void OnClickAllianceMemberDismiss()
	{
		var confirmText = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_DELETE_MEMBER_DES");
		var confirmNo = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_DELETE_MEMBER_NO");
		var confirmYes = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_DELETE_MEMBER_OK");

		UICommonDialog.Show (
			String.Format(confirmText, person.Name), 
			UICommonDialog.ButtonStyle.Negative,
			confirmNo,
			UICommonDialog.ButtonStyle.Positive,
			confirmYes,
			(int index) => {
				// Index 0 is No. On success a banner is shown and, when it completes, the profile
				// is marked for closing. The second callback, the member already left, closes the
				// profile from its dialog. Not in an alliance and not the leader use the shared
				// handlers.
				if (index == 0) {
					return;
				}
				Model.Instance.D.AllianceService.ExpelAllianceMember(person.ID, () => {
					var completeText = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_COMPLETE_DELETE_MEMBER_DES");
					NotificationBanner.Show (completeText, () => {
						needCloseProfile = true;
					});
				}, () => {
					var nolongerResignText = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_DELETE_MEMBER_ALREADY_RESIGN_DES");
					var nolongerResignOk = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_DELETE_MEMBER_ALREADY_RESIGN_OK");
					UICommonDialog.Show (
						nolongerResignText, 
						UICommonDialog.ButtonStyle.Positive,
						nolongerResignOk,
						(int i) => {
							UISceneManager.Instance.RemoveScreen(false);
						}, 
						true
					);
				}, OnNotInAlliance, OnNotMasterOfAlliance);
			}, 
			true
		);
	}

	public void OnClickAllianceLeaderTransfer()
	{
		var confirmText = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_LEADER_REQUEST_DES");
		var confirmNo = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_LEADER_REQUEST_NO");
		var confirmYes = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_LEADER_REQUEST_OK");

		UICommonDialog.Show (
			String.Format(confirmText, person.Name), 
			UICommonDialog.ButtonStyle.Negative,
			confirmNo, 
			UICommonDialog.ButtonStyle.Positive,
			confirmYes,
			(int index) => {
				if (index == 0) {
					return;
				}
				// The failure callbacks after success show, in order, the betray, ban and
				// already-resigned texts; only the last closes the profile, while the first two
				// leave it open.
				Model.Instance.D.AllianceService.TransferLeadership(person.ID, () => {
					var completeText = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_COMPLETE_LEADER_REQUEST_DES");
					NotificationBanner.Show (completeText, () => {
						needCloseProfile = true;
					});
				}, () => {
					var betrayText = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_CANT_CHANGE_LEADER_BETRAY_DES");
					var betrayOk = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_CANT_CHANGE_LEADER_BETRAY_OK");
					UICommonDialog.Show (
						betrayText, 
						UICommonDialog.ButtonStyle.Positive,
						betrayOk,
						null, 
						true
					);
				}, () => {
					var cantChangeText = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_CHANGE_LEADER_BAN_DES");
					var cantChangeOk = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_CHANGE_LEADER_BAN_OK");
					UICommonDialog.Show (
						cantChangeText, 
						UICommonDialog.ButtonStyle.Positive,
						cantChangeOk,
						null, 
						true
					);
				}, () => {
					var alreadyResignText = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_CHANGE_LEADER_ALREADY_RESIGN_DES");
					var alreadyResignOk = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_CHANGE_LEADER_ALREADY_RESIGN_OK");
					UICommonDialog.Show (
						alreadyResignText, 
						UICommonDialog.ButtonStyle.Positive,
						alreadyResignOk,
						(int i) => {
							UISceneManager.Instance.RemoveScreen(false);
						}, 
						true
					);
				}, OnNotInAlliance, OnNotMasterOfAlliance);
			}, 
			true
		);
	}

	public void OnClickAllianceRequestReject()
	{
		var confirmText = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_REJECT_DES");
		var confirmNo = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_REJECT_NO");
		var confirmYes = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_REJECT_OK");

		UICommonDialog.Show (
			String.Format(confirmText, person.Name), 
			UICommonDialog.ButtonStyle.Negative,
			confirmNo, 
			UICommonDialog.ButtonStyle.Positive,
			confirmYes,
			(int index) => {
				if (index == 0) {
					return;
				}
				// When the join request is no longer found, the dialog closes the profile.
				Model.Instance.D.AllianceService.RejectJoinApplication(person.ID, () => {
					var completeText = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_COMPLETE_REJECT_DES");
					NotificationBanner.Show (completeText, () => {
						needCloseProfile = true;
					});
				}, () => {
					var notFoundText = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_REJECT_NOT_FOUND_APPLY_DES");
					var notFoundOk = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_REJECT_NOT_FOUND_APPLY_OK");
					UICommonDialog.Show (
						notFoundText, 
						UICommonDialog.ButtonStyle.Positive,
						notFoundOk,
						(int i) => {
							UISceneManager.Instance.RemoveScreen(false);
						}, 
						true
					);
				}, OnNotInAlliance, OnNotMasterOfAlliance);
			}, 
			true
		);
	}
		
	public void OnClickAllianceRequestApprove()
	{
		var confirmText = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_APPROVE_DES");
		var confirmNo = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_APPROVE_NO");
		var confirmYes = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_CONFIRM_APPROVE_OK");

		UICommonDialog.Show (
			String.Format(confirmText, person.Name),
			UICommonDialog.ButtonStyle.Negative,
			confirmNo, 
			UICommonDialog.ButtonStyle.Positive,
			confirmYes,
			(int index) => {
				if (index == 0) {
					return;
				}
				// The approve call has a second failure callback for a full alliance; that dialog
				// leaves the profile open.
				Model.Instance.D.AllianceService.AcceptJoinApplication(person.ID, (AllianceMemberWithPersonInfo newMenberList) => {
					var completeText = DMUtility.GetDicMappedString ("ALLIANCE_DIALOG_COMPLETE_DES");
					NotificationBanner.Show (completeText, () => {
						needCloseProfile = true;
					});
				}, () => {
					var notFoundText = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_APPROVE_NOT_FOUND_APPLY_DES");
					var notFoundOk = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_APPROVE_NOT_FOUND_APPLY_OK");
					UICommonDialog.Show (
						notFoundText, 
						UICommonDialog.ButtonStyle.Positive,
						notFoundOk,
						(int i) => {
							UISceneManager.Instance.RemoveScreen(false);
						}, 
						true
					);
				}, () => {
					var maxText = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_CANT_APPROVE_MEMBER_MAX_DES");
					var maxOk = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_CANT_APPROVE_MEMBER_MAX_OK");
					UICommonDialog.Show (
						maxText, 
						UICommonDialog.ButtonStyle.Positive,
						maxOk,
						null,
						true
					);
				}, OnNotInAlliance, OnNotMasterOfAlliance);
			}, 
			true
		);
	}

	void OnNotInAlliance()
	{
		var notFoundText = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_ALLIANCE_NOT_FOUND_DES");
		var notFoundOk = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_ALLIANCE_NOT_FOUND_OK");
		UICommonDialog.Show (
				notFoundText, 
				UICommonDialog.ButtonStyle.Positive,
				notFoundOk,
				(int index) => {
					// Clears the cached alliance data and goes back to the root screen, since the
					// player's alliance state no longer matches what this screen shows.
					Model.Instance.D.AllianceService.ClearAllianceCache();
					UISceneManager.Instance.RemoveUntilRoot(true, false);
				}, 
				true
		);
	}

	void OnNotMasterOfAlliance()
	{
		var notLeaderText = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_NOT_LEADER_DES");
		var notLeaderOk = DMUtility.GetDicMappedString ("ALLIANCE_ERROR_DIALOG_NOT_LEADER_OK");
		UICommonDialog.Show (
				notLeaderText, 
				UICommonDialog.ButtonStyle.Positive,
				notLeaderOk,
				(int index) => {
					// Same recovery as OnNotInAlliance: clears the cache and goes back to the
					// root.
					Model.Instance.D.AllianceService.ClearAllianceCache();
					UISceneManager.Instance.RemoveUntilRoot(true, false);
				}, 
				true
		);
	}

	#region フレンド

	public void OnClickFriendRequest()
	{
		// Success and both failure callbacks run SetFooterButtons again, which queries the friend
		// type once more and redraws the buttons.
		Model.Instance.D.FriendService.SendFriendRequest (person.ID, request => SetFooterButtons (), SetFooterButtons, SetFooterButtons);
	}

	public void OnClickFriendApproval()
	{
		// The footer is rebuilt after approval so the remove button takes the place of the
		// approval button.
		Model.Instance.D.FriendService.AcceptFriendRequest (person.ID, friend => SetFooterButtons ());
	}

	public void OnClickFriendRemove()
	{
		// Rebuilding the footer after removal brings back the request button once the lookup
		// reports OTHER.
		Model.Instance.D.FriendService.RemoveFriend (person.ID, SetFooterButtons);
	}

	#endregion フレンド

	#region リベンジ

	// リベンジボタン
	public void OnClickRevenge()
	{
		// The revenge button is shown only in REVENGE mode, which ShowRevenge sets together with
		// revengeInfo.
		BattlePreparationScreen.ShowRevenge(revengeInfo);
	}

	#endregion リベンジ

	#endregion onClick
}

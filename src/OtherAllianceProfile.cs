/*
 * Shows the profile screen for another alliance. Show loads the background texture asynchronously,
 * then adds the prefab screen and calls Setup. Setup caches the alliance, fills labels and
 * sprites, sets the background, and calls PrepareButtons. PrepareButtons picks the join or cancel
 * button from three facts: whether the player belongs to this alliance, has a pending application
 * to it, or leads an alliance. Join and cancel taps first confirm through a dialog. Service
 * success callbacks show a banner and then rebuild the buttons, while failure callbacks show an
 * error dialog and dim the join button. Every handler reads allianceCache, so Setup must run
 * before any tap.
 */
using UnityEngine;
using Sisters;

public class OtherAllianceProfile : BasicAllianceWidget
{   
    [SerializeField]
    private UISprite allianceCountryFlag; // 国マーク
	[SerializeField]
	private UILabel allianceName;	// アライアンス名称
	[SerializeField]
	private UISprite emblem; // エンブレム
	[SerializeField]
	private UILabel level; // 統率力
	[SerializeField]
	private UILabel memberCount; // メンバー数
	[SerializeField]
	private UILabel ranking; // ランキング
	[SerializeField]
	private UILabel totalPoints; // 総アライアンスポイント
    
	[SerializeField]
	private UISprite admissionIcon; // 加入承認
	[SerializeField]
	private UILabel admission; // 関与
	[SerializeField]
	private UILabel leaderName; // リーダー名
	[SerializeField]
    private UILabel frequency; // プレイ頻度
    [SerializeField]
    private UILabel stance; // プレイスタンス
	[SerializeField]
	private UILabel recruitComment;	// 募集コメント
	[SerializeField]
	private UIScrollViewMod recruitCommentScrollViewMod;	// 募集コメントスクロールビュー
	[SerializeField]
	private UILabel recruit;	// 加入募集中
	[SerializeField]
	private UILabel recruitLabel;	// t/f

	[SerializeField]
	private GameObject memberButton;	// アライアンスメンバーボタン
	[SerializeField]
	private GameObject joinRequest; // アライアンス加入申請
	[SerializeField]
	private GameObject cancelButton; // 申請取り消し
	[SerializeField]
	private UISmartGrid buttonGrid;
	
	/// <summary>
	/// Assigned only in Setup. The button handlers and the recruit text methods all read its ID or
	/// IsScouting.
	/// </summary>
	private OtherAlliance allianceCache;

	/// <summary>
	/// シーン名
	/// </summary>
	public override string Name
	{
		get { return "ALLIANCE_PROFILE_MAIN_TITLE"; }
	}

	public override void PreloadChildren()
	{
	}

	/// <summary>
	/// シーンの属性
	/// </summary>
	public override UISceneAttributes Attributes
	{
		get
		{
			return
				UISceneAttributes.ButtonClose |
				UISceneAttributes.ResourcesUI |
				UISceneAttributes.WeakHeader |
				UISceneAttributes.WeakFrame;
		}
	}
	
	/// <summary>
	/// Restores full join-button brightness each time the screen is enabled, undoing any earlier
	/// DisabledJoinButton.
	/// </summary>
	private void OnEnable()
	{
		joinRequest.GetComponent<UIButtonAOE>().SetBrightnessImmediate(true);
	}

	public static void Show(OtherAlliance alliance)
	{
		// The screen is added only inside the load callback, so Setup's ResourceManager.Get can
		// find the background texture. The callback's type and name arguments are ignored.
		ResourceManager.AddLoadRequest<Texture2D>
		(
			"ui-background.unity3d|bg-window-hero",
			Daughters.PriorityEnum.Asynchronous,
			Daughters.LifeTimeEnum.OnLevelChange,
			(type, name) =>
			{
				UISceneManager.Instance.AddScreen( "Prefabs/Alliance/OtherAlliance", new TransitionBottom(), Daughters.CategoryEnum.Alliance, (go) =>
				{
					var widget = go.GetComponent<OtherAllianceProfile>();
					widget.Setup(alliance);
				} );
			}
		);
	}
	
	private void Setup(OtherAlliance alliance)
	{
		this.allianceCache = alliance;

        // Reads each field straight from the alliance. Rank alone is null-checked; a null Rank
        // shows dashes.
        allianceCountryFlag.spriteName = alliance.Country.SymbolGraphic;

		// UILabel
		allianceName.text = alliance.name;
		
		// UISprite
		emblem.spriteName = alliance.CurrentEmblem.graphic;
		
		// level 統率力
		level.text = alliance.level.ToString();
		
		// MemberCount
		memberCount.text = string.Format("{0} / {1}", alliance.MemberCount, alliance.MaxMember);
		
		// ランキング
		ranking.text = alliance.Rank == null ? "------" : alliance.Rank.Rank.ToString();

		// total_point 総アライアンスポイント
		totalPoints.text = alliance.TotalAlliancePoint.ToString();
        
		// AdmissionIcon 加入承認
		admissionIcon.spriteName = alliance.auto_join ? "icon-auto-approval-on" : "icon-auto-approval-off";
		
		// 加入承認
		admission.text = DMUtility.AutoJoinToLocalizedString(alliance.auto_join);
		
		// リーダー名
		leaderName.text = alliance.master_person.name;
		
		// 募集
		var res = alliance.IsScouting ? DMUtility.GetDicMappedString("ALLIANCE_OTHER_ALLIANCE_PROFILE_DISPLAY_RECRUIT_ON")
			: DMUtility.GetDicMappedString("ALLIANCE_OTHER_ALLIANCE_PROFILE_DISPLAY_RECRUIT_OFF");
		
		recruitLabel.text = res;
        
		// プレイ頻度
		frequency.text = DMUtility.ToLocalizedString(alliance.play_style);
		
		// プレイスタンス
		stance.text = DMUtility.ToLocalizedString(alliance.play_motivation);
		
		// 募集本文
		recruitComment.text = alliance.scout_comment;

		// Relies on the texture requested in Show having finished loading before this screen was
		// added.
		textureBG.mainTexture = ResourceManager.Get<Texture2D>("ui-background.unity3d|bg-window-hero", Daughters.CategoryEnum.Alliance);

		// Must run after allianceCache is set, because it compares IDs against it and rewrites
		// recruit and recruitLabel.
		PrepareButtons();

		// 本文先頭に戻す。
		recruitCommentScrollViewMod.ResetPosition();
	}
	
	
	private void PrepareButtons()
	{
		memberButton.SetActive(true);
		
		// Both flags are false when the player has no alliance. isPlayerLeader is true only when
		// the player's ID matches their own alliance's master.
		var isMyAlliance = Model.Instance.D.AllianceService.MyAlliance != null &&
		                   Model.Instance.D.AllianceService.MyAlliance.id == allianceCache.ID;
		var isPlayerLeader = Model.Instance.D.AllianceService.MyAlliance != null &&
		                     Model.Instance.D.AllianceService.MyAlliance.MasterPerson.ID == Model.Instance.D.PlayerService.ID;
		
		// Three outcomes. A different alliance with a pending application to it shows cancel and
		// the applying texts. A different alliance without one shows join, dimmed if the player is
		// a leader. The player's own alliance hides both, leaving only the members button.
		if(!isMyAlliance)
		{
			// Only one outgoing application is checked. An application to some other alliance
			// counts as not applying here.
			var appInfo = Model.Instance.D.AllianceService.GetAllianceApplicationFromMe();
			var isApply = appInfo != null && appInfo.alliance.id == allianceCache.ID;
			if(isApply)
			{
				joinRequest.SetActive(false);
				cancelButton.SetActive(true);
				OnApplyingList(); //申請中
			}
			else
			{
				joinRequest.SetActive(true);
				cancelButton.SetActive(false);
				
				OnAllianceProfile(); //加入
				
				if(isPlayerLeader)
				{
					// Dimming only changes brightness and leaves the button active. OnJoinTapped
					// still repeats the leader check itself.
					DisabledJoinButton();
				}
			}
		}
		else
		{
			joinRequest.SetActive(false);
			cancelButton.SetActive(false);
			
			OnAllianceProfile(); //加入
		}
		// Reposition runs after every SetActive change so the grid lays out only the buttons that
		// are now visible.
		buttonGrid.Reposition();
	}
	
	//加入
	public void OnAllianceProfile()
	{
		// 加入申請募集中。
		recruit.text = DMUtility.GetDicMappedString("ALLIANCE_OTHER_ALLIANCE_PROFILE_RECRUIT_INDICATE");
		
		// 募集。
		var res = allianceCache.IsScouting ? DMUtility.GetDicMappedString("ALLIANCE_OTHER_ALLIANCE_PROFILE_DISPLAY_RECRUIT_ON")
			: DMUtility.GetDicMappedString("ALLIANCE_OTHER_ALLIANCE_PROFILE_DISPLAY_RECRUIT_OFF");
		
		// Uses the profile-screen keys. OnApplyingList writes the same two labels with the
		// search-screen keys.
		recruitLabel.text = res;
	}
	
	//申請中
	public void OnApplyingList()
	{
		// 加入申請募集中。
		recruit.text = DMUtility.GetDicMappedString("ALLIANCE_SEARCH_ALLIANCE_RECRUIT_INDICATE");
		
		// 募集。
		var res = allianceCache.IsScouting ? DMUtility.GetDicMappedString("ALLIANCE_SEARCH_ALLIANCE_RECRUIT_ON")
			: DMUtility.GetDicMappedString("ALLIANCE_SEARCH_ALLIANCE_RECRUIT_OFF");
		
		recruitLabel.text = res;
	}
	
	/// <summary>
	/// A leader gets an error dialog and stops here. Otherwise, an existing application to any
	/// alliance selects the change-application confirmation, and no application selects the plain
	/// one. Both confirmations go to HandleJoinDialogButton.
	/// </summary>
	public void OnJoinTapped()
	{
		var isPlayerLeader = Model.Instance.D.AllianceService.MyAlliance != null &&
		                     Model.Instance.D.AllianceService.MyAlliance.MasterPerson.ID == Model.Instance.D.PlayerService.ID;
		if(isPlayerLeader)
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_APPLY_LEADER_TRANSFER_DES"),
			                    UICommonDialog.ButtonStyle.Positive,
			                    DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_APPLY_LEADER_TRANSFER_OK"), null);
			return;
		}
		DataStorage.IUIDicMapping dicMapping = Model.Instance.D.UIDicMapping;
		if(Model.Instance.D.AllianceService.GetAllianceApplicationFromMe() != null)
		{
			UICommonDialog.Show(dicMapping.Get("ALLIANCE_DIALOG_CONFIRM_CHANGE_APPLY_DES"),
			                    dicMapping.Get("ALLIANCE_DIALOG_CONFIRM_CHANGE_APPLY_OK"),
			                    dicMapping.Get("ALLIANCE_DIALOG_CONFIRM_CHANGE_APPLY_NO"),
			                    null,
			                    UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative,
			                    HandleJoinDialogButton);
		}
		else
		{
			UICommonDialog.Show(dicMapping.Get("ALLIANCE_DIALOG_CONFIRM_APPLY_DES"),
			                    dicMapping.Get("ALLIANCE_DIALOG_CONFIRM_APPLY_OK"),
			                    dicMapping.Get("ALLIANCE_DIALOG_CONFIRM_APPLY_NO"),
			                    null,
			                    UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative,
			                    HandleJoinDialogButton);
		}
	}
	/// <summary>
	/// Any button other than Positive does nothing. A null appInfo on success selects the
	/// auto-admission banner and also opens AllianceProfileCtrl at once, without waiting for the
	/// banner. Either way, the banner callback reruns PrepareButtons.
	/// </summary>
	private void HandleJoinDialogButton(UICommonDialog.ButtonType btn)
	{
		if( btn != UICommonDialog.ButtonType.Positive ) return;
		Model.Instance.D.AllianceService.SendJoinApplication(allianceCache.ID, (appInfo) =>
		{
			var dic = Model.Instance.D.UIDicMapping;
			NotificationBanner.Show( appInfo == null ? dic.Get("ALLIANCE_DIALOG_COMPLETE_APPROVE_AUTO_ADMISSION_DES") : dic.Get("ALLIANCE_DIALOG_COMPLETE_APPLY_DES"), () =>
			{
				PrepareButtons();
			});
			if (appInfo == null)
			{
				AllianceProfileCtrl.Show(null, true, false);
			}
		},()=>
		{
			// Each failure callback shows its own error dialog and then dims the join button. None
			// of them calls PrepareButtons, so the button layout stays as it was.
			UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_APPLY_ALREADY_BREAK_UP_DES"),
			                    UICommonDialog.ButtonStyle.Positive,
			                    DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_APPLY_ALREADY_BREAK_UP_OK"), null);
			DisabledJoinButton();
		},()=>
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_APPLY_LEADER_TRANSFER_DES"),
			                    UICommonDialog.ButtonStyle.Positive,
			                    DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_APPLY_LEADER_TRANSFER_OK"), null);
			DisabledJoinButton();
		},()=>
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_APPLY_LIMIT_DESTINATION_DES"),
			                    UICommonDialog.ButtonStyle.Positive,
			                    DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_APPLY_LIMIT_DESTINATION_OK"), null);
            DisabledJoinButton();
		},()=>
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_APPLY_LIMIT_DESTINATION_AUTO_ADMISSION_DES"),
			                    UICommonDialog.ButtonStyle.Positive,
			                    DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_APPLY_LIMIT_DESTINATION_AUTO_ADMISSION_OK"), null);
            DisabledJoinButton();
		},()=>
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_DIALOG_GUIDANCE_ALLIANCE_DES"),
			                    UICommonDialog.ButtonStyle.Positive,
			                    DMUtility.GetDicMappedString("ALLIANCE_DIALOG_GUIDANCE_ALLIANCE_OK"), null);
            DisabledJoinButton();
		},()=>
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_RESIGN_LIMIT_DES"),
			                    UICommonDialog.ButtonStyle.Positive,
			                    DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_RESIGN_LIMIT_OK"), null);
            DisabledJoinButton();
		});
	}

    /// <summary>
    /// Only lowers the brightness; the button stays active and tappable.
    /// </summary>
    private void DisabledJoinButton()
    {
        joinRequest.GetComponent<UIButtonAOE>().SetBrightnessImmediate(false);
    }

	public void OnMembersTapped()
	{
		// Opens the member list for the cached alliance.
		BasicAllianceListUI.ShowAllianceMemberList(allianceCache, null);
	}
	
	/// <summary>
	/// Asks for confirmation before withdrawing the pending application; only Positive continues in
	/// HandleCancelDialogButton.
	/// </summary>
	public void OnCancelTapped()
	{
		var dic = Model.Instance.D.UIDicMapping;
		UICommonDialog.Show(dic.Get("ALLIANCE_DIALOG_CONFIRM_WITHDRAW_DES"),
		                    dic.Get("ALLIANCE_DIALOG_CONFIRM_WITHDRAW_OK"),
		                    dic.Get("ALLIANCE_DIALOG_CONFIRM_WITHDRAW_NO"),
		                    null,
		                    UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative,
		                    HandleCancelDialogButton);
	}
	private void HandleCancelDialogButton(UICommonDialog.ButtonType btn)
	{
		if( btn != UICommonDialog.ButtonType.Positive ) return;
		// On success, a banner shows and then PrepareButtons rebuilds the buttons. On failure, a
		// dialog shows, and its button clears the alliance cache and removes screens back to the
		// root.
		Model.Instance.D.AllianceService.WithdrawJoinApplication(()=>
		{
			NotificationBanner.Show( Model.Instance.D.UIDicMapping.Get("ALLIANCE_DIALOG_COMPLETE_WITHDRAW_DES"), () =>
			{
				PrepareButtons();
			});
		},()=>
		{
			UICommonDialog.Show( Model.Instance.D.UIDicMapping.Get("ALLIANCE_ERROR_DIALOG_WITHDRAW_ALREADY_APPROVE_DES"),
			                    UICommonDialog.ButtonType.Positive, ( UICommonDialog.ButtonType buttonType ) =>
			{
				Model.Instance.D.AllianceService.ClearAllianceCache();
				UISceneManager.Instance.RemoveUntilRoot(true, false);
			});
		});
	}
}

/*
 * Runs the alliance board screen: refreshing the post list, paging, posting comments, opening
 * resource requests and editing the leader's public comment. Fetched posts are handed to
 * AllianceBbsContent, which fills the cells, and the cells call back into OnRefresh.
 * Pull-to-refresh is subscribed in OnEnable and removed in OnUnspawn. Setup runs through
 * InitializeSet and sets the background, the request button state, leader-only editing and the
 * close action.
 */
using System.Collections;
using System.Collections.Generic;
using DataModel;
using ModelLocatorWrapper;
using Sisters;
using UnityEngine;
public class AllianceBbsCtrl : BasicAllianceListUI {
	/// <summary>
	/// Draft comment kept between opening and closing the input field, and cleared after a
	/// successful post.
	/// </summary>
	private string inputText; 

	/// <summary>
	/// ページ更新コントロール
	/// </summary>
	[SerializeField] private UIPullToRefresh uiPullToRefresh;

	/// <summary>
	/// 支援要請ボタン
	/// </summary>
	[SerializeField] private UIButtonAOE requestButton;
	/// <summary>
	/// True when a resource request may be sent now, meaning it is not cooling down. It is
	/// refreshed at setup and again after each request.
	/// </summary>
	private bool isRequest;

	/// <summary>
	/// 更新ボタン
	/// </summary>
	[SerializeField] private UIButtonAOE refreshButton;

	/// <summary>
	/// コメントを書くボタン
	/// </summary>
	[SerializeField] private UIButtonAOE commentButton;

	/// <summary>
	/// コメント入力エリア
	/// </summary>
	[SerializeField] private UIInputAOE commentInput;
	
	/// <summary>
	/// 公開コメントテキスト入力エリア
	/// </summary>
	[SerializeField] private UIInputAOE publicCommentInput;
	
	/// <summary>
	/// リーダー鉛筆アイコン
	/// </summary>
	[SerializeField] private GameObject publicCommentIcon;
	
	/// <summary>
	/// リーダーマスク
	/// </summary>
	[SerializeField] private BoxCollider publicCommentCollider;
	
	private bool debugCommentFlg;

	public override UISceneAttributes Attributes {
		get {
			return 
				UISceneAttributes.ButtonBack |
					UISceneAttributes.ResourcesUI |
					UISceneAttributes.WeakHeader |
					UISceneAttributes.WeakFrame;
		}
	}
	
	public void OnRefresh() {
		StartCoroutine(DoRefresh());
	}

	public override void OnUnspawn() {
		uiPullToRefresh.onPull -= OnPullToRefresh;
		base.OnUnspawn();
	}

	private void OnEnable() {
		uiPullToRefresh.onPull += OnPullToRefresh;
		commentInput.CharactorLimitAOE = Model.Instance.D.TextService.GetMaxTextLength(TextType.ALLIANCE_RECRUIT_COMMENT);
	}
	

	public override void InitializeSet() {
		Setup();
	}
	
	private bool OnPullToRefresh(UIPullToRefresh.Direction dir)
	{
		// Pulling back reloads from the latest post. Pulling the other way loads the next page,
		// which is refused with false once more than MAX_MESSAGE_NUMBER posts are loaded.
		if (dir == UIPullToRefresh.Direction.Back) {
			StartCoroutine (DoRefresh ());
		} else {
			// 数が超えたら止める
			if (GetContent<AllianceBbsContent>().Count > Model.Instance.D.Constant.MAX_MESSAGE_NUMBER) {
				return false;
			}
			StartCoroutine (OnTailDragLoadingStart());
		}
		return true;
	}

	private void Setup() {
		inputText = string.Empty;
		this.textureBG.mainTexture = ResourceManager.Get<Texture2D>("ui-background.unity3d|bg-window-hero", Daughters.CategoryEnum.Alliance);
		
		// 支援要請ボタン
		this.isRequest = !Model.Instance.D.AllianceService.IsAssistRequestCoolingDown();
		requestButton.SetBrightnessImmediate(this.isRequest);
		
		// コメント
		publicCommentInput.value = Model.Instance.D.AllianceService.MyAlliance.PublicComment;
		var isLeader = (Model.Instance.D.AllianceService.MyAlliance.MasterPerson.ID == Model.Instance.D.PlayerService.ID);
		// Only the leader gets the collider and pencil icon, so other members cannot select the
		// public comment.
		publicCommentCollider.enabled = isLeader;
		publicCommentIcon.SetActive(isLeader);

		// アライアンスのメイン 画面に戻る
		buttonCloseOverride = () => {
			(listCtrl as AllianceBbsContent).Empty();
			AllianceProfileCtrl.Show();
		};
	}

	private IEnumerator DoRefresh() {
		// The delay runs before the request. The refresh button then stays disabled until the new
		// list arrives.
		yield return new WaitForSeconds(0.5f);
		refreshButton.isEnabled = false;
		Model.Instance.D.AllianceService.GetLatestBbsMessageList(
			(bbsList) => {
				GetContent<AllianceBbsContent>().ResetData(bbsList);
				refreshButton.isEnabled = true;
				uiPullToRefresh.OnWillRefreshList();
			}, 
			AllianceProfileCtrl.OnNotInAlliance
			);
	}

	private IEnumerator OnTailDragLoadingStart() {
		yield return new WaitForSeconds(0.5f);
		refreshButton.isEnabled = false;
		Model.Instance.D.AllianceService.GetNextBbsMessageList(
			(bbsList) => {
				// The next page is appended to the list instead of replacing it.
				GetContent<AllianceBbsContent>().ResetData(bbsList, true);
				refreshButton.isEnabled = true;
				uiPullToRefresh.OnWillRefreshList();
			}, 
			AllianceProfileCtrl.OnNotInAlliance
			);
	}
	

	#region BBSメッセージ送信
	/// <summary>
	/// コメントボタンクリック
	/// </summary>
	public void OnCommentButtonClick() {
		// Sound is muted while typing and restored in OnDeselect, which also saves the draft.
		SoundManager.CanPlaySound = false;
		commentInput.gameObject.SetActive(true);
		commentInput.value = inputText;
		commentInput.isSelected = true;
	}

	/// <summary>
	/// コメント入力フィールド選択解除
	/// </summary>
	public void OnDeselect() {
		SoundManager.CanPlaySound = true;
		inputText = commentInput.value;
		commentInput.isSelected = false;
		commentInput.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// ワードチェック後のコメント送信
	/// </summary>
	public void OnCommentSubmit() {
		var status = Model.Instance.D.TextService.GetTextingStatus(commentInput.value, TextType.ALLIANCE_BBS);
		//　文字数書く
		if (status.Status == TextStatus.SHORT) {
			return;
		}
		UISceneManager.StartIndicator();
		Model.Instance.D.AllianceService.SendBbsMessage(
			status.FinalText,
			AllianceActivity.message,
			null,
			(bbsList) => {
				UISceneManager.StopIndicator();
				inputText = string.Empty;
				GetContent<AllianceBbsContent>().ResetData(bbsList);
			},
			null,
			AllianceProfileCtrl.OnNotInAlliance,
			null,
			null,
			() => {
				// This last callback handles the server rejecting the text length: it stops the
				// indicator and shows the over-length dialog.
				UISceneManager.StopIndicator();
				UICommonDialog.Show(DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS_OK"), null);
			});
	}
	#endregion



	#region 支援要請ボタン
	public void OnResourceRequestButtonClick() {
		
		// 支援要請できるかどうか
		if (!this.isRequest) {
			// While the request is cooling down, the dialog shows the remaining wait and no
			// request screen opens.
			UICommonDialog.Show(
				string.Format(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_RESOURCE_REQUEST_AGAIN_DES"), TimeFormat.RemainTime(Model.Instance.D.AllianceService.GetAssistRequestCoolingDown())),
				UICommonDialog.ButtonType.Positive, 
				(type) => {}
			);

			return;
		}

		// 支援要請ボタンを表示する
		UISceneManager.Instance.AddScreen("Prefabs/Alliance/AllianceResourceRequest",
		                                  new TransitionDialog(),
		                                  Daughters.CategoryEnum.Alliance, 
		                                  (go) => {
			// After a request is posted, the cooldown state and button brightness are recomputed
			// and the board is replaced with the returned list.
			go.GetComponent<AllianceResourceRequestCtrl>().AfterResourceRequested = (bbsList) => {
				this.isRequest = !Model.Instance.D.AllianceService.IsAssistRequestCoolingDown();
				this.requestButton.SetBrightnessImmediate(this.isRequest);
				GetContent<AllianceBbsContent>().ResetData(bbsList);
			};
		}
		);
	}
	#endregion
	
	#region 公開コメント
	public void OnSelectInputText() {
		SoundManager.CanPlaySound = false;
	}
	
	/// <summary>
	/// 入力欄選択解除
	/// </summary>
	public void OnDeselectInputText() {
		SoundManager.CanPlaySound = true;
		// Naming rules filter the text, and the filtered result replaces the input before the
		// status is checked.
		var status = Model.Instance.D.TextService.GetNamingStatus(publicCommentInput.value);
		publicCommentInput.value = status.FinalText;
		switch (status.Status) {
		case TextStatus.SHORT :
			// Empty or too-short text falls back to the default leader comment, which is then
			// saved.
			publicCommentInput.value = DMUtility.GetDicMappedString("ALLIANCE_BBS_LEADER_COMMENT_TEXT");
			break;
		case TextStatus.NGWORD :
			var word = status.IncludedNgWord;
			UICommonDialog.Show(string.Format(DMUtility.GetDicMappedString("INPUT_DIALOG_NGWORD_DES"), word),UICommonDialog.ButtonStyle.Positive,DMUtility.GetDicMappedString("INPUT_DIALOG_NGWORD_OK"), null);
			// An NG word restores the alliance's stored comment and skips saving.
			publicCommentInput.value = Model.Instance.D.AllianceService.MyAlliance.PublicComment;
			return;
		default :
			break;
		}

		if (publicCommentInput.IsOverflow) {
			UICommonDialog.Show(
				DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS"), 
				UICommonDialog.ButtonStyle.Positive,
				DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS_OK"), 
				(index) => {
				SavePublicComment();
			});
			// Overflowing text is cut to what the label displays before the dialog closes. The
			// save triggered on dismissal therefore sends the truncated value.
			publicCommentInput.value = publicCommentInput.label.processedText;
		}
		else {
			SavePublicComment();
		}
	}
	
	/// <summary>
	/// 公開コメントをサーバに保存
	/// </summary>
	private void SavePublicComment() {
		UISceneManager.StartIndicator();
		
		Model.Instance.D.AllianceService.AllianceConfiguration(
			() => {
				UISceneManager.Instance.ShowNotificationText(DMUtility.GetDicMappedString("ALLIANCE_DIALOG_LEADER_COMMENT_TEXT"), null);
				UISceneManager.StopIndicator();
			},
			null, null, null, null,
			() => {
				// When the server rejects an NG word, the word is recomputed locally for the
				// dialog and the stored comment is restored.
				var word = Model.Instance.D.TextService.GetNamingStatus(publicCommentInput.value).IncludedNgWord;
				UICommonDialog.Show(string.Format(DMUtility.GetDicMappedString("INPUT_DIALOG_NGWORD_DES"), word),UICommonDialog.ButtonStyle.Positive,DMUtility.GetDicMappedString("INPUT_DIALOG_NGWORD_OK"), null);
				publicCommentInput.value = Model.Instance.D.AllianceService.MyAlliance.PublicComment;
			},
			true, public_comment: publicCommentInput.value
			);
	}

	#endregion
}

/*
 * Fills one alliance board row from an AllianceBbs entry and handles the row's delete and
 * resource-reply buttons. SetupAllianceBbsCell picks one of three display areas by activity type
 * and sizes the row to the message text. It also stores the entry in bbsItem, which the click
 * handlers later pass to AllianceService. Server results come back through callbacks, and both a
 * successful action and a missing post end in ReloadBbsList, which the list owner sets so the
 * board can reload. Setup must run before any click handler, because the handlers read bbsItem and
 * the sender name label.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Sisters;
using DataModel;
using DataModelImplements;

public class AllianceBbsCellCtrl : MonoBehaviour {
	[SerializeField] private UISprite playerAvaterSprite;

	[SerializeField] private GameObject deleteButton;

	/// <summary>
	/// プレイヤーのコメント表示エリア
	/// </summary>
	[SerializeField] private GameObject playerMessageArea;
	[SerializeField] private GameObject youBG;
	[SerializeField] private UILabel sentTimeLabel;
	[SerializeField] private UILabel playerNameLabel;
	[SerializeField] private UILabel messageLabel;
	
	[SerializeField] private GameObject resourceRequestArea;
	[SerializeField] private UILabel messageRequestLabel;
	[SerializeField] private UIButtonAOE resourceReplyButton;
	[SerializeField] private UISprite resourceReplyIcon;


	/// <summary>
	/// システムのコメント表示エリア
	/// </summary>
	[SerializeField] private GameObject activityArea;
	[SerializeField] private UILabel activitySentTimeLabel;
	[SerializeField] private UILabel activityNameLabel;
	[SerializeField] private UILabel activityMessageLabel;

	/// <summary>
	/// リベンジ通知コメント表示
	/// </summary>
	[SerializeField] private GameObject revengeActivityArea;
	[SerializeField] private UILabel revengeActivitySentTimeLabel;
	[SerializeField] private UILabel revengeActivityNameLabel;
	[SerializeField] private UILabel revengeActivityMessageLabel;


	/// <summary>
	/// Set by the list content after each setup. It is invoked with the server's updated list, or
	/// with null when the post no longer exists.
	/// </summary>
	public Action<IList<AllianceBbs>> ReloadBbsList;
	
	private AllianceBbs bbsItem;
	/// <summary>
	/// Row height from the prefab, captured in Awake before any setup can enlarge the row.
	/// </summary>
	private int originalHeight;


	private void Awake () {
		originalHeight = gameObject.GetComponent<UIWidget>().height;
	}

	/// <summary>
	/// データをセットする
	/// </summary>
	/// <param name="cellInfo">Cell info.</param>
	/// <param name="heroThumbnail">Hero thumbnail.</param>
	/// <param name="allianceAtlas">Alliance atlas.</param>
	/// <param name="isLeader">If set to <c>true</c> is leader.</param>
	public void SetupAllianceBbsCell(AllianceBbs cellInfo, UIAtlas heroThumbnail, UIAtlas allianceAtlas, bool isLeader) {
		bbsItem = cellInfo;
		Vector2 messagePrintedSize;
		// Player posts and resource requests or replies use the player area, and both revenge
		// kinds use the revenge area. Every other activity falls to the system area, which is
		// headed by the player's own alliance name.
		switch (cellInfo.ActivityId) {
			case AllianceActivity.message:
			case AllianceActivity.assist_request:
			case AllianceActivity.assist_reply:
				playerMessageArea.SetActive(true);
				revengeActivityArea.SetActive(false);
				activityArea.SetActive(false);
				playerAvaterSprite.atlas = heroThumbnail;
				playerAvaterSprite.spriteName = cellInfo.Sender.IconGraphic;
				playerNameLabel.text = cellInfo.Sender.Name;
				// Elapsed time is clamped to 0, so a SentAt later than the local clock shows as
				// just sent rather than as a negative age.
				sentTimeLabel.text = TimeFormat.BeforeTime(Math.Max(G.Clock.Now - cellInfo.SentAt, 0));

				if (cellInfo.ActivityId == AllianceActivity.assist_request) {
					messageLabel.gameObject.SetActive(false);
					resourceRequestArea.SetActive(true);
					messageRequestLabel.text = cellInfo.Message;
					messagePrintedSize = messageRequestLabel.printedSize;

					// 返信ボタンを表示かけるか
					var isMine = cellInfo.Sender.ID == Model.Instance.D.PlayerService.ID;
					resourceReplyButton.gameObject.SetActive(!isMine);
					resourceReplyButton.SetBrightnessImmediate(!isMine);
					resourceReplyIcon.spriteName = DMUtility.GetSmallResourceIconByGameElementType(cellInfo.ResouceType.Value);
				} else {
					messageLabel.gameObject.SetActive(true);
					resourceRequestArea.SetActive(false);
					messageLabel.text = cellInfo.Message;
					messagePrintedSize = messageLabel.printedSize;
				}

				youBG.SetActive(cellInfo.Sender.ID == Model.Instance.D.PlayerService.ID);
				break;
			case AllianceActivity.revenge_occurrence:
			case AllianceActivity.revenge_success:
				playerMessageArea.SetActive(false);
				revengeActivityArea.SetActive(true);
				activityArea.SetActive(false);
				revengeActivityNameLabel.text = Model.Instance.D.AllianceService.MyAlliance.Name;
				revengeActivitySentTimeLabel.text = TimeFormat.BeforeTime(Math.Max(G.Clock.Now - cellInfo.SentAt, 0));
				revengeActivityMessageLabel.text = cellInfo.Message;
				messagePrintedSize = revengeActivityMessageLabel.printedSize;
				break;
			default:
				playerMessageArea.SetActive(false);
				revengeActivityArea.SetActive(false);
				activityArea.SetActive(true);
				activityNameLabel.text = Model.Instance.D.AllianceService.MyAlliance.Name;
				activitySentTimeLabel.text = TimeFormat.BeforeTime(Math.Max(G.Clock.Now - cellInfo.SentAt, 0));
				activityMessageLabel.text = cellInfo.Message;
				messagePrintedSize = activityMessageLabel.printedSize;
				break;
		}
		// Height is reset first so that repeated setups of the same row do not keep adding height.
		// For example, a message printed 80 units tall adds 30 to the original height, while one
		// printed 40 tall leaves it unchanged.
		gameObject.GetComponent<UIWidget>().height = originalHeight;
		if (messagePrintedSize.y > 50) {
			gameObject.GetComponent<UIWidget>().height += (int)(messagePrintedSize.y - 50);
		}
		// Only plain messages and resource requests can be deleted, and only by the alliance
		// leader or by the post's sender.
		if ((cellInfo.ActivityId == AllianceActivity.message || cellInfo.ActivityId == AllianceActivity.assist_request)
		    && (isLeader || cellInfo.Sender.ID == Model.Instance.D.PlayerService.ID)) {
			deleteButton.SetActive(true);
		} else {
			deleteButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// 削除ボタンクリック
	/// </summary>
	public void OnDeleteClick() {
		string dialogDes, cancelMessageKey, okMessageKey;

		if (bbsItem.ActivityId == AllianceActivity.assist_request)
		{
			dialogDes = DMUtility.GetDicMappedString("ALLIANCE_DIALOG_DELETE_RESOURCE_REQUEST_DES");
			cancelMessageKey = DMUtility.GetDicMappedString("ALLIANCE_DIALOG_DELETE_RESOURCE_REQUEST_NO");
			okMessageKey = DMUtility.GetDicMappedString("ALLIANCE_DIALOG_DELETE_RESOURCE_REQUEST_OK");
		}
		else
		{
			dialogDes = DMUtility.GetDicMappedString("ALLIANCE_DIALOG_CONFIRM_DELETE_COMMENT_DES");
			cancelMessageKey = DMUtility.GetDicMappedString("ALLIANCE_DIALOG_CONFIRM_DELETE_COMMENT_NO");
			okMessageKey = DMUtility.GetDicMappedString("ALLIANCE_DIALOG_CONFIRM_DELETE_COMMENT_OK");
		}
		// Only button index 1, the second, OK-labelled button, starts the deletion; cancelling
		// does nothing.
		UICommonDialog.Show(dialogDes, UICommonDialog.ButtonStyle.Negative, cancelMessageKey, UICommonDialog.ButtonStyle.Positive, okMessageKey,
		                    (type) => {
			//　ボタンの応答処理・削除が実行された場合のみ
			if(type == 1) {
				// On success a banner shows, and once it finishes the board reloads with the list
				// the server returned. A vanished post or lost membership goes to the handlers
				// below instead.
				Model.Instance.D.AllianceService.DeleteBbsMessage(
					bbsItem,
					(bbsInfo) => {
						NotificationBanner.Show("ALLIANCE_DIALOG_COMPLETE_DELETE_COMMENT_DES", () => {
							if (ReloadBbsList != null) {
								ReloadBbsList(bbsInfo);
							}
						});
					},
					()=>OnAllianceBbsNotFound(),
					() => OnNotInAlliance()
					);
			}			                    
		});
	}

	//リソース要求の返信ボタンをタッチ
	public void OnResourceReplyClick()
	{
		//タイムアウトを判定
		if (Model.Instance.D.AllianceService.IsAssistRequestExpired(bbsItem.SentAt))
		{
			// Expiry and the player's resources are checked locally first, so a reply that is
			// expired or unaffordable never reaches the server.
			UICommonDialog.Show(
				DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_BOARD_TIMEOUT_DES"), UICommonDialog.ButtonType.Positive, null
			);
			return;
		}
		// リソース足りるかどうかを判定
		if (!Model.Instance.D.AllianceService.IsAssistResourceEnough(bbsItem)) {
			UICommonDialog.Show(
				DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_RESOURCE_SHORTAGE_DES"), UICommonDialog.ButtonType.Positive, null
			);
			return;
		}
		// 送信するかどうか
		UICommonDialog.Show(
			string.Format(DMUtility.GetDicMappedString("ALLIANCE_DIALOG_CONFIRM_SEND_RESOURCE_DES"), playerNameLabel.text),UICommonDialog.ButtonStyle.Negative, DMUtility.GetDicMappedString("ALLIANCE_DIALOG_CONFIRM_SEND_RESOURCE_NO") , UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("ALLIANCE_DIALOG_CONFIRM_SEND_RESOURCE_OK") , (type) => {
				// The recipient name in the prompt comes from playerNameLabel, which was filled
				// during setup. Only index 1 sends the resources.
				if (type == 1)
				{
			      	// After the success banner, the top-bar resource labels are refreshed as well
			      	// as the board, because the sent amount leaves the player's stock. Each
			      	// remaining callback shows an error dialog, except the not-in-alliance case,
			      	// which goes through OnNotInAlliance.
			      	Model.Instance.D.AllianceService.AssistAllianceMember(
					bbsItem,
					(bbsInfo) => { 
						NotificationBanner.Show("ALLIANCE_DIALOG_COMPLETE_SEND_RESOURCE_DES", () => {
							if (ReloadBbsList != null) {
								ReloadBbsList(bbsInfo);
							}
							UISceneManager.Instance.ResourcesUI.RefreshLabels();
						});
					},
				    () => UICommonDialog.Show(
				DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_BOARD_SENDED_RESOURCE_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_BOARD_SENDED_RESOURCE_OK"), null
			),
					() => UICommonDialog.Show(		
							DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_BOARD_SENDED_RESOURCE_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_BOARD_SENDED_RESOURCE_OK"), null
			),
					() => UICommonDialog.Show(
				DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_BOARD_TIMEOUT_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_BOARD_TIMEOUT_OK"), null
			),
					() => UICommonDialog.Show(		
							DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_RESIGN_DELETE_MEMBER_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_RESIGN_DELETE_MEMBER_OK"), null
			),
						() => OnNotInAlliance(),
						() => UICommonDialog.Show(
				DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_RESOURCE_SHORTAGE_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_RESOURCE_SHORTAGE_OK"), null
			)
					);
				}
			});

	}
	
	
	
	/// <summary>
	/// After the player acknowledges, the cached alliance data is cleared and every screen above
	/// the root is removed, since the board cannot be shown without an alliance.
	/// </summary>
	private void OnNotInAlliance() {
		UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_NOT_FOUND_DES"), UICommonDialog.ButtonType.Positive, 
		                    (buttonType) => {
			//　アライアンス情報がないので返す
			Model.Instance.D.AllianceService.ClearAllianceCache();
			//　アライアンスメインフレームを削除する
			UISceneManager.Instance.RemoveUntilRoot();
		});
	}
	/// <summary>
	/// メッセージが失われた場合
	/// </summary>
	private void OnAllianceBbsNotFound() {
		// Passing null works because the list content's handler ignores the argument and refetches
		// the latest board itself.
		UICommonDialog.Show(DMUtility.GetDicMappedString("ALLIANCE_ERROR_DIALOG_ALLIANCE_BOARD_LEADER_DELETE_DES"), UICommonDialog.ButtonType.Positive, 
		                    ( buttonType) => {
			if (ReloadBbsList != null) {
				ReloadBbsList(null);
			}
		});
	}
}

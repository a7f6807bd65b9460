/*
 * Screen controller for an alliance's member list, reading its data and flags from an
 * AllianceListContent. When the screen is shown, a leader's member list is refreshed from the
 * service unless this is the first setup. The base showing then runs, the application badge is
 * updated, and the member count and applicants button are set. The sort button opens the dialog,
 * and the chosen first-column index is cast to Order.
 */
using UnityEngine;
using Daughters;

using DataModel;
using Sisters;

public class AllyList : BasicAllianceListUI {
	[SerializeField] private UILabel memberCount;
	[SerializeField] private GameObject applicationsButton;

	[SerializeField] GameObject markIcon;
	[SerializeField] BadgeCtrl applicationsBadge;

	/// <summary>
	/// OnSortContentDecide casts the dialog's row index straight to this enum, so member order must
	/// match the row order.
	/// </summary>
	public enum Order {
		JOIN_ASC,
		JOIN_DESC,
		LOGIN_ASC,
		LOGIN_DESC
	}

	Order sortType;
	public override UISceneAttributes Attributes {
		get { return UISceneAttributes.ButtonBack | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame; }
	}

	protected override void OnShowing() {
		var content = GetContent<AllianceListContent>();
		// This runs before base.OnShowing, so the base class works with the refreshed member list.
		if(content.IsLeaderOfAlliance && !content.IsMyAllianceFirstSetup) {
			RefreshMyAllianceMemberList();
		}

		base.OnShowing ();
		CheckMarkPopUp ();
		SetupOther();
	}

	protected override void OnActive() {
		base.OnActive ();
		textureBG.mainTexture = ResourceManager.Get<Texture2D>("ui-background.unity3d|bg-window-hero", CategoryEnum.Alliance);
	}

	public override void OnUnspawn() {
		base.OnUnspawn ();
	}

	void RefreshMyAllianceMemberList() {
		var service = Model.Instance.D.AllianceService;
		var content = GetContent<AllianceListContent>();

		content.SetupListMember (service.MyAlliance, service.MyAllianceMemberList);
		// Runs after the members are replaced, so the start index is adjusted against the new
		// list.
		content.AdjustStartIndex();
	}

	void CheckMarkPopUp () {
		AllianceListContent content = GetContent<AllianceListContent>();
		if (content.IsLeaderOfAlliance) {
			int applicationCount = Model.Instance.D.AllianceService.AllianceJoinApplicationCount;
			// The badge gets the count even when it is zero, while the mark is shown only when the
			// count is above zero.
			markIcon.SetActive (applicationCount > 0);
			applicationsBadge.Value = applicationCount;
		}
		else {
			markIcon.SetActive (false);
		}
	}

	void SetupOther() {
		var content = GetContent<AllianceListContent>();
		// Reset to JOIN_ASC each time the screen is shown.
		sortType = Order.JOIN_ASC;
		applicationsButton.SetActive(false);
		if(content.isOwnerAlliance) {
			// For example, with member_count 18 and max_member 30, this shows "18/30".
			memberCount.text = string.Format("{0}/{1}", content.PrivateAlliance.member_count, content.PrivateAlliance.max_member);
			if(content.IsLeaderOfAlliance) {
				applicationsButton.SetActive(true);
			}
		}
		else {
			memberCount.text = string.Format("{0}/{1}", content.OtherAlliance.member_count, content.OtherAlliance.max_member);
		}
	}

	private void OnSortContentDecide(SortDialog.SelectedResult result) {
		GetContent<AllianceListContent>().SortData((Order)result.Column1Indexes[0]);
	}

	public void OnSortClick() {
		SortDialog.Show(OnSortContentDecide, GetContent<AllianceListContent>().CreateSortDialogContents());
	}

	public void OnApplicantsTapped() {
		AllianceListContent content = GetContent<AllianceListContent> ();
		// Applicants can be opened only for the player's own alliance.
		if(!content.isOwnerAlliance) {
			return;
		}
		BasicAllianceListUI.ShowApplicants (null);
	}

	void OnDisable () {
		// The list area is emptied whenever the screen is disabled.
		scrollArea.Empty ();
	}
}

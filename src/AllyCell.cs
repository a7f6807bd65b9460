/*
 * Fills one row of an alliance member or applicant list from an OtherPerson and opens that
 * person's profile when tapped. The two SetUp overloads differ only in profile mode, localized
 * "ago" format and reference time: last login for members, sending time for applicants. Both then
 * share the private Setup that writes the widgets. OnPersonSelected is raised with the person's ID
 * before the profile opens.
 */
using System;
using UnityEngine;

using Sisters;
using DataModel;

public class AllyCell : MonoBehaviour {
	[SerializeField] private UISprite heroSprite;
	[SerializeField] private UILabel lvNum;
	[SerializeField] private UILabel nameLabel;

	[SerializeField] private UISprite honorSprite;
	[SerializeField] private UILabelAOE honorLabel;
	[SerializeField] private UISprite honorIconSprite;
	[SerializeField] private UISprite civSprite;
	[SerializeField] private UILabel ageNum;
	[SerializeField] private UILabel civLv;
	[SerializeField] private UILabel lastLogin;

	[SerializeField] private GameObject selfBackground;

	private OtherPerson person;
	private String timeFormat;
	private Profile.Mode mode;

	public event Action<int> OnPersonSelected;

	public void SetUp(AllianceMemberWithPersonInfo memberDat, bool isLeader, UIAtlas heroThumbAtlas) {
		mode = isLeader ? Profile.Mode.ALLIANCE_LEADER : Profile.Mode.ALLIANCE_MEMBER;
		person = memberDat.person;
		timeFormat = Model.Instance.D.UIDicMapping.Get("ALLIANCE_MEMBER_LIST_AGO");

		// For example, with Now at 1000 and LastLoginAt at 400, a timeSec of 600 is passed to
		// Setup.
		var timeSec = RuntimeClock.Instance.Now - person.LastLoginAt;
		Setup(heroThumbAtlas, timeSec);
	}

	public void SetUp(AllianceJoinAppWithPersonInfo applicantDat, UIAtlas heroThumbAtlas) {
		mode = Profile.Mode.ALLIANCE_PENDING;
		person = applicantDat.person;
		timeFormat = Model.Instance.D.UIDicMapping.Get("ALLIANCE_PENDING_LIST_AGO_APPLY");

		// For applicants, the elapsed time counts from when the application was sent, not from the
		// last login.
		var timeSec = RuntimeClock.Instance.Now - applicantDat.SentAt;
		Setup(heroThumbAtlas, timeSec);
	}

	private void Setup(UIAtlas heroThumbAtlas, long timeSec) {
		heroSprite.atlas = heroThumbAtlas;
		heroSprite.spriteName = person.IconGraphic;
		lvNum.text = person.Level.ToString();
		nameLabel.text = person.Name;

		// A title_m_id of 0 means the person has no title, so the label is cleared and both title
		// sprites are hidden.
		if(person.title_m_id == 0) {
			honorLabel.Label.text = string.Empty;
			honorSprite.enabled = false;
			honorIconSprite.enabled = false;
		}
		else {
			honorLabel.Label.text = person.Title.Name;
			honorLabel.FontColor = DMUtility.TitleGradeToFontColor(person.Title.grade);
			// Both sprites are turned back on here, since an untitled setup may have hidden them.
			honorSprite.enabled = true;
			honorIconSprite.enabled = true;
			honorSprite.spriteName = person.TitleBackgroundSpriteName;
			honorIconSprite.spriteName = person.TitleIconSpriteName;
		}

		// The highlight background is shown only on the row whose person ID matches the local
		// player's ID.
		selfBackground.SetActive (IsSelf);
		civSprite.spriteName = DMUtility.CivilizationToIconName (person.MainCivilizationID, 0);
		ageNum.text = DMUtility.AgeToRomanNum (person.Age);
		civLv.text = person.main_civilization_level.ToString ();
		// timeFormat is applied with the text from BeforeTime as its only argument.
		lastLogin.text = string.Format(timeFormat, TimeFormat.BeforeTime(timeSec));
	}

	private bool IsSelf {
		get {
			return person.ID == Model.Instance.D.PlayerService.ID;
		}
	}

	/// <summary>
	/// Subscribers get the ID before Profile.Show opens the profile in the mode chosen by SetUp.
	/// </summary>
	public void OnCellClick() {
		if(OnPersonSelected != null) {
			OnPersonSelected(person.ID);
		}
		Profile.Show (person.id, false, mode, null, null);
	}
}

/*
 * Fills one scout-board row with an alliance's emblem, flag, counts and localized settings, and
 * grows the row to fit the recruiting comment. Awake records the prefab height once. Each
 * SetupScoutBoardCell resets the height to that value before adding any overflow, so reused cells
 * do not keep growing. A click raises OnAllianceSelected with the alliance ID and then opens that
 * alliance's profile. The bool extension turns the auto-join flag into one of two UI dictionary
 * strings.
 */
using System;
using UnityEngine;

using DataModel;
using Sisters;
using Object = UnityEngine.Object;

public class AllianceScoutBoardCellCtrl: MonoBehaviour {
	private AllianceScoutBoardWithAllianceInfo scoutInfo;
	private int originalHeight;

	public event Action<Int64> OnAllianceSelected;

	private ComponentMap _map;
	/// <summary>
	/// Built on first access from this transform and the UIWidget type, then reused for every
	/// lookup.
	/// </summary>
	private ComponentMap Map {
		get {
			if (this._map == null) {
				Type[] types = new Type[] { typeof(UIWidget) };
				this._map = new ComponentMap(this.transform, types);
			}
			return this._map;
		}
	}

	private void Awake() {
		originalHeight = gameObject.GetComponent<UIWidget> ().height;
	}

	public void SetupScoutBoardCell(AllianceScoutBoardWithAllianceInfo scoutInfo) {
		OtherAlliance alliance = scoutInfo.Alliance;
		this.scoutInfo = scoutInfo;

		Map.GetItem<UISprite> ("AllianceEmblem").spriteName = alliance.CurrentEmblem.graphic;
		Map.GetItem<UISprite> ("CountryFlagSprite").spriteName = alliance.Country.SymbolGraphic;
		Map.GetItem<UILabel> ("LevelLabel").text = alliance.Level.ToString();
		Map.GetItem<UILabel> ("AllianceName").text = alliance.Name;
		Map.GetItem<UILabel> ("LeaderName").text = alliance.MasterPerson.Name;
		Map.GetItem<UILabel> ("MemberValueLabel").text = alliance.MemberCount.ToString();
		Map.GetItem<UILabel> ("AutoApprovalFlag").text = alliance.auto_join.Localize();
		Map.GetItem<UISprite> ("AutoApprovalIcon").spriteName = alliance.auto_join ? "icon-auto-approval-on" : "icon-auto-approval-off";
		Map.GetItem<UILabel> ("PlayFrequencyLabel").text = alliance.PlayStyle.ToLocalizedString();
		Map.GetItem<UILabel> ("StanceLabel").text = alliance.PlayMotivation.ToLocalizedString ();
		// Line breaks are stripped before the label is measured, so the height below depends only
		// on how the label wraps the text.
		Map.GetItem<UILabel> ("RecuitCommentLabel").text = alliance.ScoutComment.Replace ("\n", string.Empty).Trim();

		Vector2 basicSize = Map.GetItem<UILabel> ("RecuitCommentLabel").printedSize;
		gameObject.GetComponent<UIWidget> ().height = originalHeight;
		// For example, with originalHeight 100 and a printed height of 60, the row becomes 100 +
		// 36 = 136. A comment printed at 24 or less keeps 100.
		if(basicSize.y > 24.0f) {
			gameObject.GetComponent<UIWidget> ().height += (int)(basicSize.y - 24.0f);
		}
	}

	public void OnOtherAllianceClick() {
		if(OnAllianceSelected != null) {
			// The handler runs before the profile opens. In AllianceScoutBoardContent it records
			// the row index.
			OnAllianceSelected (this.scoutInfo.Alliance.ID);
		}
		OtherAllianceProfile.Show (this.scoutInfo.Alliance);
	}
}

public static class AllianceAutoApprovalExtension {
	public static string Localize(this bool auto) {
		if(auto) {
			return Model.Instance.D.UIDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_AUTO_ADMISSION_ON");
		}
		else {
			return Model.Instance.D.UIDicMapping.Get("SORT_ALLIANCE_SEARCH_ALLIANCE_AUTO_ADMISSION_OFF");
		}
	}
}

/*
 * Supplies the alliance revenge list to a shared list view. Setup stores the list and clears
 * IsMovedProfile, Len and CellAt read entries by index, and each cell's callback sets
 * IsMovedProfile when invoked. The nested PreloadCommand gathers data beforehand: Process adds one
 * to required for each asynchronous job it starts, each completion adds one to done, and
 * RevengeList holds the fetched list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Daughters;

using DataModel;
using Sisters;

public class AllianceRevengeContent : AllianceContentProvide {
	public bool IsMovedProfile;
	private IList<IAllianceRevengeInformation> revengeList;

	public AllianceRevengeContent(Transform root, UIJITContent listView) :
		base(root, listView) {
	}

	/// <summary>
	/// Setup must run before Len or CellAt, because revengeList stays null until then.
	/// IsMovedProfile is cleared only here.
	/// </summary>
	public void Setup(IList<IAllianceRevengeInformation> revengeList) {
		IsMovedProfile = false;
		this.revengeList = revengeList;
	}

	public override int Len {
		get { return revengeList.Count; }
	}

	protected override string ListEmptyKey {
		get { return "ALLIANCE_DIALOG_REVENGE_NO_USER"; }
	}

	public override string Name {
		get { return "ALLIANCE_REVENGE_BOARD_TITLE"; }
	}

	public override string CellPrefabPath {
		get {
			return "Prefabs/Alliance/AllianceRevengeCell";
		}
	}

	protected override void CellAt(int index, GameObject cell) {
		cell.GetComponent<AllianceRevengeCell>().Setup (revengeList [index], () => {
			IsMovedProfile = true;
		});
	}

	public static PreloadCommand GetPreloadCommand() {
		return new PreloadCommand();
	}

	public class PreloadCommand : ILoadingIndicatorCommand {
		private int required = 0;
		private int done = 0;

		public IList<IAllianceRevengeInformation> RevengeList;

		public PreloadCommand() {
		}

		/// <summary>
		/// This is also true before Process runs, since both counters start at 0.
		/// </summary>
		public bool isDone {
			get {
				return done == required;
			}
		}

		public void Process() {
			// The texture load counts as a job only when ReserveIfContains returns false.
			if (!ResourceManager.ReserveIfContains("ui-background.unity3d|bg-window-hero", null)) {
				required++;
				ResourceManager.AddLoadRequest<Texture2D>("ui-background.unity3d|bg-window-hero", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, LoadComplete);
			}

			// required is raised before the call starts, so a callback that completes at once
			// cannot push done past required.
			required++;
			Model.Instance.D.AllianceService.GetRevengeList((IList<IAllianceRevengeInformation> revenges) => {
				RevengeList = revenges;
				LoadComplete(null, null);
			});

			required++;
			// The thumbnail job raises done directly rather than through LoadComplete.
			LoadThumbnailHelper.Load(() => {
				done++;
			});
		}

		private void LoadComplete(Type type, string name) {
			done++;
		}
	}
}

/*
 * Plays the objective-clear production for the given objectives, refreshes the reward badge with
 * the count of unopened rewards and runs callback. The event is not saved to any service.
 */
using System;
using System.Collections.Generic;

public class ObjectiveEvent : CityEvent {

	private readonly IList<DataModel.PersonObjective> list;
	private readonly int listHash;

	public ObjectiveEvent(IList<DataModel.PersonObjective> list) {
		this.list = list;
		// The hash is taken once here, and Equals compares only this value.
		listHash = this.list.GetHashCode();
	}

	public override CityEventPriority Priority { get { return CityEventPriority.Objective; } }

	public int Hash { get { return listHash; } }

	public override void Execute(Action callback) {
		Home.HomeCtrl.Instance.SetProductionObjectiveClear(list);
		LeftBadgesUpdate.Instance.rewardBadge.Value = Model.Instance.D.RewardService.GetCountNotOpenedList();
		callback.Invoke();
	}

	public override bool Equals (CityEvent cityEvent) {
		ObjectiveEvent e = cityEvent as ObjectiveEvent;
		return e != null && e.Hash == listHash;
	}
}

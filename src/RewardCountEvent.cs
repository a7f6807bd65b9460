/*
 * Carries a reward count and its timestamp. It saves the event with the notification service and
 * runs callback once the badge check is done.
 */
using System;

public class RewardCountEvent : CityEvent {

	private int count;
	private long timestamp;

	public RewardCountEvent(int count, long timestamp) {
		this.count = count;
		this.timestamp = timestamp;
	}

	public override CityEventPriority Priority { get { return CityEventPriority.RewardCount; } }

	public override void Execute(Action callback) {
		// The badge is updated only for counts newer than the last reward fetch.
		if( DataModelImplements.G.rewardService.LastFetchTime < timestamp ) {
			LeftBadgesUpdate.Instance.rewardBadge.Value = count;
		}
		DataModelImplements.G.notificationService.Save(this);
		callback.Invoke();
	}

	public override bool Equals (CityEvent cityEvent) {
		RewardCountEvent e = cityEvent as RewardCountEvent;
		if( e == null ) {
			return false;
		}
		// Equality checks only count, so two events with count 3 but different timestamps match.
		if( e.count != count ) {
			return false;
		}
		return true;
	}
}

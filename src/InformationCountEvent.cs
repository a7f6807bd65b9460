/*
 * Sets the information badge to the carried count only when the count is newer than the last
 * information fetch. It then saves the event with the notification service and runs callback.
 */
using System;

public class InformationCountEvent : CityEvent {

	private int count;
	private long timestamp;

	public InformationCountEvent(int count, long timestamp) {
		this.count = count;
		this.timestamp = timestamp;
	}

	public override CityEventPriority Priority { get { return CityEventPriority.InformationCount; } }

	public override void Execute(Action callback) {
		if( DataModelImplements.G.newsService.LastFetchInformationTime < timestamp ) {
			LeftBadgesUpdate.Instance.infoBadge.Value = count;
		}
		DataModelImplements.G.notificationService.Save(this);
		callback.Invoke();
	}

	public override bool Equals (CityEvent cityEvent) {
		InformationCountEvent e = cityEvent as InformationCountEvent;
		if( e == null ) {
			return false;
		}
		// Equality ignores timestamp, so events with the same count match.
		if( e.count != count ) {
			return false;
		}
		return true;
	}
}

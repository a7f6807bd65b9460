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
		// The count and timestamp do not affect the badge here; the event is only recorded.
		DataModelImplements.G.notificationService.Save(this);
		callback.Invoke();
	}

	/// <summary>
	/// Equal when counts match; the timestamp is ignored.
	/// </summary>
	public override bool Equals (CityEvent cityEvent) {
		RewardCountEvent e = cityEvent as RewardCountEvent;
		if( e == null ) {
			return false;
		}
		if( e.count != count ) {
			return false;
		}
		return true;
	}
}

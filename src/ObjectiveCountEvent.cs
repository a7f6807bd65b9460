/*
 * Updates the objective badge with the carried count, saves the event with the objective service
 * and runs callback. Any two such events are equal.
 */
using System;

public class ObjectiveCountEvent : CityEvent {

	private int count;
	private long timestamp;

	public ObjectiveCountEvent(int count, long timestamp) {
		this.count = count;
		this.timestamp = timestamp;
	}

	public override CityEventPriority Priority { get { return CityEventPriority.ObjectiveCount; } }

	public override void Execute(Action callback) {
		// The badge changes only when no objective easy tutorial list is returned and the count is
		// newer than the last objective fetch.
		if( DataModelImplements.G.tutorialService.GetEasyTutorialList(DataModel.EasyTutorialType.OBJECTIVE) == null
			&& DataModelImplements.G.objectiveService.LastFetchTime < timestamp ) {
			LeftBadgesUpdate.Instance.objectiveBadge.Value = count;
		}
		DataModelImplements.G.objectiveService.Save(this);
		callback.Invoke();
	}

	public override bool Equals (CityEvent cityEvent) {
		return cityEvent is ObjectiveCountEvent;
	}
}

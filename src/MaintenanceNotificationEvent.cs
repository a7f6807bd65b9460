/*
 * Shows the maintenance dialog with the stored description and optional start and end times. When
 * the dialog's handler runs, the event is saved with the notification service and callback
 * follows. Any two such events are equal.
 */
using System;

public class MaintenanceNotificationEvent : CityEvent {

	public readonly string Description;
	public readonly long? StartTime;
	public readonly long? EndTime;

	public MaintenanceNotificationEvent(string description, long? startTime, long? endTime) {
		Description = description;
		StartTime = startTime;
		EndTime = endTime;
	}

	public override CityEventPriority Priority { get { return CityEventPriority.MaintenanceNotification; } }

	public override void Execute(Action callback) {
		MaintenanceDialog.Show(Description, StartTime, EndTime, () => {
			DataModelImplements.G.notificationService.Save(this);
			callback.Invoke();
		});
	}

	public override bool Equals (CityEvent cityEvent) {
		return cityEvent is MaintenanceNotificationEvent;
	}
}

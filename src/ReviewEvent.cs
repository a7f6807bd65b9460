/*
 * Shows a review dialog with one positive button; pressing it saves the event with the
 * notification service and runs callback. Any two review events are equal.
 */
using System;

public class ReviewEvent : CityEvent {

	public override CityEventPriority Priority { get { return CityEventPriority.Review; } }

	public override void Execute(Action callback) {
		UICommonDialog.Show(
			"review event",
			UICommonDialog.ButtonType.Positive,
			(t) => {
				DataModelImplements.G.notificationService.Save(this);
				callback.Invoke();
			});
	}

	public override bool Equals (CityEvent cityEvent) {
		return cityEvent is ReviewEvent;
	}
}

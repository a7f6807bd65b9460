/*
 * Shows a common dialog with a single positive button; pressing it saves the event with the
 * account service and runs callback. Any two data-transfer events count as equal.
 */
using System;

public class DataTransferEvent : CityEvent {

	public readonly string PersonId;
	public readonly string PersonName;
	public readonly string PersonLv;

	public DataTransferEvent(string personId, string personName, int personLv) {
		PersonId = personId;
		PersonName = personName;
		// The level is kept as its decimal string, so 12 becomes "12".
		PersonLv = personLv.ToString();
	}

	public override CityEventPriority Priority { get { return CityEventPriority.DataTransfer; } }

	public override void Execute(Action callback) {
		UICommonDialog.Show(
			"data transfer dialog. (sample)",
			UICommonDialog.ButtonType.Positive,
			(t) => {
				DataModelImplements.G.accountService.Save(this);
				callback.Invoke();
			});
	}

	public override bool Equals (CityEvent cityEvent) {
		DataTransferEvent e = cityEvent as DataTransferEvent;
		return e != null;
	}
}

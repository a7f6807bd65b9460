/*
 * Sets the home screen's navigation text, records the event with the navigation service and runs
 * callback. Events with the same Id match regardless of their text.
 */
using System;

public class NavigationEvent : CityEvent {

	public readonly string Text;
	public readonly int Id;

	public NavigationEvent(int id, string text) {
		Id = id;
		Text = text;
	}

	public override CityEventPriority Priority { get { return CityEventPriority.Navitext; } }

	public override void Execute(Action callback) {
		// Without a home top UI the text is skipped, but the event is still saved.
		if( HomeTopUI.Instance != null ) {
			HomeTopUI.Instance.SetNavitext(Text);
		}
		DataModelImplements.G.navigationService.Save(this);
		callback.Invoke();
	}

	public override bool Equals (CityEvent cityEvent) {
		NavigationEvent e = cityEvent as NavigationEvent;
		return e != null && Id == e.Id;
	}
}

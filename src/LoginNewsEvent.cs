/*
 * Opens the login news dialog, which receives callback, and saves the event with the login bonus
 * service.
 */
using System;

public class LoginNewsEvent : CityEvent {

	public override CityEventPriority Priority { get { return CityEventPriority.LoginNews; } }

	public override void Execute(Action callback) {
		LoginNewsDialog.Show(callback);
		DataModelImplements.G.loginBonusService.Save(this);
	}

	public override bool Equals (CityEvent cityEvent) {
		LoginNewsEvent e = cityEvent as LoginNewsEvent;
		return e != null;
	}
}

/*
 * Opens the login bonus screen, handing it callback, and saves the event with the login bonus
 * service. Events match only for the same Today value.
 */
using System;

public class LoginBonusEvent : CityEvent {

	public int Today;

	public LoginBonusEvent(int today) {
		Today = today;
	}

	public override CityEventPriority Priority { get { return CityEventPriority.LoginBonus; } }

	public override void Execute(Action callback) {
		Startup.LoginBonus.View.LoginBonusScreen.Show(callback);
		DataModelImplements.G.loginBonusService.Save(this);
	}

	public override bool Equals (CityEvent cityEvent) {
		LoginBonusEvent e = cityEvent as LoginBonusEvent;
		return e != null && e.Today == Today;
	}
}

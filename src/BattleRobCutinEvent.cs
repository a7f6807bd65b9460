/*
 * Shows the battle-rob encounter cut-in when one is pending and allowed, marking the encounter and
 * clearing the expectation flag. The home UI icon and button change only after the cut-in closes.
 */
using System;

public class BattleRobCutinEvent : CityEvent {

	public override CityEventPriority Priority { get { return CityEventPriority.BattleRob; } }

	public override void Execute(Action callback) {
		if( DataModelImplements.G.battleRobService.HasBattleRob() && DataModelImplements.G.battleRobService.CanBattleRob() ) {
			Sisters.OtherPerson otherPerson = DataModelImplements.G.battleRobService.GetOtherPerson();
			DataModelImplements.G.battleRobService.SetIsBattleRobEncounter(true);
			DataModelImplements.G.battleRobService.SetIsShowBattleRobExpect(false);
			BattleRobCutin.Show(otherPerson.Name, otherPerson.IconGraphic, () => {
				HomeTopUI.Instance.SetBattleRobIcon();
				HomeTopUI.Instance.ShowBattleRobButton(false);
			});
		}
		// The save and callback run whether or not the cut-in was shown, without waiting for it to
		// close.
		DataModelImplements.G.battleRobService.BattleRobEventCheck.Save(this);
		callback.Invoke();
	}

	public override bool Equals (CityEvent cityEvent) {
		return cityEvent is BattleRobCutinEvent;
	}
}

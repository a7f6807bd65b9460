/*
 * Shows the battle-rob lose result screen when a lose event is flagged and loot exists. The flag
 * is cleared first so the screen appears once, and closing the screen hides the battle-rob button
 * and removes the screen.
 */
using System;

public class BattleRobResultEvent : CityEvent {

	public override CityEventPriority Priority { get { return CityEventPriority.BattleRob; } }

	public override void Execute(Action callback) {
		if( DataModelImplements.G.battleRobService.IsBattleRobLoseEvent && DataModelImplements.G.battleRobService.HasBattleRobLooted() ) {
			DataModel.BattleResults results = new DataModel.BattleResults(null, false, false, null);
			Sisters.OtherPerson otherPerson = DataModelImplements.G.battleRobService.GetOtherPerson();
			DataModelImplements.G.battleRobService.SetIsBattleRobLoseEvent(false);
			BattleResult.BattleRobLoseResultScreen.Show(true, otherPerson, results, Daughters.CategoryEnum.Home, () => {
				HomeTopUI.Instance.HideBattleRobButton();
				UISceneManager.Instance.RemoveScreen(false);
			});
		}
		// The event is saved and callback runs right away, not after the result screen closes.
		DataModelImplements.G.battleRobService.BattleRobEventCheck.Save(this);
		callback.Invoke();
	}

	public override bool Equals (CityEvent cityEvent) {
		return cityEvent is BattleRobResultEvent;
	}
}

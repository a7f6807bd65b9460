/*
 * Opens the world map in normal mode, records the event with the battle service and returns
 * control through callback at once.
 */
using System;

public class BattleResultEvent : CityEvent {

	public override CityEventPriority Priority { get { return CityEventPriority.BattleResult; } }

	public override void Execute(Action callback) {
		WorldMapScreen.Show(WorldMapScreen.Mode.Normal);
		DataModelImplements.G.battleSrvc.Save(this);
		callback.Invoke();
	}

	public override bool Equals (CityEvent cityEvent) {
		return cityEvent is BattleResultEvent;
	}
}

/*
 * Ends an active battle-rob encounter as expired. Once the finish report completes, it flags a
 * lose event, which BattleRobResultEvent then checks.
 */
using System;

public class BattleRobTimeUpEvent : CityEvent {

	public override CityEventPriority Priority { get { return CityEventPriority.BattleRob; } }

	public override void Execute(Action callback) {
		if( DataModelImplements.G.battleRobService.IsBattleRobEncounter && DataModelImplements.G.battleRobService.HasBattleRob() ) {
			DataModelImplements.G.battleRobService.BattleRobReportFinish(Sisters.BattleFinishReason.EXPIRED, 0L, () => {
				DataModelImplements.G.battleRobService.SetIsBattleRobLoseEvent(true);
			}, null);
			// The encounter flag is cleared here regardless of when the report's completion
			// callback runs.
			DataModelImplements.G.battleRobService.SetIsBattleRobEncounter(false);
		}
		DataModelImplements.G.battleRobService.BattleRobEventCheck.Save(this);
		callback.Invoke();
	}

	public override bool Equals (CityEvent cityEvent) {
		return cityEvent is BattleRobTimeUpEvent;
	}
}

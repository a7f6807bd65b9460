/// <summary>
/// Plays the unlock production for the civilization given at construction, then saves the event
/// with the player civilization and runs callback. Two such events are equal only when their
/// civilization IDs match.
/// </summary>
public class CivilizationEvent : CityEvent {
	
	public readonly int CivilizationID;

	public CivilizationEvent(int civilizationId) {
		CivilizationID = civilizationId;
	}

	public override CityEventPriority Priority { get { return CityEventPriority.Civilization; } }

	public override void Execute(System.Action callback) {
		
		Home.HomeCtrl.Instance.SetProductionCivilizationUnlock(CivilizationID, () => {

			DataModelImplements.G.playerCivilization.Save(this);
			callback.Invoke();
	        return;
		});
	}
	
	public override bool Equals (CityEvent cityEvent) {
		CivilizationEvent e = cityEvent as CivilizationEvent;
		return e != null && e.CivilizationID == CivilizationID;
    }
}

/*
 * When the player's civilization reaches a new age, updates the exterior of qualifying city
 * buildings to the current civilization's graphics. It then saves through the interior remote
 * service, plays the age-evolve production, records the event, and finally runs callback.
 */
using System;

public class AgeEvolveEvent : CityEvent {

	public override CityEventPriority Priority { get { return CityEventPriority.AgeEvolve; } }

	public override void Execute(Action callback) {

		int civilizationId = DataModelImplements.G.city.CurrentCivilizationId;
		int age = DataModelImplements.G.city.PlayerCivilization.CurrentCivilization.Age;
		foreach( DataModelImplements.Building building in DataModelImplements.G.city.InternalBuilding ) {
			// Removed buildings and those already showing the current civilization's graphics are
			// left unchanged.
			if( building.Status == Sisters.BuildingStatus.REMOVED || building.CivilizationGraphicId == civilizationId ) {
				continue;
			}
			if( building.BuildingCategory == Sisters.BuildingCategory.expand_object
				|| building.BuildingCategory == Sisters.BuildingCategory.embassy
				|| building.BuildingCategory == Sisters.BuildingCategory.marketplace
				|| building.BuildingCategory == Sisters.BuildingCategory.wonder ) {
				continue;
			}
			Sisters.BuildingGraphicMaster graphic = DataModelImplements.G.buildingMRepos.GetBuildingGraphicMaster(building.BuildingClassId, age);
			// If there is no graphic master for this class at the new age, or the one found is
			// shared by all civilizations, there is nothing to swap.
			if( graphic == null || graphic.civilization_common ) {
				continue;
			}
			if( building.CivilizationAge == 1 ) {
				building.ChangeExteriorForAgeEvolved(civilizationId);
			}
		}

		DataModelImplements.G.interiorServiceRemote.Save(() => {
			Home.HomeCtrl.Instance.SetProductionAgeEvolve(() => {
				DataModelImplements.G.playerCivilization.Save(this);
				callback.Invoke();
			});
		}, false);
	}

	public override bool Equals (CityEvent cityEvent) {
		return cityEvent is AgeEvolveEvent;
	}
}

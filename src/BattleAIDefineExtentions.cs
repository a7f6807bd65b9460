/*
 * Maps an AI target-building enum value to the battle model class that represents that building,
 * so callers can match buildings by runtime type.
 */
using System;
using UnityEngine;
using BattleModel;

public static class BattleAIDefineExtentions {

	public static Type BattleBuildingModelType ( this BattleAIDefine.TargetBuilding targetBuilding ) {

		// Stays null for any enum value without a case, so callers must handle a null Type.
		Type type = null;

		switch ( targetBuilding ) {
		case BattleAIDefine.TargetBuilding.garrison:
			type = typeof ( BattleModel.BattleGarrisonModel );
			break;
		case BattleAIDefine.TargetBuilding.watchtowner:
			type = typeof ( BattleModel.BattleWatchTowerModel );
			break;
		case BattleAIDefine.TargetBuilding.frontline:
			type = typeof ( BattleModel.BattleFrontlineBaseModel );
			break;
		case BattleAIDefine.TargetBuilding.siegeworkshop:
			type = typeof ( BattleModel.BattleWorkshopModel );
			break;
		case BattleAIDefine.TargetBuilding.resourcebuilding:
			type = typeof ( BattleModel.BattleResourceBuildingModel );
			break;
		}

		return type;
	}
}

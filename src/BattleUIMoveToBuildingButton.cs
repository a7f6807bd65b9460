/*
 * Each tap closes any open build ring menu, centres the camera on the next building in the
 * player's group and hides the all-change AI panel. The building list is rebuilt on every tap, and
 * index wraps to 0 once it reaches the list length, so repeated taps cycle through the buildings.
 */
using UnityEngine;
using System.Collections.Generic;
using Battle;
using Battle.UI;
using BattleModel;



/// <summary>
/// 自陣建物に移動するボタン.
/// </summary>
public class BattleUIMoveToBuildingButton : MonoBehaviour
{
	private int index;

	private void Awake()
	{
		UIButtonEvent button = GetComponent<UIButtonEvent>();
		EventDelegate.Add( button.onClick, MoveOwnBuilding );
	}

	private void MoveOwnBuilding()
	{
		List<BattleBasicModel> models = CreateOwnBuildingList();
		if( index >= models.Count )
			index = 0;

		if( BuildRingMenu.Menu != null )
			BuildRingMenu.Menu.Close();

		MoveCamera( models[index] );
		index++;
		BattleUIAllChangelAI.Hide();
	}

	private List<BattleBasicModel> CreateOwnBuildingList()
	{
		List<BattleBasicModel> retList = new List<BattleBasicModel>();
		List<BattleBuildingModel> models = BattleBuildingModel.BuildingModels;
		for( int i=0,max=models.Count; i<max; i++ )
		{
			BattleBuildingModel model = models[i];
			if( model.IsPlayerGroup() )
				retList.Add( model );
		}
		return retList;
	}

		/// <summary>建物にカメラを移動させます.</summary>
	private void MoveCamera( BattleBasicModel buildingModel )
	{
		DisplayObject displayObject = DisplayObject.GetDisplayObject( buildingModel );
		BattleCamera camera = Camera.main.GetComponent<BattleCamera>();
		camera.SendTapMessageToDisplayObject( displayObject );
	}
}

/*
 * Spawns the battle map prefab for a map number under this object, then centers it by half the map
 * width and height. It puts the map on the field layer and calls the stored callback. Any earlier
 * map is destroyed before the new request, and the map is also destroyed when the component is
 * disabled.
 */
using System;
using UnityEngine;
using DataModel;
using Daughters;

public class BattleMapLoader : MonoBehaviour
{
	GameObject mapObject;
	Action onLoaded;

	#region Public methods

	public void LoadStart(Action onLoaded)
	{
		int mapNo = BattleCondition.SelectedMap.map_data;
		LoadStart(mapNo, onLoaded);
	}

	/// <summary>
	/// マップの読み込みスタート
	/// </summary>
	/// <param name="mapNo">マップに使うデータNO</param>
	public void LoadStart(int mapNo, Action onLoaded)
	{
		this.onLoaded = onLoaded;

		// マップの指定がない時のデバック用
		if (mapNo <= 0) {
			mapNo = 1; //初期値を置く
		}

		if (mapObject != null)
		{
			Destroy(mapObject);
			mapObject = null;
		}

		ResourceManager.AddLoadRequest(DMUtility.GetBattleMapFilePath(mapNo), PriorityEnum.Asynchronous, LifeTimeEnum.Immediate, LoadMapCallBack);
	}

	/// <summary>
	/// マップオブジェクトを解放する
	/// </summary>
	public void UnspawnMap()
	{
		if (mapObject == null) {
			return;
		}

		Destroy(mapObject);
		mapObject = null;
	}

	#endregion // Public methods

	void OnDisable()
	{
		UnspawnMap();
	}

	void LoadMapCallBack(Type type, string key)
	{
		// 指定された名前のBATTLEMAPを生成する
		mapObject = ResourceManager.Spawn(key, transform, CategoryEnum.Battle);

		// マップの中心へ移動
		float offsetMapX = BattleCondition.MapWidth * 0.5f;
		// Example: a 40 by 30 map is placed at (20, -0.2, 15) relative to this transform.
		float offsetMapZ = BattleCondition.MapHeight * 0.5f;

		mapObject.transform.localPosition = new Vector3(offsetMapX, -0.2f, offsetMapZ);

		Utility.SetLayerRecursively(mapObject, LayerConst.Field);

		if (onLoaded != null) {
			onLoaded();
		}
	}
}

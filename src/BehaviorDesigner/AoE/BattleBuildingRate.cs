/*
 * Serializable set of four integer appearance rates for building types, all zero when created
 * through the parameterless constructor.
 */
namespace BehaviorDesigner.AoE
{
	using UnityEngine;

	/// <summary>
	/// 建物出現時 建物Rate
	/// </summary>
	[System.Serializable]
	public class BattleBuildingRate 
	{
		// 見張り塔出現率
		public int watchTowerRate;
		
		// 前線基地出現率
		public int frontlineRate;
		
		// 攻城兵器工場出現率
		public int siegeworkshop;

		// 資源庫出現率
		public int resourceHouse;


		public BattleBuildingRate() 
		{
				watchTowerRate = 0;
				frontlineRate = 0;
				siegeworkshop = 0;
				resourceHouse = 0;
		}
	}
}

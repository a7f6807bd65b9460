/*
 * Fetches another player's city by person ID through the remote interior service, then wraps the
 * person, city and civilization data in an OtherCity for the callback.
 */
using System;
using DataModel;
using Sisters;
using UnityEngine;

namespace DataModelImplements
{
	public class OtherPlayerService : IOtherPlayerService
	{

		public OtherPlayerService()
		{
			
		}

		#region implemented abstract members of OtherPlayerService



		public void GetOtherCityData(int target_person_id, Action<IOtherCity> callback)
		{
			G.interiorServiceRemote.GetOtherCityData(target_person_id, delegate(GetOtherCityDataResponse res) {
				callback(new OtherCity(res.person, res.city_data, res.civilization_data));
			});
		}


		#endregion
	}
}

/*
 * Loads another player's city by person id and delivers it through a callback.
 */
using System;
using Sisters;

namespace DataModel
{
    public interface IOtherPlayerService
    {
        void GetOtherCityData(int target_person_id, Action<IOtherCity> callback);
    }
}

/*
 * Player's civilizations: the current one, a sortable list and max age. It also covers changing
 * civilization, with its remaining time, cost and status check. GetChangeCivilizationStatus
 * reports on a given id before ChangeCivilization is called; that call's callback is optional.
 */
using System;
using System.Collections.Generic;
using Sisters;
using System.Collections;

namespace DataModel
{
    public interface IPlayerCivilization
    {
        ICivilization CurrentCivilization { get; }
        /// <summary>
        /// Sorted by id unless another CivilizationSortType is passed.
        /// </summary>
        IList<ICivilization> GetPlayerCivilizationList(CivilizationSortType t = CivilizationSortType.SORT_BY_ID);
        int MaxAge { get; }

        long RemainingTimeCivilization { get; }

        int CostChangeCivilization { get; }

        ChangeCivilizationStatus GetChangeCivilizationStatus(int civilizationId);

        void ChangeCivilization(int civilizationId, Action callback = null);

        /// <summary>
        /// Takes no arguments and returns nothing, so callers re-read state afterwards.
        /// </summary>
        void CivilizationIncreaseAge();
        void CivilizationShortenTime();
        int MaxCivLevel { get; }
    }
}

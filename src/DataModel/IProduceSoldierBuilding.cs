/*
 * Soldier training in one building: counts, training limits, period and cost per soldier type, and
 * remaining time. It also has controls to start, stop, shorten, reset and decrement training.
 * GetPeriod and GetCost each come in a parameterless form and in one that takes a soldierTypeId.
 */
using Sisters;
using System.Collections.Generic;

namespace DataModel
{
    public interface IProduceSoldierBuilding
    {
        int BuildingId { get; }
        int SoldierTypeId { get; }
        int Number { get; }
        /// <summary>
        /// Count still in training, read alongside Number.
        /// </summary>
        int NumberNotReady { get; }
        int LimitTraining { get; }
        /// <summary>
        /// Nullable; callers handle the case where no next-level limit is given.
        /// </summary>
        int? NextLevelLimitTraining { get; }

        int GetPeriod();
        int GetPeriod(int soldierTypeId);

        ResourceSet GetCost();

        ResourceSet GetCost(int soldierTypeId);

        long RemainingTimeReady { get; }
        long RemainingTimeTotal { get; }
        double RemainingRatioReady { get; }

        /// <summary>
        /// Starts training the given number of soldiers of soldierTypeId.
        /// GetAvailableSoldierClassIds lists the type ids offered here.
        /// </summary>
        void StartTraining(int soldierTypeId, int number);

        void StopTraining();

        List<int> GetAvailableSoldierClassIds();

        /// <summary>
        /// Cost paid by ShortenTime.
        /// </summary>
        int CostShortenTime { get; }

        void ShortenTime();

        void ResetStartTrainingTime();

        int MaxNumberTraining { get; }

        void DecrementNumber();
    }
}

/*
 * Outcome of receiving a treasure: the OtherPerson it concerns, a success flag and the rewards it
 * newly granted.
 */
using System.Collections.Generic;


namespace DataModel
{
    public interface IReceiveTreasureResult
    {
		Sisters.OtherPerson Person { get; }

        bool IsSuccess { get; }

		IList<IRewardElement> NewRewards { get; }

    }
}

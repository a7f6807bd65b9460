/*
 * Login bonus state: consecutive days, chance count and the list of bonus boxes.
 */
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    public interface ILoginBonus
    {
        int ConsecutiveDays { get; }

        int ChanceCount { get; }

        IList<ILoginBonusItem> Boxes { get; }
    }
}

/*
 * Player money balance: a total, its free and paid parts, and a list of MoneyBreakDown entries.
 */
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    public interface IMoneyBalance
    {
        /// <summary>
        /// 総所持金
        /// </summary>
        int TotalMoney { get; } 
        int FreeMoney { get; }
        int PaymentMoney { get; }

        IList<MoneyBreakDown> BreakDowns { get; }

    }
}

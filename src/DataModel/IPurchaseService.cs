/*
 * Asynchronous queries for currency spending logs, earning logs and the current balance. Each one
 * hands its result to a callback instead of returning it.
 */
using System;
using System.Collections.Generic;


namespace DataModel
{
    public interface IPurchaseService
    {
        void GetConsumeLogs(Action<IList<IConsumeMoneyLog>> callback);

		void GetGainLogs(Action<IList<IGainMoneyLog>> callback);

		void GetMoneyBalance(Action<IMoneyBalance> callback);
    }
}

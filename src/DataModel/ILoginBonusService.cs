/*
 * FetchBonus loads the bonus asynchronously. AlreadyFethced and fetchedBonus then expose the
 * stored result.
 */
using System;

namespace DataModel
{
    public interface ILoginBonusService
    {
        void FetchBonus(Action callback);
        void GetLoginBonus(Action<ILoginBonus> callback);

        bool AlreadyFethced { get; }
        ILoginBonus fetchedBonus { get; }

    }
}

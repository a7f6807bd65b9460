/*
 * One animation state: state and clip names, clip path, its event list and a Validate check.
 */
using System.Collections.Generic;

namespace DataModel
{
    public interface IMotionStateData
    {
        string StateName { get; }
        string ClipName { get; }
        string ClipPath { get; }
        IList<IMotionStateEventData> EventDatas { get; }

        bool Validate();
    }
}

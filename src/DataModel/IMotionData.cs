/*
 * Motion definition named by UniqName, holding the data for each of its states.
 */
using System.Collections.Generic;

namespace DataModel
{
    public interface IMotionData
    {
        string UniqName { get; }
        IList<IMotionStateData> StatesData { get; }
    }
}

using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    /// <summary>
    /// The animation states of one motion, read through the motion repository.
    /// </summary>
    public class MotionData : IMotionData
    {
        private readonly MotionMaster master;

        public MotionData(MotionMaster master)
        {
            this.master = master;
        }

        public string UniqName { get { return master.uniq_name; } }

        public IList<IMotionStateData> StatesData { get { return DataModelImplements.G.motionEventMRepos.GetDataFromRelation(master); } }
    }
}

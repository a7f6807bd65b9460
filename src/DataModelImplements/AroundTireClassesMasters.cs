/*
 * Finds the tier class masters just below and just above a given tier class id by looking up id −
 * 1 and id + 1 in G.tireMRepos on each access.
 */
using DataModel;
using Sisters;

namespace DataModelImplements
{
    public class AroundTireClassesMasters : IAroundTireClassesMasters
    {
        int TireClassesMasterId;

        public AroundTireClassesMasters(int TireClassesMasterId)
        {
            this.TireClassesMasterId = TireClassesMasterId;
        }

        /// <summary>
        /// Example: id 5 gives lower 4 and higher 6, so adjacency depends on tier class ids being
        /// consecutive.
        /// </summary>
        public TierClassesMaster lower { get { return G.tireMRepos.GetTireClassesMaster(TireClassesMasterId - 1); } }
        public TierClassesMaster higher { get { return G.tireMRepos.GetTireClassesMaster(TireClassesMasterId + 1); } }
    }
}

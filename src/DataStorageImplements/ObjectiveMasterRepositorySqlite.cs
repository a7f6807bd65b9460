/*
 * Caches the objective, group-unlock and guide tables at construction and answers lookups by id
 * with FirstOrDefault over those arrays, returning null when nothing matches and the first row
 * when several do. Reward packs, group unlocks by required objective and guide sequences are
 * instead queried from the connection on each call, with a clause built from the id.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
	internal class ObjectiveMasterRepositorySqlite : IObjectiveMasterRepository
	{
		IDbConnection conn;

		ObjectiveMaster[] objectiveMaster;
		ObjectiveGroupUnlockMaster[] objectiveGroupUnlockMaster;
		ObjectiveGuideMaster[] objectiveGuideMaster;

		public ObjectiveMasterRepositorySqlite (IDbConnection conn)
		{
			this.conn = conn;

			objectiveMaster = ObjectiveMaster
				.LoadAll (conn, string.Empty)
				.ToArray ();
			objectiveGroupUnlockMaster = ObjectiveGroupUnlockMaster
				.LoadAll (conn, string.Empty)
				.ToArray ();
			objectiveGuideMaster = ObjectiveGuideMaster
				.LoadAll (conn, string.Empty)
				.ToArray ();
		}

        public ObjectiveMaster GetObjectiveMaster(int objective_id)
		{
			return objectiveMaster
				.FirstOrDefault (t => t.id == objective_id);
		}

        public ObjectiveMaster GetObjectiveMasterByTitle(int title_id)
		{
			return objectiveMaster
				.FirstOrDefault (t => t.title_id == title_id);
		}

        public IEnumerable<ObjectiveMaster> GetObjectiveMasterList()
		{
			// Returns the cached array itself, so every caller shares the same row instances.
			return objectiveMaster;
		}

		public IEnumerable<ObjectiveRewardPackMaster> GetObjectiveRewardPackMaster(int reward_pack_id)
		{
			// For pack 5 the clause is "reward_pack_id = 5 ORDER BY sort_id", so rows come back
			// ordered by sort_id.
			return ObjectiveRewardPackMaster
				.LoadAll (conn, string.Format ("reward_pack_id = {0} ORDER BY sort_id", reward_pack_id))
				;
		}

        public ObjectiveGroupUnlockMaster GetObjectiveGroupUnlockMaster(ObjectiveGroup group)
		{
			// Returns the first cached row whose id equals the given group, or null.
			return objectiveGroupUnlockMaster
				.FirstOrDefault (t => t.id == group);
		}

        public IEnumerable<ObjectiveGroupUnlockMaster> GetObjectiveGroupUnlockMasterByRequiredId(int requiredId)
		{
			// Reads live rows even though the same table is cached in objectiveGroupUnlockMaster,
			// so the result reflects the database at call time.
			return ObjectiveGroupUnlockMaster
				.LoadAll (conn, string.Format ("requires_objective_id = {0}", requiredId))
				;
		}

		public ObjectiveGuideMaster GetObjectiveGuideMaster (int objective_m_id)
		{
			return objectiveGuideMaster
				.FirstOrDefault (t => t.objective_m_id == objective_m_id);
		}
		public IEnumerable<ObjectiveGuideSequenceMaster> GetObjectiveGuideSequenceMaster (int objective_m_id)
		{
			return ObjectiveGuideSequenceMaster
				.LoadAll (conn, string.Format ("objective_m_id = {0}", objective_m_id));
		}
		public ObjectiveGuideMaster GetObjectiveGuideMasterByRequiredId (int requiredId)
		{
			// Only the first guide requiring this objective is returned; any later ones are
			// ignored.
			return objectiveGuideMaster
				.FirstOrDefault (t => t.requires_objective_id == requiredId);
		}
		public IEnumerable<ObjectiveGuideMaster> GetObjectiveGuideMasterList ()
		{
			return objectiveGuideMaster;
		}
	}
}

using System.Collections.Generic;
using System.Linq;
using Sisters;
using DataModelImplements;

namespace DataModel
{
    /// <summary>
    /// One objective of the player: its master row and how far the player has come with it.
    /// Objectives of the groups from 8000 on are shown in the event tab, and those below 9000
    /// among them are the daily ones.
    /// </summary>
    public class PersonObjective
    {
        public PersonObjective(int objectiveId)
        {
            ObjectiveId = objectiveId;
            IsNew = true;
        }

        public int ObjectiveId { get; private set; }

        public bool IsNew { get; set; }

        public ObjectiveMaster Objective { get { return G.objectiveMRepos.GetObjectiveMaster(ObjectiveId); } }

        public int Criterion { get { return Objective.criterion; } }

        public long ProgressValue { get { return G.objectiveService.GetProgressValue(ObjectiveId); } }

        public bool IsVisibleProgress { get { return Objective.visible_progress; } }

        public bool IsAchieved { get { return G.objectiveService.GetIsAchievedFlag(ObjectiveId); } }

        public long ArchivedDate { get { return G.objectiveService.GetAchievedObjectiveCreatedAt(ObjectiveId); } }

        public bool IsGuide { get { return G.objectiveMRepos.GetObjectiveGuideMaster(ObjectiveId) != null; } }

        public bool IsEvent { get { return (int)Objective.objective_group >= 8000; } }

        public bool IsDaily { get { return IsEvent && (int)Objective.objective_group < 9000; } }

        public IList<IObjectiveRewardPack> ObjectiveReward
        {
            get
            {
                var packId = Objective.reward_pack_id;
                if (!packId.HasValue)
                {
                    return new List<IObjectiveRewardPack>();
                }
                return G.objectiveMRepos.GetObjectiveRewardPackMaster(packId.Value)
                    .Select(m => (IObjectiveRewardPack)new ObjectiveRewardPack(m.reward_pack_id, m.sort_id, m.game_element_type, m.element_m_id, m.amount))
                    .ToList();
            }
        }
    }
}

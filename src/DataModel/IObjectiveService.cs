/*
 * Objective service. Lists and achievements arrive through callbacks, while new-objective counts
 * and guide queries return directly.
 */
using System.Collections.Generic;
using Sisters;

namespace DataModel
{
    public interface IObjectiveService
    {
        /// <summary>
        /// The callback receives two PersonObjective lists together.
        /// </summary>
        void GetObjectiveList(System.Action<IList<PersonObjective>, IList<PersonObjective>> callback);
        void AchieveObjectives(System.Action<IList<PersonObjective>> callback);

        /// <summary>
        /// 新規の目標の数を取得
        /// </summary>
        int GetNewObjectiveCount();

        /// <summary>
        /// ガイドを有する目標が存在するか
        /// </summary>
        bool HasUnachievedGuide();

        /// <summary>
        /// このメソッドでコールされたガイド情報、通信の結果次第では nullになります
        /// </summary>
        PersonObjective GetAvailableGuideObject();

        /// <summary>
        /// Guide steps for one objective id, returned as a list.
        /// </summary>
        IList<IObjectiveGuideSequence> GetSequenceList(int objective_id);
    }
}

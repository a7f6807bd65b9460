using Sisters;

namespace DataModel
{
    /// <summary>
    /// Person.Objective が GuideObjective である時のみ有効。<br />
    ///<para />
    /// <c>ObjectiveService.GetSequenceList () </c>
    /// から取得可能だけど、現状 IDataModel の GuideButton がハードコーディングしているので使えない<br />
    /// 順序はリストの順（SequenceNO順ですが、番号大きい順で呼ばれるわけではないよ）。
    /// </summary>
    public interface IObjectiveGuideSequence
    {
        /// <summary>
        /// シーケンスのナンバー、m_objective_guide_sequence tableの値。
        /// 表示順番を判別する際にのみ利用可能。若い順。ユニークではない
        /// </summary>
        int SequenceNo { get; }

        /// <summary>
        /// 対象のコマンド
        /// </summary>
        GuideCommand Command { get; }

        /// <summary>
        /// ターゲットID。値がないばあいは null
        /// </summary>
        long? TargetValue { get; }
    }
}

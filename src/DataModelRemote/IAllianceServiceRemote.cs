/*
 * Declares the asynchronous client calls for alliances: reading one's own and other alliances,
 * founding, configuring and dissolving one, handling join applications, treasure and visitors,
 * contributions, scouting boards, a message board, rankings and revenge battles. Every method
 * returns void and hands its result to a callback, so callers continue inside that callback rather
 * than on a return value. Most methods also take a dictionary from ErrorCode to Action, so each
 * call site can attach its own handler per error code. TreasureRequest, ReceiveTreasure,
 * GetVisitorsInfo and CallRevengeInfo take no such dictionary.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface IAllianceServiceRemote
	{
		void GetAllianceInfo(List<int> preAchievedIds, Action<GetAllianceInfoResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void TreasureRequest(int target_person_id, Action<TreasureRequestRequestResponse> callback);
		void ReceiveTreasure(int target_person_id, Action<ReceiveTreasureRequestResponse> callback);
		void GetVisitorsInfo(Action<GetVisitorListResponse> callback);
		void GetOtherAllianceInfo(long id, Action<GetOtherAllianceInfoResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void GetOtherAllianceMemberInfo(long id, Action<GetOtherAllianceMemberResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		/// <summary>
		/// Founding takes every initial setting in one call, including the scouting flag, play
		/// style and motivation that AllianceScoutConfiguration can later send on their own.
		/// </summary>
		void EstablishAlliance(string alliance_name, bool auto_join, bool is_scouting, AlliancePlayStyle play_style, AlliancePlayMotivation play_motivation, string public_comment, string alliance_comment, int country_m_id, List<int> preAchievedIds, Action<EstablishAllianceResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void DissolveAlliance(Action callback, Dictionary<ErrorCode, Action> errorCallback);
		/// <summary>
		/// auto_join, alliance_emblem_m_id and country_m_id are nullable and the strings are
		/// references, so a caller can pass null for any setting instead of a value.
		/// </summary>
		void AllianceConfiguration(bool? auto_join, string alliance_name, string public_comment, int? alliance_emblem_m_id, int? country_m_id, Action callback, Dictionary<ErrorCode, Action> errorCallback);
		/// <summary>
		/// The application target is an alliance given by a long id, while accepting and rejecting
		/// name the applicant by an int id.
		/// </summary>
		void SendJoinApplication(long to_alliance_id, Action<SendJoinApplicationResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void AcceptJoinApplication(int applicant_id, Action<AcceptJoinApplicationResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void RejectJoinApplication(int applicant_id, Action callback, Dictionary<ErrorCode, Action> errorCallback);
		/// <summary>
		/// Withdrawing takes no id, so it carries no way to name a particular application.
		/// </summary>
		void WithdrawJoinApplication(Action callback, Dictionary<ErrorCode, Action> errorCallback);
		void LeaveAlliance(Action callback, Dictionary<ErrorCode, Action> errorCallback);
		void ExpelAllianceMember(int target_person_id, Action callback, Dictionary<ErrorCode, Action> errorCallback);
		void GetAllianceJoinApplicationList(Action<GetAllianceJoinApplicationListResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void TransferLeadership(int target_person_id, Action<TransferLeadershipResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void ContributeToAlliance(int food, int wood, int gold, int stone, List<int> preAchievedIds, Action<ContributeToAllianceResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		/// <summary>
		/// Unlike EstablishAlliance, play style and motivation are nullable here and can be sent as
		/// null.
		/// </summary>
		void AllianceScoutConfiguration(bool is_scouting, AlliancePlayStyle? play_style, AlliancePlayMotivation? play_motivation, string scout_comment, Action callback, Dictionary<ErrorCode, Action> errorCallback);
		/// <summary>
		/// The long scout_id is sent with each request for the next board, and play_style,
		/// play_motivation and auto_join may each be null.
		/// </summary>
		void GetNextAllianceScoutBoard(long scout_id, AlliancePlayStyle? play_style, AlliancePlayMotivation? play_motivation, bool? auto_join, Action<GetNextAllianceScoutBoardResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void GetAllianceScoutByAllianceName(long scout_id, string alliance_name, Action<GetAllianceScoutByAllianceNameResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void GetNextBbsMessageList(long message_id, Action<GetNextBbsMessageListResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void SendBbsMessage(string message, AllianceActivity activity_id, GameElementType? resource, List<int> preAchievedIds, Action<SendBbsMessageResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void DeleteBbsMessage(long message_id, Action<DeleteBbsMessageResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void AssistAllianceMember(long message_id, List<int> preAchievedIds, Action<AssistAllianceMemberResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		/// <summary>
		/// This ranking call addresses a page by start and page_count, while
		/// GetMyAllianceRankingList has no start and takes a padding_page count instead.
		/// </summary>
		void GetAllianceRankingList(int start, int page_count, Action<GetAllianceRankingListResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void GetMyAllianceRankingList(int page_count, int padding_page, Action<GetMyAllianceRankingListResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void GetRevengeList(Action<GetAllianceRevengeListResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void CallRevengeInfo(long revenge_id, Action<AllianceRevengeInfoResponse> onResponse);
		/// <summary>
		/// Start and finish are both keyed by the same revenge_id that CallRevengeInfo takes.
		/// Finish also reports the finish reason, a long damage ratio and the soldiers that
		/// sortied.
		/// </summary>
		void CallRevengeStart(long revenge_id, Action<AllianceRevengeStartResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void CallRevengeFinish(long revenge_id,BattleFinishReason finishReason, long damageRatio, IList<SortieSoldier> sortieSoldiers, List<int> preAchievedIds,Action<AllianceRevengeFinishResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
	}
}

/*
 * Turns each alliance operation into one G.CallAPI call on an "/alliance/..." path. Every method
 * builds a fresh string-to-string payload and passes a success lambda that either wraps the
 * returned data in a typed response object or calls a parameterless callback. Values are all sent
 * as text: integers via ToString, bools as "1"/"0", enums as their underlying integer, and id
 * lists as JSON arrays. EstablishAlliance, SendJoinApplication, ContributeToAlliance and
 * AssistAllianceMember place their call inside the action handed to G.interiorServiceRemote.Save,
 * so they send nothing unless Save invokes that action.
 */
using System;
using System.Collections.Generic;
using DataModelImplements;
using DataModelRemote;
using MiniJSON;
using Sisters;
using UnityEngine;

namespace DataModelRemoteImplements
{
	/// <summary>
	/// Holds no fields and keeps no state between calls, so each method depends only on its
	/// arguments and on the values it reads at call time.
	/// </summary>
	public class AllianceServiceRemote : IAllianceServiceRemote
	{
		public AllianceServiceRemote()
		{
		}

		/// <summary>
		/// アライアンス情報取得
		/// </summary>
		public void GetAllianceInfo(List<int> preAchievedIds, Action<GetAllianceInfoResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			Dictionary<string,string> payload = new Dictionary<string, string>();
			// Json.Serialize writes the id list as JSON array text, so a list of 3 and 7 is sent
			// as the single value "[3,7]".
			payload.Add ("objective_ids", Json.Serialize(preAchievedIds));
			// The read id is fetched from personDataService when GetAllianceInfo runs, not when
			// the response arrives, so a later change to it does not affect this request.
			payload.Add ("alliance_read_revenge_id", DataModelImplements.G.personDataService.AllianceRevengeReadId.ToString());
			// The response object is built only on the success path; errorCallback is passed
			// through unchanged, so the caller's error-code map decides how failures are handled.
			G.CallAPI("/alliance/get_alliance_info", payload, (data) => {
				callback(new GetAllianceInfoResponse (data));
			}, errorCallback);
		}

		/// <summary>
		/// ビジター一覧取得
		/// </summary>
		public void GetVisitorsInfo(Action<GetVisitorListResponse> callback)
		{
			// Sends an empty payload and passes null as the error map, so the caller supplies no
			// per-error handlers for this request.
			G.CallAPI("/alliance/get_visitor_list", new Dictionary<string, string>(), (data) => {
				callback(new GetVisitorListResponse (data));
			}, null);
		}

		/// <summary>
		/// トレジャーリクエスト
		/// </summary>
		/// <param name="target_person_id">対象のPersonId</param>
		public void TreasureRequest(int target_person_id, Action<TreasureRequestRequestResponse> callback)
		{
			// The target id is sent as its decimal text, so 42 becomes "42".
			G.CallAPI("/alliance/treasure_request", new Dictionary<string, string>() {
				{"target_person_id", target_person_id.ToString()}
			}, (data) => {
				callback(new TreasureRequestRequestResponse (data));
			}, null);
		}

		/// <summary>
		/// トレジャー受取
		/// </summary>
		/// <param name="target_person_id">対象のPersonId</param>
		public void ReceiveTreasure(int target_person_id, Action<ReceiveTreasureRequestResponse> callback)
		{
			G.CallAPI("/alliance/receive_treasure", new Dictionary<string, string>() {
				{"target_person_id", target_person_id.ToString()}
			}, (data) => {
				callback(new ReceiveTreasureRequestResponse (data));
			}, null);
		}
		
		/// <summary>
		/// 他アライアンスの情報取得
		/// </summary>
		/// <param name="id">他アライアンスのID</param>
		public void GetOtherAllianceInfo(long id, Action<GetOtherAllianceInfoResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/get_other_alliance_info", new Dictionary<string, string>() {
				{"target_alliance_id", id.ToString()}
			}, (data) => {
				callback(new GetOtherAllianceInfoResponse (data));
			}, errorCallback);
		}
		
		/// <summary>
		/// 他アライアンスの情報取得・アライアンスメンバー情報付き
		/// </summary>
		/// <param name="id">他アライアンスのID</param>
		public void GetOtherAllianceMemberInfo(long id, Action<GetOtherAllianceMemberResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/get_other_alliance_member", new Dictionary<string, string>() {
				{"target_alliance_id", id.ToString()}
			}, (data) => {
				callback(new GetOtherAllianceMemberResponse (data));
			}, errorCallback);
		}

		/// <summary>
		/// アライアンスを設立する
		/// </summary>
		public void EstablishAlliance(string alliance_name, bool auto_join, bool is_scouting, Sisters.AlliancePlayStyle play_style, Sisters.AlliancePlayMotivation play_motivation, string public_comment, string scout_comment, int country_m_id, List<int> preAchievedIds, Action<EstablishAllianceResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			// The payload is built and the request issued only inside the Save action, so the
			// arguments are captured by the closure and used whenever Save runs it; the false flag
			// is passed to Save as it stands.
			G.interiorServiceRemote.Save (() => {
				Dictionary<string,string> payload = new Dictionary<string, string>();
				payload.Add ("alliance_name", alliance_name);
				// Booleans go out as "1" for true and "0" for false.
				payload.Add ("auto_join", (auto_join ? 1 : 0).ToString());
				payload.Add ("is_scouting", (is_scouting ? 1 : 0).ToString());
				// Enums are cast to int first, so the server receives the numeric value rather
				// than the member name.
				payload.Add ("play_style", ((int)play_style).ToString());
				payload.Add ("play_motivation", ((int)play_motivation).ToString());
				// Both comment strings must be non-null; an empty string leaves its key out of the
				// payload entirely instead of sending a blank value.
				if (public_comment.Length > 0) {
					payload.Add ("public_comment", public_comment);
				}
				if (scout_comment.Length > 0) {
					payload.Add ("scout_comment", scout_comment);
				}
				payload.Add ("country_m_id", country_m_id.ToString());
				payload.Add ("objective_ids", Json.Serialize(preAchievedIds));
				G.CallAPI("/alliance/establish_alliance", payload, (data) => {
					callback(new EstablishAllianceResponse(data));
				}, errorCallback);
			}, false);
		}

		/// <summary>
		/// アライアンスを解散する
		/// </summary>
		public void DissolveAlliance(Action callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			// The response data is ignored and the callback gets no arguments; only success or the
			// error map reaches the caller.
			G.CallAPI("/alliance/dissolve_alliance", new Dictionary<string, string>(), (data) => {
				callback();
			}, errorCallback);
		}

		/// <summary>
		/// アライアンス設定を変更
		/// </summary>
		public void AllianceConfiguration(bool? auto_join, string alliance_name, string public_comment, int? alliance_emblem_m_id, int? country_m_id, Action callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			// Only non-null arguments become keys, so a caller passes null for any field it wants
			// left out of the request; unlike EstablishAlliance, an empty string is still sent
			// here.
			Dictionary<string,string> payload = new Dictionary<string, string>();
			if (auto_join != null) {
				payload.Add ("auto_join", ((bool)auto_join ? 1 : 0).ToString());
			}
			if (alliance_name != null) {
				payload.Add ("alliance_name", alliance_name);
			}
			if (public_comment != null) {
				payload.Add ("public_comment", public_comment);
			}
			if (alliance_emblem_m_id != null) {
				payload.Add ("alliance_emblem_m_id", alliance_emblem_m_id.ToString());
			}
			if (country_m_id != null) {
				payload.Add ("country_m_id", country_m_id.ToString());
			}
			// If every argument is null the payload stays empty, no request is made and callback
			// runs at once on the caller's stack, so errorCallback is never used; with
			// auto_join=false and the rest null, the payload is {"auto_join":"0"} and the request
			// is sent.
			if (payload.Count > 0) {
				G.CallAPI("/alliance/alliance_configuration", payload, (data) => {
					callback();
				}, errorCallback);	
			} else {
				callback();
			}
		}
		
		/// <summary>
		/// アライアンスへ加入申請を送る
		/// </summary>
		public void SendJoinApplication(long to_alliance_id, Action<SendJoinApplicationResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			// Wrapped in Save like EstablishAlliance, so the application is sent only when Save
			// invokes the action.
			G.interiorServiceRemote.Save (() => {
				G.CallAPI("/alliance/send_join_application", new Dictionary<string, string>() {
					{"to_alliance_id", to_alliance_id.ToString()}
				}, (data) => {
					callback(new SendJoinApplicationResponse (data));
				}, errorCallback);
			}, false);
		}
		
		/// <summary>
		/// アライアンスの加入申請を承認する
		/// </summary>
		public void AcceptJoinApplication(int applicant_id, Action<Sisters.AcceptJoinApplicationResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/accept_join_application", new Dictionary<string, string>() {
				{"applicant_id", applicant_id.ToString()}
			}, (data) => {
				// Approval returns a response object, while rejection on the next method only
				// signals completion.
				callback(new AcceptJoinApplicationResponse (data));
			}, errorCallback);
		}

		/// <summary>
		/// アライアンスの加入申請を棄却する
		/// </summary>
		public void RejectJoinApplication(int applicant_id, Action callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/reject_join_application", new Dictionary<string, string>() {
				{"applicant_id", applicant_id.ToString()}
			}, (data) => {
				callback();
			}, errorCallback);
		}
		
		/// <summary>
		/// アライアンスへの加入申請を取り消す
		/// </summary>
		public void WithdrawJoinApplication(Action callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/withdraw_join_application", new Dictionary<string, string>(), (data) => {
				callback();
			}, errorCallback);
		}
		
		/// <summary>
		/// アライアンスから脱退する
		/// </summary>
		public void LeaveAlliance(Action callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/leave_alliance", new Dictionary<string, string>(), (data) => {
				callback();
			}, errorCallback);
		}
		
		/// <summary>
		/// アライアンスメンバーを追放する
		/// </summary>
		public void ExpelAllianceMember(int target_person_id, Action callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/expel_alliance_member", new Dictionary<string, string>() {
				{"target_person_id", target_person_id.ToString()}
			}, (data) => {
				callback();
			}, errorCallback);
		}

		/// <summary>
		/// アライアンスへの加入申請リストを取得
		/// </summary>
		public void GetAllianceJoinApplicationList(Action<GetAllianceJoinApplicationListResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/get_alliance_join_application_list", new Dictionary<string, string>(), (data) => {
				callback(new GetAllianceJoinApplicationListResponse (data));
			}, errorCallback);
		}
		
		/// <summary>
		/// 提督任命
		/// </summary>
		public void TransferLeadership(int target_person_id, Action<TransferLeadershipResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/transfer_leadership", new Dictionary<string, string>() {
				{"target_person_id", target_person_id.ToString()}
			}, (data) => {
				callback(new TransferLeadershipResponse (data));
			}, errorCallback);
		}
		
		/// <summary>
		/// アライアンスへ貢献する
		/// </summary>
		public void ContributeToAlliance(int food, int wood, int gold, int stone, List<int> preAchievedIds, Action<ContributeToAllianceResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			// Amounts of zero or less are omitted; for food=500, wood=0, gold=-1, stone=20 the
			// payload holds food="500", stone="20" and objective_ids.
			Dictionary<string,string> payload = new Dictionary<string, string>();
			if (food > 0) {
				payload.Add ("food", food.ToString());
			}
			if (wood > 0) {
				payload.Add ("wood", wood.ToString());
			}
			if (gold > 0) {
				payload.Add ("gold", gold.ToString());
			}
			if (stone > 0) {
				payload.Add ("stone", stone.ToString());
			}
			payload.Add ("objective_ids", Json.Serialize(preAchievedIds));
			// The payload is built before Save, so the lambda sends that same dictionary once Save
			// invokes it.
			G.interiorServiceRemote.Save (() => {
				G.CallAPI("/alliance/contribute_to_alliance", payload, (data) => {
					callback(new ContributeToAllianceResponse (data));
				}, errorCallback);
			}, false);
		}

		/// <summary>
		/// アライアンススカウト設定
		/// </summary>
		public void AllianceScoutConfiguration(bool is_scouting, Sisters.AlliancePlayStyle? play_style, Sisters.AlliancePlayMotivation? play_motivation, string scout_comment, Action callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			Dictionary<string,string> payload = new Dictionary<string, string>();
			// is_scouting is sent on every call; the other three settings are added only when
			// non-null.
			payload.Add ("is_scouting", (is_scouting ? 1 : 0).ToString());
			if (play_style != null) {
				payload.Add ("play_style", ((int)play_style).ToString());
			}
			if (play_motivation != null) {
				payload.Add ("play_motivation", ((int)play_motivation).ToString());
			}
			if (scout_comment != null) {
				payload.Add ("scout_comment", scout_comment);
			}
			G.CallAPI("/alliance/alliance_scout_configuration", payload, (data) => {
				callback();
			}, errorCallback);
		}
		
		/// <summary>
		/// 次のアライアンス募集情報の表示
		/// </summary>
		public void GetNextAllianceScoutBoard(long scout_id, Sisters.AlliancePlayStyle? play_style, Sisters.AlliancePlayMotivation? play_motivation, bool? auto_join, Action<GetNextAllianceScoutBoardResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			Dictionary<string,string> payload = new Dictionary<string, string>();
			// A scout_id of zero or less is left out; with scout_id=0, auto_join=true and both
			// enums null the payload is {"auto_join":"1"}, and even a fully empty payload is still
			// sent, unlike AllianceConfiguration.
			if (scout_id > 0) {
				payload.Add ("scout_id", scout_id.ToString());
			}
			if (play_style != null) {
				payload.Add ("play_style", ((int)play_style).ToString());
			}
			if (play_motivation != null) {
				payload.Add ("play_motivation", ((int)play_motivation).ToString());
			}
			if (auto_join != null) {
				payload.Add ("auto_join", ((bool)auto_join ? 1 : 0).ToString());
			}
			G.CallAPI("/alliance/get_next_alliance_scout_board", payload, (data) => {
				callback(new GetNextAllianceScoutBoardResponse (data));
			}, errorCallback);
		}

		/// <summary>
		/// スカウト情報取得
		/// </summary>
		public void GetAllianceScoutByAllianceName(long scout_id, string alliance_name, Action<GetAllianceScoutByAllianceNameResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			Dictionary<string,string> payload = new Dictionary<string, string>();
			// alliance_name is always sent; scout_id is added only when positive, following the
			// same rule as GetNextAllianceScoutBoard.
			payload.Add ("alliance_name", alliance_name);
			if (scout_id > 0) {
				payload.Add ("scout_id", scout_id.ToString());
			}
			G.CallAPI("/alliance/get_alliance_scout_by_alliance_name", payload, (data) => {
				callback(new GetAllianceScoutByAllianceNameResponse (data));
			}, errorCallback);
		}
		
		/// <summary>
		/// 次のBBSメッセージ一覧取得
		/// </summary>
		public void GetNextBbsMessageList(long message_id, Action<GetNextBbsMessageListResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			Dictionary<string,string> payload = new Dictionary<string, string>();
			// A message_id of zero or less leaves the key out, so the request goes out with an
			// empty payload.
			if (message_id > 0) {
				payload.Add ("message_id", message_id.ToString());
			}
			G.CallAPI("/alliance/get_next_bbs_message_list", payload, (data) => {
				callback(new GetNextBbsMessageListResponse (data));
			}, errorCallback);
		}

		/// <summary>
		/// BBSへ投稿
		/// </summary>
		public void SendBbsMessage(string message, Sisters.AllianceActivity activity_id, GameElementType? resource, List<int> preAchievedIds, Action<SendBbsMessageResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			Dictionary<string,string> payload = new Dictionary<string, string>();
			// message and activity_id are always sent; the optional resource goes under the key
			// game_element_type only when it has a value.
			payload.Add ("message", message);
			payload.Add ("activity_id", ((int)activity_id).ToString());
			payload.Add ("objective_ids", Json.Serialize(preAchievedIds));
			if (resource != null) {
				payload.Add ("game_element_type", ((int)resource).ToString());
			}
			G.CallAPI("/alliance/send_bbs_message", payload, (data) => {
				callback(new SendBbsMessageResponse (data));
			}, errorCallback);
		}
		
		/// <summary>
		/// BBSメッセージを削除する
		/// </summary>
		public void DeleteBbsMessage(long message_id, Action<DeleteBbsMessageResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			// message_id is sent unconditionally here, unlike the list call above, which drops
			// non-positive ids.
			G.CallAPI("/alliance/delete_bbs_message", new Dictionary<string, string>() {
				{"message_id", message_id.ToString()}
			}, (data) => {
				callback(new DeleteBbsMessageResponse (data));
			}, errorCallback);
		}

		/// <summary>
		/// アライアンス救援
		/// </summary>
		public void AssistAllianceMember(long message_id, List<int> preAchievedIds, Action<AssistAllianceMemberResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			// The payload, including the serialized objective ids, is created inside the Save
			// action, so it reflects preAchievedIds as they are when Save runs the action.
			G.interiorServiceRemote.Save (() => {
				G.CallAPI("/alliance/assist_alliance_member", new Dictionary<string, string>() {
					{"message_id", message_id.ToString()},
					{"objective_ids", Json.Serialize(preAchievedIds)}
				}, (data) => {
					callback(new AssistAllianceMemberResponse (data));
				}, errorCallback);
			}, false);
		}

		/// <summary>
		/// アライアンスランキング取得
		/// </summary>
		public void GetAllianceRankingList(int start, int page_count, Action<GetAllianceRankingListResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			// start and page_count are sent as given with no range check.
			G.CallAPI("/alliance/get_alliance_ranking_list", new Dictionary<string, string>() {
				{"start", start.ToString()},
				{"page_count", page_count.ToString()}
			}, (data) => {
				callback(new GetAllianceRankingListResponse (data));
			}, errorCallback);
		}
		
		/// <summary>
		/// 自分の周囲のアライアンスのランキング情報を取得する
		/// </summary>
		public void GetMyAllianceRankingList(int page_count, int padding_page, Action<GetMyAllianceRankingListResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/get_my_alliance_ranking_list", new Dictionary<string, string>() {
				{"page_count", page_count.ToString()},
				{"padding_page", padding_page.ToString()}
			}, (data) => {
				callback(new GetMyAllianceRankingListResponse (data));
			}, errorCallback);
		}
		
		/// <summary>
		/// アライアンスリベンジリスト取得
		/// </summary>
		public void GetRevengeList(Action<GetAllianceRevengeListResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			G.CallAPI("/alliance/get_revenge_list", new Dictionary<string, string>(), (data) => {
				callback(new GetAllianceRevengeListResponse (data));
			}, errorCallback);
		}

		/// <summary>
		/// アライアンス進攻指令情報キャッシュ
		/// </summary>
		public void CallRevengeInfo(long revenge_id, Action<AllianceRevengeInfoResponse> callback)
		{
			// No error map is passed, and a null callback is allowed: the response is then neither
			// built nor delivered.
			G.CallAPI("/alliance/revenge_info", new Dictionary<string, string>() {
				{"revenge_id", revenge_id.ToString()}
			}, data => {
				if (callback != null) {
					callback(new AllianceRevengeInfoResponse(data));
				}
			}, null);
		}

		/// <summary>
		/// アライアンス進攻指令開始通知
		/// </summary>
		/// <param name="revenge_id">リベンジID</param>
		public void CallRevengeStart(long revenge_id, Action<AllianceRevengeStartResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			// A null callback is allowed; the response is then not built, while errorCallback
			// still goes to G.CallAPI.
			G.CallAPI("/alliance/revenge_start", new Dictionary<string, string>() {
				{"revenge_id", revenge_id.ToString()}
			}, data => {
				if (callback != null) {
					callback(new AllianceRevengeStartResponse(data));
				}
			}, errorCallback);
		}

		/// <summary>
		/// アライアンス進攻指令終了通知
		/// </summary>
		/// <param name="revenge_id">リベンジID</param>
		/// <param name="finishReason">終了の状態</param>
		/// <param name="damageRatio">ダメージゲージ</param>
		/// <param name="sortieSoldiers">使用艦隊</param>
		/// <param name="preAchievedIds">Pre achieved identifiers.</param>
		/// <param name="callback">Callback.</param>
		/// <param name="errorCallback">Error callback.</param>
		public void CallRevengeFinish(long revenge_id, Sisters.BattleFinishReason finishReason, long damageRatio, IList<Sisters.SortieSoldier> sortieSoldiers, List<int> preAchievedIds, Action<AllianceRevengeFinishResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback)
		{
			// sortieSoldiers must be non-null for the foreach. Each soldier is serialized to its
			// own JSON string first, so sortie_soldiers becomes a JSON array of strings that each
			// contain JSON; two soldiers give an array of two escaped strings.
			var sorties = new List<string> ();
			foreach (var sortieSoldier in sortieSoldiers) {
				sorties.Add (Json.Serialize (sortieSoldier.Serialize ()));
			}
			G.CallAPI("/alliance/revenge_finish", new Dictionary<string, string>() {
				{"revenge_id", revenge_id.ToString()},
				{"finished_reason", ((int)finishReason).ToString()},
				{"damage_ratio", damageRatio.ToString()},
				{"sortie_soldiers", Json.Serialize(sorties)},
				{"objective_ids", Json.Serialize(preAchievedIds)}
			}, data => {
				// Unlike CallRevengeInfo and CallRevengeStart, callback is called without a null
				// check, so it must be non-null.
				callback(new AllianceRevengeFinishResponse(data));
			}, errorCallback);
		}
	}
}

using Sisters;
using System;
using System.Collections;
using System.Collections.Generic;


namespace DataModel {

	/// <summary>
	/// Most calls are asynchronous: success goes to the callback, and each server-side failure goes
	/// to its own Action rather than a status code.
	/// </summary>
	public interface IAllianceService : IBattleSortiedSoldiersData {

		#region 初期化関連
		/// <summary>
		/// 初期化処理
		/// </summary>
		void ClearAllianceCache();
		#endregion


		#region アライアンス バナー
		/// <summary>
		/// Both banner counts are plain properties, read without a callback.
		/// </summary>
		int AlliancNewestMemberCount { get;}
		int AllianceJoinApplicationCount { get;}
		#endregion


		#region シティビジター一覧
		/// <summary>
		/// This overload returns the list at once; use the callback overload below when the list
		/// must be fetched before display.
		/// </summary>
		IList<ICityVisitor> GetCityVisitorList ();
		void GetCityVisitorList (Action<IList<ICityVisitor>> callback); //Service 参照してから表示更新

		/// <summary>
		/// Read together with GetVisitorLimitExplore to show the current count against the limit.
		/// </summary>
		int GetCurrentVisitorExploreCount ();

		int GetVisitorLimitExplore ();
		#endregion

		#region アライアンス 作る
		/// <summary>
		/// The callback gets the new alliance with its members; onAllianceJoined is a separate
		/// handler that takes no arguments.
		/// </summary>
		void EstablishAlliance( string alliance_name, string public_comment, string recruit_comment,
			AlliancePlayStyle play_style, AlliancePlayMotivation play_motivation, bool is_auto_join, bool is_recruit,
			int country_id, Action<PrivateAlliance, IList<AllianceMemberWithPersonInfo>> callback,
			Action onAllianceJoined );
		#endregion
		#region アライアンス 解体
		/// <summary>
		/// Success carries no data; the other two handlers cover a caller who is not in an alliance
		/// or is not its master.
		/// </summary>
		void DissolveAlliance( Action callback, Action onNotInAlliance, Action onNotMasterOfAlliance );
		#endregion
		#region アライアンス 設定
		/// <summary>
		/// for immediate is true. Do not use callback.
		/// for immediate is false. use callback.
		/// </summary>
		void AllianceConfiguration( Action callback, Action onNotInAlliance, Action onNotMasterOfAlliance,
			Action onNameShort, Action onNameChangeCoolingDown, Action onNGWord, 
			bool immediate,
			string alliance_name = null, string public_comment = null, bool? auto_join = null,
			int? alliance_emblem_m_id = null, int? country_id = null );
		#endregion
		#region アライアンス 加盟要請 発行
		/// <summary>
		/// Alliance ids are long here and in GetOtherAllianceInfo, while applicant and member ids
		/// elsewhere are int person ids.
		/// </summary>
		void SendJoinApplication( long to_alliance_id, Action<AllianceJoinAppWithAllianceInfo> callback,
			Action onAllianceNotFound, Action onAllianceMasterTransfer,
			Action onAllianceMaxApplication, Action onAllianceMaxMember, Action onNoEmbassy,
			Action onTransferCoolingDown);
		#endregion
		#region アライアンス 合流
		/// <summary>
		/// applicant_id is an int person id; on success the callback receives the member entry for
		/// the new member.
		/// </summary>
		void AcceptJoinApplication( int applicant_id, Action<AllianceMemberWithPersonInfo> callback,
			Action onAllianceApplicationNotFound, Action onAllianceMaxMember,
			Action onNotInAlliance, Action onNotMasterOfAlliance );
		#endregion
		#region アライアンス 申請拒否
		/// <summary>
		/// Takes the same failure handlers as accepting, minus the full-alliance case; success
		/// carries no data.
		/// </summary>
		void RejectJoinApplication( int applicant_id, Action callback,
			Action onAllianceApplicationNotFound,
			Action onNotInAlliance, Action onNotMasterOfAlliance );
		#endregion
		#region アライアンス 発行した申請の取り消し
		/// <summary>
		/// Takes no id, which matches GetAllianceApplicationFromMe returning a single application
		/// rather than a list.
		/// </summary>
		void WithdrawJoinApplication( Action callback, Action onAllianceApplicationNotFound );
		#endregion
		#region アライアンス　アライアンスを退会
		/// <summary>
		/// Held as a long, unlike the int CanRenameRemainTime, so take care when comparing the two.
		/// </summary>
		long CanLeaveRemainTime { get; }

		/// <summary>
		/// The master leaving has its own handler, separate from the not-in-alliance and cooldown
		/// handlers.
		/// </summary>
		void LeaveAlliance( Action callback, Action onAllianceMasterLeave, Action onNotInAlliance, Action onTransferCoolingDown);
		#endregion
		#region アライアンス　メンバー除名
		/// <summary>
		/// target_person_id is an int person id; onAllianceMemberExpel is separate from the
		/// membership and master checks.
		/// </summary>
		void ExpelAllianceMember( int target_person_id, Action callback,
			Action onAllianceMemberExpel, Action onNotInAlliance, Action onNotMasterOfAlliance );
		#endregion

		#region アライアンス 取得
		/// <summary>
		/// Uses the same callback shape as EstablishAlliance and ContributeToAlliance: the alliance
		/// plus its member list.
		/// </summary>
		void GetAllianceInfo( Action<PrivateAlliance, IList<AllianceMemberWithPersonInfo>> callback );
		#endregion
		#region アライアンスメンバー一覧取得
		/// <summary>
		/// Returns members only; use GetAllianceInfo when the alliance record is needed as well.
		/// </summary>
		void GetAllianceMemberList( Action<IList<AllianceMemberWithPersonInfo>> callback );
		#endregion
		#region 情報の取得
		/// <summary>
		/// Takes a long alliance id and returns OtherAlliance, not the PrivateAlliance used for
		/// one's own alliance.
		/// </summary>
		void GetOtherAllianceInfo( long id, Action<OtherAlliance> callback, Action onAllianceNotFound );
		#endregion
		#region アライアンスメンバー
		/// <summary>
		/// Shares the long id and the not-found handler with GetOtherAllianceInfo.
		/// </summary>
		void GetOtherAllianceMemberInfo( long id, Action<IList<AllianceMemberWithPersonInfo>> callback, Action onAllianceNotFound );
		#endregion
		#region 加盟要請 一覧の取得
		/// <summary>
		/// This listing is for the master; the handlers cover callers outside an alliance or
		/// without the master role.
		/// </summary>
		void GetAllianceJoinApplicationList( Action<IList<AllianceJoinAppWithPersonInfo>> callback,
			Action onNotInAlliance, Action onNotMasterOfAlliance );
		#endregion

		#region 1) 自分が申請しているアライアンス 情報の取得
		/// <summary>
		/// Synchronous, with no callback, and returns a single application rather than a list.
		/// </summary>
		AllianceJoinAppWithAllianceInfo GetAllianceApplicationFromMe();
		#endregion

		#region 国 一覧の取得
		/// <summary>
		/// Both this and GetDefaultCountry return synchronously, with no callback.
		/// </summary>
		IList<ICountry> GetCountryList ();
		#endregion

		#region （デフォルト）国　の取得
		ICountry GetDefaultCountry ();
		#endregion
		#region アライアンス 移籍依頼
		/// <summary>
		/// Five separate failure handlers; success carries no data.
		/// </summary>
		void TransferLeadership( int target_person_id, Action callback,
			Action onNotAllianceMasterCandidate, Action onAllianceMemberBanned, 
			Action onPersonNotFound, Action onNotInAlliance, Action onNotMasterOfAlliance );
		#endregion
		#region  資源からアライアンスポイントを計算　
		/// <summary>
		/// Each amount defaults to 0, so pass only the resources involved; the result is an int
		/// point total.
		/// </summary>
		int CalcAlliancePointFromResource( int food = 0, int wood = 0, int gold = 0, int stone = 0 );
		#endregion
		#region 寄付 
		/// <summary>
		/// Takes the same four amounts as CalcAlliancePointFromResource, each defaulting to 0.
		/// </summary>
		void ContributeToAlliance( Action<PrivateAlliance, IList<AllianceMemberWithPersonInfo>> callback,
			Action onNotInAlliance, Action onNotEnoughResource,
			int food = 0, int wood = 0, int gold = 0, int stone = 0 );
		#endregion

		/// <summary>
		/// A single callback with no failure handlers, unlike the other alliance calls here.
		/// </summary>
		void GetContributeLogs( Action<IList<IAllianceContributeLog>> callback );

		#region アライアンス 広場

		/// <summary>
		/// 最後の募集を取得したの日時
		/// </summary>
		long CanScoutConfigRemainTime { get; }
		/// <summary>
		/// アライアンス 募集 公開・非公開 設定
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="onAllianceScoutCoolingDown"></param>
		/// <param name="onNotInAlliance"></param>
		/// <param name="onNotMasterOfAlliance"></param>
		/// <param name="onCommentShort"></param>
		/// <param name="onNGWord"></param>
		/// <param name="is_scouting"></param>
		/// <param name="play_style"></param>
		/// <param name="play_motivation"></param>
		/// <param name="scout_comment"></param>
		void AllianceScoutConfiguration( Action callback, Action onAllianceScoutCoolingDown, Action onNotInAlliance, Action onNotMasterOfAlliance,
			Action onCommentShort, Action onNGWord, bool is_scouting,
			AlliancePlayStyle? play_style = null, AlliancePlayMotivation? play_motivation = null, string scout_comment = null );

		/// <summary>
		/// 次の最新アライアンス広場（条件なし）を取得する
		/// </summary>
		/// <param name="callback"></param>
		void GetNextAllianceScoutBoard( Action<IList<AllianceScoutBoardWithAllianceInfo>> callback, 
			AlliancePlayStyle? play_style = null, AlliancePlayMotivation? play_motivation = null, bool? auto_join = null );

		/// <summary>
		/// 次のアライアンス広場（条件あり）を取得する
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="play_style"></param>
		/// <param name="play_motivation"></param>
		/// <param name="auto_join"></param>
		void GetLatestAllianceScoutBoard( Action<IList<AllianceScoutBoardWithAllianceInfo>> callback, 
			AlliancePlayStyle? play_style = null, AlliancePlayMotivation? play_motivation = null, bool? auto_join = null );

		/// <summary>
		/// 最後のページまで表示しているかどうか
		/// </summary>
		bool IsAllianceScoutBottomPage{ get; }

		/// <summary>
		/// 最後のページまで表示しているかどうか (検索中のみ使用)
		/// </summary>
		bool IsAllianceScoutSearchBottomPage{ get; }
		/// <summary>
		/// 次のアライアンス名をあいまい検索でヒットさせた情報取得
		/// </summary>
		/// <param name="alliance_name"></param>
		/// <param name="callback"></param>
		void GetNextAllianceScoutByAllianceName( string alliance_name, Action<IList<AllianceScoutBoardWithAllianceInfo>> callback );
		
		/// <summary>
		/// 最新のアライアンス名をあいまい検索でヒットさせた情報取得
		/// </summary>
		/// <param name="alliance_name"></param>
		/// <param name="callback"></param>
		void GetLatestAllianceScoutByAllianceName( string alliance_name, Action<IList<AllianceScoutBoardWithAllianceInfo>> callback );
		#endregion


		#region 新着書き込み数
		/// <summary>
		/// 新着書き込み数を取得する
		/// アライアンス画面を開いている場合は、書き込み数を取得しない
		/// </summary>
		int NewBbsPostCount { get; }
		#endregion

		#region アライアンスBBS
		/// <summary>
		/// アライアンスBBS最新メッセージ一覧のページネーションを行う
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="onNotInAlliance"></param>
		void GetNextBbsMessageList( Action<IList<AllianceBbs>> callback, Action onNotInAlliance );

		/// <summary>
		/// アライアンスBBS古いメッセージ一覧のページネーションを行う
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="onNotInAlliance"></param>
		void GetLatestBbsMessageList( Action<IList<AllianceBbs>> callback, Action onNotInAlliance );

		/// <summary>
		/// 援軍要請の連続要請規制時刻を経過しているか
		/// </summary>
		bool IsAssistRequestCoolingDown();

		/// <summary>
		/// Checks one given post; AssistAllianceMember also has its own onNotEnoughResource
		/// handler.
		/// </summary>
		bool IsAssistResourceEnough(AllianceBbs bbs);

		/// <summary>
		/// アライアンス　伝言板書き込み 新着／古い
		/// </summary>
		/// <param name="message"></param>
		/// <param name="activity_id"></param>
		/// <param name="resource"></param>
		/// <param name="callback"></param>
		/// <param name="onAllianceAssistCoolingDown"></param>
		/// <param name="onNotInAlliance"></param>
		/// <param name="onNGWord"></param>
		/// <param name="onMessageShort"></param>
		/// <param name="onMessageLong"></param>
		 void SendBbsMessage( string message, AllianceActivity activity_id, 
                            GameElementType? resource,
			Action<IList<AllianceBbs>> callback, Action onAllianceAssistCoolingDown, Action onNotInAlliance, Action onNGWord,
			Action onMessageShort, Action onMessageLong );

		/// <summary>
		/// アライアンス　伝言板書き込み　削除
		/// </summary>
		/// <param name="bbs"></param>
		/// <param name="callback"></param>
		/// <param name="onAllianceBbsNotFound"></param>
		/// <param name="onNotInAlliance"></param>
		void DeleteBbsMessage( AllianceBbs bbs, Action<IList<AllianceBbs>> callback, Action onAllianceBbsNotFound,
			Action onNotInAlliance );

		/// <summary>
		/// アライアンスへの救援要請
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="onAllianceBbsNotFound"></param>
		/// <param name="onAllianceMemberAssisted"></param>
		/// <param name="onAllianceAssistRequestExpired"></param>
		/// <param name="onNotAllianceMember"></param>
		/// <param name="onNotInAlliance"></param>
		/// <param name="onNotEnoughResource"></param>
		void AssistAllianceMember( AllianceBbs bbs
                                   , Action<IList<AllianceBbs>> callback, Action onAllianceBbsNotFound,
			Action onAllianceMemberAssisted, Action onAllianceAssistRequestExpired, Action onNotAllianceMember, Action onNotInAlliance,
			Action onNotEnoughResource );

		/// <summary>
		/// Takes only the sent time as a long, rather than the AllianceBbs that
		/// AssistAllianceMember takes.
		/// </summary>
		bool IsAssistRequestExpired(long BbsSentAt);

		#endregion
		#region アライアンスランキングページ送り

		/// <summary>
		/// 次のページ
		/// </summary>
		/// <param name="callback"></param>
		void GetNextAllianceRankingPage(Action<IList<OtherAlliance>, int, int> callback);
		/// <summary>
		/// 前のページ
		/// </summary>
		/// <param name="callback"></param>
		void GetPrevAllianceRankingPage(Action<IList<OtherAlliance>, int, int> callback);
		/// <summary>
		/// 先頭
		/// </summary>
		/// <param name="callback"></param>
		void GetTopAllianceRankingPage(Action<IList<OtherAlliance>, int, int> callback);
		/// <summary>
		/// 自身の順位まで
		/// </summary>
		/// <param name="callback"></param>
		void GetMyAllianceRankingPage(Action<IList<OtherAlliance>, int, int> callback);
		/// <summary>
		/// 最起点
		/// </summary>
		bool IsAllianceRankingTopPage { get; }
		/// <summary>
		/// 最終地点
		/// </summary>
		bool IsAllianceRankingBottomPage { get; }

		/// <summary>
		/// 最大の検索リスト数
		/// </summary>
		int MaxScoutSearchCount { get; }
		#endregion

		/// <summary>
		/// 現在アライアンスに所属していれば所属アライアンス情報を取得する
		/// </summary>
		PrivateAlliance MyAlliance { get; }

		//アライアンスメンバー情報を取得する
		IList<AllianceMemberWithPersonInfo> MyAllianceMemberList{ get; }

		/// <summary>
		/// 大使館が作成されているか（アライアンス所属時）
		/// </summary>
		/// <returns></returns>
		bool HasEmbassy();

		/// <summary>
		/// 助力要請のクールダウン時刻を返す
		/// </summary>
		/// <returns></returns>
		long GetAssistRequestCoolingDown();

		/// <summary>
		/// 名前変更可能
		/// </summary>
		bool CanRename { get; }

		/// <summary>
		/// 残り時間を返す
		/// </summary>
		int CanRenameRemainTime { get; }

		/// <summary>
		/// 新しいリベンジの数
		/// </summary>
		int NewRevengeCount { get; }

		/// <summary>
		/// リベンジのリスト（表示用）を取得
		/// </summary>
		void GetRevengeList( Action<IList<IAllianceRevengeInformation>> onResponse );

		/// <summary>
		/// リベンジ情報の取得
		/// </summary>
		void LoadRevengeInfo( long revenge_id, Action onResponse );

		/// <summary>
		/// 現在のマップ
		/// </summary>
		Sisters.BattleMapMaster SelectedMap{ get; }

		/// <summary>
		/// リベンジの開始
		/// </summary>
		void RevengeReportStart( long revenge_id, Action onResponse,
			Action onSoldierNotEnoughError,
			Action onInBattleError,
			Action onTimeoutError,
			Action onRestrictedBattleError,
			Action onNotInAllianceError );

		/// <summary>
		/// 終了レスポンス
		/// </summary>
		Sisters.AllianceRevengeFinishResponse FinishResponse{ get;}

		/// <summary>
		/// 終了
		/// </summary>
		void RevengeReportFinish( Sisters.BattleFinishReason finishType, long damageRatio, Action onResponse );

		/// <summary>
		/// リベンジ情報
		/// </summary>
		Sisters.AllianceRevengeInfoResponse RevengeInfo{ get; }


		/// <summary>
		/// 経験値と、獲得資源表示
		/// </summary>
		/// <returns></returns>
		ResourceSet GetRevengeResourceSet();
	}
}

namespace Sisters
{
    /// <summary>
    /// エラーコード情報.
    /// </summary>
    public enum ErrorCode
    {
        SUCCESS = 0,
        /// <summary>
        /// 239アプリケーションのバージョンが古い (最新バージョンに更新してください).
        /// </summary>
        /// <remarks>
        /// サーバの仕様には存在しないが、ゲーム仕様上必要なフラグなので追加しておく.
        /// </remarks>
        FORCE_UPDATE = 1001,

        /// <summary>
        /// 260アプリケーションはメンテナンス状態.
        /// </summary>
        /// <remarks>
        /// サーバの仕様には存在しないが、ゲーム仕様上必要なフラグなので追加しておく.
        /// </remarks>
        MAINTENANCE = 1002,

        /// <summary>
        /// プレイヤーのBANフラグが立っている.
        /// </summary>
        /// <remarks>
        /// サーバの仕様には存在しないが、ゲーム仕様上必要なフラグなので追加しておく.
        /// </remarks>
        USER_BANNED = 1016,

        /// <summary>
        /// 310取得したマスターデータに対しバージョンが合わなかった.
        /// </summary>
        /// <remarks>
        /// サーバの仕様だとサーバ側のエラー扱い(1500系)だが、ゲーム仕様上必要なフラグなので追加しておく.
        /// </remarks>
        INVALID_MASTERDATA = 9002,

        /// <summary>
        /// HTTPヘッダチェック：認証回数チェック結果(値が不正).
        /// </summary>
        INVALID_AUTH_COUNT = 1006,

        /// <summary>
        /// HTTPヘッダチェック：認証結果.
        /// </summary>
        INVALID_TOKEN = 1005,

        /// <summary>
        /// 要求結果の状態コード：検索件数0件（データなし）.
        /// </summary>
        NO_CONTENT = 1204,

        /// <summary>
        /// 不正なパラメータ.
        /// </summary>
        BAD_REQUEST = 1008,

        /// <summary>
        /// 引数未設定又は引数が不正.
        /// </summary>
        INVALID_ARGS = 1004,

        /// <summary>
        /// 対象のプレイヤが見つからない.
        /// </summary>
        PERSON_ID_NOT_FOUND = 1009,

        /// <summary>
        /// 販売期間ではない.
        /// </summary>
        OUT_OF_PERIOD = 1019,

        /// <summary>
        /// すでにサーバ側の購入上限数に到達している.
        /// </summary>
        IN_PURCHASE_LIMIT = 1020,

        /// <summary>
        /// アイテム購入失敗.
        /// </summary>
        PURCHASE_FAILURE = 1021,

        /// <summary>
        /// マスタ切り替わり中.
        /// </summary>
        CONFLICT_CHANGES = 1104,

        /// <summary>
        /// 報酬対象の戦闘プレイ期間中ではない.
        /// </summary>
        RESTRICTED_BATTLE = 2001,

        /// <summary>
        /// 要求元プレイヤーの所属兵隊の総数が送付数未満.
        /// </summary>
        SOLDIER_NOT_ENOUGH = 4103,

        /// <summary>
        /// 存在しないbattle_log_idを指定.
        /// </summary>
        ASYNC_MATCH_LOG_NOT_FOUND = 5002,

        /// <summary>
        /// すでに挑戦をはじめている.
        /// </summary>
        ASYNC_STARTED = 5003,

        /// <summary>
        /// 終了済の非同期シンクロバトル.
        /// </summary>
        BATTLE_EVENT_FINISHED = 5010,

        /// <summary>
        /// Values are grouped by feature in thousands, for example 5xxx for battle events and 61xx
        /// for alliances.
        /// </summary>
        MERGE_EVENT_FINISHED = 5501,

        /// <summary>
        /// 略奪対象から外れた（時間切れ・他の誰かに略奪された）.
        /// </summary>
        BATTLE_ROB_EXPIRED = 5601,

        /// <summary>
        /// This is the only 60xx code here; alliance codes begin at 6101.
        /// </summary>
        SECRET_BOX_NO_LONGER_AVAILABLE = 6001,

        /// <summary>
        /// This and the codes that follow cover alliance membership and role checks.
        /// </summary>
        NOT_IN_ALLIANCE = 6101,

        /// <summary>
        /// The caller is in an alliance but lacks the master role.
        /// </summary>
        NOT_MASTER_OF_ALLIANCE = 6102,

        /// <summary>
        /// エンブレムは上位交換後、下位のエンブレムを持たないと次の交換が出来ない.
        /// </summary>
        DUPLICATED_EMBLEMS = 6103,

        /// <summary>
        /// 持ち得ないエンブレムで交換しようとした.
        /// </summary>
        EMBLEM_NOT_EXCHANGEABLE = 6104,

        /// <summary>
        /// 拠点ポイント不足.
        /// </summary>
        ALLIANCE_POINT_NOT_ENOUGH = 6105,

        /// <summary>
        /// 連盟移動クールタイム中.
        /// </summary>
        ALLIANCE_TRANSFER_COOLING_DOWN = 6107,

        /// <summary>
        /// 連盟名更新クールタイム中.
        /// </summary>
        ALLIANCE_NAME_COOLING_DOWN = 6108,

        /// <summary>
        /// アライアンス禁止ユーザ.
        /// </summary>
        ALLIANCE_MEMBER_BANNED = 6109,

        /// <summary>
        /// アライアンスメンバー数上限.
        /// </summary>
        ALLIANCE_MAX_MEMBER = 6110,

        /// <summary>
        /// 連盟が見つからない.
        /// </summary>
        ALLIANCE_NOT_FOUND = 6111,

        /// <summary>
        /// 盟主を他の人にゆずれない時間.
        /// </summary>
        ALLIANCE_MASTER_TRANSFER = 6112,

        /// <summary>
        /// 受付中一覧の件数過多.
        /// </summary>
        ALLIANCE_MAX_APPLICATION = 6113,

        /// <summary>
        /// 盟主は抜けれない.
        /// </summary>
        ALLIANCE_MASTER_LEAVE = 6114,

        /// <summary>
        /// 除名できない役職.
        /// </summary>
        ALLIANCE_MEMBER_EXPEL = 6115,

        /// <summary>
        /// 盟主になれる条件ではない.
        /// </summary>
        NOT_MASTER_TRANSFER_CANDIDATE = 6116,

        /// <summary>
        /// Sits among the cooldown codes for alliance assist requests; the next code covers expiry.
        /// </summary>
        ALLIANCE_ASSIST_REQUEST_COOLING_DOWN = 6117,

        /// <summary>
        /// 加盟者で救援依頼の加盟者の期限が切れています.
        /// </summary>
        ALLIANCE_ASSIST_REQUEST_EXPIRED = 6118,

        /// <summary>
        /// すでに援助済み.
        /// </summary>
        ALLIANCE_MEMBER_ASSISTED = 6119,

        /// <summary>
        /// 連盟に所属していない人に対し、連盟の画面でリクエストを送信した.
        /// </summary>
        NOT_ALLIANCE_MEMBER = 6120,

        /// <summary>
        /// 偵察コメント送信クールタイム中.
        /// </summary>
        ALLIANCE_SCOUT_COOLING_DOWN = 6121,

        /// <summary>
        /// Codes 6122 to 6124 cover lookups and join state; 6125 to 6129 are not defined.
        /// </summary>
        ALLIANCE_APPLICATION_NOT_FOUND = 6122,

        ALLIANCE_BBS_NOT_FOUND = 6123,

        /// <summary>
        /// Reported when the player already belongs to an alliance.
        /// </summary>
        ALLIANCE_HAVE_JOINED = 6124,

        /// <summary>
        /// Revenge codes begin at 6130, separate from the other alliance codes.
        /// </summary>
        ALLIANCE_REVENGE_NOT_AVAILABLE = 6130,

        ALLIANCE_REVENGE_TIME_OUT = 6131,

        /// <summary>
        /// 相手の申請リストが満杯.
        /// </summary>
        TARGET_FRIEND_REQUEST_LIST_FULL = 8003,

        /// <summary>
        /// Friend codes are in the 8xxx range.
        /// </summary>
        ALREADY_FRIENDS = 8004
    }
}

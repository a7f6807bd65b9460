public enum PrefKey
{
	/// <summary>
	/// Keys are numbered 0 to 19 with no gaps or repeats, so a new key can take 20 without
	/// colliding.
	/// </summary>
	COMMON_KEY          = 0,    // 共通キー
	TOKEN				= 1,	// トークン(後々人反映予定)
	AUTH_COUNT			= 2,	// 認証カウント
	PERSON_ID			= 3,	// 人ID
	UUID			    = 4,	// 端末毎に一意のID
	MASTER_VERSION      = 5,    // Masterデータのバージョン
	INTERIOR_COMMAND_LAST_ID	= 6,		// インテリアコマンドの最後に発行したID

	INTERIOR_COMMAND_QUEUE		= 7,		// インテリアコマンドキュー
	PREDM_LANGUAGE		= 8, // 言語（ログイン前）
	PREDM_CIVILIZATION  = 9, // 文明（ログイン前）
	PREDM_NAME          = 10, // 名前（ログイン前）
	TUTORIAL_PROGRESS   =   11, // チュートリアルの進捗（ログイン前）
	SOUND_VOICE = 12, //ボイス音量
	SOUND_BGM= 13, // BGM音量
	SOUND_SE=14, // SE音量

	// Graphics設定
	GRAPHICS_QUALITY_MODE = 15 ,  // HighかLowか。Falseならば画質低（チカチカの補正オン）

	GAME_CENTER_ID = 16, // iOS:Apple Game Center.
	GOOGLE_PLAY_ID = 17, // Android:Google Play.
	GOOGLE_PLAY_PASSCODE = 18,

	PLAY_CIVILIZATIOM_LEVELUP = 19, // Play文明の可視化レベルアップ演出
}

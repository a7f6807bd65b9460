/*
 * Constants and a few mutable statics that tune battle behaviour: distances, map and grid sizes,
 * timings, building danger scores, path smoothing, and the sprite and text-key names used by the
 * battle UI. Many distances are stored already squared so they can be compared directly with
 * squared distances. Derived constants are computed from their base constants, so changing a base
 * also changes them. The non-const static fields are the only ones here that can be reassigned at
 * run time.
 */
using UnityEngine;



//!以下クラスに戦闘用定数を記述する
public class BattleConst
{
	/// <summary>
	/// Vector3 cannot be a C# const, so static readonly is used; the vector lies 10 units along
	/// negative z.
	/// </summary>
	public static readonly Vector3 TAP_CIRCLE_POSITION = new Vector3 (0.0f,0.0f,-10.0f);

	/// <summary>
	/// Holds a squared value: 0.01 corresponds to a plain distance of 0.1.
	/// </summary>
	public static float	SOLDIER_FORMATION_NEIGHBOR_DISTANCE_SQR				= 0.01f;
	/// <summary>
	/// Squared: 30 * 30 = 900, so a unit 25 away (625) is inside the range and one 31 away (961) is
	/// not.
	/// </summary>
	public static int SOLDIER_FORCE_MOVE_NEAR_HERO_DISTANCE_SQR = 30 * 30;	//!<ソルジャーがヒーロー兵を意識し始める距離
	public static int SOLDIER_DISABLE_AREA_DESTINATION_DISTANCE_SQR = 10 * 10;		//!<相手の移動先として誰かの攻撃範囲があった場合無視するための距離

	/// <summary>
	/// Holds 25, the square of 5, even though the name has no SQR suffix.
	/// </summary>
	public static int SOLDIER_ACCELERATE_DISTANCE							= 5 * 5;	//!<ソルジャーがこの距離の敵を発見した場合スピードを加速する
	/// <summary>
	/// Multiplies base speed, so a base speed of 10 becomes 14.
	/// </summary>
	public static float SOLDIER_ACCELERATE_SPEED					= 1.4f;		//!<ソルジャーが加速する値をBaseSpeed に掛ける数値
	/// <summary>
	/// Squared: 200 * 200 = 40000, so a target 150 away (22500) falls below it.
	/// </summary>
	public static int SOLDIER_IGNORE_TARGET_DISTANCE_SQR			= 200 * 200;//!<これ以下の距離の場合はターゲットを無視する（防衛用）無視する距離の2乗の値が入る

	/// <summary>
	/// Five offsets on the XZ plane with y left at zero. The first four are 35 units along each
	/// axis and the fifth is diagonal at (-40, -40). Being readonly fixes only the array reference,
	/// so the elements can still be written.
	/// </summary>
	public static readonly Vector3[] ATTACK_POSITION_40			= new Vector3[] 
	{
		new Vector3 ( 0.0f, 0.0f, -35.0f ),
		new Vector3 (-35.0f, 0.0f,  0.0f ),
		new Vector3 ( 0.0f, 0.0f,  35.0f ),
		new Vector3 ( 35.0f, 0.0f,  0.0f ),
		new Vector3 (-40.0f, 0.0f,  -40.0f )
	};

	/// <summary>
	/// The starting hero AI group, taken from the enum declared on Battle.Hero.
	/// </summary>
	public const Battle.Hero.HeroAIGroupID InitialHeroAI = Battle.Hero.HeroAIGroupID.ATKMode;

	//!建物崩壊エフェクト
	public const string BUILDING_COLLAPSE_CONTROLLER	= "Motions/Collapse/destroy-building-con";
	
	/** 建物崩壊エフェクト(1つ何マス以上) */
	public const string BUILDING_FLOOR_COLLAPSE_CONTROLLER		= "Motions/Collapse/destroy-richfloor-con";

	//!ゲージのプレハブスプライト
	public const string GAUGE_HEALTH_PLAYER = "gauge-health-core-player";
	public const string GAUGE_HEALTH_ENEMY	= "gauge-health-core-enemy";

	//!サムネイルのプレハブスプライト
	public const string THUMBNAIL_PLAYER = "btn-unit-player";
	public const string THUMBNAIL_ENEMY = "btn-unit-enemy";

	//!無効なインデックス
	public const int INVALID_INDEX = -1;

	/// <summary>
	/// One ground square is 10 units, so the 1280-unit map below is 128 squares per side.
	/// </summary>
	public const float 	GROUND_ONE_SQUARES_SIZE = (10.0f);
	
	public const float	MAP_WIDTH_MAX			=	(1280.0f);
	
	public const float	MAP_HEIGHT_MAX			=	(1280.0f);
	
	/// <summary>
	/// The eyesight texture is 32 by 32 texels.
	/// </summary>
	public const int	EYESIGHT_TEXTURE_WIDTH 	= (32);
	
	public const int	EYESIGHT_TEXTURE_HEIGHT	= (32);
	
	public const int	EYESIGHT_MASS_SIZE		= (8);
	
	public const int	EYESIGHT_MARGIN			= (5);
	
	/// <summary>
	/// Equals half of BUILDING_SQUARES_SIZE (80).
	/// </summary>
	public const float	EYESIGHT_HALF_BLOCK_SIZE = (40.0f);
	
	//!時間切れまでの初期時間(秒)
	public const int	TIME_LIMIT_DEFAULT_SEC	= (10 * 60);		//!<戦闘時間切れ判定までの初期時間(秒)[10 * 60];	

	//!点滅を始める残り時間(秒)
	public const int	TIME_LIMIT_BLINKING_SEC	= (30);
	
	//!設置可能半径
	public const int	RESOURCE_LAND_ACQUISITION_RADIUS	= (20);
		
	//!目標建物半径
	public const float	MOVE_TARGET_AREA_RADIUS			= (40.0f);
	/// <summary>
	/// Derived: 40 * 40 = 1600.
	/// </summary>
	public const float	MOVE_TARGET_AREA_SQR_RADIUS		= (MOVE_TARGET_AREA_RADIUS * MOVE_TARGET_AREA_RADIUS);

	//!近隣距離定義
	public const float	NEIGHBOR_DISTANCE = (10.0f);
	/// <summary>
	/// Derived: 10 * 10 = 100.
	/// </summary>
	public const float	NEIGHBOR_SQR_DISTANCE = (NEIGHBOR_DISTANCE * NEIGHBOR_DISTANCE);
	
	//!対象判定距離
	public const float	TARGET_RADIUS		= (40.0f);	//!<対象判定距離(境界線)[40.0f];

	//!自爆スキルの範囲
	public const float	SKILL_SELF_DESTRUCT_RANGE	= (100.0f);
		
	/// <summary>
	/// The levels rise from 10 to 100, and casting a member to int yields that number.
	/// </summary>
	public enum BuildingDangerType
	{
		level1	=	( 10 ),
		level2	=	( 35 ),
		level3	=	( 70 ),
		level4	=	( 90 ),
		level5	=	( 100 ),
	}
	
	
	//!消滅に要する秒間の継続ダメージ数	
	public const float	POISON_DAMAGE_FREQUENCY_SEC		= (1.0f);
	
	//!プレイヤーの指の太さ(操作判定界)	
	public const float	UNIT_TAP_CIRCLE_RADIUS			= (50.0f);
	/// <summary>
	/// Derived: 50 * 50 = 2500.
	/// </summary>
	public const float	UNIT_TAP_CIRCLE_RADIUS_SQR		= (UNIT_TAP_CIRCLE_RADIUS * UNIT_TAP_CIRCLE_RADIUS);
	
	//!ユニットが目的地としている相手と戦闘する為に移動してくる時の許容最大オーバー位置 hero
	public const float	UNIT_ATTACK_RESERVE_MAX_RADIUS_SQR	= (60.0f * 60.0f);
	
	//!ヒーローの出撃に従いずれを補正するx軸方向に何マスずらすか
	public const int		HERO_SORTIE_DISPACE_DISTANCE		= (-140);
	
	//!建物の半径
	public const float	BUILDING_OVERLAP_SIZE			= (56.569f);
	//!ヒーローの半径
	public const float	HERO_OVERLAP_SIZE				= (10.0f * 3.0f);
	//!武器の半径
	public const float	WEAPON_OVERLAP_SIZE				= (10.0f * 2);
	//!ユニットごとの目的地との距離判定
	public const float	UNIT_DESTINATION_DISTANCE		= (UNIT_TAP_CIRCLE_RADIUS / 50.0f);
	public const int		UNIT_OVERLAPING_TAG				= (2);
	
	//同一ターゲットにn回アタックしたら移動するのを防ぐための数値
	public const int CHANGE_TARGET_COUNT_FOR_ATTACK_TO_MOVE		= 3;

	//!ユニットのサイズ
	public const float FIGHT_DISTANCE						= (200.0f);
	/// <summary>
	/// Scale factor applied to units; FIGHT_DISTANCE above is a separate 200-unit value.
	/// </summary>
	public const float UNIT_SCALE								= 8.0f;								//!<ユニットのスケール


	//!建物のサイズ
	public const float BUILDING_SQUARES_SIZE					= 80.0f;						//!<マス一つのサイズ


	//建物を出動に行かせる時のサイズ
	public const float BUILDING_SQUARES_SIZE_HALF				= (40.0f);
	/// <summary>
	/// Scales the half square size when a building sorties.
	/// </summary>
	public const float BUILDING_SQUARES_SIZE_GAIN_ON_SORTIE		= (1.3f);			//!<建物が出動する時のサイズ倍率
	/// <summary>
	/// Derived: 40 * 1.3 = 52.
	/// </summary>
	public const float BUILDING_SQUARES_SIZE_HALF_ON_SORTIE		= ((BUILDING_SQUARES_SIZE_HALF * BUILDING_SQUARES_SIZE_GAIN_ON_SORTIE));
	
	//!建物サイズでのマス数
	public const int BUILDING_MASS_SIZE							= (8);						//!<建物の大きさ、一辺のマスの数
	
	/// 資源地サイズ
	public const float	RESOURCE_LAND_SIZE						= (80.0f);

	/// 資源地のサイズでのマス数
	public const int		RESOURCE_LAND_MASS_SIZE				= (8);						//!<資源地の大きさ、一辺のマスの数
	
	/// 建物の安全地帯がマス数で何マスあるか。
	public const int		BUILDING_AREA_MARGIN_MASS_SIZE		= (1);						//! 建物周辺の安全地帯系設定のマス数
	
	/// 建物の危険度可視化エフェクト
	public const float	BUILDING_DANGER_AREA_UPDATE_TIME		= (7.0f);						//<	危険度を更新する時間間隔
	public const float	BUILDING_DANGER_AREA_RADIUS			= (120.0f);						//<	危険度に基づくエフェクトの基礎となる、危険度算出の基準半径

	/// <summary>
	/// Starting danger score for a building; with both decrements at -3, two attacks take it from
	/// 70 to 64.
	/// </summary>
	public const int		BUILDING_DANGER_INITIAL_VALUE		= ( 70);						//<建物の初期値
	public const int		BUILDING_DANGER_FIRST_DECREMENT_VALUE	= ( -3);						//<最初にかかる攻撃のデクリメント値
	public const int		BUILDING_DANGER_SECOND_DECREMENT_VALUE	= ( -3);						//<２回目以降にかかる攻撃のデクリメント値
	
	/* 敵 */
	public const int		BUILDING_DANGER_ENEMY_GARRISON		= (BUILDING_DANGER_INITIAL_VALUE + ( 30 ));	//<建物の上昇値( ガリソン )
	/// <summary>
	/// The enemy scores are offsets from the initial 70: garrison 100 (matching level5), frontline
	/// 60, watchtower 20 and workshop 30.
	/// </summary>
	public const int		BUILDING_DANGER_ENEMY_FRONTLINE		= (BUILDING_DANGER_INITIAL_VALUE + ( -10 ));	//<建物の上昇値( 前線基地 )
	public const int		BUILDING_DANGER_ENEMY_WATCHTOWER	= (BUILDING_DANGER_INITIAL_VALUE + ( -50 ));	//<建物の下降値( 監視塔	)
	public const int		BUILDING_DANGER_ENEMY_WORKSHOP		= (BUILDING_DANGER_INITIAL_VALUE + ( -40 ));	//<建物の下降値( マジック工房)

	/* 競合相手 */
	public const int		BUILDING_DANGER_PLAYER_GARRISON		= (0);						//<建物の上昇値( ガリソン )	※）シーンで更新
	/// <summary>
	/// Unlike the enemy scores above, the player scores are plain numbers and are not offset from
	/// BUILDING_DANGER_INITIAL_VALUE.
	/// </summary>
	public const int		BUILDING_DANGER_PLAYER_FRONTLINE	= (-30);	//<建物の下降値( 前線基地 )
	public const int		BUILDING_DANGER_PLAYER_WATCHTOWER	= (-10);//<建物の下降値( 監視塔	)
	public const int		BUILDING_DANGER_PLAYER_WORKSHOP		= (-15);//<建物の下降値( マジック工房)



	/// 以下は万が一、建物と建物以外の勢力を作る場合に備えて決めていた行動値（通常は０で問題なし。バランス調整用変数です。）
	/* 敵 */
	public const int		BUILDING_DANGER_ENEMY_HERO			= (10);						//<建物に対するハードのデクリメント係数
	/// <summary>
	/// All four enemy siege values are 15; only the hero value above differs, at 10.
	/// </summary>
	public const int		BUILDING_DANGER_ENEMY_SCORPION		= (15);						//<建物に対するスコルピオンのデクリメント係数
	public const int		BUILDING_DANGER_ENEMY_MANGONEL		= (15);						//<建物に対するマンゴネルのデクリメント係数
	public const int		BUILDING_DANGER_ENEMY_RAM			= (15);						//<建物に対する衝角部隊のデクリメント係数
	public const int		BUILDING_DANGER_ENEMY_CANNON		= (15);						//<建物に対するキャノンのデクリメント係数
	/* 競合相手（自己） */
	public const int		BUILDING_DANGER_PLAYER_HERO			= (0 );						//<建物に対するハードのデクリメント係数
	/// <summary>
	/// Every player-side value in this group is zero.
	/// </summary>
	public const int		BUILDING_DANGER_PLAYER_SCORPION		= (0 );						//<建物に対するスコルピオンのデクリメント係数
	public const int		BUILDING_DANGER_PLAYER_MANGONEL		= (0 );						//<建物に対するマンゴネルのデクリメント係数
	public const int		BUILDING_DANGER_PLAYER_RAM			= (0 );						//<建物に対する衝角部隊のデクリメント係数
	public const int		BUILDING_DANGER_PLAYER_CANNON		= (0 );						//<建物に対するキャノンのデクリメント係数
	/* 中立 */
	public const int		BUILDING_DANGER_ENEMY_BREAK_BUILDING	= (20);//<ガリソンを滅ぼした際の補正値
	/// <summary>
	/// Mirrors the enemy value of +20 with the opposite sign.
	/// </summary>
	public const int		BUILDING_DANGER_PLAYER_BREAK_BUILDING	= (-20);								//<自軍建築物系を滅ぼした際の補正値


	public const int	RESOURCE_BUILDING_SEARCH_ENEMY_DISTANCE				= (300);//< 資源建物による敵探索範囲
	/// <summary>
	/// Derived: 300 * 300 = 90000.
	/// </summary>
	public const int	RESOURCE_BUILDING_SEARCH_ENEMY_DISTANCE_SQR			= (RESOURCE_BUILDING_SEARCH_ENEMY_DISTANCE * RESOURCE_BUILDING_SEARCH_ENEMY_DISTANCE);	//< 資源建物による敵探索範囲

	public const float	RESOURCE_LAND_DANGER_UPDATE_SEC				= (5.0f);	//< 資源地に接する敵情報更新周期
	/// <summary>
	/// Keeps damage-raised danger for 10 seconds, twice the 5-second update period.
	/// </summary>
	public const float	RESOURCE_LAND_DAMAGED_DANGER_KEEP_SEC		= (10.0f);	//< 被害を受けた時の状況保持時間

	/// <summary>
	/// Also 90000, but written as a literal, so changing RESOURCE_BUILDING_SEARCH_ENEMY_DISTANCE
	/// does not update it.
	/// </summary>
	public const int	RESOURCE_BUILDING_SEND_DANGER_DISTANCE_SQR			= (300 * 300);//< 資源建物から建物への危険信号

	
	public const float		GARRISON_ARROW_TIME					= (5.0f);			//! ガリソンの支援可能範囲表示時間
	public const float		GARRISON_ARROW_START_POS_Y			= (30.0f);			//! ガリソンの支援可能範囲表示基準位置
	
	/// 建物アニメーションのパディング設定
	public const float		BUILDING_AREA_SCALE					= (2.0f);			//!<	建物エリア周辺のパディング値(エリア１に対するエリア２の大きさ
	/// <summary>
	/// Non-garrison buildings scale by 1.6, while garrisons use the larger 1.9.
	/// </summary>
	public const float		BUILDING_SCALE						= (1.6f);			//!<	建物種類のうち、ガリソン以外の建物の大きさ(建物１に対する建物２の大きさ)
	public const float		BUILDING_GARRISON_SCALE				= (1.9f);			//!<	建物地代の大きさ	(建物１に対する建物２の大きさ)
	
	// 行動ステータス系モード対応用アイコン表示用定義
	public const string		SPRITE_AI_ATK						= "icon-switch-ai-attack";
	/// <summary>
	/// The sprite names and the BATTLE_AI_STATUS_* text keys cover the same four AI modes: attack,
	/// defense, search and off.
	/// </summary>
	public const string		SPRITE_AI_DEF						= "icon-switch-ai-defense";
	public const string		SPRITE_AI_SEARCH					= "icon-switch-ai-search";
	public const string		SPRITE_AI_OFF						= "icon-switch-ai-off";
	public const string		AI_ATK_KEY							= "BATTLE_AI_STATUS_ATTACK";
	public const string		AI_DEF_KEY							= "BATTLE_AI_STATUS_DEFENSE";
	public const string		AI_OFF_KEY							= "BATTLE_AI_STATUS_OFF";
	public const string		AI_SEARCH_KEY						= "BATTLE_AI_STATUS_SEARCH";

	/// <summary>
	/// Only three icons are defined here; off mode has none.
	/// </summary>
	public const string		AI_ICON_ATK							= "icon-ai-attack";
	public const string		AI_ICON_DEF							= "icon-ai-defense";
	public const string		AI_ICON_SEARCH						= "icon-ai-search";

	// 戦況モニターの数値
	public const string		BR_SPRITE_BASE		= "txt-num-{0}";
	/// <summary>
	/// BR_SPRITE_BASE above is a composite format string, so string.Format with 7 gives
	/// "txt-num-7".
	/// </summary>
	public const string		BR_SPRITE_PLUS		= "txt-num-plus";
	

	//インターフェース系の定数

	//!ログを表示する時間（秒）
	public const float LOG_DISPLAY_TIME	= (5.0f);

	//!ログの寿命
	public const float LOG_LIFE_TIME	= (10.0f);

	//!ログ領域のキャパシティー
	public const int LOG_CAPACITY =		(10);
	
	//!誰かがダメージを受けた時にログに送る条件
	public const int BATTLE_LOG_HP_THRESHOLD_50 =		(50);		//!< 50%が閾値
	/// <summary>
	/// Percent thresholds: 50 and 25.
	/// </summary>
	public const int BATTLE_LOG_HP_THRESHOLD_25 =		(25);		//!< 25%が閾値

	//!スムージングを掛けるセグメントの長さ
	public const int			AI_SMOOTH_PATH_SEGMENT_LENGTH 	= 50;
	/// <summary>
	/// Player paths use 20-unit smoothing segments, while AI paths use 50.
	/// </summary>
	public const int			SMOOTH_PATH_SEGMENT_LENGTH 		= 20;
	
	/// <summary>
	/// Squared: 12 * 12 = 144, so a segment counts as complete within 12 units.
	/// </summary>
	public const int			SMOOTH_PATH_SEGMENT_COMPLETION_SQR	= 12 * 12; // ラインの長さ
	/// <summary>
	/// 1/12 is about 0.0833, so twelve steps cover one whole segment.
	/// </summary>
	public const float			SMOOTH_PATH_SEGMENT_LENGTH_RATIO	= 1f / 12f;				// 割合（0.0f〜1.0f　移動量
	/// <summary>
	/// Holds 400, the square of 20, even though the name has no SQR suffix.
	/// </summary>
	public const float			PATH_ANCHOR_SET_DISTANCE			= 20f * 20f;

	//!目的地に達したとみなす距離
	public const float MOVE_END_DISTANCE = 9f;
	
	//!移動先表示領域の選択時指標外のアルファ値
	public const float	MOVE_POINT_DESELECT_ALPHA		= (0.4f);

	//!長押し完了とみなす時間(秒)
	public const int RING_MENU_LONG_TAP_SEC		= (1);
	
	//!ヒーローターゲットを無視して街を攻撃する距離
	public const float SEARCH_ATTACK_BUILDING_DISTANCE		= (10.0f * 10.0f);
	/// <summary>
	/// Holds 10000, the square of SEARCH_ATTACK_BUILDING_DISTANCE, which is itself 10 * 10 = 100.
	/// </summary>
	public const float SEARCH_ATTACK_BUILDING_DISTANCE_SQR	= (SEARCH_ATTACK_BUILDING_DISTANCE * SEARCH_ATTACK_BUILDING_DISTANCE);

	//!空領域センサで危険視判定する場合の角度を超えれば無効とする
	public const int OPEN_EYESIGHT_DANGER_ANGLE	= (45);
	
	//!隊列維持のための元の直線からの反発力
	public const float FORMATION_CONTROLLER_REPULSION	= (60.0f);
	
	//!隊列維持のための後列距離
	public const float FORMATION_CONTROLLER_REAR_LINE_DISTANCE = (15.0f);
	
	//!ソルジャーの攻撃距離
	public const float SOLDIER_ATTACK_DISTANCE				= (5.0f);

	//!ソルジャーの攻撃判定の範囲
	public const float SOLDIER_AREA_DIAMETER				= (4.0f);

	//!イベント発生領域の大きさ
	public const int EVENT_POINT_RADIUS = 40;

}

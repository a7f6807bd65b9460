/*
 * Holds the game's asset locations as compile-time string constants: UI prefabs, effects, movies,
 * shaders, materials, atlases, asset-bundle entries, AI bundles, and eight civilization names.
 * There is no state and no method, so callers read a constant by name and pass it to whatever
 * loader they use. Three forms of value appear. Most are slash-separated paths with no file
 * extension, some are "file.unity3d|asset" pairs naming a bundle and an asset inside it, and some
 * are bare bundle file names. A few values are format templates that must go through string.Format
 * first, and a few end in "/" or "-" and must be completed by concatenation.
 */
using System;


/// <summary>
/// Every member is a const, so the C# compiler copies each value into the code that reads it. A
/// changed string reaches another assembly only after that assembly is rebuilt. Because the values
/// are constants, they can also be used as switch labels and attribute arguments, and the compiler
/// turns identical literals into one interned string. Nothing here builds one path from another, so
/// each string must be edited on its own.
/// </summary>
public class ResType
{
	/// <summary>
	/// Every path from here through the evolving-age bar begins with "Prefabs/Common/UI". If that
	/// folder moves, each of these strings has to be changed one by one, because no shared root
	/// constant exists.
	/// </summary>
	public const string TRANSITION_BOTTOM = "Prefabs/Common/UI/TransitionBottom";                                   /*!< 汎用トランジション下層プレハブ   */
	public const string TRANSITION_FADE = "Prefabs/Common/UI/TransitionFade";                                       /*!< 汎用トランジションフェードプレハブ   */
	public const string WINDOW_BACK_BUTTON = "Prefabs/Common/UI/windowBack";                                        /*!< 「戻る」ボタンプレハブ */
	public const string HEADER_TITLE = "Prefabs/Common/UI/HeaderUITitle";                                           /*!< タイトル表示*/
	public const string FRAME = "Prefabs/Common/UI/frame";                                                          /*!< フレーム表示*/
	public const string POPUP_BUILDING = "Prefabs/Common/UI/popupBuilding";                                         /*!< 建築物ポップアップUI_Prefab */
	/// <summary>
	/// The three progress-bar prefabs sit one folder deeper, in a BuildingProgress subfolder. The
	/// building bar's own file name repeats that folder name as its last segment, so the path ends
	/// "BuildingProgress/BuildingProgress".
	/// </summary>
	public const string BUILDING_PROGRESS = "Prefabs/Common/UI/BuildingProgress/BuildingProgress";                 /*!< 建築進捗バー */
	public const string TRAINING_PROGRESS = "Prefabs/Common/UI/BuildingProgress/TrainingProgress";                 /*!< 戦闘ユニット育成進捗バー */
	public const string EVOLVING_AGE_PROGRESS = "Prefabs/Common/UI/BuildingProgress/EvolvingAgeProgress";			/*!< 時代進化進捗バー */
	/// <summary>
	/// The hero detail prefab is under Prefabs/Deck rather than Common/UI, next to
	/// SKILL_DETAIL_PANEL and the DECK_* entries further down. A move of the Deck folder affects
	/// all of them together.
	/// </summary>
	public const string HERO_DETAIL = "Prefabs/Deck/HeroDetail";                                                    /*!< ヒーロー詳細プレハブ */
	/// <summary>
	/// These four level-up paths share the Prefabs/LevelUp folder. The building item is the only
	/// one that is not a whole level-up presentation; its doc comment describes it as the building
	/// display shown when a player level-up unlocks buildings.
	/// </summary>
	public const string PLAYER_LEVELUP_PREFAB = "Prefabs/LevelUp/PlayerLevelUp";                                    /*!< プレイヤーレベルアップ演出プレファブパス */
	public const string CIVILIZATION_LEVELUP_PREFAB = "Prefabs/LevelUp/CivilLevelUp";                               /*!< 文明レベルアップ演出プレファブパス */
	public const string HERO_LEVELUP_PREFAB = "Prefabs/LevelUp/HeroLevelUp";                                        /*!< ヒーローレベルアップ演出プレファブパス */
	public const string PLAYER_LEVELUP_BUILDING_ITEM = "Prefabs/LevelUp/BuildingItem";                              /*!< プレイヤーレアップで解放される建築物表示プレファブパス */
	/// <summary>
	/// This is a prefab path like its neighbours, not a message string. Its doc comment refers to a
	/// message, but the value names only the prefab asset that displays it.
	/// </summary>
	public const string LIST_EMPTY_NOTIFICATION = "Prefabs/Common/UI/EmptyListNotification";                        /*!< リスト空きメッセージ*/
	/// <summary>
	/// The maintenance notice and the forced version-update dialog are neighbours in the same
	/// Common/UI folder and differ only in file name.
	/// </summary>
	public const string MAINTENANCE_DIALOG = "Prefabs/Common/UI/MaintenanceDialog";                                 /*!< メンテ告知ｄｌｇ */
	public const string NOTIFICATION_SCREEN = "Prefabs/Common/UI/NotificationScreen";								/*!< お知らせ画面Prefab*/
	public const string FORCE_UPDATE_DIALOG = "Prefabs/Common/UI/ForceUpdateDialog";                                /*!<バージョンアップダイアログ */
	/// <summary>
	/// Three loading assets are listed here: a full screen, an indicator and an hourglass icon.
	/// Each is its own prefab, so a caller picks one by constant and nothing ties the three
	/// together.
	/// </summary>
	public const string LOADING_SCREEN = "Prefabs/Common/UI/LoadingScreen";                                         /*!<ローディングスクリーン */
	public const string LOADING_INDICATOR = "Prefabs/Common/UI/LoadingIndicator";                                   /*!<ローディングインジゲータ */
	public const string LOADING_ICON = "Prefabs/Common/UI/LoadingIcon";                                             /*!<ローディング砂時計アイコン*/
	/// <summary>
	/// The device-link select dialog and its confirm dialog are separate prefabs. Their doc
	/// comments describe them as for iOS devices, but the strings contain no platform marker.
	/// </summary>
	public const string LINK_DEVICE_DIALOG = "Prefabs/Common/UI/LinkDeviceDialog";                                  /*!<ｉＯＳデバイス選択 */
	public const string LINK_DEVICE_CONFIRM_DIALOG = "Prefabs/Common/UI/LinkDeviceConfirmDialog";                   /*!<ｉＯＳデバイスリンク確認 */
	public const string NOTIFICATION_BANNER = "Prefabs/Common/UI/NotificationBanner";                               /*!<お知らせバナー */
	/// <summary>
	/// This is a composite-format template, not a usable path. Callers must fill {0} with
	/// string.Format before loading. For example, string.Format(SORT_DIALOG, 2) gives
	/// "Prefabs/Common/UI/SortDialog/SortDialog2". Without formatting, the literal braces stay in
	/// the path.
	/// </summary>
	public const string SORT_DIALOG = "Prefabs/Common/UI/SortDialog/SortDialog{0}";                                 /*!<「ソート」ダイアログのリソースパス */
	/// <summary>
	/// The refine and sort cell prefabs share the SortDialog folder with the template above but
	/// have fixed names. They need no formatting.
	/// </summary>
	public const string SORT_DIALOG_REFINE_CELL = "Prefabs/Common/UI/SortDialog/RefineCell";                        /*!<「絞込み」セルのリソースパス */
	public const string SORT_DIALOG_SORT_CELL = "Prefabs/Common/UI/SortDialog/SortCell";                            /*!<「並び替え」セルのリソースパス */
	/// <summary>
	/// The three balloon prefabs live under Prefabs/Balloon, outside Common/UI. The two battle
	/// inspector balloons near the ring menus use the same folder.
	/// </summary>
	public const string COMMON_BALLOON_BASE = "Prefabs/Balloon/CommonBalloonBase";					                /*!<吹き出し表示用Prefabパス*/
	public const string COMMON_ITEM_BALLOON = "Prefabs/Balloon/ItemBalloon";						                /*!<吹き出し表示用Prefabパス アイテム用*/
	public const string COMMON_HERO_SKILL_BALLOON = "Prefabs/Balloon/HeroSkillBalloon";				            /*!<吹き出し表示用Prefabパス ヒーロースキル用*/
	/// <summary>
	/// The easy-tutorial UI, image and description prefabs share one subfolder. The last two have
	/// generic file names, "Image" and "Description", so only the folder tells them apart from
	/// other assets.
	/// </summary>
	public const string EASY_TUTORIAL_UI = "Prefabs/Common/UI/EasyTutorial/EasyTutorialUI";			            /*!<簡易チュートリアル用のUIコンポーネント */
	public const string EASY_TUTORIAL_IMAGE = "Prefabs/Common/UI/EasyTutorial/Image";					            /*!<簡易チュートリアル用の説明画像コンポーネント */
	public const string EASY_TUTORIAL_DESCRIPTION = "Prefabs/Common/UI/EasyTutorial/Description";	                /*!<簡易チュートリアル用の説明文コンポーネント */
	public const string NEW_BADGE = "Prefabs/Common/UI/NewBadge";									                /*!<新規バッジ Prefabパス */
	public const string DEEP_BACKGROUND = "Prefabs/Common/UI/DeepBackground";						                /*!<背景暗転用 Prefabパス*/
	/// <summary>
	/// The tutorial UI and the guide-objective UI are in two different subfolders of Common/UI. The
	/// tap effect below lies outside Common/UI entirely.
	/// </summary>
	public const string TUTORIAL_UI ="Prefabs/Common/UI/Tutorial/TutorialUI";                                       /*!< チュートリアルで使用するUIコンポーネント */
	public const string GUIDE_OBJECTIVE_UI = "Prefabs/Common/UI/GuideObjective/GuideObjectiveUI";                   /*!< チュートリアルで使用するガイドオブジェクティブUIコンポーネント */
	/// <summary>
	/// The folder segment and the file name are both "tuto001", so the path repeats that segment
	/// twice. This doubled segment-and-file pattern recurs in many effect paths below.
	/// </summary>
	public const string TUTORIAL_TAPEFFECT = "Prefabs/Tutorial/tuto001/tuto001";									    /*!< チュートリアルで使うマスクエフェクトメイン Prefabパス*/
	/// <summary>
	/// The reward icon, screen click panel and tap effect all start at Prefabs/Common. The tap
	/// effect goes into its own TapEffect folder instead of UI.
	/// </summary>
	public const string COMMON_REWARD_ICON = "Prefabs/Common/UI/CommonRewardIcon";		                            /*!<報酬受け取り演出用のアイコンプレハブ */
	public const string SCREEN_CLICK_PANEL = "Prefabs/Common/UI/ScreenClickPanel";		                            /*!< 遅延タップに対応全画面パネル（フラグ制御で表示切変できること）*/
	/// <summary>
	/// This is the general tap effect. TUTORIAL_TAPEFFECT above is a separate prefab under
	/// Prefabs/Tutorial, so changing one does not change the other.
	/// </summary>
	public const string COMMON_TAPEFFECT = "Prefabs/Common/TapEffect/TapEffect";			                        /*!< タップエフェクトメイン Prefabパス*/
	public const string SKILL_DETAIL_PANEL = "Prefabs/Deck/SkillDetailPanel";                                       /*!< スキル詳細表示UIプレハブ */
	/// <summary>
	/// The debug and common dialogs are the only two entries under Prefabs/Dialogs. The common
	/// dialog sits one folder deeper, in Common.
	/// </summary>
	public const string DEBUG_PERSON_ID_DIALOG = "Prefabs/Dialogs/DebugPersonIdDialog"; 	                        /*!< デバッグ用ダイアログパス */
	public const string COMMON_DIALOG = "Prefabs/Dialogs/Common/CommonDialog";										/*!< 共通ダイアログパス */
	/// <summary>
	/// The entries from here through the first-select cell start at Prefabs/Startup. The one
	/// exception is SNS_POSTING_DIALOG, which lives under SceneHome/UI even though it is listed
	/// among them.
	/// </summary>
	public const string TITLE = "Prefabs/Startup/Title"; 												            /*!< タイトル表示 */
	public const string LOADING_STORY_SCREEN = "Prefabs/Startup/LoadingStoryScreen"; 					            /*!< フレーバーテキスト */
	public const string REGISTER_UI_PREFAB = "Prefabs/Startup/RegisterUI"; 								            /*!< ユーザー登録用ＵＩ */
	public const string TUTORIAL_CLEAR = "Prefabs/Startup/TutorialClearScreen";							            /*!< 陥落演出 */
	public const string LOGIN_BONUS = "Prefabs/Startup/LoginBonus";										            /*!< ログインボーナス演出 */
	public const string LOGIN_NEWS_DIALOG = "Prefabs/Startup/LoginNewsDialog";							            /*!< お知らせダイアログ */
	public const string SNS_LOGIN_DIALOG_PREFAB = "Prefabs/Startup/SnsLoginDialog";						            /*!< Snsログイン用ダイアログ */
	public const string SNS_POSTING_DIALOG = "Prefabs/SceneHome/UI/SNSPostDialog";				                    /*!< SNS投稿用ダイアログ */
	/// <summary>
	/// The civilization first-select screen and its cell are distinct from the
	/// CIVILIZATION_SELECT_* entries further down. Those live in Prefabs/Civilization and are
	/// separate assets.
	/// </summary>
	public const string CIVILIZATION_FIRST_SELECT_SCREEN_PREFAB = "Prefabs/Startup/CivilizationFirstSelectScreen";	                /*!< 文明の初回選択画面*/
	public const string CIVILIZATION_FIRST_SELECT_CELL_PREFAB = "Prefabs/Startup/CivilizationFirstSelectCell";		                /*!< 文明の初回選択セル*/
	/// <summary>
	/// Despite the TEXTURE suffix, the value is a slash path under Prefabs/SceneHome. Its battle
	/// counterpart BATTLE_EYESIGHT_TEXTURE follows the same form under SceneBattle.
	/// </summary>
	public const string HOME_EYESIGHT_TEXTURE = "Prefabs/SceneHome/HomeEyeSight";						            /*!< ホーム画面の視界用テクスチャ */
	/// <summary>
	/// The header and yes/no prefabs here are the SceneHome versions. HEADER_TITLE in Common/UI is
	/// a different asset.
	/// </summary>
	public const string HOME_HEADER_PREFAB = "Prefabs/SceneHome/UI/HeaderUI";							            /*!< ヘッダー素材 */
	public const string HOME_YESNO_PREFAB = "Prefabs/SceneHome/UI/YesNoUI";								            /*!< YesNo素材 */
	/// <summary>
	/// The time-shortening confirmation and the resource purchase confirmation are both under
	/// SceneHome/UI. They are separate prefabs rather than variants of COMMON_DIALOG.
	/// </summary>
	public const string SHORTENING_CONFIRM_DIALOG = "Prefabs/SceneHome/UI/ShorteningConfirmDialog";	                /*!<時間短縮確認ダイアログ*/
	public const string RESOURCE_PURCHASE_DIALOG = "Prefabs/SceneHome/UI/ResourcePurchaseDialog";		            /*!<資源購入確認ダイアログ*/
	public const string HOME_TOP_UI_PREFAB = "Prefabs/SceneHome/UI/HomeTopUI";							            /*!< ホームトップUI素材 */
	/// <summary>
	/// The detail dialog's own file name repeats its folder, DetailDialog. The weapon, battle
	/// building, soldier, shop and item details below are siblings in that same folder.
	/// </summary>
	public const string HOME_DETAIL_DIALOG = "Prefabs/SceneHome/UI/DetailDialog/DetailDialog";			            /*!< 詳細ダイアログ */
	public const string HOME_MENU_DIALOG = "Prefabs/SceneHome/UI/HomeMenuDialog";						            /*!< ホームメニューダイアログ */
	/// <summary>
	/// Unlike the other home entries, this path starts at "Tmp/effect". It is listed with the home
	/// menu dialog but is not stored beside it.
	/// </summary>
	public const string HOME_MENU_DIALOG_CAMPAIGN_BELT = "Tmp/effect/ValueAnim/CampaignBelt";			            /*!< キャンペーンベルト */
	/// <summary>
	/// These three detail dialogs share the DetailDialog folder with HOME_DETAIL_DIALOG and differ
	/// only in their final name.
	/// </summary>
	public const string HOME_WEAPON_DETAIL_DIALOG = "Prefabs/SceneHome/UI/DetailDialog/Weapon";			            /*!< 兵器詳細ダイアログ */
	public const string HOME_BATTLE_BUILDING_DETAIL_DIALOG = "Prefabs/SceneHome/UI/DetailDialog/BattleBuilding";	/*!< 戦闘建築物詳細ダイアログ */
	public const string HOME_SOLDIER_DETAIL_DIALOG = "Prefabs/SceneHome/UI/DetailDialog/Soldier";			        /*!< 兵士詳細ダイアログ */
	/// <summary>
	/// The building list cell is separate from the weapon and battle building list cells at the end
	/// of the class. All three sit in SceneHome/UI.
	/// </summary>
	public const string HOME_BUILDING_LIST_CELL = "Prefabs/SceneHome/UI/BuildingListCell";				            /*!< 建築物セル */
	public const string NODE_SPINNER = "Prefabs/SceneHome/UI/NodeSpinner";								            /*!< ノードスピナー */
	public const string HOME_PROGRESS_BAR_PREFAB = "Prefabs/SceneHome/UI/ProgressBar";					            /*!< 進捗バー */
	public const string HOME_RECOVER_RESOURCE_ICON_PREFAB = "Prefabs/SceneHome/UI/RecoveryIcon";		                /*!< 復旧アイコン */
	/// <summary>
	/// The recovery icon and the harvest effect are neighbours under SceneHome/UI. The harvest
	/// effect is a UI prefab here, not an entry in Effects.unity3d.
	/// </summary>
	public const string HOME_RESOURCE_HARVEST_EFFECT_PREFAB = "Prefabs/SceneHome/UI/ResourceHarvestEffect";			            /*!< 収穫演出 */
	public const string HOME_POPUP_WINDOW_PREFAB = "Prefabs/SceneHome/UI/PopupWindow";					            /*!< ポップアップウィンドウ */
	/// <summary>
	/// The visitor friend, success and failed dialogs and the visitor explore bar share the
	/// "HomeVisitor" file-name prefix. OTHER_HOME_EXPLORE_BAR_PREFAB below is a separate prefab
	/// with its own name.
	/// </summary>
	public const string HOME_VISITOR_FRIEND_DIALOG = "Prefabs/SceneHome/UI/HomeVisitorFriendDialog";                /*!< 他人の城ダイアログ */
	public const string HOME_VISITOR_SUCCESS_DIALOG = "Prefabs/SceneHome/UI/HomeVisitorSuccessDialog";				            /*!< 探索完了結果成功ダイアログ */
	public const string HOME_VISITOR_FAILED_DIALOG = "Prefabs/SceneHome/UI/HomeVisitorFailedDialog";				            /*!< 探索失敗ダイアログ */
	public const string HOME_VISITOR_EXPLORE_BAR_PREFAB = "Prefabs/SceneHome/UI/HomeVisitorExploreBar";                /*!< 他人の城探索中バー */
	public const string HOME_HORIZONTAL_LIST_DIALOG = "Prefabs/SceneHome/UI/HorizontalListDialog";			            /*!< 水平リストダイアログ */
	public const string OTHER_HOME_EXPLORE_BAR_PREFAB = "Prefabs/SceneHome/UI/OtherHomeExploreBar";			            /*!< 探索中バー */
	public const string HOME_EXTERIOR_CHANGE_LIST_CELL = "Prefabs/SceneHome/UI/ExteriorChangeListCell";				            /*!< 外装変更リストセル */
	/// <summary>
	/// This transition effect lives under SceneHome/UI. It is distinct from TRANSITION_BOTTOM and
	/// TRANSITION_FADE in Common/UI.
	/// </summary>
	public const string HOME_TRANSITION_EFFECT = "Prefabs/SceneHome/UI/TransitionEffect";				            /*!< トランジションエフェクト */
	/// <summary>
	/// The build menu shell and its nine category menus share the BuildMenu subfolder. Each
	/// category has its own prefab, and the base menu is named BuildMenuUI.
	/// </summary>
	public const string HOME_BUILD_MENU_UI_PREFAB = "Prefabs/SceneHome/UI/BuildMenu/BuildMenuUI";		                /*!< 建築メニューのプレハブ */
	public const string HOME_BUILD_MENU_TOWNCENTER_PREFAB = "Prefabs/SceneHome/UI/BuildMenu/TownCenterMenu";		        /*!< タウンセンター建築メニューのプレハブ */
	public const string HOME_BUILD_MENU_STOREHOUSE_PREFAB = "Prefabs/SceneHome/UI/BuildMenu/StoreHouseMenu";		        /*!< 倉庫メニューのプレハブ */
	public const string HOME_BUILD_MENU_ARMYHOUSE_PREFAB = "Prefabs/SceneHome/UI/BuildMenu/ArmyHouseMenu";			        /*!< 兵舎のプレハブ */
	public const string HOME_BUILD_MENU_SOLDIERTRAIN_PREFAB = "Prefabs/SceneHome/UI/BuildMenu/SoldierTrainMenu";	    /*!< 訓練施設メニューのプレハブ */
	public const string HOME_BUILD_MENU_RESOURCE_PREFAB = "Prefabs/SceneHome/UI/BuildMenu/ResourceMenu";		        /*!< 資源関連建築物メニューのプレハブ */
	public const string HOME_BUILD_MENU_EMBASSY_PREFAB = "Prefabs/SceneHome/UI/BuildMenu/EmbassyMenu";			        /*!< 大使館メニューのプレハブ */
	public const string HOME_BUILD_MENU_MARKETPLACE_PREFAB = "Prefabs/SceneHome/UI/BuildMenu/MarketplaceMenu";		        /*!< マーケットプレイスメニューのプレハブ */
	public const string HOME_BUILD_MENU_DECORATION_PREFAB = "Prefabs/SceneHome/UI/BuildMenu/DecorationMenu";		        /*!< 装飾物メニューのプレハブ */
	public const string HOME_BUILD_MENU_EXPAND_PREFAB = "Prefabs/SceneHome/UI/BuildMenu/ExpandMenu";			            /*!< 区画拡張メニューのプレハブ */
	/// <summary>
	/// These six building detail prefabs sit one level below DetailDialog, in a Building subfolder.
	/// They also drop the Dialog suffix, ending in "Detail".
	/// </summary>
	public const string HOME_BUILD_DETAIL_TOWNCENTER_PREFAB = "Prefabs/SceneHome/UI/DetailDialog/Building/TownCenterDetail";     /*!<　タウンセンター詳細 */
	public const string HOME_BUILD_DETAIL_ARMYHOUSE_PREFAB = "Prefabs/SceneHome/UI/DetailDialog/Building/ArmyHouseDetail";       /*!<　兵舎詳細 */
	public const string HOME_BUILD_DETAIL_RESOURCE_PREFAB = "Prefabs/SceneHome/UI/DetailDialog/Building/ResourceDetail";         /*!<　資源関連建築物詳細 */
	public const string HOME_BUILD_DETAIL_STOREHOUSE_PREFAB = "Prefabs/SceneHome/UI/DetailDialog/Building/StoreHouseDetail";     /*!<　倉庫詳細 */
	public const string HOME_BUILD_DETAIL_SOLDIERTRAIN_PREFAB = "Prefabs/SceneHome/UI/DetailDialog/Building/SoldierTrainDetail"; /*!<　訓練所詳細 */
	public const string HOME_BUILD_DETAIL_DECORATION_PREFAB = "Prefabs/SceneHome/UI/DetailDialog/Building/DecorationDetail";     /*!<　装飾建築物詳細 */
	/// <summary>
	/// This batch-training dialog and the soldier list item below are home-scene UI. They are kept
	/// apart from the deck's soldier status item in Prefabs/Deck.
	/// </summary>
	public const string HOME_BATCH_TRAINING_SOLDIER_DIALOG_PREFAB = "Prefabs/SceneHome/UI/BatchTrainingSoldierDialog";			            /*!< まとめ訓練ダイアログ */
	public const string HOME_SOLDIER_LIST_ITEM = "Prefabs/SceneHome/UI/SoldierListItem";				            /*!< 兵士一覧アイテム */
	/// <summary>
	/// The robbery cut-in is a home-scene prefab. The expected-loot UI on the next line is in
	/// Prefabs/PreBattle, so the two related assets are stored in different folders.
	/// </summary>
	public const string HOME_BATTLE_ROB_CUTIN_PREFAB = "Prefabs/SceneHome/UI/BattleRobCutin";			            /*!< バトルスタート::略奪カットイン */
	public const string BATTLE_ROB_EXPECT_PREFAB = "Prefabs/PreBattle/BattleRobExpectUI";				            /*!< 略奪予想UI */
	/// <summary>
	/// This value points into Movies/NGUI_eff. It is an effect prefab stored under Movies, and the
	/// path repeats the tt009 folder name in its file name.
	/// </summary>
	public const string HOME_BATTLE_ENABLE_EFFECT = "Movies/NGUI_eff/TownText/tt009/tt009_prefab";	                /*!< バトルスタート：基本エフェクト */
	/// <summary>
	/// The shop prefabs share Prefabs/Shop. The shop item detail dialog further down is an
	/// exception: it sits in SceneHome/UI/DetailDialog with the other detail dialogs.
	/// </summary>
	public const string HOME_SHOP_BASE_PREFAB = "Prefabs/Shop/ShopBase";								            /*!< 商店ベースプレハブ */
	public const string HOME_SHOP_CELL_PREFAB = "Prefabs/Shop/ShopCell";								            /*!< 商店一覧セルプレハブ */
	public const string HOME_SHOP_PURCHASE_PREFAB = "Prefabs/Shop/ShopPurchaseDialog";					            /*!< 商品購入ダイアログプレハブ */
	public const string HOME_SHOP_BUY_HISTORY_PREFAB = "Prefabs/Shop/ShopBuyHistory";					            /*!< 購入履歴一覧プレハブ */
	public const string HOME_SHOP_HISTORY_CELL_PREFAB = "Prefabs/Shop/ShopHistoryCell";					            /*!< 購入履歴一覧セルプレハブ */
	public const string HOME_SHOP_HISTORY_HOLDINGS_PREFAB = "Prefabs/Shop/ShopHistoryHoldings";			            /*!< 現在の所持数一覧プレハブ */
	/// <summary>
	/// This bar is a single prefab that shows two balances, the social points and the alliance
	/// points, so both values are displayed through one asset.
	/// </summary>
	public const string HOME_SHOP_SOCIAL_AND_ALLIANCE_POINT_BAR = "Prefabs/Shop/ShopSocialAndAlliancePointBar";	    /*!< 所持ソーシャルポイントとアライアンスポイントのバー */
	public const string HOME_SHOP_DETAIL = "Prefabs/SceneHome/UI/DetailDialog/ShopDetail";				            /*!< 商品詳細ダイアログ */
	/// <summary>
	/// The marketplace screen has its own folder. Its build menu and background are defined
	/// elsewhere, as HOME_BUILD_MENU_MARKETPLACE_PREFAB and MARKETPLACE_BACKGROUND.
	/// </summary>
	public const string MARKETPLACE_SCREEN_PREFAB = "Prefabs/Marketplace/MarketplaceScreen";			            /*!< マーケットプレイスPrefab */
	/// <summary>
	/// The item cell is under Prefabs/ItemList. The matching item detail dialog on the next line is
	/// under SceneHome/UI/DetailDialog.
	/// </summary>
	public const string ITEM_CELL = "Prefabs/ItemList/ItemCell";										            /*!< アイテムセルPrefab */
	public const string ITEM_DETAIL = "Prefabs/SceneHome/UI/DetailDialog/ItemDetail";					            /*!< アイテム詳細ダイアログ */
	/// <summary>
	/// The profile screen, its title list and the title cells share Prefabs/Profile. Here "title"
	/// names a player title list, not the startup TITLE prefab.
	/// </summary>
	public const string PROFILE = "Prefabs/Profile/Profile";											            /*!< プロフィールPrefab */
	public const string PROFILE_TITLE_LIST = "Prefabs/Profile/ProfileTitleList";						            /*!< タイトル一覧Prefab */
	public const string PROFILE_TITLE_CELL = "Prefabs/Profile/ProfileTitleCell";						            /*!< タイトルセルPrefab */
	/// <summary>
	/// The option base and its four setting dialogs and cell share Prefabs/Option.
	/// </summary>
	public const string OPTION_BASE = "Prefabs/Option/OptionBase";                                                  /*!< オプション画面Prefab */
	public const string PUSH_NOTICE_SETTING_DIALOG = "Prefabs/Option/PushNoticeSettingDialog";		                /*!< 端末のPush通知設定ダイアログ */
	public const string LANGUAGE_SELECT_DIALOG = "Prefabs/Option/LanguageSelectDialog";				            /*!< 端末の言語設定ダイアログ */
	public const string LANGUAGE_CELL = "Prefabs/Option/LanguageCell";									            /*!< 言語セル */
	public const string GRAPHICS_QUALITY_SETTING_DIALOG = "Prefabs/Option/GraphicsQualitySettingDialog";            /*!< 画質設定ダイアログ */
	/// <summary>
	/// The help menu, list, category cells and detail all share Prefabs/Help. The list uses two
	/// cell prefabs, one for large categories and one for small.
	/// </summary>
	public const string HELP_MENU = "Prefabs/Help/HelpMenu";											            /*!< ヘルプメニュー */
	public const string HELP_LIST = "Prefabs/Help/HelpList";											            /*!< ヘルプ一覧 */
	public const string HELP_LIST_BIG_CELL = "Prefabs/Help/HelpBigCategoryCell";						            /*!< ヘルプ一覧　大カテゴリ用セル */
	public const string HELP_LIST_SMALL_CELL = "Prefabs/Help/HelpSmallCategoryCell";					            /*!< ヘルプ一覧　小カテゴリ用セル */
	public const string HELP_DETAIL = "Prefabs/Help/HelpDetail";										            /*!< ヘルプ詳細 */
	public const string COPYRIGHT = "prefabs/Help/Copyright";											            /*!< クレジット画面 */
	/// <summary>
	/// The inquiry select dialog, its category cell and the inquiry screen sit in the Help folder
	/// beside the help list. The screen's file name is just "Inquiry".
	/// </summary>
	public const string INQUIRY_SELECT_DIALOG = "Prefabs/Help/InquirySelectDialog";					            /*!< お問い合わせ選択ダイアログ */
	public const string INQUIRY_CELL = "Prefabs/Help/InquiryCell";										            /*!< お問い合わせ　カテゴリ選択用セル */
	public const string INQUIRY_SCREEN = "Prefabs/Help/Inquiry";										            /*!< お問い合わせ画面 */
	/// <summary>
	/// These seven compose movies live in Movies/Dev/Compose. Each name encodes the operation
	/// (strength, limit, trans) and an outcome suffix: F for the one failure movie, and N or R for
	/// normal and rare success.
	/// </summary>
	public const string COMPOSE_MOVIE_SKILL_FAILED = "Movies/Dev/Compose/Comp_strength_F"; 							/*!< ムービー再生：スキル合成：失敗 */
	public const string COMPOSE_MOVIE_SKILL_SUCCESS_NORMAL = "Movies/Dev/Compose/Comp_strength_N"; 					/*!< ムービー再生：スキル合成（通常）：成功 */
	public const string COMPOSE_MOVIE_SKILL_SUCESS_RARE = "Movies/Dev/Compose/Comp_strength_R"; 					/*!< ムービー再生：スキル合成（実績）：成功 */
	public const string COMPOSE_MOVIE_LEVEL_SUCCESS_NORMAL = "Movies/Dev/Compose/Comp_limit_N"; 					/*!< ムービー再生：限界突破（通常）：成功 */
	public const string COMPOSE_MOVIE_LEVEL_SUCESS_RARE = "Movies/Dev/Compose/Comp_limit_R"; 						/*!< ムービー再生：限界突破（実績・フラグメント）：成功 */
	public const string COMPOSE_MOVIE_TRANCE_SUCCESS_NORMAL = "Movies/Dev/Compose/Comp_trans_N"; 					/*!< ムービー再生：特性変換（通常）：成功 */
	public const string COMPOSE_MOVIE_TRANCE_SUCESS_RARE = "Movies/Dev/Compose/Comp_trans_R"; 						/*!< ムービー再生：特性変換（実績）：成功 */
	/// <summary>
	/// From here through the hero prefab, the SECRET_BOX_* entries use two roots: Prefabs/SecretBox
	/// for UI and Movies/Dev/SecretBox for the movies. The background for this screen is
	/// SECRET_BOX_BACKGROUND_BUNDLE, near the end of the class.
	/// </summary>
	public const string SECRET_BOX_TAB_PREFAB = "Prefabs/SecretBox/SecretBoxTab";										/*!< シークレットボックスタブのプレハブ */
	public const string SECRET_BOX_PROBABILITY_PREFAB = "Prefabs/SecretBox/SecretBoxProbability";						/*!< 出現確率一覧画面のプレハブ */
	public const string SECRET_BOX_BONUS_DIALOG = "Prefabs/SecretBox/SecretBoxBonusDialog";								/*!< シークレットボックスボーナスダイアログのプレハブ */
	/// <summary>
	/// The probability screen is assembled from four part prefabs: header, per-rarity rate,
	/// per-rarity hero count, and per-hero rows. All share the SecretBoxProbability file-name
	/// prefix.
	/// </summary>
	public const string SECRET_BOX_PROBABILITY_HEADER_PREFAB = "Prefabs/SecretBox/SecretBoxProbabilityHeader";			/*!< (出現確率一覧)ヘッダー部分のプレハブ */
	public const string SECRET_BOX_PROBABILITY_RARITY_RATE_PREFAB = "Prefabs/SecretBox/SecretBoxProbabilityRarityRate";	/*!< (出現確率一覧)レア度ごとの出現確率一覧のプレハブ */
	public const string SECRET_BOX_PROBABILITY_NUM_HERO_PREFAB = "Prefabs/SecretBox/SecretBoxProbabilityNumHero";		/*!< (出現確率一覧)レア度ごとのヒーローの総数のプレハブ */
	public const string SECRET_BOX_PROBABILITY_HERO_PREFAB = "Prefabs/SecretBox/SecretBoxProbabilityHero";				/*!< (出現確率一覧)ヒーロー毎の総数や出現率のプレハブ */
	/// <summary>
	/// There are three paid movies (R, Rplus, SR) and two no-money movies (N, R). A caller chooses
	/// among these five by rarity and payment case, and nothing here maps one to the other.
	/// </summary>
	public const string SECRET_BOX_MOVIE_NORMAL = "Movies/Dev/SecretBox/Gacha_Money_R";									/*!< 缶ガチャムービー普通 */
	public const string SECRET_BOX_MOVIE_RARE = "Movies/Dev/SecretBox/Gacha_Money_Rplus";								/*!< 缶ガチャムービーレア */
	public const string SECRET_BOX_MOVIE_SUPER_RARE = "Movies/Dev/SecretBox/Gacha_Money_SR";							/*!< 缶ガチャムービー超レア */
	public const string SECRET_BOX_MOVIE_NO_MONEY_NORMAL = "Movies/Dev/SecretBox/Gacha_NoMoney_N";						/*!< お金が足りない時のムービー普通 */
	public const string SECRET_BOX_MOVIE_NO_MONEY_RARE = "Movies/Dev/SecretBox/Gacha_NoMoney_R";						/*!< お金が足りない時のムービーレア */
	public const string SECRET_BOX_SCREEN_PREFAB = "Prefabs/SecretBox/SecretBoxScreen";									/*!< シークレットボックス画面*/
	public const string SECRET_BOX_HERO_PREFAB = "Prefabs/SecretBox/SecretBoxHero";										/*!< 排出されたヒーロープレハブ */
	/// <summary>
	/// The four information prefabs sit in Prefabs/Information. The news cell drops the Information
	/// prefix from its file name.
	/// </summary>
	public const string INFO_TOP = "Prefabs/Information/InformationTop";								            /*!< ヒーロー者募集情報Prefab */
	public const string INFO_DETAIL = "Prefabs/Information/InformationDetail";							            /*!< ヒーロー者募集情報詳細Prefab */
	public const string INFO_CELL = "Prefabs/Information/InformationCell";								            /*!< ヒーロー情報セルPrefab */
	public const string INFO_CELL_NEWS = "Prefabs/Information/NewsCell";								            /*!< ニュースセルPrefab */
	/// <summary>
	/// The civilization select, cell, detail, change, evolve-age and unlock prefabs share
	/// Prefabs/Civilization. The two effect prefabs at the end of this group are also in that
	/// folder, not in Effects.
	/// </summary>
	public const string CIVILIZATION_SELECT_UI_PREFAB = "Prefabs/Civilization/CiviSelectUI";			            /*!< 文明　指導者UIのプレハブ */
	public const string CIVILIZATION_SELECT_CELL_UI_PREFAB = "Prefabs/Civilization/CiviSelectCell";	                /*!< 文明　指導者一覧分のセルプレハブ */
	public const string CIVILIZATION_DETAIL_UI_PREFAB = "Prefabs/Civilization/CiviDetail";				            /*!< 文明　指導者詳細プレハブ */
	public const string CIVILIZATION_CHANGE_DIALOG = "Prefabs/Civilization/CivilizationChangeDialog";	                /*!< 文明変更ダイアログのプレハブ */
	public const string CIVILIZATION_EVOLVE_AGE_DIALOG = "Prefabs/Civilization/EvolveAgeDialog";						/*!< 進化確認ダイアログのプレハブ */
	public const string CIVILIZATION_UNLOCK_CONDITION_DIALOG = "Prefabs/Civilization/UnlockConditionsDialog";           /*!< 解放条件ダイアログのプレハブ */
	public const string CIVILIZATION_UNLOCK_EFFECT = "Prefabs/Civilization/CivilizationUnlockEffect";	                /*!< 文明解放演出のプレハブ */
	public const string CIVILIZATION_AGE_ADVANCED_EFFECT = "Prefabs/Civilization/AgeAdvancedEffect"; 					/*!< 時代解放演出のプレハブ */
	/// <summary>
	/// The deck prefabs run from the deck screen to the passive effect cells and share
	/// Prefabs/Deck. They include two cameras, a backlight and a rotation plate used by the hero
	/// view.
	/// </summary>
	public const string DECK_SCREEN_PREFAB = "Prefabs/Deck/DeckScreen"; 								            /*!< 出撃部隊選択プレハブ */
	public const string DECK_PANEL_PREFAB = "Prefabs/Deck/DeckPanel";                                               /*!< 出撃部隊設定パネルプレハブ */
	public const string DECK_SOLDIER_LIST_ITEM_STATUS = "Prefabs/Deck/DeckSoldierListItemStatus";                   /*!< 出撃部隊兵士リストアイテムステータスプレハブ */
	public const string DECK_HERO_SELECT = "Prefabs/Deck/HeroListScreen";												/*!< ヒーローリスト画面プレハブ */
	public const string DECK_HERO_LIST_CELL = "Prefabs/Deck/HeroListCell"; 												/*!< ヒーローリストセルプレハブ */
	/// <summary>
	/// The background camera and the rotation camera are prefabs loaded by path like any UI asset.
	/// Their values end in plain camera names with no suffix.
	/// </summary>
	public const string DECK_HERO_BG_CAMERA = "Prefabs/Deck/BackgroundCamera";											/*!< ヒーロー動的背景用カメラ */
	public const string DECK_HERO_ROTATION_CAMERA = "Prefabs/Deck/RotationCamera";				     					/*!< ヒーロー３D回転ビュー用カメラ */
	public const string DECK_HERO_BACKLIGHT_PREFAB = "Prefabs/Deck/HeroBackLight";							     		/*!< ヒーロー背後演出 */
	public const string DECK_HERO_ROTATION_PLATE = "Prefabs/Deck/HeroRotationPlate";								    /*!< ヒーロー武器演出 */
	public const string DECK_PASSIVE_EFFECT_DETAIL = "Prefabs/Deck/DeckPassiveEffectDetail";					        /*!< パッシブ効果詳細プレハブ */
	/// <summary>
	/// The passive-effect detail shows two kinds of cell, one for civilization effects and one for
	/// technology effects. Each has its own prefab.
	/// </summary>
	public const string DECK_PASSIVE_CIV_EFFECT_CELL = "Prefabs/Deck/DeckPassiveCivEffectCell";			     		/*!< 文明影響パッシブ効果Cellプレハブ */
	public const string DECK_PASSIVE_TECH_EFFECT_CELL = "Prefabs/Deck/DeckPassiveTechEffectCell";				     	/*!< 開発影響パッシブ効果Cellプレハブ */
	/// <summary>
	/// The worker head icon is a SceneHome UI prefab. The search-start effect on the next line is
	/// in Movies/NGUI_eff, with the repeated tt005 folder-and-file pattern.
	/// </summary>
	public const string HOME_WORKER_HEAD_ICON_PREFAB = "Prefabs/SceneHome/UI/WorkerHeadIcon";			                /*!< 作業員頭アイコン */
	public const string HOME_WORKER_SEARCH_START_PREFAB = "Movies/NGUI_eff/TownText/tt005/tt005_prefab";			    /*!< 作業員探索開始演出 */
	/// <summary>
	/// The five pre-battle prefabs share Prefabs/PreBattle, and BATTLE_ROB_EXPECT_PREFAB above is
	/// in the same folder. The minimap frame for this stage is a bundle entry near the end of the
	/// class.
	/// </summary>
	public const string PREBATTLE_MODE_SELECTION = "Prefabs/PreBattle/ModeSelection";	                /*!< モード選択画面 */
	public const string PREBATTLE_BATTLE_PREPARATION = "Prefabs/PreBattle/BattlePreparation";           /*!< 戦闘準備画面 */
	public const string PREBATTLE_CHARGE_SOLDIER_DIALOG = "Prefabs/PreBattle/ChargeSoldierDialog";      /*!< 充填ダイアログ */
	public const string PREBATTLE_DETAIL_DIALOG_PREFAB = "Prefabs/PreBattle/PreBattleDetailDialog";		/*!< 詳細ダイアログ */
	public const string PREBATTLE_DETAIL_REWARD_PREFAB = "Prefabs/PreBattle/PreBattleDetailReward"; 	    /*!< 報酬リスト */
	/// <summary>
	/// The alliance prefabs sit under Prefabs/Alliance. Two exceptions, the avatar list and cell,
	/// begin at "Alliance/" with no Prefabs segment.
	/// </summary>
	public const string ALLIANCE_PROFILE_PREFAB = "Prefabs/Alliance/AllianceProfile";                                   /*!< 同盟プロフィール詳細Prefab */
	public const string ALLIANCE_RANKING_PREFAB = "Prefabs/Alliance/AllianceRanking";                                   /*!< 同盟ランキングPrefab */
	public const string ALLIANCE_RANKING_CELL_PREFAB = "Prefabs/Alliance/AllianceRankingCell";                          /*!< 同盟ランキングセルPrefab */
	public const string ALLIANCE_ESTABLISH_DIALOG = "Prefabs/Alliance/AllianceEstablishDialog";                         /*!< 同盟設立ダイアログPrefab */
	public const string ALLIANCE_RECRUIT_SETTING = "Prefabs/Alliance/AllianceRecruitSetting";                           /*!< 募集条件設定画面Prefab */
	public const string ALLIANCE_CONTRIBUTION = "Prefabs/Alliance/AllianceContribution";                                /*!< 貢献画面Prefab */
	public const string ALLIANCE_CONTRIBUTION_LOG_CELL = "Prefabs/Alliance/AllianceContributionLogCell";                /*!< 貢献　メンバー記録Cell */
	/// <summary>
	/// The emblem list, page and cell are three prefabs in a list, page and cell hierarchy. The
	/// emblem sprites come from ALLIANCE_EMBLEM_ATLAS, further down.
	/// </summary>
	public const string ALLIANCE_EMBLEM_LIST_PREFAB = "Prefabs/Alliance/AllianceEmblemList";                            /*!< 同盟エンブレムリストPrefab */
	public const string ALLIANCE_EMBLEM_PAGE_PREFAB = "Prefabs/Alliance/AllianceEmblemPage";                            /*!< 同盟エンブレムページPrefab */
	public const string ALLIANCE_EMBLEM_CELL_PREFAB = "Prefabs/Alliance/AllianceEmblemCell";                            /*!< 同盟エンブレムセルPrefab */
	public const string ALLIANCE_BBS_PREFAB = "Prefabs/Alliance/AllianceBbs";                                           /*!< 掲示板Prefab */
	public const string ALLIANCE_BBS_CELL_PREFAB = "Prefabs/Alliance/AllianceBbsCell";                                  /*!< 掲示板セルPrefab */
	public const string ALLIANCE_ACTIVITY_CELL_PREFAB = "Prefabs/Alliance/AllianceActivityCell";                        /*!< アクティビティセルPrefab */
	public const string ALLIANCE_RESOUCE_REQUEST_PREFAB = "Prefabs/Alliance/AllianceResourceRequest";                   /*!< 資源援助要請PREFAB */
	public const string ALLIANCE_SCOUT_BOARD_PREFAB = "Prefabs/Alliance/AllianceScoutBoard";                            /*!< 斥候板PREFAB */
	public const string ALLIANCE_SCOUT_BOARD_CELL_PREFAB = "Prefabs/Alliance/AllianceScoutBoardCell";                   /*!< 斥候板セルPREFAB */
	public const string ALLIANCE_REVENGE_PREFAB = "Prefabs/Alliance/AllianceRevenge";                                   /*!< 報復待ちパネルPREFAB */
	public const string ALLIANCE_REVENGE_CELL_PREFAB = "Prefabs/Alliance/AllianceRevengeCell";                          /*!< 報復待ちセルPREFAB */
	/// <summary>
	/// The country list dialog and its cells sit in the Alliance folder. The cell's file name is
	/// plural, "CountryListCells".
	/// </summary>
	public const string COUNTRY_LIST_PREFAB = "Prefabs/Alliance/CountryListDialog";                                     /*!< 国一覧PREFAB */
	public const string COUNTRY_LIST_CELL_PREFAB = "Prefabs/Alliance/CountryListCells";                                 /*!< 国一覧のセルPrefab*/
	/// <summary>
	/// These two values start at "Alliance/" rather than "Prefabs/Alliance/". They therefore
	/// resolve relative to a different root than their neighbours.
	/// </summary>
	public const string ALLIANCE_AVATAR_LIST = "Alliance/AllianceAvatarList";											/*!< 盟友のアバターリスト*/
	public const string ALLIANCE_AVATAR_CELL = "Alliance/AllianceAvatarCell";											/*!< 盟友のアバターセル*/
	public const string ALLY_LIST = "Prefabs/Alliance/AllyList";                                                        /*!< 盟友一覧Prefab */
	public const string ALLY_CELL = "Prefabs/Alliance/AllyCell";                                                        /*!< 盟友用セルPrefab */
	public const string APPLICANTS = "Prefabs/Alliance/Applicants";                                                     /*!< 応募者一覧Prefab */
	public const string OTHER_ALLIANCE = "Prefabs/Alliance/OtherAlliance";                                              /*!< 他同盟プロフィールPrefab */
	/// <summary>
	/// This value is the same string as EMBLEM_ATLAS among the atlas constants. Both names
	/// therefore refer to one asset, and changing only one makes them diverge.
	/// </summary>
	public const string ALLIANCE_EMBLEM_ATLAS = "Prefabs/Atlas/ui-EmblemAtlas";                                         /*!< 同盟エンブレム Atlas Prefabパス*/
	/// <summary>
	/// The friend base, cell and ID search form share Prefabs/Friend. The Facebook friend base and
	/// cell are separate prefabs in the same folder.
	/// </summary>
	public const string FRIEND_DIALOG_PREFAB = "Prefabs/Friend/FriendBase";												/*!< フレンドページ共通ダイアログ */
	public const string FRIEND_LIST_CELL = "Prefabs/Friend/FriendCell";													/*!< 一覧用のセル Prefabパス */
	public const string ID_SEARCH_FORM = "Prefabs/Friend/IdSearchForm";												    /*!< ＩＤ検索入力エリアＰｒｅｆａｂパス */
	public const string FACEBOOK_FRIEND_DIALOG_PREFAB = "Prefabs/Friend/FacebookFriendBase";								/*!< Facebookフレンド共通ダイアログ */
	public const string FACEBOOK_FRIEND_LIST_CELL = "Prefabs/Friend/FacebookFriendCell";									/*!< Facebookフレンド一覧用のセル Prefabパス */
	/// <summary>
	/// The reward list, cell, receipt dialog and receipt line share Prefabs/Reward. Per its doc
	/// comment, the receipt line is the single-row item repeated inside the receipt dialog.
	/// </summary>
	public const string REWARD_LIST = "Prefabs/Reward/RewardList";                                                      /*!< 報酬受け取り一覧画面のプレハブ */
	public const string REWARD_CELL = "Prefabs/Reward/RewardCell";                                                      /*!< 報酬受け取り一覧のセルプレハブ */
	public const string REWARD_RECEIPT_DIALOG = "Prefabs/Reward/RewardReceiptDialog";                                   /*!< 報酬受け取りダイアログのプレハブ */
	public const string REWARD_RECEIPT_LINE = "Prefabs/Reward/RewardReceiptLine";                                       /*!< 報酬受け取りダイアログ内の１行分項目表示プレハブ */
	/// <summary>
	/// The objective list, cell, details and subtitle share Prefabs/Objective. The clear effect on
	/// the last line of this group starts at "Effects/" instead.
	/// </summary>
	public const string OBJECTIVE_LIST = "Prefabs/Objective/ObjectiveList";												/*!< 目標一覧のPrefabパス*/
	public const string OBJECTIVE_CELL = "Prefabs/Objective/ObjectiveCell";												/*!< 目標一覧のセル Prefabパス */
	public const string OBJECTIVE_DETAILS = "Prefabs/Objective/ObjectiveDetails";										/*!< ダイアログPrefabパス*/
	public const string OBJECTIVE_SUBTITLE = "Prefabs/Objective/ObjectiveSubtitle";										/*!< サブタイトルPrefabパス*/
	/// <summary>
	/// This is an Effects path outside any bundle, using the repeated obj002 folder-and-file
	/// pattern. Battle effects below are instead read from inside Effects.unity3d.
	/// </summary>
	public const string OBJECTIVE_CLEAR_EFFECT = "Effects/Objective/obj002/obj002_prefab";								/*!< 目標クリア演出Prefabパス*/
	/// <summary>
	/// The terms screen and its text cell share Prefabs/Terms.
	/// </summary>
	public const string TERMS_UI_PREFAB = "Prefabs/Terms/TermsUI";                                                     /*!< 利用規約用UI */
	public const string TERMS_TEXT_CELL_UI_PREFAB = "Prefabs/Terms/TermsTextCell";                                     /*!< 利用規約用テキストUI */
	/// <summary>
	/// The hero enchant prefabs share Prefabs/HeroEnchant. Among them, the confirm cell's file name
	/// is the generic "SpentCell".
	/// </summary>
	public const string HERO_ENCHANT_CONFIRM = "Prefabs/HeroEnchant/HeroEnchantConfirm";							   /*!< 限界突破　確認ダイアログ*/
	public const string HERO_ENCHANT_CONFIRM_CELL = "Prefabs/HeroEnchant/SpentCell"; 									   /*!< 限界突破　セル*/
	public const string HERO_LIMIT_BREAK_DIALOG = "Prefabs/HeroEnchant/HeroLimitBreakDialog";							   /*!< 限界突破ダイアログ*/
	public const string HERO_ENCHANT_VIEW = "Prefabs/HeroEnchant/HeroEnchantView";										   /*!< ヒーロー強化View用のプレハブ*/
	public const string HERO_ENCHANT_ITEM = "Prefabs/HeroEnchant/HeroEnchantItem";										   /*!< 強化アイテムグループ用プレハブ*/
	public const string HERO_ENCHANT_RESULT = "Prefabs/HeroEnchant/HeroEnchantResult";									   /*!< 強化結果表示用プレハブ*/
	/// <summary>
	/// This names a shader under a Shaders root, not a prefab. It is the only shader path among
	/// these constants.
	/// </summary>
	public const string HERO_ENCHANT_WHITE_SHADER = "Shaders/Enchant_White_Texture"; 									   /*!< ホワイトアウト用のシェーダー*/
	public const string HERO_ENCHANT_EVENT = "Prefabs/HeroEnchant/HeroEnchantEvent";									   /*!< 強化演出プレハブ */
	/// <summary>
	/// The file name contains a space, "GridTile 10", and that space is part of the path a loader
	/// receives.
	/// </summary>
	public const string COMMON_BUILD_TILE_10_PREFAB = "Prefabs/Models/BuildGuide/GridTile 10";                            /*!< 共通ガイド用 */
	/// <summary>
	/// From here on, a value with a pipe carries two parts: the bundle file name before the pipe
	/// and the asset name inside that bundle after it. For example,
	/// "landscape-home.unity3d|landscape" means asset "landscape" in bundle
	/// "landscape-home.unity3d". The pipe is a convention of whatever code splits the string.
	/// </summary>
	public const string HOME_LANDSCAPE_ASSET_BUNDLE = "landscape-home.unity3d|landscape";                              /*!< ホームの地形Assetバンドルパス */
	/// <summary>
	/// The low-quality landscape is a separate bundle that exposes the same asset name,
	/// "landscape". A caller switches quality by choosing the bundle, and the asset name stays the
	/// same.
	/// </summary>
	public const string HOME_LANDSCAPE_LOW_QUALITY_ASSET_BUNDLE = "landscape-home-lowquality.unity3d|landscape";       /*!< ホームの地形低品質Assetバンドルパス */
	/// <summary>
	/// This is a bare bundle name with no pipe. Its text equals the bundle part of
	/// HOME_UNDER_CONSTRUCTION_4_PREFAB, so renaming the bundle means changing both strings.
	/// </summary>
	public const string HOME_UNDER_CONSTRUCTION_4_BUNDLE = "building-under-construction-4x4.unity3d";                  /*!< 工事中バンドルパス  */
	/// <summary>
	/// The 1x1, 2x2 and 4x4 construction models each come from their own bundle. All three bundles
	/// expose an asset called "model".
	/// </summary>
	public const string HOME_UNDER_CONSTRUCTION_1_PREFAB = "building-under-construction-1x1.unity3d|model";            /*!< 工事中(1x1)Prefabパス */
	public const string HOME_UNDER_CONSTRUCTION_2_PREFAB = "building-under-construction-2x2.unity3d|model";            /*!< 工事中(2x2)Prefabパス */
	public const string HOME_UNDER_CONSTRUCTION_4_PREFAB = "building-under-construction-4x4.unity3d|model";            /*!< 工事中Prefabパス */
	/// <summary>
	/// The four expansion objects, numbered 00 to 03, each have their own bundle, and each exposes
	/// an asset named "model". The doc comments list a decorative tree, a flower bed, a fountain
	/// and a sign board.
	/// </summary>
	public const string HOME_EXPANSION_OBJECT_00_PREFAB = "building-extension00.unity3d|model";                        /*!< 拡張区画モデルパス(装飾木) */
	public const string HOME_EXPANSION_OBJECT_01_PREFAB = "building-extension01.unity3d|model";                        /*!< 拡張区画モデルパス(花壇) */
	public const string HOME_EXPANSION_OBJECT_02_PREFAB = "building-extension02.unity3d|model";                        /*!< 拡張区画モデルパス(噴水) */
	public const string HOME_EXPANSION_OBJECT_03_PREFAB = "building-extension03.unity3d|model";                        /*!< 拡張区画モデルパス(案内板) */
	/// <summary>
	/// This is a folder prefix ending in "/", not a complete asset path. A controller name must be
	/// appended before loading.
	/// </summary>
	public const string ANIMATION_CONTROLLER_PATH = "Motions/Motions_Mechanim/AnimatorControllers/";					/*!< アニメーションコントローラーパス */
	/// <summary>
	/// These two battle cut-ins sit in a CutInEffect subfolder of SceneBattle/UI. The skill
	/// cut-in's file name is lowercase with underscores, unlike its neighbour.
	/// </summary>
	public const string BATTLE_UI_SKILLCUTIN = "Prefabs/SceneBattle/UI/CutInEffect/battle_skill_cutin";     /*!< スキル発動カットインのプレハブ。 */
	public const string BATTLE_UI_REINFORCECUTIN = "Prefabs/SceneBattle/UI/CutInEffect/ReinforcementCutin"; /*!< 増援の到着カットインのプレハブ。*/
	/// <summary>
	/// The robbery loss result UI and the general result screen share Prefabs/BattleResult.
	/// </summary>
	public const string BATTLE_ROB_LOSE_RESULT_UI_PREFAB = "Prefabs/BattleResult/BattleRobLoseResultUI";   /*!< 強盗戦：敗北リザルト用UIのプレハブ */
	public const string BATTLE_RESULT_SCREEN_PREFAB = "Prefabs/BattleResult/BattleResultScreen";           /*!< リザルト用UIのプレハブ */
	public const string BATTLE_EFFECT_MANAGER = "Prefabs/SceneBattle/BattleEffectManager";                 /*!< バトルエフェクトマネージャーのプレハブ */
	public const string BATTLE_EYESIGHT_TEXTURE = "Prefabs/SceneBattle/BattleEyeSight";                    /*!< バトル画面用の視界用テクスチャ */
	/// <summary>
	/// The bundle-only and bundle-plus-asset constants come in pairs, and each pair must keep the
	/// same bundle name. The resource land pair uses "building-resource.unity3d", and its asset is
	/// "model".
	/// </summary>
	public const string BATTLE_RESOURCELAND_BUNDLE = "building-resource.unity3d";                          /*!< 資源地バンドルパス */
	public const string BATTLE_RESOURCELAND = "building-resource.unity3d|model";                           /*!< 資源地プレハブパス */
	/// <summary>
	/// This bundle name is shared by the three constants that follow: the bundle alone, its "model"
	/// asset, and the texture stem. The "-b" suffix separates it from the home 4x4 construction
	/// bundle.
	/// </summary>
	public const string BATTLE_UNDER_CONSTRUCTION_4_BUNDLE = "building-under-construction-4x4-b.unity3d";  /*!< 工事中バンドルパス  */
	public const string BATTLE_UNDER_CONSTRUCTION_4_PREFAB = "building-under-construction-4x4-b.unity3d|model"; /*!< 工事中Prefabパス */
	/// <summary>
	/// The asset part ends in "tex-", which is a stem rather than a full asset name. The code that
	/// uses this value has to complete it before loading.
	/// </summary>
	public const string BATTLE_UNDER_CONSTRUCTION_4_TEXTURE = "building-under-construction-4x4-b.unity3d|tex-"; /*!< 工事中テクスチャパス */
	/// <summary>
	/// The AI constants from here through the tutorial bundle are bundle-only names. The next nine
	/// constants repeat each one with the asset name after a pipe. A template, such as this one,
	/// must be formatted before use. For example, string.Format(BATTLE_AI_PLAYER_BUNDLE, 3) gives
	/// "ai-player3.unity3d".
	/// </summary>
	public const string BATTLE_AI_PLAYER_BUNDLE = "ai-player{0}.unity3d";                                  /*!< プレイヤーAIのバンドルパス */
	public const string BATTLE_AI_HERO_BUNDLE = "ai-hero.unity3d";                                         /*!< ヒーローAIのバンドルパス */
	public const string BATTLE_AI_BUILDING_BUNDLE = "ai-building.unity3d";                                 /*!< 建築物AIのバンドルパス */
	public const string BATTLE_AI_SKILL_BUNDLE = "ai-skill.unity3d";                                       /*!< スキルAIのバンドルパス */
	public const string BATTLE_AI_WEAPON_BUNDLE = "ai-weapon.unity3d";                                     /*!< 兵器AIのバンドルパス */
	/// <summary>
	/// The campaign player bundle takes {0} as a plain substitution, while the campaign hero bundle
	/// on the next line pads {0:D4} to four digits. Callers must pass what each expects.
	/// </summary>
	public const string BATTLE_AI_CAMPAIGN_PLAYER_BUNDLE = "ai-player-campaign{0}.unity3d";               /*!< キャンペーン用プレイヤーAIのバンドルパス */
	/// <summary>
	/// {0:D4} zero-pads an integer argument to at least four digits. For example, 7 gives
	/// "ai-hero-campaign-0007.unity3d", while 12345 keeps all five digits and gives
	/// "ai-hero-campaign-12345.unity3d".
	/// </summary>
	public const string BATTLE_AI_CAMPAIGN_HERO_BUNDLE = "ai-hero-campaign-{0:D4}.unity3d";               /*!< キャンペーン用ヒーローAIのバンドルパス */
	public const string BATTLE_AI_PLAYER_AUTO_BUNDLE = "ai-player-auto.unity3d";                           /*!< プレイヤーオート切り替え用AIのバンドルパス */
	public const string BATTLE_AI_PLAYER_TUTORIAL_BUNDLE = "ai-player-tutorial.unity3d";                   /*!< チュートリアル用プレイヤーAIのバンドルパス */
	/// <summary>
	/// The placeholder appears twice. string.Format fills both from the same argument, so bundle
	/// and asset stay matched; for example, 3 gives "ai-player3.unity3d|ai-player3".
	/// </summary>
	public const string BATTLE_AI_PLAYER = "ai-player{0}.unity3d|ai-player{0}";                            /*!< プレイヤーAIのバンドルパス */
	public const string BATTLE_AI_HERO = "ai-hero.unity3d|ai-hero";                                        /*!< ヒーローAIのバンドルパス */
	public const string BATTLE_AI_BUILDING = "ai-building.unity3d|ai-building";                            /*!< 建築物AIのバンドルパス */
	public const string BATTLE_AI_SKILL = "ai-skill.unity3d|ai-skill";                                     /*!< スキルAIのバンドルパス */
	public const string BATTLE_AI_WEAPON = "ai-weapon.unity3d|ai-weapon";                                  /*!< 兵器AIのバンドルパス */
	/// <summary>
	/// Like BATTLE_AI_PLAYER, both {0} slots take the same argument. For example, 2 gives
	/// "ai-player-campaign2.unity3d|ai-player-campaign2".
	/// </summary>
	public const string BATTLE_AI_CAMPAIGN_PLAYER = "ai-player-campaign{0}.unity3d|ai-player-campaign{0}"; /*!< キャンペーン用プレイヤーAIのバンドルパス */
	/// <summary>
	/// Both halves apply D4 to the one argument. For example, 42 gives
	/// "ai-hero-campaign-0042.unity3d|ai-hero-campaign-0042", so the bundle and the asset name
	/// always carry the same padded number.
	/// </summary>
	public const string BATTLE_AI_CAMPAIGN_HERO = "ai-hero-campaign-{0:D4}.unity3d|ai-hero-campaign-{0:D4}"; /*!< キャンペーン用ヒーローAIのバンドルパス */
	/// <summary>
	/// The auto-switch and tutorial player AIs take no argument. Unlike the numbered player AI,
	/// they are used as written.
	/// </summary>
	public const string BATTLE_AI_PLAYER_AUTO = "ai-player-auto.unity3d|ai-player-auto";                   /*!< プレイヤーオート切り替え用AIのバンドルパス */
	public const string BATTLE_AI_PLAYER_TUTORIAL = "ai-player-tutorial.unity3d|ai-player-tutorial";       /*!< チュートリアル用プレイヤーAIのバンドルパス */
	/// <summary>
	/// The danger effect is a prefab under SceneBattle/UI, even though its doc comment calls it a
	/// material.
	/// </summary>
	public const string BATTLE_EFFECT_DANGER_PLAYER = "Prefabs/SceneBattle/UI/DangerPlayer";               /*!< バトル画面危険エフェクト用マテリアル */
	public const string BATTLE_MOVE_TARGET_AREA = "Tmp/dev-user-a/Object/MoveTargetArea";                 /*!< 移動対象範囲マテリアル */
	public const string BATTLE_MAP_OBJECT_FORBIDDEN = "Prefabs/SceneBattle/Object/BattleForbiddenArea";     /*!< 移動禁止オブジェクトプレハブ*/
	/// <summary>
	/// The four battle text cut-ins sit directly in Movies/NGUI_eff/BattleText, numbered bt001 to
	/// bt004. The doc comments list win, lose, start and time-up.
	/// </summary>
	public const string BATTLE_CUTIN_EFFECT_WIN = "Movies/NGUI_eff/BattleText/bt001_prefab";               /*!< 戦闘開始::Win */
	public const string BATTLE_CUTIN_EFFECT_LOSE = "Movies/NGUI_eff/BattleText/bt002_prefab";              /*!< 戦闘開始::Lose */
	public const string BATTLE_CUTIN_EFFECT_START = "Movies/NGUI_eff/BattleText/bt003_prefab";            /*!< 戦闘開始::Start */
	public const string BATTLE_CUTIN_EFFECT_TIMEUP = "Movies/NGUI_eff/BattleText/bt004_prefab";            /*!< 戦闘終了時::TimeUp */
	/// <summary>
	/// The player and enemy building tap effects differ only in their file-name suffix. Both live
	/// under a Tmp root rather than in Effects.unity3d like BATTLE_BUILD_EFFECT.
	/// </summary>
	public const string BATTLE_PLAYER_BUILDING_TAP_EFFECT = "Tmp/dev-user-b/town041_l_player_prefab";   /*!< 自軍の建築物をタップした時のエフェクト */
	public const string BATTLE_ENEMY_BUILDING_TAP_EFFECT = "Tmp/dev-user-b/town041_l_enemy_prefab";     /*!< 敵軍の建築物をタップした時のエフェクト */
	/// <summary>
	/// Every "Effects.unity3d|..." entry names its asset with a slash path inside the bundle rather
	/// than a single name. For example, this arrow is "Effects/Battle/ba003/ba003_prefab" inside
	/// bundle "Effects.unity3d".
	/// </summary>
	public const string BATTLE_EFFECT_ARROW = "Effects.unity3d|Effects/Battle/ba003/ba003_prefab";        /*!< 射撃兵器：矢文のエフェクトパス */
	public const string BATTLE_EFFECT_CROSSBOW = "Effects.unity3d|Effects/Battle/ba006/ba006_prefab";     /*!< 射撃兵器：クロスボウのエフェクトパス */
	public const string BATTLE_EFFECT_AX = "Effects.unity3d|Effects/Battle/ba007/ba007_prefab";           /*!< 射撃兵器：斧のエフェクトパス */
	public const string BATTLE_EFFECT_SCIMITAR = "Effects.unity3d|Effects/Battle/ba008/ba008_prefab";     /*!< 射撃兵器：円刀のエフェクトパス */
	/// <summary>
	/// Most projectile weapons come as a launch and hit pair from one weapon folder. For example,
	/// we002 supplies the "_a" launch prefab and the "_c" hit prefab.
	/// </summary>
	public const string BATTLE_EFFECT_SHELL = "Effects.unity3d|Effects/Weapon/we002/we002_a_prefab";      /*!< 射撃兵器：投石機の発射エフェクトパス */
	public const string BATTLE_EFFECT_SHELL_HIT = "Effects.unity3d|Effects/Weapon/we002/we002_c_prefab";  /*!< 射撃兵器：投石機の着弾エフェクトパス */
	public const string BATTLE_EFFECT_LARGECROSSBOW = "Effects.unity3d|Effects/Weapon/we003/we003_b_prefab"; /*!< 射撃兵器：大弩の発射エフェクトパス */
	public const string BATTLE_EFFECT_LARGECROSSBOW_HIT = "Effects.unity3d|Effects/Weapon/we003/we003_c_prefab"; /*!< 射撃兵器：大弩の着弾エフェクトパス */
	public const string BATTLE_EFFECT_STONE = "Effects.unity3d|Effects/Weapon/we004/we004_a_prefab";      /*!< 射撃兵器：石礫の発射エフェクトパス */
	public const string BATTLE_EFFECT_STONE_HIT = "Effects.unity3d|Effects/Weapon/we004/we004_b_prefab";  /*!< 射撃兵器：石礫の着弾エフェクトパス */
	public const string BATTLE_EFFECT_BUILDING_ARROW = "Effects.unity3d|Effects/Weapon/we005/we005_prefab"; /*!< 防衛施設の矢文エフェクトパス */
	/// <summary>
	/// The {0} sits inside the asset part, so string.Format picks a variant of the damage effect
	/// while the bundle stays the same. For example, 1 gives
	/// "Effects.unity3d|Effects/Battle/ba050/ba050_1_prefab".
	/// </summary>
	public const string BUILDING_DAMAGE_EFFECT_NAME_BASE = "Effects.unity3d|Effects/Battle/ba050/ba050_{0}_prefab"; /*!< 建築物ダメージエフェクトパスベース */
	public const string BATTLE_BUILD_EFFECT = "Effects.unity3d|Effects/Town/town041/town041_l_prefab";     /*!< 建築物選択時のエフェクトパス */
	/// <summary>
	/// The blue and red beams are texture assets, not prefabs. They come from the same town041
	/// folder as BATTLE_BUILD_EFFECT.
	/// </summary>
	public const string BATTLE_BUILD_EFFECT_BLUE_TEX = "Effects.unity3d|Effects/Town/town041/town041_light_tex"; /*!< 建築物選択時のエフェクト(ビーム)テクスチャ--青*/
	public const string BATTLE_BUILD_EFFECT_RED_TEX = "Effects.unity3d|Effects/Town/town041/town041_light_red_tex"; /*!< 建築物選択時のエフェクト(ビーム)テクスチャ--赤*/
	/// <summary>
	/// The map skill and the wide-area skill come from sk000 and sk100 respectively, inside the
	/// Effects bundle's Skill folder.
	/// </summary>
	public const string BATTLE_SKILL_INVOKE_EFFECT = "Effects.unity3d|Effects/Skill/sk000/sk000_prefab"; /*!< MAPスキル発動時のエフェクトパス */
	public const string BATTLE_EXTENSIVE_SKILL_INVOKE_EFFECT = "Effects.unity3d|Effects/Skill/sk100/sk100_prefab"; /*!< 広域スキル発動時のエフェクトパス */
	public const string BATTLE_SMOKE_EFFECT = "Effects.unity3d|Effects/Battle/ba027/ba027_prefab";        /*!< 煙エフェクトパス */
	/// <summary>
	/// These four target-area assets share one folder, "ba053-56", whose name covers the range of
	/// their file numbers. Their names end in "_pre" rather than "_prefab", so a name built with
	/// the longer suffix would not match them.
	/// </summary>
	public const string BATTLE_TARGET_AREA_EFFECT = "Effects.unity3d|Effects/Battle/ba053-56/ba053_pre";	/*!< 単体魔法ターゲットエリア */
	public const string BATTLE_TARGET_BUILDING_EFFECT = "Effects.unity3d|Effects/Battle/ba053-56/ba054_pre";/*!< 建築物ターゲットエリア */
	public const string BATTLE_DEFENSE_BUILDING_EFFECT = "Effects.unity3d|Effects/Battle/ba053-56/ba055_pre";/*!< 防衛施設ターゲットエリア */
	public const string BATTLE_TARGET_HERO_EFFECT = "Effects.unity3d|Effects/Battle/ba053-56/ba056_pre";		/*!< ヒーローターゲットエリア */
	/// <summary>
	/// The collapse, endure and pool effects are numbered ba063 to ba065, each in its own folder
	/// with the usual "_prefab" suffix.
	/// </summary>
	public const string BATTLE_BUILDING_COLLAPSE_EFFECT = "Effects.unity3d|Effects/Battle/ba063/ba063_prefab"; /*!< 建築物崩壊時のエフェクト */
	public const string BATTLE_ENDURE_EFFECT = "Effects.unity3d|Effects/Battle/ba064/ba064_prefab";			/*!< 建築物想定回数エフェクト*/
	public const string BATTLE_POOL_BR_EFFECT = "Effects.unity3d|Effects/Battle/ba065/ba065_prefab";			/*!< 略奪プール攻撃エフェクト*/
	/// <summary>
	/// The asset part ends in a descriptive name rather than a numbered prefab. The three
	/// HeroStatusTab entries below also use plain names: Danger, Healing and Invincibility.
	/// </summary>
	public const string BATTLE_EFFECT_HEADER_RESOURCE = "Effects.unity3d|Effects/Battle/Header/BattleHeaderResourceEffect";	/*!< ヘッダー資源増減エフェクト用アセットバンドルパス */
	/// <summary>
	/// The thumbnail status effects come from the battleThum folder with numbered names ba057 to
	/// ba062. The hero-tab ones are named assets in HeroStatusTab.
	/// </summary>
	public const string BATTLE_STATUS_EFFECT_DAMAGE = "Effects.unity3d|Effects/Battle/battleThum/ba057_prefab";			/*!< ダメージエフェクト用アセットバンドルパス */
	public const string BATTLE_STATUS_EFFECT_CRITICALDAMAGE = "Effects.unity3d|Effects/Battle/battleThum/ba058_prefab";	/*!< クリティカルダメージエフェクト用アセットバンドルパス */
	public const string BATTLE_STATUS_EFFECT_DANGER = "Effects.unity3d|Effects/Battle/HeroStatusTab/Danger";	/*!< 危険エフェクト用アセットバンドルパス */
	public const string BATTLE_STATUS_EFFECT_HEALING = "Effects.unity3d|Effects/Battle/HeroStatusTab/Healing";	/*!< 治療エフェクト用アセットバンドルパス */
	public const string BATTLE_STATUS_EFFECT_INVINCIBILITY = "Effects.unity3d|Effects/Battle/HeroStatusTab/Invincibility";	/*!< 無敵エフェクト用アセットバンドルパス */
	public const string BATTLE_STATUS_EFFECT_SKILLUP = "Effects.unity3d|Effects/Battle/battleThum/ba059_prefab";		/*!< バフエフェクト用アセットバンドルパス */
	public const string BATTLE_STATUS_EFFECT_SKILLDOWN = "Effects.unity3d|Effects/Battle/battleThum/ba060_prefab";		/*!< デバフエフェクト用アセットバンドルパス */
	public const string BATTLE_STATUS_EFFECT_DEAD = "Effects.unity3d|Effects/Battle/battleThum/ba061_prefab";			/*!< 撃破エフェクト用アセットバンドルパス */
	public const string BATTLE_STATUS_EFFECT_3D_DAMAGE = "Effects.unity3d|Effects/Battle/battleThum/ba062_prefab";		/*!< 3次元ダメージエフェクト用アセットバンドルパス */
	/// <summary>
	/// The skill-available, resource-building and resource-icon effects are numbered ba067, ba066
	/// and ba068, each in its own folder inside the Effects bundle.
	/// </summary>
	public const string BATTLE_SKILL_AVAILABLE_3D_EFFECT = "Effects.unity3d|Effects/Battle/ba067/ba067_prefab";		/*!< スキル使用可能状態エフェクト用アセットパス*/
	public const string BATTLE_RESOURCE_BUILDING_EFFECT = "Effects.unity3d|Effects/Battle/ba066/ba066_prefab";			/*!< 資源建築物資源増減エフェクト用アセットパス */
	public const string BATTLE_RESOURCE_ICON_EFFECT = "Effects.unity3d|Effects/Battle/ba068/ba068_prefab";			/*!< 資源アイコンエフェクト用アセットパス */
	/// <summary>
	/// The move point and target cursor are plain prefab paths under SceneBattle/Object. The
	/// building area on the next line lives under a Tmp root.
	/// </summary>
	public const string BATTLE_OBJECT_MOVEPOINT = "Prefabs/SceneBattle/Object/MovePoint";					          /*!< 移動地点オブジェクトのプレハブ。 */
	public const string BATTLE_OBJECT_TARGETCURSOR = "Prefabs/SceneBattle/Object/TargetCursor";				      /*!< ターゲットカーソルオブジェクトのプレハブ。 */
	public const string BATTLE_BUILDING_AREA = "Tmp/dev-user-a/Object/BuildingArea";                              /*!< 建築可能エリア表示オブジェクトプレハブ */
	/// <summary>
	/// The map object names from here through the bush area have neither a slash path nor a
	/// ".unity3d" suffix. They follow neither of the other two forms, so the code that consumes
	/// them decides how each is resolved.
	/// </summary>
	public const string BATTLE_MAP_OBJECT_CONIFEROUS_TREE_C2_LV1 = "building-coniferous-tree-c2-lv1";             /*!< 針葉樹林木々 森 横1縦2 Lv1 */
	public const string BATTLE_MAP_OBJECT_CONIFEROUS_TREE_C2_LV2 = "building-coniferous-tree-c2-lv2";             /*!< 針葉樹林木々 森 横1縦2 Lv2 */
	public const string BATTLE_MAP_OBJECT_CONIFEROUS_TREE_C3_LV1 = "building-coniferous-tree-c3-lv1";             /*!< 針葉樹林木々 森 横1縦3 Lv1 */
	public const string BATTLE_MAP_OBJECT_CONIFEROUS_TREE_C3_LV2 = "building-coniferous-tree-c3-lv2";             /*!< 針葉樹林木々 森 横1縦3 Lv2 */
	public const string BATTLE_MAP_OBJECT_CONIFEROUS_TREE_C3_LV3 = "building-coniferous-tree-c3-lv3";             /*!< 針葉樹林木々 森 横1縦3 Lv3 */
	public const string BATTLE_MAP_OBJECT_BROADLEAF_TREE_C2_LV1 = "building-broadleaf-tree-c2-lv1";               /*!< 広葉樹木々 森 横1縦2 Lv1 */
	public const string BATTLE_MAP_OBJECT_BROADLEAF_TREE_C2_LV2 = "building-broadleaf-tree-c2-lv2";               /*!< 広葉樹木々 森 横1縦2 Lv2 */
	public const string BATTLE_MAP_OBJECT_BROADLEAF_TREE_C2_LV3 = "building-broadleaf-tree-c2-lv3";               /*!< 広葉樹木々 森 横1縦2 Lv3 */
	public const string BATTLE_MAP_OBJECT_BROADLEAF_TREE_C3_LV3 = "building-broadleaf-tree-c3-lv3";               /*!< 広葉樹木々 森 横1縦3 Lv3 */
	public const string BATTLE_MAP_OBJECT_DEAD_TREE = "building-dead-tree";      /*!< 枯葉樹の木 */
	public const string BATTLE_MAP_OBJECT_BUSH_LV2 = "building-bush-lv2";        /*!< 茂み Lv2 */
	public const string BATTLE_MAP_OBJECT_BUSH_LV3 = "building-bush-lv3";        /*!< 茂み Lv3 */
	public const string BATTLE_MAP_OBJECT_CHERRY_TREE_LV1 = "building-cherry-tree-lv1"; /*!< サクラ木々 庭園 横1縦1 Lv1 */
	public const string BATTLE_MAP_OBJECT_CHERRY_TREE_LV2 = "building-cherry-tree-lv2"; /*!< サクラ木々 庭園 横1縦1 Lv2 */
	public const string BATTLE_MAP_OBJECT_PINE_TREE_LV2 = "building-pine-tree-lv2";     /*!< 盆栽　庭園 Lv2 */
	/// <summary>
	/// The forest and bush area names drop the level suffix that the tree names above carry. A
	/// lookup that appends "-lvN" would not reach them.
	/// </summary>
	public const string BATTLE_MAP_OBJECT_CONIFEROUS_FOREST_C2 = "building-coniferous-forest-c2";                  /*!< 針葉樹林 森 横1縦2 */
	public const string BATTLE_MAP_OBJECT_CONIFEROUS_FOREST_C3 = "building-coniferous-forest-c3";                  /*!< 針葉樹林 森 横1縦3 */
	public const string BATTLE_MAP_OBJECT_BROADLEAF_FOREST_C2 = "building-broadleaf-forest-c2";                    /*!< 広葉樹林 森 横1縦2 */
	public const string BATTLE_MAP_OBJECT_BROADLEAF_FOREST_C3 = "building-broadleaf-forest-c3";                    /*!< 広葉樹林 森 横1縦3 */
	public const string BATTLE_MAP_OBJECT_DEAD_FOREST = "building-dead-forest";                                    /*!< 枯葉樹林 森 */
	public const string BATTLE_MAP_OBJECT_BUSH_AREA = "building-bush-area";                                        /*!< 茂み 庭園 */
	/// <summary>
	/// These five building-area materials differ only in their colour suffix: normal, red, blue,
	/// green and yellow. All share one Material folder under a Tmp root.
	/// </summary>
	public const string BATTLE_MATERIAL_BUILDING_AREA_NORMAL = "Tmp/dev-user-a/Object/Material/building_area_frame_normal"; /*!< 建築物配置エリアマテリアル */
	public const string BATTLE_MATERIAL_BUILDING_AREA_RED = "Tmp/dev-user-a/Object/Material/building_area_frame_red"; /*!< 建築物配置エリアマテリアル */
	public const string BATTLE_MATERIAL_BUILDING_AREA_BLUE = "Tmp/dev-user-a/Object/Material/building_area_frame_blue"; /*!< 建築物配置エリアマテリアル */
	public const string BATTLE_MATERIAL_BUILDING_AREA_GREEN = "Tmp/dev-user-a/Object/Material/building_area_frame_green"; /*!< 建築物配置エリアマテリアル */
	public const string BATTLE_MATERIAL_BUILDING_AREA_YELLOW = "Tmp/dev-user-a/Object/Material/building_area_frame_yellow"; /*!< 建築物配置エリアマテリアル */
	/// <summary>
	/// The eyesight overlay and the double-sprite material use a Materials root, unlike the
	/// Tmp-based area materials above.
	/// </summary>
	public const string BATTLE_MATERIAL_EYESIGHT_OVERLAY = "Materials/EyeSightOverlay";  /*!< 敵陣にいる敵キャラがタワー状から見えてしまうのを防ぐオーバーレイエフェクト */
	public const string BATTLE_UI_MATERIAL_DOUBLESPRITE = "Materials/ThumbnailDoubleSprite";                       /*!< 命令可能エリアマテリアル */
	/// <summary>
	/// The battle HUD prefabs from the UI layer through the build gauge sit in
	/// Prefabs/SceneBattle/UI. The one exception is the layer panel, one level up in SceneBattle.
	/// </summary>
	public const string BATTLE_UI_LAYER_PANEL = "Prefabs/SceneBattle/BattleUILayer";                       /*!< 共通UIのレイヤーのプレハブ */
	public const string BATTLE_UI_HEADER = "Prefabs/SceneBattle/UI/BattleUIHeader";                /*!< １ＨＵＤ UIのプレハブ */
	public const string BATTLE_UI_FOOTER = "Prefabs/SceneBattle/UI/BattleUIFooter";                /*!< １ＨＵＤ UIのプレハブ */
	public const string BATTLE_UI_LOG_DISPLAY = "Prefabs/SceneBattle/UI/UILogDisplay";             /*!< アナウンスUIのプレハブ */
	public const string BATTLE_UI_CAMERA_ZOOM_CHANGER = "Prefabs/SceneBattle/UI/CameraZoomChanger"; /*!< カメラズーム切替ボタンのプレハブ */
	public const string BATTLE_UI_NAME_WINDOW = "Prefabs/SceneBattle/UI/BattleUINameWindow";       /*!< ネームウィンドウのプレハブ */
	public const string BATTLE_UI_HERO_WINDOW = "Prefabs/SceneBattle/UI/BattleUIHeroWindow";       /*!< ヒーローステータスの可変部分UIのプレハブ */
	public const string BATTLE_UI_PAUSE = "Prefabs/SceneBattle/UI/BattleUIPause";                  /*!< ポーズUIのプレハブ */
	public const string BATTLE_UI_PROGRESS_GAUGE = "Prefabs/SceneBattle/UI/BattleUIProgressBar";   /*!< プログレスゲージのプレハブ */
	public const string BATTLE_UI_ALL_CHANGE_AI = "Prefabs/SceneBattle/UI/BattleUIAllChangeAI";    /*!< オート切替ゲージのプレハブ */
	public const string BATTLE_UI_PRODUCTION_GAUGE = "Prefabs/SceneBattle/UI/BattleUIProductionGauge";    /*!< 兵士生産ゲージのプレハブ */
	public const string BATTLE_UI_BUILD_GAUGE = "Prefabs/SceneBattle/UI/BattleUIBuildGauge";    /*!< 建築物建築中ゲージのプレハブ */
	public const string BATTLE_UNIT_NAME_BALLOON = "Prefabs/Balloon/UnitNameBalloon";			  /* ユニット名インスペクター表示 */
	public const string BATTLE_SKILL_BALLOON = "Prefabs/Balloon/BattleSkillBalloon";  			  /* 戦闘スキルインスペクター表示 */
	/// <summary>
	/// This is a folder prefix ending in "/". The ring menu constants below write the full folder
	/// out as a literal and do not build on it, so moving the folder means editing this value and
	/// each of them.
	/// </summary>
	public const string RING_UI_DIR = "Prefabs/SceneBattle/UI/RingMenu/";                                          /*!< リングメニューディレクトリのパス。 */
	public const string BATTLE_BUILD_RING_MENU = "Prefabs/SceneBattle/UI/RingMenu/BattleBuildRingMenu";            /*!< 追加兵士を選択するリングメニューのプレハブ。 */
	public const string BATTLE_BUILD_RING_MENU_ITEM = "Prefabs/SceneBattle/UI/RingMenu/BattleBuildRingMenuItem";   /*!< 追加兵士リングメニューの内容となるアイテムのプレハブ。 */
	public const string BATTLE_HERO_RING_MENU = "Prefabs/SceneBattle/UI/RingMenu/BattleHeroRingMenu";              /*!< 命令、スキルを選択するリングメニューのプレハブ。 */
	public const string BATTLE_HERO_RING_MENU_AI_ITEM = "Prefabs/SceneBattle/UI/RingMenu/BattleHeroRingMenuAIItem"; /*!< AI戦術を選択するリングメニューアイテムのプレハブ。 */
	public const string BATTLE_HERO_RING_MENU_SKILL_ITEM = "Prefabs/SceneBattle/UI/RingMenu/BattleHeroRingMenuSkillItem"; /*!< スキルを選択するリングメニューアイテムのプレハブ。 */
	/// <summary>
	/// The hero status, building and weapon thumbnails live in the RingMenu folder even though
	/// their names do not include RingMenu.
	/// </summary>
	public const string BATTLE_HERO_STATUS = "Prefabs/SceneBattle/UI/RingMenu/BattleHeroThumb";                    /*!< ヒーロー状態サムネイルのプレハブ。 */
	public const string BATTLE_UI_BUILDING_THUMBNAIL = "Prefabs/SceneBattle/UI/RingMenu/BattleBuildingThumb";      /*!< 建築物サムネイルのプレハブ。 */
	public const string BATTLE_UI_WEAPON_THUMBNAIL = "Prefabs/SceneBattle/UI/RingMenu/BattleWeaponThumb";         /*!< 兵器サムネイルのプレハブ。 */
	/// <summary>
	/// Spawn hero, spawn weapon and destroy building each come as a pair: a ring menu prefab and an
	/// item prefab for its entries.
	/// </summary>
	public const string BATTLE_SPAWN_HERO_RING_MENU = "Prefabs/SceneBattle/UI/RingMenu/BattleSpawnHeroRingMenu";    /*!< ヒーロー競り上がりUI追加、リングメニューバージョン */
	public const string BATTLE_SPAWN_HERO_RING_MENU_ITEM = "Prefabs/SceneBattle/UI/RingMenu/BattleSpawnHeroRingMenuItem";     /*!< スポーンヒーロー選択リングメニュー内容 */
	public const string BATTLE_SPAWN_WEAPON_RING_MENU = "Prefabs/SceneBattle/UI/RingMenu/BattleSpawnWeaponRingMenu";  /*!< リング兵器追加選択リングメニュー */
	public const string BATTLE_SPAWN_WEAPON_RING_MENU_ITEM = "Prefabs/SceneBattle/UI/RingMenu/BattleSpawnWeaponRingMenuItem"; /*!< 兵器追加リングメニューの内容となるアイテムのプレハブ。 */
	public const string BATTLE_DESTROY_BUILDING_RING_MENU = "Prefabs/SceneBattle/UI/RingMenu/BattleDestroyBuildingRingMenu";	  /*!< リング建築取消選択リングメニュー */
	public const string BATTLE_DESTROY_BUILDING_RING_MENU_ITEM = "Prefabs/SceneBattle/UI/RingMenu/BattleDestroyBuildingRingMenuItem"; /*!< 建築取消リングメニューの内容となるアイテムのプレハブ。 */
	/// <summary>
	/// Per its doc comment, this blank item is placed so the other ring menu items stay fixed at
	/// the lower right. It is loaded like any other item prefab.
	/// </summary>
	public const string BATTLE_EMPTY_MENU_ITEM = "Prefabs/SceneBattle/UI/RingMenu/BattleEmptyMenuItem";				/*!< 空メニュー(リングメニューアイテムを右下に固定する為に、空の表示を置く　*/
	/// <summary>
	/// The condition, log, count gauge, result menu and last-condition widgets all sit in
	/// SceneBattle/UI. BR marks the score version of the last-condition widget.
	/// </summary>
	public const string BATTLE_UI_CONDITION = "Prefabs/SceneBattle/UI/BattleUICondition";                /*!< 勝利条件ウィジェットのプレハブ */
	public const string BATTLE_UI_LOG_OBJECT = "Prefabs/SceneBattle/UI/BattleUILogObject";                /*!< ログオブジェクトのプレハブ */
	public const string BATTLE_UI_CONDITION_COUNT= "Prefabs/SceneBattle/UI/BattleUIConditionCount";		/*!< カウント付き ゲージプレハブ */
	public const string BATTLE_UI_RESULT_MENU = "Prefabs/SceneBattle/UI/BattleUIResultMenu";              /*!< リザルトメニューのプレハブ */
	public const string BATTLE_UI_LAST_WIN_CONDITION = "Prefabs/SceneBattle/UI/BattleUILastWinCondition"; /*!< ラスト勝利条件ウィジェットのプレハブ */
	public const string BATTLE_UI_LAST_LOSE_CONDITION = "Prefabs/SceneBattle/UI/BattleUILastLoseCondition"; /*!< ラスト敗北条件ウィジェットのプレハブ */
	public const string BATTLE_UI_LAST_CONDITION_BR = "Prefabs/SceneBattle/UI/BattleUILastConditionBR"; /*!< ラストスコア表示ウィジェットのプレハブ */
	/// <summary>
	/// The eleven atlas paths share Prefabs/Atlas and the "ui-" file-name prefix. EMBLEM_ATLAS
	/// repeats the value of ALLIANCE_EMBLEM_ATLAS.
	/// </summary>
	public const string ITEM_ATLAS = "Prefabs/Atlas/ui-ItemAtlas";                                  /*!< アイテムアトラス */
	public const string ALLIANCE_ATLAS = "Prefabs/Atlas/ui-AllianceAtlas";                          /*!< 同盟アトラス */
	public const string COMMON_ATLAS = "Prefabs/Atlas/ui-CommonAtlas";                              /*!< 共通アトラス */
	public const string CIVILIZATION_ATLAS = "Prefabs/Atlas/ui-CivilizationAtlas";                  /*!< 文明アトラス */
	public const string DECK_ATLAS = "Prefabs/Atlas/ui-DeckAtlas";                                  /*!< デッキアトラス */
	public const string ENCHANT_ATLAS = "Prefabs/Atlas/ui-EnchantAtlas";                            /*!< 強化アトラス */
	public const string TECHNOLOGY_TREE_ATLAS = "Prefabs/Atlas/ui-TechnologyTreeAtlas";             /*!< 技術ツリーアトラス */
	public const string WORLD_MAP_LAYER_ATLAS = "Prefabs/Atlas/ui-WorldMapLayAtlas";                /*!< ワールドマップレイアトラス */
	public const string EMBLEM_ATLAS = "Prefabs/Atlas/ui-EmblemAtlas";                              /*!< エンブレムアトラス */
	public const string BATTLE_ATLAS = "Prefabs/Atlas/ui-BattleAtlas";                              /*!< 戦闘アトラス */
	public const string CITY_ATLAS = "Prefabs/Atlas/ui-CityAtlas";                                  /*!< シティアトラス */
	/// <summary>
	/// These eight civilization names are plain words, not paths. They are compared or combined as
	/// text by whatever code reads them, so their exact spelling and case are what callers see.
	/// </summary>
	public const string CIVILIZATION_FRANKS = "Franks";
	public const string CIVILIZATION_HUN = "Hun";
	public const string CIVILIZATION_SARACEN = "Saracen";
	public const string CIVILIZATION_BRITONS = "Britons";
	public const string CIVILIZATION_VIKINGS = "Vikings";
	public const string CIVILIZATION_CELTS = "Celts";
	public const string CIVILIZATION_CHINESE = "Chinese";
	public const string CIVILIZATION_JAPANESE = "Japanese";
	/// <summary>
	/// The technology tree prefabs share Prefabs/Technology. Only the tree, the auto-unlock cell
	/// and the dialogs carry the TechnologyTree prefix; the belt, background, point bar and result
	/// dialogs do not.
	/// </summary>
	public const string TECHNOLOGY_TREE_AGE_BELT = "Prefabs/Technology/TechnologyAgeBelt";					/*!< 時代ベルトPrefab*/
	public const string TECHNOLOGY_TREE_SCREEN_PREFAB = "Prefabs/Technology/TechnologyScreen";				/*!< 技術ツリーPrefab*/
	public const string TECHNOLOGY_TREE_TREE_PREFAB = "Prefabs/Technology/TechnologyTreeCtrl";				/*!< 技術ツリーツリーPrefab*/
	public const string TECHNOLOGY_TREE_CELL_BASE_PREFAB = "Prefabs/Technology/TechnologyTreeCellBase";		/*!< 技術ベースセルPrefab*/
	public const string TECHNOLOGY_TREE_CELL_ROOT_PREFAB = "Prefabs/Technology/TechnologyTreeCellRoot";		/*!< 技術統括セルPrefab*/
	public const string TECHNOLOGY_TREE_CELL_UPGRADE_PREFAB = "Prefabs/Technology/TechnologyTreeCellUpgrade";		/*!< 技術拡張セルPrefab*/
	/// <summary>
	/// The cell prefabs are a base, root, upgrade, strengthen and auto-unlock set, one prefab per
	/// cell kind. A tree layout picks among them per node.
	/// </summary>
	public const string TECHNOLOGY_TREE_CELL_STRENGTHEN_PREFAB = "Prefabs/Technology/TechnologyTreeCellStrengthen";			/*!< 技術強化セルPrefab*/
	public const string TECHNOLOGY_TREE_CELL_AUTO_UNLOCK_PREFAB = "Prefabs/Technology/TechnologyTreeCellAutoUnlock";			/*!< 技術自動解放セルPrefab*/
	public const string TECHNOLOGY_TREE_BACKGROUND = "Prefabs/Technology/TechnologyBackground";				/*!< 技術詳細ダイアログ背景Prefab*/
	public const string TECHNOLOGY_TREE_DIALOG_PREFAB = "Prefabs/Technology/TechnologyTreeDialog";			/*!< 技術ツリー詳細ダイアログPrefab*/
	public const string TECHNOLOGY_TREE_UNLOCK_DIALOG_PREFAB = "Prefabs/Technology/TechnologyTreeUnlockDialog";  /*!< 技術ツリー解放ダイアログPrefab*/
	public const string TECHNOLOGY_TREE_UNSEALED_DIALOG_PREFAB = "Prefabs/Technology/TechnologyUnsealedDialog";  /*!< 文明の解放ダイアログPrefab*/
	public const string TECHNOLOGY_TREE_AGE_PREFAB = "Prefabs/Technology/TechnologyTreeAgeCell";            /*!< 時代セルPrefab*/
	public const string TECHNOLOGY_POINT_BAR = "Prefabs/Technology/TechnologyPointBar";                     /*!< 開発ポイントバー Prefab*/
	/// <summary>
	/// Investment results come in two prefabs, one for the whole result and one for a single run.
	/// </summary>
	public const string TECHNOLOGY_AUTO_UNLOCK_RESULT_DIALOG = "Prefabs/Technology/TechnologyAutoUnlockResultDialog";	/*!< 開発投資演出結果ダイアログPrefab*/
	public const string TECHNOLOGY_AUTO_UNLOCK_SINGLE_RESULT_DIALOG = "Prefabs/Technology/TechnologyAutoUnlockSingleResultDialog";	/*!< 開発投資演出単回結果ダイアログPrefab*/
	/// <summary>
	/// The world map prefabs share Prefabs/WorldMap, with separate prefabs for the screen, map,
	/// base, layer, list cell and each pin kind.
	/// </summary>
	public const string WORLD_MAP_SCREEN_PREFAB = "Prefabs/WorldMap/WorldMapScreen";										/*!< ワールドマップ画面Prefabパス*/
	public const string WORLD_MAP_LIST_CELL_PREFAB = "Prefabs/WorldMap/WorldMapListCell";								/*!< ワールドマップ用セルPrefabパス*/
	public const string WORLD_MAP_MAP_PREFAB = "Prefabs/WorldMap/WorldMapMap";											/*!< ワールドマップPrefabパス*/
	public const string WORLD_MAP_BASE_PREFAB = "Prefabs/WorldMap/WorldMapBase";										/*!< ワールドマップベース */
	public const string WORLD_MAP_LAYER_PREFAB = "Prefabs/WorldMap/WorldMapLayer";										/*!< ワールドマップレイヤーPrefabパス*/
	public const string WORLD_MAP_SCENARIO_PIN = "Prefabs/WorldMap/WorldMapScenarioPin";								/*!< ワールドマップシナリオモードピンPrefabパス*/
	public const string WORLD_MAP_CATEGORY_PIN_PREFAB = "Prefabs/WorldMap/WorldMapCategoryPin";							/*!< ワールドマップカテゴリピンPrefabパス*/
	public const string WORLD_MAP_OPPONENT_PREFAB = "Prefabs/WorldMap/WorldMapOpponent";								/*!< ワールドマップ対戦相手ピンPrefabパス*/
	public const string WORLD_MAP_TREASURE = "Prefabs/WorldMap/WorldMapTreasure";										/*!< ワールドマップお宝ピンPrefabパス*/
	public const string WORLD_MAP_SCENARIO_DETAIL_SCREEN_PREFAB = "Prefabs/WorldMap/WorldMapScenarioDetailScreen";		/*!< ワールドマップ詳細画面パス*/
	/// <summary>
	/// The file name is WorldMapTierDialog, while the constant's name spells it TIRE. Callers
	/// should use the constant as it stands and not type the file name.
	/// </summary>
	public const string WORLD_MAP_TIRE_DIALOG_PREFAB = "Prefabs/WorldMap/WorldMapTierDialog";							/*!< ワールドマップランキングラインダイアログPrefabパス*/
	public const string WORLD_MAP_REVIVAL_CHANGE_COMFIRM_DIALOG_PREFAB = "Prefabs/WorldMap/WorldMapRevivalChangeComfirm";	/*!< ワールドマップ警告ダイアログパス*/
	/// <summary>
	/// The category-clear effect is a plain path under Effects/WorldMap that repeats wmap002. Its
	/// background on the next line is a bundle entry whose bundle and asset share one name.
	/// </summary>
	public const string WORLD_MAP_CATEGORY_CLEAR_EFFECT_PREFAB = "Effects/WorldMap/wmap002/wmap002";					/*!< ワールドマップカテゴリ100%クリア演出*/
	public const string WORLD_MAP_CATEGORY_CLEAR_EFFECT_BACKGROUND = "ui-bg-category-clear.unity3d|ui-bg-category-clear";/*!< ワールドマップカテゴリ100%クリア演出背景AssetBundle*/
	/// <summary>
	/// The async battle tutorial pairs a WorldMap prefab with a background from its own bundle, in
	/// which the bundle and the asset are both named "ui-bg-conquest-unlock".
	/// </summary>
	public const string ASYNC_BATTLE_TUTORIAL_PREFAB = "Prefabs/WorldMap/AsyncBattleTutorialUI";						/*!< ワールドマップ 対戦チュートリアルダイアログPrefabパス*/
	public const string ASYNC_BATTLE_TUTORIAL_BACKGROUND = "ui-bg-conquest-unlock.unity3d|ui-bg-conquest-unlock";		/*!< 対戦チュートリアル背景パス*/
	/// <summary>
	/// Win and lose use the Effects root with the bt009 and bt010 folder-and-file pattern. The tier
	/// and class promotion effects below are under Movies/NGUI_eff/Tier.
	/// </summary>
	public const string BATTLE_RESULT_WIN = "Effects/Battle/bt009/bt009_prefab";										/*!< 勝利演出prefabパス*/
	public const string BATTLE_RESULT_LOSE = "Effects/Battle/bt010/bt010_prefab";										/*!< 敗北演出prefabパス*/
	/// <summary>
	/// The four tier and class effects are numbered tier001 to tier004. The mapping is: class up is
	/// tier001, class down is tier002, tier up is tier003, and tier down is tier004.
	/// </summary>
	public const string BATTLE_RESULT_TIER_PROMOTE = "Movies/NGUI_eff/Tier/tier003_prefab";								/*!< Tier昇級演出prefabパス*/
	public const string BATTLE_RESULT_CLASS_PROMOTE = "Movies/NGUI_eff/Tier/tier001_prefab";							/*!< Class昇級演出prefabパス*/
	public const string BATTLE_RESULT_CLASS_DEMOTE = "Movies/NGUI_eff/Tier/tier002_prefab";								/*!< Class降級演出prefabパス*/
	public const string BATTLE_RESULT_TIER_DEMOTE = "Movies/NGUI_eff/Tier/tier004_prefab";								/*!< Tier降級演出prefabパス*/
	/// <summary>
	/// This is the bare bundle name used by every "ui-background.unity3d|..." entry below. Renaming
	/// the bundle means changing this value and all of those strings.
	/// </summary>
	public const string BACKGROUND_BUNDLE = "ui-background.unity3d";                                                      /*!< 背景バンドルパス */
	public const string LOADING_BACKGROUND = "ui-background.unity3d|bg-window-war";                                       /*!< ローディング背景パス */
	/// <summary>
	/// The hero thumbnails come from their own bundle, ui-herothumb, with asset name HeroThumb.
	/// They are not part of ui-background.
	/// </summary>
	public const string HERO_THUMBNAIL_BUNDLE = "ui-herothumb.unity3d|HeroThumb";						    /*!< ヒーローサムネイルのAssetBundleパス */
	public const string SUBMENU_BACKGROUND_BUNDLE = "ui-background.unity3d|bg-window-submenu";                            /*!< サブメニューのAssetBundleパス */
	public const string HERO_BACKGROUND_BUNDLE = "ui-background.unity3d|bg-window-hero";                                  /*!< ヒーロー背景 */
	public const string HERO_BACKLIGHT_BUNDLE = "ui-background.unity3d|bg-hero-list";                                     /*!< ヒーロー一覧背景ライト */
	public const string TECHNOLOGY_BACKGROUND_BUNDLE = "ui-background.unity3d|bg-window-tech-tree";                       /*!< 技術ツリー背景 */
	/// <summary>
	/// The soldier models come from the "ui-units" bundle under asset "units", separate from the
	/// background bundle.
	/// </summary>
	public const string SOLDIER_BUNDLE = "ui-units.unity3d|units";									/*!< 兵士の3DはAssetBundleパス 2メンバー表示で使用*/
	public const string SECRET_BOX_BACKGROUND_BUNDLE = "ui-background.unity3d|bg-window-gacha";													/*!< シークレットボックスの背景*/
	/// <summary>
	/// The hero shine and the smoke backgrounds each have their own bundle, and each bundle's asset
	/// name repeats its file name.
	/// </summary>
	public const string BG_HERO_SHINE = "ui-bg-hero-shine.unity3d|ui-bg-hero-shine";                                      /*!< ヒーロー背景 */
	public const string HERO_LIST_SMOKE = "ui-bg-smoke.unity3d|ui-bg-smoke"; /*!< ヒーロー一覧背景 */
	public const string ENCHANT_BACKGROUND_BUNDLE = "ui-background.unity3d|bg-window-enchant-reinforce";			/*!< 強化背景*/
	/// <summary>
	/// The minimap frame comes from a "ui-minimap" bundle. The age advance header has its own
	/// bundle, with the asset named the same as the bundle.
	/// </summary>
	public const string PREBATTLE_MINIMAP_FRAME = "ui-minimap.unity3d|bg-frame-minimap";			/*!< ミニマップ背景 */
	public const string EVOLVE_AGE_CONFIRM_BACKGROUND_BUNDLE = "ui-bg-age-advance-header.unity3d|ui-bg-age-advance-header";		/*!< 進化確認ダイアログ背景 */
	/// <summary>
	/// The win and lose result backgrounds are two assets in ui-background, "bg-window-win" and
	/// "bg-window-lose".
	/// </summary>
	public const string BATTLERESULT_BACKGROUND_WIN = "ui-background.unity3d|bg-window-win";                              /*!< ワールドマップ戦闘結果背景パス */
	public const string BATTLERESULT_BACKGROUND_LOSE = "ui-background.unity3d|bg-window-lose";                            /*!< ワールドマップ戦闘結果背景パス */
	/// <summary>
	/// The battle UI, effects and help image constants are bare bundle names with no asset part.
	/// EFFECTS_BUNDLE equals the bundle part of every "Effects.unity3d|..." entry above.
	/// </summary>
	public const string UI_BATTLE_BUNDLE = "ui-battle.unity3d";														/*!< 戦闘AssetBundle */
	public const string EFFECTS_BUNDLE = "Effects.unity3d";															/*!< エフェクトベース AssetBundleパス */
	public const string HELP_IMAGE_BUNDLE = "ui-helpimages.unity3d";					/*!< ヘルプ説明画像のAssetBundleパス */
	public const string PLAYER_LEVEL_UP_BACKGROUND_BUNDLE = "ui-background.unity3d|bg-window-player";					/*!< プレイヤーレベルアップ背景パス */
	/// <summary>
	/// MARKETPLACE_BACKGROUND and SHOP_BACKGROUND hold the same string. Both resolve to one asset,
	/// and editing only one makes them diverge.
	/// </summary>
	public const string MARKETPLACE_BACKGROUND = "ui-background.unity3d|bg-window-shop";                                  /*!< マーケットプレイス背景 */
	public const string SHOP_BACKGROUND = "ui-background.unity3d|bg-window-shop";                                         /*!< 商店背景 */
	/// <summary>
	/// The honor ranking UI and its cell share Prefabs/Ranking.
	/// </summary>
	public const string HONOR_RANKING_LIST_UI	= "Prefabs/Ranking/HonorRankingUI"; 							   /*!< ランキング画面*/
	public const string HONOR_RANKING_LIST_CELL = "Prefabs/Ranking/HonorRankingCell"; 							       /*!< ランキングセル*/
	/// <summary>
	/// The weapon and battle building list cells sit in SceneHome/UI beside
	/// HOME_BUILDING_LIST_CELL, one cell prefab per list kind.
	/// </summary>
	public const string HOME_WEAPON_LIST_CELL = "Prefabs/SceneHome/UI/WeaponListCell";       /*!< 兵器リストセル */
	public const string HOME_BATTLE_LIST_CELL = "Prefabs/SceneHome/UI/BattleBuildingListCell";	             /*!< 戦闘建築物リストセル */
}

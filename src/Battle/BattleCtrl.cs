/*
 * Runs one battle scene on Unity, from asset loading to the result screen, and uses
 * BattleCondition flags to switch between tutorial, campaign, rob, revenge and normal flows. Start
 * waits for the bundle file list and hands PreStart to a BattleLoader. PreStart builds the model,
 * maps, map objects and hero pools, then plays the opening sequence, after which the status
 * becomes Battle and Update steps BattleMainModel every frame. When the model reports the end
 * through the callback given to BattleMainModel.Initialize, PreEnd, WinLoseEffectStart,
 * CreateEndEffect and OnEndEffectEnd run in turn and send the outcome to a service, whose handler
 * stores Model.Instance.battleResults and opens a result screen. CurrentStatus is the shared state
 * that gates input, per-frame work and pausing; it changes only through ChangeState, which keeps
 * the previous value for Resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UI.Common;
using UnityEngine;
using Battle.UI;
using PridaDor.MotionEvent;
using BattleModel;
using DataModel;
using BehaviorDesigner.Runtime;
using BattleResult;

namespace Battle
{
		public class BattleCtrl : BaseCtrl
		{
				/// <summary>
				/// 戦闘内ロード中にログインを割り込ませるコマンドクラス
				/// </summary>
				private class LoginPreloadCommand : ILoadingIndicatorCommand
				{
						/// <summary>
						/// count is raised by the Login callback, and isDone compares it with
						/// required, so the command reads as done once Login has called back one
						/// time.
						/// </summary>
						private int count = 0;
						private int required = 1;

						/// <summary>
						/// Completion is reported only through this property; Process returns
						/// before the login finishes.
						/// </summary>
						public bool isDone {
								get {
										return required == count;
								}
						}

						/// <summary>
						/// Starts a Model login and returns at once; the loading indicator that
						/// runs this command learns of completion through isDone.
						/// </summary>
						public void Process ()
						{
								Model.Instance.Login (
										() => {
												++count;
										}
								);
						}
				}
				
				/// <summary>
				/// Set in Awake to the newest BattleCtrl; other battle code reaches the controller
				/// through it.
				/// </summary>
				public static BattleCtrl Instance { get; private set; }

				/// <summary>
				/// Written only by ChangeState. Update, LateUpdate, Pause, Resume, CanReceiveInput
				/// and the status properties all branch on it.
				/// </summary>
				public Status CurrentStatus { get; private set; }

				/// <summary>
				/// Status that was current before the last ChangeState; only Resume reads it, when
				/// returning from an application suspend.
				/// </summary>
				private Status prevStatus;

				/// <summary>
				/// Set when the app goes to the background, and Update does nothing while it is
				/// true. Resume clears it, and so does a foreground return during LoadFiles or
				/// PreStart.
				/// </summary>
				private bool isApplicationSuspend = false;

				/// <summary>
				/// During a tutorial battle that is not a review, CanReceiveInput returns this
				/// value. Start and Restart reset it to false.
				/// </summary>
				public bool TutorialInput { get; set; }

				/// <summary>
				/// False for the first tutorial run (Start) and true after Restart. When true,
				/// tutorial battles take input under the normal Battle-status rule.
				/// </summary>
				public bool TutorialReview { get; set; }

				/// <summary>
				/// Scene-assigned UI controller. Setup runs once in Start, Init on each PreStart or
				/// Restart, and DestroyUI when a battle ends.
				/// </summary>
				public BattleUIController uiController;

				[SerializeField]
				private Camera guiCamera;

				public Camera GuiCamera {
						get {
								return guiCamera;
						}
				}

				/// <summary>
				/// Spawned eyesight object. InitializeEyeSight replaces it and DisableBattleField
				/// unspawns it and sets this field to null.
				/// </summary>
				private GameObject eyeSight = null;

				/// <summary>
				/// Component added in Start to load battle data; PreStart destroys it and clears
				/// this field.
				/// </summary>
				private BattleLoader battleLoader = null;
						
				/// <summary>
				/// Opening effect, non-null from CreateStartEffect until its finish handler clears
				/// it. CreateStartEffect ignores new requests while it is set.
				/// </summary>
				private NGUITweenEffect battleStartEffect = null;
				/// <summary>
				/// Win or lose effect from CreateEndEffect; DisposeResultEffect disposes and clears
				/// it once a report handler runs.
				/// </summary>
				private NGUITweenEffect resultEffect = null;

				/// <summary>
				/// Cached gameObject, used so that PreStart and Restart add and look up map
				/// components on the same object.
				/// </summary>
				private GameObject mGameObject;

				/// <summary>
				/// True in Pause, PreEnd and End; in these states Update stops before stepping the
				/// model.
				/// </summary>
				public bool IsPause {
						get {
								return CurrentStatus == Status.Pause || CurrentStatus == Status.PreEnd || CurrentStatus == Status.End;
				}
		}

				/// <summary>
				/// Choice on the campaign lose menu: -1 before a tap, 0 for OnWarpHomeEvent and 1
				/// for OnRestartBattleEvent. OnCampaignReportHandler reads it after the login
				/// preload.
				/// </summary>
				private int loseMenuTapIndex = -1;

				/// <summary>
				/// Forbidden-area clones made by CreateMapForbiddenObject, kept so
				/// ClearForbiddenObject can destroy them; null when none exist.
				/// </summary>
				List<GameObject> forbiddenAreas = null;

				/// <summary>
				/// BattleCamera on Camera.main, fetched in Start. It supplies sound distances and
				/// the end-effect cut-ins, and RestartCamera moves it.
				/// </summary>
				BattleCamera battleCamera =  null;

				/// <summary>
				/// True in Battle or Pause, the span between the start of play and PreEnd.
				/// </summary>
				public bool IsPlayingStatus {
						get {
								return CurrentStatus == Status.Battle || CurrentStatus == Status.Pause;
						}
				}

				public bool IsBattle {
						get {
								return CurrentStatus == Status.Battle;
						}
				}

				/// <summary>
				/// Ctrlのステータスを変更する.
				/// </summary>
				/// <param name="newStatus">New status.</param>
				void ChangeState (Status newStatus)
				{
						// The old status is stored first, so Resume can tell which status came
						// before the current one.
						prevStatus = CurrentStatus;

						CurrentStatus = newStatus;
				}

				#region Initialize and Destructor
				/// <summary>
				/// Unity calls Awake before Start, so Instance and mGameObject are set before any
				/// loading begins.
				/// </summary>
				void Awake ()
				{
						Instance = this;
						mGameObject = gameObject;
				}

				/// <summary>
				/// Coroutine that waits for the file list and then starts loading. The battle
				/// itself is built later, in PreStart, when the loader calls back.
				/// </summary>
				private IEnumerator Start ()
				{
						// Selects the first battle setting; TutorialEnd moves on to later ones
						// through SwitchNextBattleSetting.
						BattleCondition.SwitchBattleSetting (0);

						// One WaitForEndOfFrame instance is reused for every wait in the polling
						// loop below.
						var weof = new WaitForEndOfFrame ();

						// ファイルリスト読み込みが完了するまで待つのも変だけど、
						// FM_Battleのやつに依存しているため、これだと動作しないので、バトル側でも読み込むように
						// しかし、DAも元々依存していたため、完了していないプロセスがあると、正常に動作しない。
						if (!BundleUrlManager.HasFileList) {
								// Requests the file list, then polls once per frame until
								// BundleUrlManager reports it present. Nothing below runs before
								// that.
								BundleUrlManager.SetFileList (null);
								while (!BundleUrlManager.HasFileList) {
										yield return weof;
								}
						}

						// タッチイベント、カメラ制御のスクリプト起動
						AwakeCtrl ();

						TutorialInput = false;

						TutorialReview = false;

						// Statusを変更.
						ChangeState (Status.LoadFiles);

						// UI Setup must come before LoadBattleBegin, because that call's callback,
						// PreStart, calls uiController.Init.
						uiController.Setup ();

						//Prepare to load
						battleLoader = mGameObject.AddComponent<BattleLoader> ();
				
						//Battle load
						battleLoader.LoadBattleBegin (PreStart);

						// エフェクトのプリロード
						BattleEffectManager.Initialize ();

						// The map's weather and falling-particle settings go to the ambient
						// effects; DisableBattleField later resets them to Normal and None.
						AmbientEffectManager.Instance.weather = ConvertMapWeatherType (BattleCondition.SelectedMap.weather);
						AmbientEffectManager.Instance.fallType = 
								ConvertMapEffectType (BattleCondition.SelectedMap.effect);


						// Camera.main must carry a BattleCamera; its default, minimum and maximum
						// distances become the sound distance levels.
						battleCamera = Camera.main.GetComponent<BattleCamera> ();

						SoundManager.Instance.SetDistanceLevel (
							battleCamera.DefaultDistance,
							battleCamera.MinDistance,
							battleCamera.MaxDistance
						);

						// Battle listener distance. After this the screen is kept awake until
						// OnEndEffectEnd, TutorialEnd or a campaign loss set it back to
						// SystemSetting.
						SoundManager.Instance.SetListenerDistance (
								SoundManager.BATTLE_LISTENER_DISTANCE
						);

						// スクリーンスリープ防止
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
				}

				void OnDestroy ()
				{
						// Tears down the shared battle singletons when this object is destroyed.
						// AvoidanceManager.Instance is the only one checked for null first.
						TargetEffectCtrl.Instance.OnDestroy ();

						BattleMainModel.Instance.Finalize ();

						Battalion.Dispose ();

						BattleUIThumbBase.Dispose ();

						if (AvoidanceManager.Instance != null) {
								AvoidanceManager.Instance.Dispose ();
						}

						AOEPath.ResetEnableArea ();
				}

				/// <summary>
				/// 戦闘を再読み込みする
				/// </summary>
				public void Restart ()
				{
						// Rebuilds the battle in place for the next tutorial setting, after
						// InitializeMap has reloaded the map. It follows PreStart but resets
						// existing unit pools and battalions instead of loading.
						ChangeState (Status.PreStart);

						TutorialInput = false;
						// From here on, CanReceiveInput no longer looks at TutorialInput.
						TutorialReview = true;

						// 前回の戦闘がクラッシュしていると、
						// 描画にループがかかり、UI-Historyでフリーズすることがあるため、
						// ここで、初期化しとく
						DisplayObject.Restart ();

						//ユニット初期化
						UnitPoolManager.Destroy ();

						// Motion effects left from the previous run are cleared before the object
						// systems are reinitialized.
						var motionEvent = MotionEventUtility.EffectCtrl;
						if (motionEvent != null) {
								motionEvent.Clear ();
						}

						DisplayObject.Initialize ();
						Garrison.Initialize ();
						Hero.Initialize ();
						Weapon.Initialize ();

						//戦闘初期化
						if (BattleCondition.IsTutorial) {
								// チュートリアル用で処理を切り替える
								BattleMainModel.Instance.Initialize (
										() => Pause (),
										() => Resume (),
										(isWin, isTimeup, isGiveup, lastCondition) => TrainingEnd (isWin, isTimeup, isGiveup, lastCondition)
								);
						} else {
								// 通常の処理
								BattleMainModel.Instance.Initialize (
										() => Pause (),
										() => Resume (),
										(isWin, isTimeup, isGiveup, lastCondition) => PreEnd (isWin, isTimeup, isGiveup, lastCondition)
								);
						}

						//UI初期化
						uiController.Init ();

						//エフェクト初期化
						BattleEffectManager.Instance.Reset ();

						// 陣形変更サウンドを再生
						BattleSound.PlayBGM (BattleSound.BattleBGM.SetStart);

						// 視界モデルの初期化
						InitializeEyeSight ();

						// 建物用AStarの初期化
						BattleBuildingMapInfo.Initialize ();
						// One building map is created per army group after the static Initialize
						// call, in the same order as PreStart.
						new BattleBuildingMapInfo (BattleCondition.MyArmy.GroupID);
						new BattleBuildingMapInfo (BattleCondition.EnemyArmy.GroupID);

						// 障害物用AStarの初期化
						var objMap = mGameObject.GetComponent<BattleObjectMap> ();
						// The object map component is added only the first time; later restarts
						// reuse it.
						if (objMap == null) {
								mGameObject.AddComponent <BattleObjectMap> ();
						}

						BattleObjectMapInfo.Initialize ();
						// 当たり判定の分割マップ処理初期化
						new BattleObjectMapInfo (BattleCondition.MyArmy.GroupID);
						new BattleObjectMapInfo (BattleCondition.EnemyArmy.GroupID);

						// マップオブジェクトの配置
						CreateMapObjects ();

						// 大隊初期化
						Battalion.Reset (BattleBattalionModel.Get (BattleCondition.MyArmy.GroupID));
						// Battalions are reset from their models rather than created;
						// Battalion.Create runs only in OnStartEffectEnd.
						Battalion.Reset (BattleBattalionModel.Get (BattleCondition.EnemyArmy.GroupID));

						// モデルを実行させて初期ステートを作成する
						BattleMainModel.Instance.BattleResume (false);
						// Resuming, running one zero-length step and pausing again builds the
						// starting state without advancing time. The model stays paused until a
						// start path resumes it.
						BattleMainModel.Instance.Execute (0.0f);
						BattleMainModel.Instance.BattlePause ();

						// AStarのVoxelグラフの建物とマップオブジェクトを置く
						AOEPathFinder.Instance.UpdateScan (AOEPathFinder.SceneType.Battle);

						// 回避行動の準備
						AvoidanceManager.Initialize ();

						// 既に読み込み終わっているリソースにて構築できるUIを構築しておく
						uiController.ForceUpdateBattleResources ();

						// Tutorial outside a campaign: the status goes straight to Battle, the
						// battle UI is ended and the camera moves to the own garrison. TutorialEnd
						// then sets PreStart again after the fade-in.
						if (BattleCondition.IsTutorial && !BattleCondition.IsCampaign) {
								//１チュートリアルの初戦以降
								ChangeState (Status.Battle);

								uiController.BattleEnd ();

								RestartCamera ();
						}
				}

				public void TutorialPreBattleStart ()
				{
						// Starts a tutorial battle: PreStart while hero pools build, then the
						// opening effect, then Battle. Unlike PlayBattleStartEffect, this path
						// never calls OnStartEffectEnd, so no battalions are created here.
						ChangeState (Status.PreStart);

						BattleMainModel.Instance.BattleResume (false);

						// StartCoroutine ties the pool build to this component rather than to
						// Game.Instance.Launcher.
						StartCoroutine (CreateHeroPool (true, () => {
								CreateStartEffect (() => {
										uiController.BattleStart ();

										ChangeState (Status.Battle);
								});
						}));
				}

				/// <summary>
				/// チュートリアルで終了条件を引数にカットインを表示する
				/// </summary>
				/// <param name="lastCondition">Last condition.</param>
				public void StartTutorialLastConditoionEffect (BattleWinLoseCondition lastCondition, Action callback, bool isHiddenUI = true)
				{
						//この時点でUIやエフェクトを強制終了 終了デモが動いている間に終了!
						battleCamera.SendDeviateMessageToDisplayObject ();

						// With isHiddenUI, the UI and battle effects are torn down and the status
						// goes to PreEnd, as in PreEnd. Without it, the status is left as it is
						// and only the pause and UI end below apply.
						if (isHiddenUI) {
								uiController.DestroyUI ();

								//エフェクト初期化
								BattleEffectManager.Instance.Dispose ();

								// モデルステートをPreEndに変更
								ChangeState (Status.PreEnd);
						}
						PauseBasics ();

						uiController.BattleEnd ();
						if (isHiddenUI) {
								//チュートリアル用
								BattleSound.PlaySE ("Stop_SE_AMB_A");
								uiController.InitBattleEndEffect ();
						}

						// The cut-in is built as a win without time-up, and callback is handed to
						// the effect.
						var effect = new BattleLastConditionEffectCtrl (battleCamera, lastCondition, true, false, callback);
						effect.Play ();
				}

				/// <summary>
				/// 戦闘チュートリアル終了.
				/// </summary>
				public void TutorialEnd ()
				{
						// Only tutorial battles do anything here; every other battle returns at
						// once.
						if (!BattleCondition.IsTutorial) {
								return;
						}

						// 戦闘条件が存在するなら戦闘条件セットしてリスタート
						if (BattleCondition.SwitchNextBattleSetting ()) {
								// When another setting exists, the flow fades out, reloads the
								// map, rebuilds with Restart, fades in and replays the start
								// sequence. Nothing after this block runs in that case.
								uiController.BattleEnd ();
								// Captured once and used by both nested Launch calls.
								var launcher = Game.Instance.Launcher;
								Fade.Instance.FadeOut ((fadein) => {
										InitializeMap (() => {
												Restart ();
												RestartCamera ();

												Fade.Instance.FadeIn ((fadeout) => {
														ChangeState (Status.PreStart);

														// Hero pools build first, then
														// PlayBattleStartEffect, whose tutorial branch shows
														// TutorialUI with TutorialEnd again. The settings
														// therefore repeat until SwitchNextBattleSetting
														// returns false.
														launcher.Launch (CreateHeroPool (true, () => {
																launcher.Launch (PlayBattleStartEffect ());
														}));
												});
										});
					});

								return;
						}

						// Last setting finished: pause, move to End, stop the sounds, record
						// tutorial progress, hide the field and change to the Opening scene.
						PauseBasics ();

						//チュートリアル終了
						ChangeState (Status.End);

						uiController.BattleEnd ();


						//サウンドマネージャの終了
						BattleSound.EventManager.Instance.OnDestroy ();

						//チュートリアル最終兵器
						Model.Instance.TutorialModel.Progress = TutorialModel.ProgressEnum.BattleTutorialEnd;

						//SEの全停止
						SoundManager.Instance.StopAllSEEvents ();

						BattleSound.PlayBGM (BattleSound.BattleBGM.BattleStop);

						DisableBattleField ();

						//フェードアウトしてバトルシーン削除
						Game.Instance.ChangeScene (SceneName.Opening, true, null);

						uiController.DestroyUI ();

						//sleepTimeoutを-2に
						Screen.sleepTimeout = SleepTimeout.SystemSetting;
						battleCamera.DetachEasyTouchEvent ();
		}

		/// <summary>
		/// 入力可能か
		/// </summary>
		/// <returns><c>true</c>, if receive input was caned, <c>false</c> otherwise.</returns>
		public bool CanReceiveInput ()
		{
				// Tutorial battles that are not a review take input only when TutorialInput allows
				// it, whatever the status. All other cases accept input in Battle only.
				if (BattleCondition.IsTutorial && !TutorialReview) {
						return TutorialInput;
				}

				if (CurrentStatus == Status.Battle) {
						return true;
				}
				return false;
		}

		/// <summary>
		/// 戦闘リザルトサーバー処理受け取り用コールバック
		/// </summary>
		private void OnCampaignReportHandler (Sisters.BattleResultRewards results, List<Sisters.CampaignStatus> status)
		{
				// Campaign reply: the handler stores results with a false third argument and no
				// async results, and drops the result effect. It then shows the result screen on a
				// win or routes a loss by loseMenuTapIndex.
				if (uiController != null) {
						uiController.DestroyUI ();
				}

				// 報酬および戦闘以外参加で報告が返ってくるので保持して戻り値をCampaignScreenに戻す
				Model.Instance.battleResults = new BattleResults (results, BattleWinLoseConditionModel.IsWin, false, null);

				DisposeResultEffect ();

				//Resultを呼び出せば負けシーンも表示してくれる
				if (Model.Instance.battleResults.DidWin) {
						// 戦闘から帰ったらキャンペーンを継続できないかを確かめる
						ShowResultScreen ();
				} else {
						// 自陣での戦闘で敗北
						var command = new LoginPreloadCommand ();

						// After the login finishes, 0 goes home and 1 opens the world map; any
						// other value, such as -1, does nothing in this callback.
						UISceneManager.Instance.ProcessLoadingIndicatorCommand (command, () => {
								if (loseMenuTapIndex == 0) {
										DisableBattleField ();

										// ホームへ戻る
										Game.Instance.ChangeScene (SceneName.Home, true, null);

								} else if (loseMenuTapIndex == 1) {
										// In this branch the world map is shown before the field
										// is disabled, while the home branch disables the field
										// first.
										WorldMapScreen.Show (WorldMapScreen.Mode.BattleScene);

										DisableBattleField ();
								}
						}, true);
				}
		}

		/// <summary>
		/// 通常戦闘リザルトサーバー処理受け取り用コールバック
		/// </summary>
		void OnReportHandler ()
		{
				if (uiController != null) {
						uiController.DestroyUI ();
				}

				// Reads battle_result_rewards and async_battle_results from
				// BattleService.FinishResponse.
				var results = Model.Instance.D.BattleService.FinishResponse.battle_result_rewards;
				var asyncBattleResults = Model.Instance.D.BattleService.FinishResponse.async_battle_results;

				BattleGarrisonModel battleGarrisonModel = BattleGarrisonModel.Get (BattleCondition.EnemyArmy.GroupID);
				// If there is no enemy garrison model the value is 0, which makes the third
				// BattleResults argument true. For example, 0.4 gives true and 1.0 gives false.
				var hpPercent = battleGarrisonModel != null ? battleGarrisonModel.HPPercent : 0d;

				Model.Instance.battleResults = new BattleResults (results, BattleWinLoseConditionModel.IsWin, hpPercent < 1, asyncBattleResults);

				DisposeResultEffect ();

				ShowResultScreen ();
		}

		/// <summary>
		/// 略奪戦報告終了コールバック
		/// </summary>
		void OnRobReportHandler (bool isWin = true, Sisters.OtherPerson person = null)
		{
				if (uiController != null) {
						uiController.DestroyUI ();
				}

				// A lost rob battle builds results with null rewards instead of reading
				// BattleRobService. isWin and person pass through to ShowResultScreen.
				if (isWin) {
						var results = Model.Instance.D.BattleRobService.FinishResponse.battle_result_rewards;
						Model.Instance.battleResults = new BattleResults (results, BattleWinLoseConditionModel.IsWin);
				} else {
						Model.Instance.battleResults = new BattleResults (null, BattleWinLoseConditionModel.IsWin);
				}

				DisposeResultEffect ();

				ShowResultScreen (isWin, person);
		}

		/// <summary>
		/// 復讐戦報告終了コールバック
		/// </summary>
		void OnRevengeReportHandler (bool isWin = true)
		{
				if (uiController != null) {
						uiController.DestroyUI ();
				}

				// Revenge rewards come from AllianceService.FinishResponse.revenge_result.
				var results = Model.Instance.D.AllianceService.FinishResponse.revenge_result;
				Model.Instance.battleResults = new BattleResults (results, BattleWinLoseConditionModel.IsWin);

				DisposeResultEffect ();

				ShowResultScreen (isWin);
		}

		/// <summary>
		/// 中途撤退 報告終了コールバック
		/// </summary>
		void OnGiveupHandler ()
		{
				if (uiController != null) {
						uiController.DestroyUI ();
				}

				// Give-up reads the same BattleService reply as OnReportHandler.
				var results = Model.Instance.D.BattleService.FinishResponse.battle_result_rewards;
				var asyncBattleResults = Model.Instance.D.BattleService.FinishResponse.async_battle_results;

				// 途中撤退の場合is_cunantはfalseに
				Model.Instance.battleResults = new BattleResults (results, BattleWinLoseConditionModel.IsWin, false, asyncBattleResults);

				DisposeResultEffect ();

				//戦闘結果を表示して終了
				ShowResultScreen ();
		}

		/// <summary>
		/// 戦闘結果表示
		/// </summary>
		void ShowResultScreen (bool isWin = true, Sisters.OtherPerson person = null)
		{

				// Every branch first runs a LoginPreloadCommand through the loading indicator, so
				// the next screen or scene opens only after that login. A rob loss opens the rob
				// lose screen with the opponent and uses EndResultScreen as its close action.
				if (BattleCondition.IsRob && !isWin) {	//負けた時だけ
						var command = new LoginPreloadCommand ();
						UISceneManager.Instance.ProcessLoadingIndicatorCommand (command, () => {
								DataModel.BattleResults battleResults = Model.Instance.battleResults;
								BattleRobLoseResultScreen.Show (false, person, battleResults, Daughters.CategoryEnum.BattleResult, EndResultScreen);
						}, true);

				} else if (BattleCondition.IsRevenge && !isWin) {
						// Revenge loss: the results are discarded and the scene goes straight
						// home, with no result screen.
						Model.Instance.battleResults = null;
						var command = new LoginPreloadCommand ();
						UISceneManager.Instance.ProcessLoadingIndicatorCommand (command, () => {
								Game.Instance.ChangeScene (SceneName.Home, true, null);
						}, true);

				} else {
						// Every other case, including any win, shows the standard result screen
						// and then runs EndResultScreen.
						var command = new LoginPreloadCommand ();
						UISceneManager.Instance.ProcessLoadingIndicatorCommand (command, () => {
								BattleResultScreen.Show (() => {
						EndResultScreen ();
					});
				}, true);
			}
		}

		void EndResultScreen ()
		{
				// While the technology tutorial has started, a dialog comes first and its button
				// handles cleanup and the trip home. The return skips the paths below.
				if (Model.Instance.D.PersonData.TechnologyTutorialProgress == DataModelImplements.TechnologyTutorialProgress.Started) {
						UICommonDialog.Show (
							DMUtility.GetDicMappedString ("TECHNOLOGY_TUTORIAL_DAIALOG_DES"),
							UICommonDialog.ButtonStyle.Positive,
							DMUtility.GetDicMappedString ("TECHNOLOGY_TUTORIAL_DAIALOG_DES_OK"),
							(buttonNum) => {
									//ボタンタップで戻る
									DisableBattleField ();

									// ホームへ戻る
									Game.Instance.ChangeScene (SceneName.Home, true, null);
							},
							true);
						return;
				}
				DisableBattleField ();

				// Rob and revenge battles return home; all others open the world map in result
				// mode.
				if (BattleCondition.IsRob || BattleCondition.IsRevenge) {
						// ホームへ戻る
						Game.Instance.ChangeScene (SceneName.Home, true, null);
				} else {
						WorldMapScreen.Show (WorldMapScreen.Mode.BattleResult);
				}
		}

		void DisableBattleField ()
		{
				// Tears down the battle field before leaving. GameObject.Find only finds active
				// objects, so the World root must still be active when this runs.
				if (BattleCondition.IsCampaign) {
						// キャンペーンのクリア・失敗条件をリセット
						BattleConditionCountManager.Instance.OnDestroy ();
				}

				var motionEvent = MotionEventUtility.EffectCtrl;
				if (motionEvent != null) {
						motionEvent.Clear ();
				}

				ClearForbiddenObject ();

				GameObject.Find ("World").SetActive (false);
				DisplayObject.Restart ();

				AmbientEffectManager.Instance.weather = AmbientEffectManager.WeatherType.Normal;
				AmbientEffectManager.Instance.fallType = AmbientEffectManager.FallType.None;

				//戦闘終了でUI系を削除
				UISceneManager.Instance.Root.gameObject.SetActive (false);

				//ユニットプールを削除
				UnitPoolManager.Destroy ();

				AOEPath.ResetEnableArea ();

				// 視界オブジェクトも消しておく
				if (eyeSight != null) {
						ResourceManager.Unspawn (eyeSight);
						// Cleared so that a later call or InitializeEyeSight does not unspawn the
						// same object again.
						eyeSight = null;
				}

		}

		void DisposeResultEffect ()
		{
				// Tolerates a null effect, disposes it only if not yet disposed, and clears the
				// field in every case.
				if (resultEffect != null) {
						if (!resultEffect.IsAlreadyDispose) {
								resultEffect.Dispose ();
						}
				}
				resultEffect = null;
		}

		/// <summary>
		/// (再計算)
		/// </summary>
		public void OnAStarPathUpdate (Bounds buildingColliderBounds)
		{
				// Forwards a building collider's bounds to AOEPathFinder.UpdateGraphs.
				AOEPathFinder.Instance.UpdateGraphs (buildingColliderBounds);
		}
				#endregion

		/// <summary>
		/// バトルを一時停止する.
		/// </summary>
		public void Pause ()
		{
				// Acts only from Battle; in any other status the call does nothing. It is also the
				// pause callback handed to BattleMainModel.Initialize.
				switch (CurrentStatus) {
				case Status.Battle:
						PauseBasics ();

						if (AmbientEffectManager.Instance != null) {
								AmbientEffectManager.Instance.Pause ();
						}

						ChangeState (Status.Pause);
						break;
				}
		}

		/// <summary>
		/// ゴーキット含め戦闘要素を全部ぽぉず
		/// </summary>
		private void PauseBasics ()
		{
				// Freezes display objects, thumbs, GoKit tweens, motion effects, battle effects
				// and the build menu without touching CurrentStatus. PreEnd, TutorialEnd and the
				// tutorial cut-in call it directly.
				DisplayObject.PauseAll ();

				BattleUIThumbBase.PauseAll ();

				// ゴーキットのポーズ処理
				UIAnimationUtil.PauseGoKit ();
				
				// エフェクトのポーズ処理
				var motionEvent = MotionEventUtility.EffectCtrl;
				if (motionEvent != null) {
						motionEvent.Pause ();
				}

				// エフェクトマネージャの一時停止
				BattleEffectManager.Instance.PauseAll ();

				// 配備可能ポイント増加処理をまとめてメニュー側でやっているので、ここをpause/onDestoryでとめる
				if (BuildRingMenu.Menu != null) {
						BuildRingMenu.Menu.Pause ();
				}
		}

		/// <summary>
		/// バトルを再開する.
		/// </summary>
		public void Resume ()
		{
				// Acts only from Pause; it is also the resume callback handed to
				// BattleMainModel.Initialize.
				if (CurrentStatus != Status.Pause) {
						return;
				}

				// The tutorial overlay is resumed even when the suspend check below returns early.
				if (TutorialUI.IsShow && TutorialUI.Instance.IsPause) {
						TutorialUI.Instance.Resume ();
				}

				// If the app was suspended and the previous status was Pause, only the flag is
				// cleared and the battle stays paused. Otherwise the flag is cleared and play
				// continues.
				if (isApplicationSuspend && prevStatus == Status.Pause) {
						isApplicationSuspend = false;
						return;
				}

				if (isApplicationSuspend) {
						isApplicationSuspend = false;
				}

				// Resumes the same systems PauseBasics pauses, plus the ambient effects that Pause
				// stopped, and then returns to Battle.
				DisplayObject.ResumeAll ();

				BattleUIThumbBase.ResumeAll ();

				UIAnimationUtil.ResumeGoKit ();

				var motionEvent = MotionEventUtility.EffectCtrl;
				if (motionEvent != null) {
						motionEvent.Resume ();
				}

				if (BuildRingMenu.Menu != null) {
						BuildRingMenu.Menu.Resume ();
				}

				BattleEffectManager.Instance.ResumeAll ();

				if (AmbientEffectManager.Instance != null) {
						AmbientEffectManager.Instance.Resume ();
				}

				ChangeState (Status.Battle);
		}

		AmbientEffectManager.WeatherType ConvertMapWeatherType (Sisters.MapWeatherType weatherType)
		{
				// Any weather value not listed falls back to Normal, the same as sunny.
				switch (weatherType) {
				case Sisters.MapWeatherType.cloudy:
						return AmbientEffectManager.WeatherType.Cloudy;
				case Sisters.MapWeatherType.rainy:
						return AmbientEffectManager.WeatherType.Rainy;
				case Sisters.MapWeatherType.sunny:
						return AmbientEffectManager.WeatherType.Normal;
				}
				return AmbientEffectManager.WeatherType.Normal;
		}

		AmbientEffectManager.FallType ConvertMapEffectType (Sisters.MapEffectType effectType)
		{
				// cherries gives Sakura and windy gives Leaf; every other value gives None.
				switch (effectType) {
				case Sisters.MapEffectType.cherries:
						return AmbientEffectManager.FallType.Sakura;
				case Sisters.MapEffectType.windy:
						return AmbientEffectManager.FallType.Leaf;
				}
				return AmbientEffectManager.FallType.None;
		}

		#region 戦闘開始後エフェクト

		/// <summary>
		/// 開始エフェクト後のコールバック
		/// </summary>
		private void OnStartEffectEnd ()
		{
				// Creates both battalions once the opening finishes, then waits for the eyesight
				// search before entering Battle.
				Battalion.Create (BattleBattalionModel.Get (BattleCondition.MyArmy.GroupID));
				Battalion.Create (BattleBattalionModel.Get (BattleCondition.EnemyArmy.GroupID));

				Game.Instance.Launcher.Launch (CheckEyesightSearch ());
		}

		IEnumerator CheckEyesightSearch ()
		{
				// One frame passes before IsSearch is checked; after that it is polled every frame
				// until the search ends.
				yield return null;
				while (BattleEyeSightModel.Instance.IsSearch) {
						yield return null;
				}

				// Campaign condition counting starts only outside tutorials, just before the
				// status turns to Battle.
				if (BattleCondition.IsCampaign && !BattleCondition.IsTutorial) {
						// キャンペーンのクリア・失敗条件のカウント開始
						BattleConditionCountManager.Instance.StartObserve ();
				}
				ChangeState (Status.Battle);
		}


		/// <summary>
		/// 終了エフェクト後のコールバック
		/// </summary>
		private void OnEndEffectEnd (bool isWin, bool isGiveup)
		{
				// Runs from the end effect's 2-second timer. It marks End, restores screen sleep,
				// stops avoidance and sends the outcome for the current mode.
				ChangeState (Status.End);

				//sleepTimeoutを-2に
				Screen.sleepTimeout = SleepTimeout.SystemSetting;

				if (AvoidanceManager.Instance != null) {
						AvoidanceManager.Instance.Dispose ();
				}

				// 大隊
				BattleBattalionModel myBattalion = BattleBattalionModel.Get (BattleCondition.MyArmy.GroupID);

				//戦闘結果を表示して終了
				if (BattleCondition.IsCampaign) {
						// キャンペーンでの勝利の時にのみクエスト結果を送信
						if (BattleWinLoseConditionModel.IsWin) {
								// In a campaign only a win is reported here; a loss is reported
								// from the lose menu that CreateEndEffect sets up.
								Model.Instance.D.CampaignService.ReportBattleFinish (
										BattleWinLoseConditionModel.IsWin,
										OnCampaignReportHandler
								);
						}

						return;
				}

				Sisters.BattleFinishReason reason = Sisters.BattleFinishReason.LOSE_SOLDIER;
				// A win reports the full Permillion.MILLION. A loss reports MILLION minus the
				// enemy garrison's DamageRatio; for example, with MILLION at 1000000, a
				// DamageRatio of 250000 gives 750000.
				int damageRatio = Permillion.MILLION;
				if (!isWin) {
						BattleGarrisonModel battleGarrison = BattleGarrisonModel.Get (BattleCondition.EnemyArmy.GroupID);
						damageRatio = Permillion.MILLION - battleGarrison.DamageRatio;
				}

				if (BattleCondition.IsRob) {
						//略奪戦
						reason = isWin ? Sisters.BattleFinishReason.WIN_ROB_ENOUGH : Sisters.BattleFinishReason.LOSE_ROB_ENOUGH;
						// The opponent is read before the report call and captured for the success
						// callback.
						Sisters.OtherPerson person = Model.Instance.D.BattleRobService.GetOtherPerson ();
						Model.Instance.D.BattleRobService.BattleRobReportFinish (
								reason,
								damageRatio,
								() => {
										OnRobReportHandler (isWin, person);
								},
								() => {
						});
				} else if (BattleCondition.IsRevenge) {
						//復讐戦
						reason = isWin ? Sisters.BattleFinishReason.WIN_ROB_ENOUGH : Sisters.BattleFinishReason.LOSE_ROB_ENOUGH;
						// Revenge sends a fixed 1000000 instead of damageRatio, whatever the
						// outcome.
						Model.Instance.D.AllianceService.RevengeReportFinish (
								reason,
								1000000,
								() => {
										OnRevengeReportHandler (isWin);
								}
						);
				} else {
						//通常バトル
						if (isWin) {
								reason = Sisters.BattleFinishReason.WIN_SOLDIER;
						} else {
								reason = Sisters.BattleFinishReason.LOSE_SOLDIER;
						}

						// Give-up overrides the chosen reason with LOSE_GIVE_UP and sends the
						// reply to OnGiveupHandler instead of OnReportHandler.
						if (isGiveup) {
								//中途撤退
								Model.Instance.D.BattleService.AsyncReportFinish (Sisters.BattleFinishReason.LOSE_GIVE_UP,
										damageRatio, OnGiveupHandler, () => {
										});
						} else {
								Model.Instance.D.BattleService.AsyncReportFinish (reason, damageRatio, OnReportHandler, () => {
								});
						}
				}
		}

		IEnumerator PlayBattleStartEffect ()
		{
				// Starts the invalid-block search, waits one second and lays out the thumbs, then
				// branches. Tutorial skips the opening effect, campaign shows its conditions
				// first, and all others play the opening effect.
				BattleEyeSightModel.Instance.SearchInvalidBlocks ();

				//1秒スリープ
				yield return new WaitForSeconds (1.0f);

				BattleUIThumbAvoidance.Instance.Update ();
				BattleUIThumbBase.AdjustAllThumbPosition ();

				if (BattleCondition.IsTutorial) {
						// The tutorial branch creates battalions at once and pauses the model.
						// TutorialEnd is handed to TutorialUI.Show.
						OnStartEffectEnd ();

						//バトル停止
						BattleMainModel.Instance.BattlePause ();

						//チュートリアルUI
						TutorialUI.Show (TutorialEnd);

				} else if (BattleCondition.IsCampaign) {
						// クリア・失敗条件を表示
						ShowCampaignCondition ();
						
				} else {
						//開始エフェクト表示
						CreateStartEffect (OnStartEffectEnd);
				}
		}

		private IEnumerator CreateHeroPool (bool isWait, Action callback = null)
		{
				//ユニットプール準備
				if (UnitPoolManager.IsInitialize ()) {
						// Any existing pool is destroyed, so each call starts from an empty pool.
						UnitPoolManager.Destroy ();
				}

				// With isWait false the loop yields null instead of a WaitForEndOfFrame.
				WaitForEndOfFrame weof = isWait ? new WaitForEndOfFrame () : null;

				UnitPoolManager.Initialize ();

				// Heroes of both armies are collected, own army first and then the enemy.
				List<BattleHeroModel> heroes = BattleBattalionModel.Get (BattleCondition.MyArmy.GroupID).GetHeroes (false);
				heroes.AddRange (BattleBattalionModel.Get (BattleCondition.EnemyArmy.GroupID).GetHeroes (false));

				List<IEnumerator> createHeroPool = new List<IEnumerator> ();

				for (int i = 0, len = heroes.Count; i < len; i++) {
						createHeroPool.Add (
								UnitPoolManager.CreateHeroPool (heroes [i])
						);
				}

				// Drains the per-hero iterators one at a time, from the last to the first,
				// yielding once per step. With three heroes, index 2 runs until MoveNext returns
				// false, then 1, then 0. With no heroes, start is -1, the loop is skipped and
				// callback runs at once.
				int start = createHeroPool.Count - 1;

				while (createHeroPool.Count > 0) {

						if (!createHeroPool [start].MoveNext ()) {
								createHeroPool.RemoveAt (start);
								--start;
						} else {
								yield return weof;
						}
				}

				// callback runs only after every hero iterator has finished.
				if (callback != null) {
						callback.Invoke ();
				}
		}
		/// <summary>
		/// キャンペーンでのバトル中にクリア・失敗条件ウィンドウの表示
		/// </summary>
		private void ShowCampaignCondition ()
		{
				// Outside a campaign it falls back to the plain opening effect.
				if (!BattleCondition.IsCampaign) {
						CreateStartEffect (OnStartEffectEnd);
						return;
				}

				// TargetEffectCtrl is initialized only on the campaign path.
				TargetEffectCtrl.Instance.Init ();

				Action callback = () => {
						//開始エフェクト表示 
						CreateStartEffect (OnStartEffectEnd);
				};

				var launcher = Game.Instance.Launcher;

				// Win conditions come first. Their fourth-argument continuation shows the lose
				// conditions after 0.5 s, whose own continuation runs callback after 0.2 s.
				// callback is also the third argument of both calls, and CreateStartEffect ignores
				// a call while an opening effect is live.
				BattleUICondition.Show (BattleWinLoseConditionModel.WinConditions, BattleUICondition.DisplayType.Win, callback, () => {
						launcher.Launch (0.5f, () => {
								BattleUICondition.Show (BattleWinLoseConditionModel.LoseConditions, BattleUICondition.DisplayType.Lose, callback, () => {
										launcher.Launch (0.2f, callback);
								});
						});
				});
		}

		/// <summary>
		/// 開始エフェクト
		/// </summary>
		private void CreateStartEffect (Action callback)
		{
				// Returns at once while an opening effect exists, so only one plays at a time.
				if (battleStartEffect != null) {
						return;
				}

				// The prefab is requested synchronously, so the effect can be built right after.
				ResourceManager.AddLoadRequest ("Movies/NGUI_eff/BattleText/bt003_prefab",
						Daughters.PriorityEnum.Synchronous,
						Daughters.LifeTimeEnum.Short
				);

				battleStartEffect = new NGUITweenEffect ("Movies/NGUI_eff/BattleText/bt003_prefab",
						Daughters.CategoryEnum.Battle
				);

				if (battleStartEffect != null) {
						//エフェクト終了後のアクション
						battleStartEffect.SetOnFinish (
								() => {
										//UIを表示
										uiController.BattleStart ();
										// callback runs after the battle UI starts and before the
										// effect is disposed. The field is cleared only
										// afterwards, so a new CreateStartEffect is accepted from
										// then on.
										callback.Invoke ();

										battleStartEffect.Dispose ();
										UnityEngine.Object.Destroy (battleStartEffect.Target);

										battleStartEffect = null;

										Resources.UnloadUnusedAssets ();
								}
						);

						// Spawned under the UI controller on the GUI layer at panel depth 50.
						// While the status is PreStart, Update also calls battleStartEffect.Update
						// every frame.
						battleStartEffect.Spawn (uiController.transform, Vector3.zero);

						battleStartEffect.Target.layer = LayerConst.GUI;

						UIPanel panel = battleStartEffect.Panel;
						panel.depth = 50;

						//エフェクト再生
						battleStartEffect.Play ();

						//SE再生
						BattleSound.PlaySE ("Play_SE_BT003");
				}
		}

		/// <summary>
		/// 終了エフェクト
		/// </summary>
		private void CreateEndEffect (bool isWin, bool isTimeup, bool isGiveup)
		{
				//サウンドオブジェクトの終了
				BattleSound.EventManager.Instance.OnDestroy ();

				//終了処理
				battleCamera.DetachEasyTouchEvent ();

				// bt001 is used for a win and bt002 for a loss; the matching SE cue below is
				// chosen the same way.
				string effectName = isWin ?
						"Movies/NGUI_eff/BattleText/bt001_prefab" :
						"Movies/NGUI_eff/BattleText/bt002_prefab";

				ResourceManager.AddLoadRequest (effectName,
						Daughters.PriorityEnum.Synchronous,
						Daughters.LifeTimeEnum.Short
				);

				resultEffect = new NGUITweenEffect (effectName,
						Daughters.CategoryEnum.Battle
				);

				uiController.BattleEnd ();

				if (resultEffect != null) {
						resultEffect.Spawn (uiController.transform, Vector3.zero);

						resultEffect.Target.layer = LayerConst.GUI;

						//終了演出
						SecondsLaterCallback slc = resultEffect.Target.AddComponent<SecondsLaterCallback> ();
						// After 2 seconds, OnEndEffectEnd runs with the same flags and the timer
						// component is destroyed.
						slc.time = 2.0f;
						slc.OnComplete = () => {
								OnEndEffectEnd (isWin, isGiveup);
								Destroy (slc);
						};
						slc.IsForceUpdate = true;

						UIPanel panel = resultEffect.Panel;
						panel.depth = 50;

						//終了演出再生
						resultEffect.Play ();

						// The count starts only after the effect, timer and panel are set up.
						slc.CountStart ();

						//SE再生
						var seCue = isWin ? "Play_SE_BT001" : "Play_SE_BT002";
						BattleSound.PlaySE (seCue);

						// キャンペーンか
						if (BattleCondition.IsCampaign) {
								// キャンペーンの場合はクエスト結果をPOST

								// 勝利の場合はカットインの演出後にクエスト結果をPOST
								if (isWin) {
										// QuestResultのPOSTはOnEndEffectEnd内
								} else {
										// スクリーンスリープを解除
										Screen.sleepTimeout = SleepTimeout.SystemSetting;

										// 敗北の場合はクエスト結果を表示
										BattleBattalionModel myBattalion = BattleBattalionModel.Get (BattleCondition.MyArmy.GroupID);

										// Each menu action sets loseMenuTapIndex first and then,
										// as a combined delegate, sends the campaign report, so
										// OnCampaignReportHandler sees the choice.
										System.Action OnBattleResultScreenLoseClosed = () => {

												Model.Instance.D.CampaignService.ReportBattleFinish (
														BattleWinLoseConditionModel.IsWin,
														OnCampaignReportHandler
												);
										};

										System.Action OnWarpHomeEvent = () => {
												loseMenuTapIndex = 0;
										};
										OnWarpHomeEvent += OnBattleResultScreenLoseClosed;

										System.Action OnRestartBattleEvent = () => {
												loseMenuTapIndex = 1;
										};
										OnRestartBattleEvent += OnBattleResultScreenLoseClosed;

										// Reset to -1 before the menu opens, so a choice from an
										// earlier battle is not reused.
										loseMenuTapIndex = -1;
										BattleUIResultMenu.Show (OnWarpHomeEvent, OnRestartBattleEvent);
								}

							} else if (isTimeup) {
									// 時間切れは空リザルト表示
									BattleUIResultMenu.Show (isWin);
							}
					}
		}
				#endregion

				#region Private:
		private void PreStart ()
		{
				// Loader's completion callback. It discards the loader, builds the battle world
				// for the current setting and starts the hero-pool and opening sequence. The
				// status stays PreStart until CheckEyesightSearch or TutorialPreBattleStart moves
				// it to Battle.
				GameObject.Destroy (battleLoader);
				battleLoader = null;

				// Status
				ChangeState (Status.PreStart);

				// 回避行動の準備
				AvoidanceManager.Initialize ();

				// 負荷
				GraphicsQualityController.ApplyGraphicsQuality ();

				//戦闘初期化
				//戦闘の準備
				DisplayObject.Initialize ();
				Garrison.Initialize ();
				Hero.Initialize ();
				Weapon.Initialize ();

				// Tutorial battles send the end callback to TrainingEnd, whose body is empty; all
				// other battles use PreEnd.
				if (BattleCondition.IsTutorial) {
						// チュートリアル用で処理を切り替える
						BattleMainModel.Instance.Initialize (
								() => Pause (),
								() => Resume (),
								(isWin, isTimeup, isGiveup, lastCondition) => TrainingEnd (isWin, isTimeup, isGiveup, lastCondition)
						);
				} else {
						// 通常の処理
						BattleMainModel.Instance.Initialize (
								() => Pause (),
								() => Resume (),
								(isWin, isTimeup, isGiveup, lastCondition) => PreEnd (isWin, isTimeup, isGiveup, lastCondition)
						);
				}

				//UI初期化
				uiController.Init ();

				//サウンド開始準備
				SoundManager.Instance.StopBGM (false);

				// The previous BGM is stopped and all banks are unloaded before the battle BGM and
				// ambient SE start.
				SoundManager.UnloadAllBank ();

				BattleSound.PlayBGM (BattleSound.BattleBGM.BattleStart);
				BattleSound.PlaySE ("Play_SE_AMB_A", null);

				// 視界モデルの初期化
				InitializeEyeSight ();

				// 建物用AStarの初期化
				BattleBuildingMap buildingMap = mGameObject.GetComponent<BattleBuildingMap> ();
				// Building and object map components are added only if they are absent.
				if (buildingMap == null) {
						buildingMap = mGameObject.AddComponent<BattleBuildingMap> ();
				}
				BattleBuildingMapInfo.Initialize ();

				new BattleBuildingMapInfo (BattleCondition.MyArmy.GroupID);
				new BattleBuildingMapInfo (BattleCondition.EnemyArmy.GroupID);

				// 障害物用AStarの初期化
				var objMap = mGameObject.GetComponent<BattleObjectMap> ();
				if (objMap == null) {
						mGameObject.AddComponent <BattleObjectMap> ();
				}

				BattleObjectMapInfo.Initialize ();
				// 当たり判定の分割マップ処理初期化
				new BattleObjectMapInfo (BattleCondition.MyArmy.GroupID);
				new BattleObjectMapInfo (BattleCondition.EnemyArmy.GroupID);

				// マップオブジェクトの配置
				CreateMapObjects ();

				// AStarの障害物グラフの各オブジェクトを反映
				BattleMainModel.Instance.Execute (0.0f);

				//AStarのVoxelグラフの建物とマップオブジェクトを置く
				AOEPathFinder.Instance.UpdateScan (AOEPathFinder.SceneType.Battle);

				CoroutineLauncher launcher = Game.Instance.Launcher;

				// The hero pools must finish before PlayBattleStartEffect runs.
				launcher.Launch (CreateHeroPool (true, () => {
						//戦闘開始演出
						launcher.Launch (PlayBattleStartEffect ());
				}));
		}

		/// <summary>
		/// 戦闘事前終了 (エフェクト再生前)
		/// </summary>
		private void PreEnd (bool isWin, bool isTimeup, bool isGiveup, BattleWinLoseCondition lastCondition)
		{
				//この時点でUIやエフェクトを強制終了 終了デモが動いている間に終了!
				battleCamera.SendDeviateMessageToDisplayObject ();

				// End callback for non-tutorial battles. It stops the UI and effects and moves to
				// PreEnd so Update stops stepping the model, then plays the last-condition cut-in,
				// whose callback starts WinLoseEffectStart.
				uiController.BattleEnd ();
				PauseBasics ();
				
				//エフェクト初期化
				BattleEffectManager.Instance.Dispose ();

				//モデルステートをPreEndに変更
				ChangeState (Status.PreEnd);

				//UI破棄
				uiController.DestroyUI ();

				//同時にサウンドも停止させておく
				BattleSound.PlaySE ("Stop_SE_AMB_A", null);

				//Cutin表示等初期化
				uiController.InitBattleEndEffect ();

				var effect = new BattleLastConditionEffectCtrl (battleCamera, lastCondition, isWin, isTimeup, () => {
						WinLoseEffectStart (isWin, isTimeup, isGiveup);
				});

				effect.Play ();
		}

		private void WinLoseEffectStart (bool isWin, bool isTimeup, bool isGiveup)
		{
				//鳴ってるSEのStop系のCueを鳴らす(GAME_OVER, STAGE_CLEARを除く)
				BattleSound.EventManager.Instance.PlayResultEvent (isWin);

				//エフェクト作成
				CreateEndEffect (isWin, isTimeup, isGiveup);
		}

		/// <summary>
		/// チュートリアルトレーニング終了
		/// </summary>
		private void TrainingEnd (bool isWin, bool isTimeup, bool isGiveup, BattleWinLoseCondition lastCondition)
		{
		}

		/// <summary>
		/// マップオブジェクト作成
		/// </summary>
		private void CreateMapObjects ()
		{
				// Each placement type is spawned in turn under World/Objects; if that root is
				// missing, the objects stay unparented. In PreStart and Restart this runs after
				// the BattleObjectMapInfo setup and before the pathfinder rescan.
				var root = GameObject.Find ("World/Objects");

				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.Tree0, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.Tree1, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.Tree2, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.Forest0, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.Forest1, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.Stone0, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.Stone1, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.Stone2, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.StoneArea, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.StoneAreaEx1, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.StoneAreaEx2, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.StoneAreaEx3, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.StoneAreaEx4, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.StoneAreaEx5, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.StoneAreaEx6, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.StoneAreaEx7, root);
				CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType.Pond, root);
				
				// 侵入不可領域の作成
				CreateMapForbiddenObject (root);
		}

		void CreateMapObjectsList (BattleMapObjectPlacement.MapObjectType objectType, GameObject root)
		{
				// A type is skipped if it has no placements, no resource name for this map, or is
				// not in the resource list.
				var list = BattleMapObjectPlacement.GetList (objectType);
				if (list == null) {
						return;
				}

				var mapId = BattleCondition.SelectedMap.map_data;
				var baseResourceName = BattleMapObjectPlacement.GetObjectResourceName (mapId, objectType);
				if (baseResourceName == null) {
						return;
				}
				if (!ResourceManager.Contains (baseResourceName)) {
						// リソースリストに含まれていないprefabは読み込まず作成をスキップ
						return;
				}
				// Instances come from the "|model" entry of the base resource, which is reserved
				// if already present and otherwise loaded synchronously.
				var resourceName = baseResourceName + "|model";
				// objectManagerにより複製も集約されてしまうので、lifeTimeは指定せずに転送
				if (ResourceManager.Contains (baseResourceName)) {
						if (!ResourceManager.ReserveIfContains (resourceName)) {
								ResourceManager.AddLoadRequest (resourceName,
										Daughters.PriorityEnum.Synchronous,
										Daughters.LifeTimeEnum.Short
								);
						}
				}

				for (int i = 0, count = list.Count; i < count; ++i) {
						var placement = list [i];
						var obj = ResourceManager.Spawn (resourceName,null, Daughters.CategoryEnum.Default);
						var transform = obj.transform;
						if (root != null) {
								transform.parent = root.transform;
						}
						BattleMapObjectPlacement.SetTransform (objectType, transform, placement.Position, placement.Rotation);

						// A size of 0 leaves the avoidance maps untouched; any other size goes to
						// AllMapAddInviolability at the placement position.
						var size = BattleMapObjectPlacement.GetObjectSize (objectType);
						if (size != 0) {
								BattleObjectMapInfo.AllMapAddInviolability (placement.Position, size);
						}

						// The Building layer is applied to the whole spawned hierarchy.
						Utility.SetLayerRecursively (obj, LayerConst.Building);
				}
		}

		/// <summary>
		/// マップの初期化
		/// </summary>
		private void InitializeMap (Action callback)
		{
				// スポーンしたリソースの削除
				var root = GameObject.Find ("World/Objects");
				// Destroys the spawned map objects, then lets the BattleMapLoader on World/Ground
				// reload the map and run callback. Unity defers Destroy to the end of the frame,
				// so the loop still visits every child.
				if (root != null) {
						foreach (Transform child in root.transform) {
								Destroy (child.gameObject);
						}
				}

				var mapData = GameObject.Find ("World/Ground");
				BattleMapLoader loader = mapData.GetComponent<BattleMapLoader> ();
				loader.LoadStart (callback);
		}

		private void InitializeEyeSight ()
		{
				// Any earlier instance is unspawned before the new one replaces the field.
				if (eyeSight != null) {
						ResourceManager.Unspawn (eyeSight);
				}

				// プレハブのロード
				if (!ResourceManager.ReserveIfContains ("Prefabs/SceneBattle/BattleEyeSight")) {
						ResourceManager.AddLoadRequest (
								"Prefabs/SceneBattle/BattleEyeSight",
								Daughters.PriorityEnum.Synchronous,
								Daughters.LifeTimeEnum.OnLevelChange
						);
				}

				eyeSight = ResourceManager.Spawn ("Prefabs/SceneBattle/BattleEyeSight", 
                        null,
                        Daughters.CategoryEnum.Battle);

				// The model component is added if the prefab lacks it, but the
				// BattleEyeSightTexture used below must already be on the prefab.
				if (eyeSight.GetComponent<BattleEyeSightModel> () == null) {
						eyeSight.AddComponent<BattleEyeSightModel> ();
				}

				float mapWidth = (float)BattleCondition.MapWidth;
				float mapHeight = (float)BattleCondition.MapHeight;

				Transform eyeSightTransform = eyeSight.transform;

				// The object is centered on the map, turned 90 degrees about X and scaled to the
				// map size. For example, a 100 by 60 map gives position (50, 0, 30) and scale
				// (100, 60, 0).
				eyeSightTransform.position = new Vector3 (mapWidth * 0.5f, 0.0f, mapHeight * 0.5f);

				eyeSightTransform.rotation = Quaternion.Euler (90 * Vector3.right);

				eyeSightTransform.localScale = new Vector3 (mapWidth, mapHeight, 0.0f);

				eyeSight.GetComponent<BattleEyeSightModel> ().Initialize ();

				eyeSight.GetComponent<BattleEyeSightTexture> ().Initialize ();

				// Without fog, each side sees the whole map from the start.
				if (!BattleCondition.ExistsFog) {
						foreach (var info in BattleEyeSightModel.EyeSightInfos.Values) {
								info.OpenAllCell ();
						}
				}
		}

		/// <summary>
		/// 侵入不可領域作成
		/// </summary>
		void CreateMapForbiddenObject (GameObject root)
		{
				// Without ForbiddenArea placements, nothing is created and any existing list is
				// kept.
				List<BattleMapObjectPlacement> list = BattleMapObjectPlacement.GetList (BattleMapObjectPlacement.MapObjectType.ForbiddenArea);

				if (list == null) {
						return;
				}

				// 侵入不可オブジェクトを作成
				ResourceManager.AddLoadRequest<GameObject> (
						"Prefabs/SceneBattle/Object/BattleForbiddenArea",
						Daughters.PriorityEnum.Synchronous,
						Daughters.LifeTimeEnum.Short
				);

				// A template instance of the prefab is cloned once per placement and destroyed
				// after the loop.
				GameObject prefab = Instantiate (
                        ResourceManager.Get<GameObject> (
                            "Prefabs/SceneBattle/Object/BattleForbiddenArea",
                            Daughters.CategoryEnum.Default)
                    ) as GameObject;

				// キャッシュリストから削除
				ClearForbiddenObject ();

				// 所持リストを生成
				forbiddenAreas = new List<GameObject> (list.Count);

				// Each clone sits at its placement position with unit scale, marks a size-1
				// inviolable area and is added to forbiddenAreas.
				for (int i = 0, count = list.Count; i < count; ++i) {
						BattleMapObjectPlacement placement = list [i];
						GameObject obj = Instantiate (prefab) as GameObject;
						Transform transform = obj.transform;
						if (root != null) {
								transform.parent = root.transform;
						}
						transform.localPosition = placement.Position;
						transform.localScale = Vector3.one;
						// 回避マップに侵入不可領域を登録
						BattleObjectMapInfo.AllMapAddInviolability (placement.Position, 1);

						Utility.SetLayerRecursively (obj, LayerConst.PathCollision);
						// キャッシュリストに追加
						forbiddenAreas.Add (obj);
				}

				// プレハブを削除
				Destroy (prefab);
		}

		/// <summary>
		/// 侵入不可オブジェクトを全て削除
		/// </summary>
		void ClearForbiddenObject ()
		{
				// Destroys every cached clone and sets the list to null; with no list it does
				// nothing.
				if (forbiddenAreas != null) {
						for (int i = 0, count = forbiddenAreas.Count; i < count; ++i) {
								Destroy (forbiddenAreas [i]);
						}
						forbiddenAreas.Clear ();
						forbiddenAreas = null;
				}
		}

		private void RestartCamera ()
		{
				BattleGarrisonModel myGarrison = BattleGarrisonModel.Get (BattleCondition.MyArmy.GroupID);
				// Moves the camera to the own garrison's center at maximum distance.
				battleCamera.MoveAndZoomForTarget (myGarrison.CenterPosition, battleCamera.MaxDistance, 0, false);
		}

				#endregion

				#region UnityEngine

		void Update ()
		{
				// While the app is suspended nothing runs, not even the opening effect.
				if (isApplicationSuspend) {
						return;
				}

				float dt = Time.deltaTime;

				//ステータス
				switch (CurrentStatus) {
				case Status.LoadFiles:
						break;
				// Only PreStart does work in this switch: it advances the opening effect.
				case Status.PreStart:
						if (battleStartEffect != null) {
								battleStartEffect.Update ();
						}
						break;
				case Status.Start:
						break;
				case Status.Battle:
						break;
				case Status.PreEnd:
						break;
				case Status.End:
						break;
				}

				// Campaign condition counting continues in Pause and PreEnd as well as Battle.
				if (CurrentStatus == Status.Battle || CurrentStatus == Status.Pause || CurrentStatus == Status.PreEnd) {
						if (BattleConditionCountManager.Instance != null) {
								BattleConditionCountManager.Instance.OnUpdate (dt);
						}
				}

				//とまってる時も更新が来るので更新キャンセル
				if (IsPause || CurrentStatus == Status.PreStart) {
						// The model is stepped only in LoadFiles, Start and Battle; in Pause,
						// PreEnd, End and PreStart the method stops here.
						return;
				}

				//モデルの実行
				BattleMainModel.Instance.Execute (dt);

				// 終了状態を見る
				if (BattleWinLoseConditionModel.IsFinish || IsPause) {
						// Execute can fire the end or pause callback, which changes the status.
						// This second check keeps behavior trees, effects and sound from ticking
						// in that frame.
						return;
				}

				BehaviorManager.instance.Tick ();

				// The battle log advances only in Battle, not in LoadFiles or Start.
				if (CurrentStatus == Status.Battle && BattleLogManager.Instance != null) {
						BattleLogManager.Instance.OnUpdate (dt);
				}

				//エフェクト更新
				BattleEffectManager.Instance.OnUpdate (dt);

				BattleSound.EventManager.Instance.OnUpdate (CurrentStatus, dt);

				if (AvoidanceManager.Instance != null) {
						AvoidanceManager.Instance.UpdateAgents ();
				}
		}

		void LateUpdate ()
		{
				// Thumb avoidance layout runs in PreStart, Battle, Pause and PreEnd, but
				// Hero.CreateUpdate runs only in Battle and Pause.
				if (CurrentStatus == Status.Battle || CurrentStatus == Status.Pause
                    || CurrentStatus == Status.PreEnd || CurrentStatus == Status.PreStart) {
						if (BattleUIThumbAvoidance.Instance != null) {
								BattleUIThumbAvoidance.Instance.Update ();
						}
				}

				if (CurrentStatus != Status.Pause && CurrentStatus != Status.Battle) {
						return;
				}

				//イテレーターで呼び出した部分の生成処理
				Hero.CreateUpdate ();
		}

		/// <summary>
		/// アプリケーションの一時停止
		/// </summary>
		private void OnApplicationPause (bool isPause)
		{
				// Going to the background sets the suspend flag and pauses a running battle, the
				// tutorial overlay and both effects.
				if (isPause) {
						isApplicationSuspend = true;

						if (CurrentStatus == Status.Battle) {
								Pause ();
						}

						if (TutorialUI.IsShow) {
								TutorialUI.Instance.Pause ();
						}

						if (battleStartEffect != null) {
								battleStartEffect.Pause ();
						}

						if (resultEffect != null) {
								resultEffect.Pause ();
						}

				} else {
						// Coming back: in Pause the UI controller resumes and the flag is left for
						// Resume to clear. In LoadFiles or PreStart the flag is cleared here, and
						// in every other status it stays set.
						switch (CurrentStatus) {
						case Status.Pause:
								uiController.Resume ();
								break;

						case Status.LoadFiles:
						case Status.PreStart:
								//ゲーム開始前の停止の場合(LOAD_FILESも入る場合があるけれど)
								isApplicationSuspend = false;
								break;
						}

						if (battleStartEffect != null) {
								battleStartEffect.Resume ();
						}

						if (resultEffect != null) {
								resultEffect.Resume ();
						}
				}
		}

				#endregion

				#region CsObject

		public enum Status
		{
				/// <summary>
				/// LoadFiles is set in Start, PreStart when loading ends or a restart begins,
				/// Battle during play, and PreEnd and End at the finish. Pause is entered only from
				/// Battle.
				/// </summary>
				LoadFiles,
				PreStart,
				Start,
				Battle,
				PreEnd,
				End,
				Pause
		}
			}
					#endregion
}

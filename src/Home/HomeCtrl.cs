/*
 * Runs the home scene. Start waits for the bundle file list, then HomeLoader runs with PreStart as
 * its callback. PreStart sets up the camera, sound and ObjectManager and starts the Init
 * coroutine, which builds the landscape, centres the camera on a town centre and fades in with
 * clouds before entering Home. currentStatus is changed mostly through ChangeState and is read by
 * Update and CanReceiveInput. Scene events are queued as actions in productionQueue, and Update
 * runs at most one per frame. Sleep and WakeUp hide and restore the whole scene while other
 * controls take over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataModel;
using DataModelImplements;
using Sisters;
using Daughters;
using LevelUp;

namespace Home
{
	/// <summary>
	/// create EnvironmentManagerCtrl
	/// </summary>
	public class HomeCtrl : BaseCtrl
	{
		/// <summary>
		/// Status define
		/// </summary>
		public enum Status
		{
			LoadFiles = 0,
			PreStart,
			StartHomeEvent,
			Home,
			Event,
			SelectBuilding,
			MoveBuilding,
			CtrlOther,
			/// <summary>
			/// None has the value 0, the same as LoadFiles, so a status compared against None also
			/// matches LoadFiles.
			/// </summary>
			None = LoadFiles,
		}

		#region member

		[SerializeField]
		GameObject world = null;
		[SerializeField]
		GameObject landscape = null;

		[SerializeField]
		Animator cameraTransition = null;

		HomeTopUI cachedHomeTopUI = null;

		GameObject eyeSight = null;
		

		HomeLoader homeLoader = null;
	
		/// <summary>
		/// Most changes go through ChangeState; EventStart and EventEnd assign it directly, so they
		/// skip the prevStatus update and the side effects that ChangeState runs.
		/// </summary>
		Status currentStatus = Status.LoadFiles;
		Status prevStatus = Status.LoadFiles;
		/// <summary>
		/// Holds only one level: a second EventStart before EventEnd saves Event itself, and
		/// EventEnd would then restore Event.
		/// </summary>
		Status eventPrevStatus = Status.LoadFiles;

		Camera mainCamera;
		HomeCamera cameraCtrl;
		/// <summary>
		/// Static, like personId, so values set by ChangeMyHome or ChangeOtherHome stay readable
		/// from whichever HomeCtrl handles the reloaded scene.
		/// </summary>
		static bool isMyHome = true;
		static int personId;
		/// <summary>
		/// Holds the camera's layer mask while Sleep has set it to 0, so WakeUp can put it back.
		/// </summary>
		int backupCullingMask;
		float waitTime;
		/// <summary>
		/// Guards Sleep and WakeUp so a repeated call returns early instead of backing up the
		/// zeroed culling mask over the real one.
		/// </summary>
		bool isSleep = false;

		ObjectManager	objManager	= null;
		EventManager	eventManager = null;

		BuildingObject	selectBuildingObject = null;

		IOtherCity otherCity;
		/// <summary>
		/// Created lazily by AddProduction, so it stays null until something is queued; Update
		/// checks for null before reading it.
		/// </summary>
		Queue<System.Action> productionQueue;
		#endregion member

		#region properties

		public static HomeCtrl Instance { get; private set; }

		public HomeTopUI HomeTopUi
		{
			get
			{
				// The lookup is cached only when the node is found, so until HomeTopUI(Clone)
				// exists every access searches the scene again and returns null.
				if (cachedHomeTopUI == null)
				{
					var uiNode = GameObject.Find("HomeTopUI(Clone)");
					if (uiNode)
					{
						cachedHomeTopUI = uiNode.GetComponent<HomeTopUI>();
					}
				}
				return cachedHomeTopUI;
			}
		}

		public GameObject Landscape
		{
			get
			{
				return landscape;
			}
			set
			{
				landscape = value;
			}
		}

		public HomeCamera CameraCtrl { get { return cameraCtrl; } }

		public ObjectManager	ObjManager			{ get { return objManager; } }
		public BuildingObject	SelectBuildingObject{ get { return selectBuildingObject; } }

		public IOtherCity OtherCity{ get{ return otherCity;} set{ otherCity = value;}}

		/// <summary> 表示PersonID </summary>
		public int PersonId{ get{ return personId; } set{ personId = value; } }

		public Status CurrentStatus			{ get { return currentStatus; } }
		public Status PrevStatus			{ get { return prevStatus; } }

		public bool IsMyHome
		{ 
			get
			{ 
				return isMyHome;
			}
			set
			{
				isMyHome = value;
			}
		}

		public bool IsPickObjectEnable{ get; set; }
		#endregion properties

		#region public methods
		void Awake()
		{
			// The world stays inactive until PreStart activates it after loading.
			world.SetActive(false);

			IsPickObjectEnable	= true;
			Instance = this;

			// EventManager must exist before any ChangeState to Home, because that calls
			// CheckEventPlayerCivilization on it.
			eventManager = gameObject.AddComponent<EventManager>();
			eventManager.Initialize();
		}

		IEnumerator Start()
		{
			var weof = new WaitForEndOfFrame();
			// Polls once per end of frame until the bundle file list is available; nothing below
			// runs before that.
			while (!BundleUrlManager.HasFileList)
			{
				yield return weof;
			}

			AwakeCtrl();

			Game.Instance.LocalizationFont.LoadFont();
			ChangeState(Status.LoadFiles);

			homeLoader = GetComponent<HomeLoader>();
			if(homeLoader == null){
				homeLoader = gameObject.AddComponent<HomeLoader>();
			}
			// PreStart is handed to the loader as its callback, and the rest of the scene setup
			// continues from there.
			homeLoader.LoadHomeBegin(PreStart);
			if(Model.Instance.D.PlayerService.IsReadyTechnologyTutorial){
				Model.Instance.D.PersonData.TechnologyTutorialProgress = TechnologyTutorialProgress.Started;
				Model.Instance.TutorialModel.UpdateProgress();
			}
		}

		void Update()
		{
			//キューが空でなくイベント処理中でいなければ処理を進める
			if ( currentStatus == Status.Home || currentStatus == Status.SelectBuilding)
			{
				if (UISceneManager.Instance.State == UISceneManager.StateEnum.Idle && productionQueue != null && productionQueue.Count > 0)
				{
					productionQueue.Dequeue()();
				}
			}
		}

		public void WakeUp()
		{
			if ( !isSleep ){
				return;
			}

			// Runs first so that entering Home triggers the civilization event check. This also
			// sets prevStatus to the status held before this call, normally CtrlOther from Sleep,
			// which the BGM check below relies on.
			ChangeState(Status.Home);

			eyeSight.SetActive(true);
			if ( IsMyHome ){
				HomeTopUI.Show();
			}

			if ( objManager ){
				objManager.WakeUp();
			}
			landscape.SetActive(true);
			mainCamera.cullingMask = backupCullingMask;

			cameraCtrl.AttachEasyTouchEvent();
			
			SoundManager.Instance.SetComebackListenerDistance();
			SoundManager.Instance.SetTownSoundLevel(true);
			if (prevStatus == Status.CtrlOther && !Util.IsPlayBGM()) {
				Util.PlayBGM();
			}

			isSleep = false;
		}

		public void Sleep(){
			if ( isSleep ){
				return;
			}

			// CtrlOther stops Update from running queued actions while the scene is hidden.
			ChangeState(Status.CtrlOther);

			if ( IsMyHome ){
				HomeTopUI.Hide();
			}

			if ( objManager ){
				objManager.Sleep();
			}
			landscape.SetActive(false);
			eyeSight.SetActive(false);

			// The mask must be backed up before it is zeroed; with a mask of 0 the main camera
			// renders no layers.
			backupCullingMask = mainCamera.cullingMask;
			mainCamera.cullingMask = 0;


			cameraCtrl.DetachEasyTouchEvent();

			SoundManager.Instance.SetAwayListenerDistance();
			SoundManager.Instance.SetTownSoundLevel(false);

			isSleep = true;
		}

		public void EventStart()
		{
			// Pairs with EventEnd, which restores the status saved here.
			eventPrevStatus = currentStatus;
			currentStatus = Status.Event;
		}

		public void EventEnd()
		{
			currentStatus = eventPrevStatus;
		}

		// 全GUIを無効化する
		public void DisableAllGui()
		{
			// MoveBuilding also stops Update from dequeuing; the production callers switch on to
			// Event right after this.
			ChangeState(Status.MoveBuilding);
			objManager.SetActiveResourceIcon(false);
			HomeTopUi.PlayAnim(true);
			UISceneManager.Instance.ResourcesUI.SetEnable(false);
		}

		// 全GUIを有効化する
		public void EnableAllGui()
		{
			ChangeState(Status.Home);
			objManager.SetActiveResourceIcon(true);
			HomeTopUi.PlayAnim(false);
			UISceneManager.Instance.ResourcesUI.SetEnable(true);
		}

		public void ChangeMyHome()
		{
			// Reloads the Home scene; the static IsMyHome and PersonId set beforehand decide whose
			// city it shows.
			IsMyHome = true;
			IsPickObjectEnable = true;
			Game.Instance.ChangeScene(SceneName.Home, true);
		}

		public void ChangeOtherHome(int personId)
		{
			PersonId = personId;
			IsMyHome = false;
			IsPickObjectEnable = false;
			Game.Instance.ChangeScene(SceneName.Home, true);
		}

		public void TrainSoldier(int buildId , bool isStart )
		{
			// Queued like the scene events, but it never changes the status.
			AddProduction(()=>
			              {
							objManager.TrainSoldier( buildId,isStart);
							return;
						});
		}

		/// <summary>
		/// 建物建築時のコールバック
		/// </summary>
		/// <param name="param">Parameter.</param>
		public void OnConstructionCallback(List<object> param)
		{
			// Picking stays disabled from now until CreateBuilding calls afterCallback.
			IsPickObjectEnable	= false;

			AddProduction(() =>
				{
					// MoveBuilding keeps Update from running further queued actions while the
					// building is placed.
					ChangeState(Status.MoveBuilding);
					//追加購入の建物または通常建設
					if (param[0] is IMyBuildingItem)
					{
						// An IMyBuildingItem is created with isNew true and without a position.
						IMyBuildingItem buildData = (IMyBuildingItem)param[0];
						objManager.CreateBuilding(buildData.Building,
					                          isNew: true,
					                          afterCallback: () =>
					                          {
							IsPickObjectEnable	= true;
						}
						);
					}
					//施設賃貸
					else if (param[0] is IBuildingClassData)
					{
						// An IBuildingClassData is created with isNew false. param[1] and param[2]
						// are optional coordinates and must hold boxed ints for the casts; with
						// param.Count of 2, x is taken and y is passed as an empty int?.
						IBuildingClassData buildData = (IBuildingClassData)param[0];
						objManager.CreateBuilding(buildData,
							isNew:false,
					                          afterCallback: () =>
					                          {
							IsPickObjectEnable	= true;
						},
						x:param.Count > 1 ? (int?)param[1]:new int?(),
						y:param.Count > 2 ? (int?)param[2]:new int?());
					}
				}
			);
		}

		public void SetProductionChangeCivilization(int beforeAge)
		{
			AddProduction(() =>
			{
				// 文明をタッチさせないようにする
				DisableAllGui();
				ChangeState(Status.Event);
				UISceneManager.Instance.ResourcesUI.RefreshLabels();

				CloudEffectCtrl cloudCtrl = gameObject.AddComponent<CloudEffectCtrl>();
				// ObjectManager.ChangeCivilization runs in the first cloud play's callback. The
				// completion banner, GUI restore and status return to Home run in the second
				// play's callback.
				cloudCtrl.Play(2, cameraTransition, ()=>
				{
					objManager.ChangeCivilization();
					cloudCtrl.Play(1, cameraTransition, ()=>
					{
						NotificationBanner.Show(DMUtility.GetDicMappedString("CIVILIZATION_DIALOG_CHANGE_COMPLETE"));
						UISceneManager.Instance.ResourcesUI.ChangeCivilizationEffect();
						EnableAllGui();
						ChangeState(Status.Home);
						// The BGM call receives beforeAge as captured when the action was queued.
						Util.PlayBGM(beforeAge);
					});
				});
			});
		}

		public void SetProductionAgeEvolve(System.Action processFinishCallback)
		{
			AddProduction(() =>
			{
				// 文明をタッチさせないようにする
				DisableAllGui();
				ChangeState(Status.Event);

				// processFinishCallback is invoked without a null check, so callers must pass a
				// non-null action.
				objManager.StartAgeEvoEvent(()=>
				{
					EnableAllGui();
					ChangeState(Status.Home);
					processFinishCallback();
				});
			});

		}

		public void SetProductionCivilizationUnlock(int civilizationID, System.Action processFinishCallback)
		{
			// The civilization is looked up when this is called. Without a match nothing is queued
			// and processFinishCallback never runs; break queues at most one action.
			IList<ICivilization> civList = Model.Instance.D.City.PlayerCivilization.GetPlayerCivilizationList();
            foreach (ICivilization civ in civList)
            {
                if ( civ.CivilizationID != civilizationID ){
					continue;
				}

				AddProduction(()=>
				{
					ChangeState(Status.Event);
					CivilizationUnlockEffect itemule = CivilizationUnlockEffectSpawner.Spawn();
					itemule.Setup(civ);
					// The status returns to Home only when the unlock effect is unspawned, after
					// the optional callback.
					itemule.HandleUnspawn += () => {
						if(processFinishCallback!=null){
							processFinishCallback();
						}

						ChangeState(Status.Home);
					};
				});
				break;
            }

		}

		public void SetProductionCivilizationLevelUp(CivilLevelUpParam param)
		{
			// When the level did not change, the stored level-up flag is cleared and nothing is
			// queued.
			if(param.Level.Before == param.Level.After){
				PlayerPrefs.SetString(PrefKey.PLAY_CIVILIZATIOM_LEVELUP, null);
				PlayerPrefs.Save();
				return;
			}
			AddProduction(()=>
			              {
				ChangeState(Status.Event);

				//チュートリアル文明レベルアップ後、テクノロジー研究開始表示判定
				if(Model.Instance.D.PlayerService.IsReadyTechnologyTutorial){
					Model.Instance.D.PersonData.TechnologyTutorialProgress = TechnologyTutorialProgress.Started;
					Model.Instance.TutorialModel.UpdateProgress();
				}

				// In the queued case the flag is cleared only when the action actually runs.
				PlayerPrefs.SetString(PrefKey.PLAY_CIVILIZATIOM_LEVELUP, null);
				PlayerPrefs.Save();
				LevelUp.CivilLevelUpUI.Show(Daughters.CategoryEnum.Home,(ctrl) =>
				{
					ctrl.Initialize(param);
					// Status stays Event, blocking the queue and input, until the player presses
					// Next on the level-up screen.
					ctrl.HandleNextButton += () =>
					{
						IsPickObjectEnable	= true;
						HomeTopUI.ButtonEnable(true);
						UISceneManager.Instance.ResourcesUI.SetEnable(true);
						if (!Model.Instance.TutorialModel.IsEndTutorialProgress) {
							TutorialUI.Show(EndTutorial);
						}
						ChangeState(Status.Home);
					};
				}, UISceneAttributes.Overlay);
			});
		}

		public void SetProductionObjectiveClear(IList<PersonObjective> addList )
		{
			// A null or empty list queues nothing.
			if(addList == null || addList.Count == 0){
				return;
			}

			AddProduction(()=>
			              {
				// 文明をタッチさせないようにする
				DisableAllGui();
				ChangeState(Status.Event);
				ObjectiveClearEffect.Show(addList,()=>
				{
					EnableAllGui();
					ChangeState(Status.Home);
				});
			});
		}

		// 建物選択時のコールバック
		public void SelectBuliding(BuildingObject buildingObj , IBuilding buildData)
		{
			// If a building is already selected, ChangeState returns early and the reset of
			// selectBuildingObject is skipped; the new selection simply replaces the old one.
			ChangeState(Status.SelectBuilding);
			selectBuildingObject = buildingObj;
			// The camera target is the model's local position plus the building's CenterOffset.
			cameraCtrl.MoveForTarget(buildingObj.ModelObject.transform.localPosition + buildingObj.CenterOffset, 200);
			HomeBuildMenuUI.Preload(buildingObj.BuildData.BuildingCategory);
			{
				UISceneManager.Instance.AddScreen("Prefabs/SceneHome/UI/BuildMenu/BuildMenuUI", new TransitionBottom(0.15f), CategoryEnum.Home, (go) =>
					{
						HomeBuildMenuUI buildMenu = go.GetComponent<HomeBuildMenuUI>();
						buildMenu.Setup(buildingObj);

						// Resource producers start the max-resource effect for their own resource;
						// every other category stops all of these effects.
						switch (buildData.BuildingCategory)
						{
						case BuildingCategory.produce_resource_food:
							UISceneManager.Instance.ResourcesUI.ResourceMaxEffectJudgePlay(HeaderUI.RefreshType.Food);
							break;
						case BuildingCategory.produce_resource_wood:
							UISceneManager.Instance.ResourcesUI.ResourceMaxEffectJudgePlay(HeaderUI.RefreshType.Wood);
							break;
						case BuildingCategory.produce_resource_stone:
							UISceneManager.Instance.ResourcesUI.ResourceMaxEffectJudgePlay(HeaderUI.RefreshType.Stone);
							break;
						case BuildingCategory.produce_resource_gold:
							UISceneManager.Instance.ResourcesUI.ResourceMaxEffectJudgePlay(HeaderUI.RefreshType.Gold);
							break;
						default:
							UISceneManager.Instance.ResourcesUI.ResourceMaxEffectStop(HeaderUI.RefreshType.All);
							break;
						}
					});
			}
		}

		// 建物建築開放時のコールバック
		public void ReleaseBuliding()
		{
			// ChangeState already stops the effects and clears the selection when leaving
			// SelectBuilding; the lines below repeat this for any other previous state.
			ChangeState(Status.Home);
			UISceneManager.Instance.ResourcesUI.ResourceMaxEffectStop(HeaderUI.RefreshType.All);
			UISceneManager.Instance.RemoveScreen();
			FindObjectOfType<BuildingManager>().BuildGuide.Hide();
			selectBuildingObject = null;
		}

		public bool CanReceiveInput()
		{
			// Input is refused while the opening fade or a scene event runs, and whenever the UI
			// scene manager is not idle.
			if ( currentStatus == Status.StartHomeEvent || currentStatus == Status.Event ){
				return false;
			}
			if ( UISceneManager.Instance.State != UISceneManager.StateEnum.Idle ){
				return false;
			}
			return true;
		}
		/// <summary>
		/// 学ぶチュートリアルですべてのイベントを終了させ、最下層UISceneまで戻った後に画面を暗転する
		/// チュートリアル表示処理ではないため、PlayerPrefsに状態保存を行わず、Modelの状態は初期状態のままとする
		/// </summary>
		public void EndTutorial()
		{
			// The screens are removed first; WaitBackHome then polls until the root screen is
			// current.
			if (UISceneManager.Instance.Current != UISceneManager.Instance.Root)
			{
				UISceneManager.Instance.RemoveUntilRoot();
			}
			Game.Instance.Launcher.Launch(WaitBackHome());
		}
		#endregion public methods

		#region private methods

		/// <summary>
		/// Pres the start.
		/// </summary>
		void PreStart()
		{
			ChangeState(Status.PreStart);

			mainCamera = Camera.main;
			cameraCtrl = mainCamera.GetComponent<HomeCamera>();

			SoundManager.Instance.SetDistanceLevel(cameraCtrl.DefaultDistance, cameraCtrl.MinDistance, cameraCtrl.MaxDistance);
			SoundManager.Instance.SetListenerDistance (SoundManager.HOME_LISTENER_DISTANCE);
			SoundManager.Instance.SetTownSoundLevel (true);
			// ObjectManager is added here, and Init waits for its IsInitComp before building
			// anything.
			objManager = gameObject.AddComponent<ObjectManager>();

			world.SetActive(true);

			StartCoroutine(Init());
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private IEnumerator Init()
		{
			var weof = new WaitForEndOfFrame();
			while (!objManager.IsInitComp)
			{
				yield return weof;
			}

			CreateLandscape();
			yield return weof;

			// 視線ディフュージョン
			eyeSight = ResourceManager.Spawn("Prefabs/SceneHome/HomeEyeSight", null, CategoryEnum.Home);
			yield return weof;

			// Defaults to the town centre found by Util. When otherCity is set, its first
			// town_center building overrides that position.
			IOtherBuilding townCenter = Util.SearchTownCenter();
			int townCenterX = townCenter.X;
			int townCenterY = townCenter.Y;

			if (otherCity != null)
			{
				IList<int> ids = otherCity.GetBuildingIds();
				foreach (int id in ids)
				{
					IOtherBuilding buildData = otherCity.GetBuilding(id);
					if (buildData.BuildingCategory == BuildingCategory.town_center)
					{
						townCenterX = buildData.X;
						townCenterY = buildData.Y;
						break;
					}
				}
			}

			// For Center
			cameraCtrl.MoveForTarget(Util.ConvTileToWorldPos(townCenterX + 2, townCenterY + 2), 0);
			yield return weof;

			homeLoader.HideLoadingScreen();
			NGUIToolsAOE.GetUIRoot().AddComponent<UIHomeScene>();

			GraphicsQualityController.ApplyGraphicsQuality();

			// StartHomeEvent blocks input through CanReceiveInput until the cloud callback
			// switches to Home.
			ChangeState(Status.StartHomeEvent);
			objManager.StartUp();
			objManager.InitWorker();

			AOEPathFinder.Instance.UpdateScan( AOEPathFinder.SceneType.Home );

			UISceneManager.Instance.ResourcesUI.DirectRefreshLabels();

			CloudEffectCtrl cloudCtrl = gameObject.AddComponent<CloudEffectCtrl>();
			cloudCtrl.Play(1, cameraTransition, ()=>
			               {
					ChangeState(Status.Home);
					UISceneManager.Instance.ResourcesUI.SetEnable(true);

					if ( IsMyHome ){
						HomeTopUI.Show();
					}
					if (!Model.Instance.TutorialModel.IsEndTutorialProgress) {
						TutorialUI.Show(EndTutorial);
					}
				}
			);

			// バトルから来た場合はすべてアンロードする
			if ( Game.Instance.PrevSceneName == SceneName.Battle ){
				SoundManager.UnloadAllBank();
			}

			// Play SE：　街移動
			SoundManager.Instance.PlaySE("Play_SE_CITY_TRANSISION");

			// BGM再生
			Util.PlayBGM();
		}

		void CreateLandscape()
		{
			string bundle;
			// The Invalid mode logs an error and falls back to the same low-quality bundle as Fast
			// and any unlisted mode.
			switch(DeviceInfo.Instance.GraphicsQualityMode)
			{
				case GraphicsQualityController.GraphicsQuality.Standard:
					bundle = "landscape-home.unity3d|landscape";
					break;
				case GraphicsQualityController.GraphicsQuality.Invalid:
					Debug.LogError("GraphicsQualityMode is invalid");
					bundle = "landscape-home-lowquality.unity3d|landscape";
					break;
				case GraphicsQualityController.GraphicsQuality.Fast:
				default:
					bundle = "landscape-home-lowquality.unity3d|landscape";
					break;
			}
			// レジストされているものに対して、ロード済みでないのならばロードをかける
			var bundleName = Utility.GetAssetBundleName(bundle);

			// A synchronous load is requested only when the bundle is not already reserved and its
			// bundle name is registered with ResourceManager.
			if( !ResourceManager.ReserveIfContains(bundle) && ResourceManager.Contains(bundleName))
			{
				ResourceManager.AddLoadRequest(bundle, PriorityEnum.Synchronous);
			}

			landscape = ResourceManager.Spawn(bundle, transform, CategoryEnum.Default);
			landscape.transform.localPosition = new Vector3(120.0f, -0.1f, 120.0f);
			Utility.SetLayerRecursively(landscape, LayerConst.Field);
			// The landscape is parented under world, which PreStart has already activated.
			landscape.transform.parent = world.transform;
		}

		private void AddProduction(System.Action production)
		{
			if (productionQueue == null)
			{
				productionQueue = new Queue<System.Action>();
			}
			productionQueue.Enqueue(production);
		}

		private void ChangeState(Status newStatus)
		{
			// Setting the current status again is a no-op, so the side effects below run once per
			// real transition.
			if ( currentStatus == newStatus ){
				return;
			}

			prevStatus = currentStatus;
			currentStatus = newStatus;

			// Leaving SelectBuilding always drops the selection and stops the resource max
			// effects.
			if ( prevStatus == Status.SelectBuilding ){
				UISceneManager.Instance.ResourcesUI.ResourceMaxEffectStop(HeaderUI.RefreshType.All);
				selectBuildingObject = null;
			}


			if ( currentStatus == Status.Home ){
				eventManager.CheckEventPlayerCivilization();
			}
		}

		IEnumerator WaitBackHome()
		{
			// Polls at the end of each frame until the UI scene manager is back at its root
			// screen.
			while ((UISceneManager.Instance.Current != UISceneManager.Instance.Root))
			{
				yield return new WaitForEndOfFrame();
			}

			// Only a technology tutorial that was started is finished here. It re-enables picking
			// and the buttons and removes tutorial objects. In every other case the first heroes
			// are shown, whose button goes on to the clear screen.
			if (Model.Instance.D.PersonData.TechnologyTutorialProgress == TechnologyTutorialProgress.Started)
			{
				Instance.IsPickObjectEnable = true;
				HomeTopUI.ButtonEnable(true);
				HeaderUI Header = UISceneManager.Instance.ResourcesUI;
				Header.MenuButton.isEnabled = true;
				Header.CivButton.isEnabled = true;
				Model.Instance.D.PersonData.TechnologyTutorialProgress = TechnologyTutorialProgress.Finished;
				ResourceManager.KillByCategory(CategoryEnum.Tutorial);

			}
			else
			{
				HeroListScreen.ShowStartUp();
			}
		}
		#endregion private methods
	}
}

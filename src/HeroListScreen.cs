/*
 * Shows a hero browser: a circular, scrollable strip of hero cells, plus a large picture and a
 * status panel for the hero in the centre. Each static Show method picks a controller type and
 * runs a PreloadCommand behind the loading indicator. It then adds the screen and calls Setup<T>,
 * which builds the matching HeroListCtrlBase and resets the UI. When the screen shows,
 * OpenHeroSelect builds the cells through HeroListProtocol. After that, each recentring calls
 * OnCoverFlowCenter, which refreshes the status, page counter and arrows, and after a short delay
 * loads the hero picture with its effect. Update polls the controller every frame to keep the
 * buttons and the sell label in step. The static lastViewedHeroIndex carries the centred position
 * between these calls and between screen instances.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Sisters;
using Daughters;
using DataModel;
using System.Collections;


public class HeroListScreen : UISceneNode, IGuideObjectiveNode
{

	#region Class

	#region PreloadCommand

	/// <summary>
	/// Counts loads for the loading indicator. The required count grows as each request is queued,
	/// the done count grows in each load callback, and isDone holds when the two are equal. Before
	/// Process runs, a command built without isStartup already reads as done, because both counts
	/// are zero.
	/// </summary>
	class PreloadCommand : ILoadingIndicatorCommand
	{
		int required;
		int done;

		/// <summary>
		/// With isStartup, this also queues the texture of every hero in the pre-data hero list. It
		/// adds one to required per hero before the request is queued, so the indicator waits for
		/// those textures as well.
		/// </summary>
		public PreloadCommand (bool isStartup = false)
		{
			required = 0;
			if(isStartup){
				List<string> startupHeroSpritePaths = new List<string>();
				foreach(var item in Model.Instance.PreDataModel.HeroList){
					startupHeroSpritePaths.Add(item.SpriteName);
					required += 1;
				}
				List<string> startupHeroBundlePaths = DMUtility.HeroSpriteListToAssetBundlePathList(startupHeroSpritePaths);
				ResourceManager.AddLoadRequest <Texture2D>
				(
					startupHeroBundlePaths, 
					PriorityEnum.Asynchronous, 
					LifeTimeEnum.OnLevelChange, 
					(type, name) =>
					{
						this.done += 1 ;
					}
				);
			}
		}

		/// <summary>
		/// Completion is tested with equality, so each increment of required must be matched by
		/// exactly one callback that increments done.
		/// </summary>
		public bool isDone { get { return done == required; } }

		public void Process ()
		{
			// Required is raised before each request is queued. A callback that fires at once
			// therefore cannot let done match a total that is still too low.
			required += 3; // hero背景 effectで使う画像
			ResourceManager.AddLoadRequest<Texture2D>
			(
				new List<string>(){
					"ui-background.unity3d|bg-window-hero",
					"ui-bg-hero-shine.unity3d|ui-bg-hero-shine",
					"ui-bg-smoke.unity3d|ui-bg-smoke"
				}, 
				PriorityEnum.Asynchronous, 
				LifeTimeEnum.OnLevelChange, 
				LoadComplete
			);

			List<string> paths = new List<string> {
				DMUtility.HeroThumbnailToAssetBundle("0",true), // 中央ヒーローのサムネイル差分アニメ（丸枠）
				DMUtility.HeroThumbnailToAssetBundle("101",true)// 左右ヒーローのサムネイル差分アニメ（1マス外の四角）
			};
			// Required grows by the list's count, so adding or removing a path here keeps the
			// total correct without editing a number.
			required += paths.Count;
			ResourceManager.AddLoadRequest<GameObject>
			(
				paths,
				PriorityEnum.Asynchronous,
				LifeTimeEnum.OnLevelChange,
				LoadComplete
			);

			// An atlas the resource manager already holds is reserved instead of loaded, and only
			// a fresh load counts toward required. The fresh load's callback also caches the
			// UIAtlas in the static field that GetAtlas reads.
			if(!ResourceManager.ReserveIfContains(CommonAtlasPath))
			{
				required += 1;
				ResourceManager.AddLoadRequest<GameObject>
				(
					CommonAtlasPath, 
					PriorityEnum.Synchronous, 
					LifeTimeEnum.OnLevelChange, 
					(type, name) =>
					{
						GameObject go = ResourceManager.Get<GameObject>(name, CategoryEnum.Default);
						commonAtlas = go.GetComponent<UIAtlas>();
						done += 1 ;
					}
				);
			}

			if(!ResourceManager.ReserveIfContains(DeckAtlasPath))
			{
				required += 1;
				ResourceManager.AddLoadRequest<GameObject>
				(
					DeckAtlasPath, 
					PriorityEnum.Synchronous, 
					LifeTimeEnum.OnLevelChange, 
					(type, name) =>
					{
						GameObject go = ResourceManager.Get<GameObject>(name, CategoryEnum.Default);
						deckAtlas = go.GetComponent<UIAtlas>();
						done += 1 ;
					}
				);
			}
			// The same reserve-or-load pattern is applied to the empty-list notification prefab,
			// which OpenHeroSelect later spawns under the screen.
			if(!ResourceManager.ReserveIfContains(EmptyListNotificationPath))
			{
				required += 1;
				ResourceManager.AddLoadRequest(
					EmptyListNotificationPath, 
					PriorityEnum.Synchronous, 
					LifeTimeEnum.OnLevelChange, 
					LoadComplete
				);
			}
			IList<string> skillBalloonPathList = CommonBalloonBase.GetPartsPrefabPathList<HeroSkillBalloon>();
			// The balloon parts list can have any length. Required grows by its count, so an empty
			// list adds nothing to wait for.
			required += skillBalloonPathList.Count;
			ResourceManager.AddLoadRequest(
				skillBalloonPathList,
				PriorityEnum.Synchronous, 
				LifeTimeEnum.OnLevelChange,
				LoadComplete
			);
			// Both HeroListEfPaths entries add only one to required, matching the single increment
			// in the Load callback.
			required += 1;
			EffectManager.Instance.Load(HeroListEfPaths, CategoryEnum.Deck, loader =>
			{
			    this.done += 1;
			});
		}

		/// <summary>
		/// Shared callback for requests whose result needs no further handling beyond being
		/// counted.
		/// </summary>
		void LoadComplete (System.Type type, string name)
		{
			this.done += 1 ;
		}
	}

	#endregion

	/// <summary>
	/// Feeds the UIJITCircularContent. CellAt spawns a pooled cell for an index on demand and
	/// Retire unspawns it. The cellList tracks only the cells that are currently alive, so the
	/// lookups below find nothing for indexes that are not spawned.
	/// </summary>
	class HeroListProtocol : JITContentProtocol
	{
		public List<UIWidget> CellList { get { return this.cellList; } } List<UIWidget> cellList = new List<UIWidget>();
		

		Transform container;
		IList<IHero> heroes;
		HeroListCtrlBase ctlBase;
		public Action<int> onCellClick;

		public HeroListProtocol (IList<IHero> heroes, Transform container, HeroListCtrlBase ctlBase, Action<int> onCellClick)
		{
			this.heroes = heroes;
			this.container = container;
			this.onCellClick = onCellClick;
			this.ctlBase = ctlBase;
		}
		public override UIWidget CellAt (int index)
		{
			// Indexes outside the list return null instead of throwing; with 5 heroes, both -1 and
			// 5 give null. Each spawned cell gets its index, its hero and the click callback, and
			// is recorded in cellList.
			if(index < 0 || this.Len <= index) return null;
			var obj = ResourceManager.Spawn("Prefabs/Deck/HeroListCell", this.container, CategoryEnum.Deck, true);
			var cell = obj.GetComponent<HeroListCell>();
			cell.Index = index;
			cell.Setup(this.heroes[index], ctlBase, onCellClick);
			var widget = obj.GetComponent<UIWidget>();
			cellList.Add(widget);
			return widget;
		}

		public override int Len {
			get { return this.heroes.Count; }
		}

		public override void Retire (UIWidget cell)
		{
			// The cell is removed from cellList before it is unspawned, so lookups never return a
			// cell that has gone back to the pool.
			cellList.Remove(cell);
			ResourceManager.Unspawn(cell.gameObject);
		}

		public UIWidget GetCellWidget(int index)
		{
			// Returns null when the cell for the index is not spawned. The arrow handlers check
			// for that before recentring.
			return cellList.Find(c => c.GetComponent<HeroListCell>().Index == index);
		}

		public HeroListCell GetHeroListCell(int index)
		{
			// Precondition: the cell for the index must be spawned, because the found widget is
			// used directly.
			return cellList.Find(c => c.GetComponent<HeroListCell>().Index == index).GetComponent<HeroListCell>();
		}
		
		/// <summary>
		/// CellのHero情報から検索
		/// </summary>
		public HeroListCell GetHeroListCell(IHero h)
		{
			// Matches on person_hero_id rather than by reference, so a fresh hero object taken
			// from DeckService still finds the cell showing the older object. The cell must be
			// spawned.
			return cellList.Find(c => c.GetComponent<HeroListCell>().Hero.person_hero_id == h.person_hero_id).GetComponent<HeroListCell>();
		}
		
		/// <summary>
		/// 画面を出したときなどの初期化
		/// </summary>
		public void InitializationHeroListCell()
		{
			foreach (var item in this.CellList) {
				item.GetComponent<HeroListCell>().SellIconActive(false);
			}
		}

		public void HeroListCellGrayOut(HeroListCtrlBase ctl)
		{
			foreach (var item in this.CellList) {
				// Each live cell decides its own grey-out from the controller passed in. Cells
				// spawned later get the controller through Setup instead.
				item.GetComponent<HeroListCell>().ThumbnailGrayOut(ctl);
			}
		}

	}

	#endregion


	#region Serialize

	[SerializeField]
	Transform SupportingFunction;

	[SerializeField]
	Color ListBgColor;

	[SerializeField]
	Color SellBgColor;

	[SerializeField]
	UITextureBackground background;

	[SerializeField]
	UISprite whiteBG;

	/// <summary>
	/// BGChange gives every sprite here the same atlas and sprite name, switching between the sell
	/// look and the list look.
	/// </summary>
	[SerializeField]
	UISprite[] overlayHeroBG;

	[SerializeField]
	UITextureAdvance heroTexture;

	[SerializeField]
	UIButtonAOE btnArrowLeft;
	
	[SerializeField]
	UIButtonAOE btnArrowRight;

	[SerializeField]
	UILabel centerTitleLabel;

	[SerializeField]
	GameObject goSellSP;

	[SerializeField]
	UILabel sellSPLabel;

	[SerializeField]
	GameObject sortButton;

	[SerializeField]
	UISprite sortButtonSprite;

	/// <summary>
	/// UpdateSortSelectedSprite fills these in reverse order of the sort contents. The same array
	/// is also handed to PersonHeroListCtrl.
	/// </summary>
	[SerializeField]
	UISprite[] sortSelectedSprite;

	[SerializeField]
	UILocalizeAOE sortButtonLabel;

	[SerializeField]
	UIButtonAOE leftButton;

	[SerializeField]
	UISprite leftButtonSprite;

	[SerializeField]
	UILocalizeAOE leftButtonLabel;
	
	[SerializeField]
	UIButtonAOE rightButton;
	
	[SerializeField]
	UISprite rightButtonSprite;
	
	[SerializeField]
	UILocalizeAOE rightButtonLabel;

	[SerializeField]
	UILabel rotateCountLabel;

	[SerializeField]
	GameObject goSmoke; 

	/// <summary>
	/// In Setup, every texture here receives the same smoke bitmap that PreloadCommand queued.
	/// </summary>
	[SerializeField]
	UITexture[] smoke;

	/// <summary>
	/// ResetUI hides this button, and Setup shows it again for every controller except the avatar
	/// selection one.
	/// </summary>
	[SerializeField]
	GameObject detailButton;

	#region Status部分

	[SerializeField] 
	GameObject goStatus;
	
	[SerializeField]
	UILabel nameLabel;
	
	[SerializeField]
	UILabel level;	

	[SerializeField]
	UILabel enhance;

	[SerializeField]
	UILabel soldierNum;

	[SerializeField]
	UISprite civiIcon;

	[SerializeField]
	UIGrid boostTargetIconGrid;

	[SerializeField]
	GameObject boostTargetMilitiaIcon;

	[SerializeField]
	GameObject boostTargetSpearManIcon;

	[SerializeField]
	GameObject boostTargetCavalryIcon;

	[SerializeField]
	GameObject boostTargetArcherIcon;

	[SerializeField]
	UILabel skillName;

	[SerializeField]
	UISprite skillIcon;

	[SerializeField]
	UISprite skillIconFrame;
	
	[SerializeField]
	UISprite skillButtonIcon;

	[SerializeField]
	UISmartGrid rarityGrid;

	/// <summary>
	/// ShowStatus shows the first Rarity entries and hides the rest.
	/// </summary>
	[SerializeField]
	GameObject[] goRarities;

	[SerializeField]
	GameObject goBonus1;

	[SerializeField]
	GameObject goBonus2;

	[SerializeField]
	GameObject goBonus3;

	[SerializeField]
	UISprite bonus1Sprite;

	[SerializeField]
	UISprite bonus2Sprite;

	[SerializeField]
	UISprite bonus3Sprite;

	[SerializeField]
	UILabel bonusParam1;

	[SerializeField]
	UILabel bonusParam2;

	[SerializeField]
	UILabel bonusParam3;

	[SerializeField]
	UILabel heroSellSP;

	/// <summary>
	/// Shown only while the controller is in sell mode, together with the price in heroSellSP.
	/// </summary>
	[SerializeField]
	GameObject heroSellLabelArea;

	[SerializeField]
	UITable sellSpTable;

	[SerializeField]
	GameObject levelMax;

	/// <summary>
	/// Handed to PersonHeroListCtrl in Setup, which writes the total sell value into it.
	/// </summary>
	[SerializeField]
	UILabel totalheroSellSP;

	#endregion

	[SerializeField]
	UIJITCircularContent circularContent;

	[SerializeField]
	UICircularScrollViewMod scrollView;

	#endregion


	#region Readonly

	/// <summary>
	/// Offset passed to ShowHeroSkill, with the skill button icon as the anchor.
	/// </summary>
	readonly Vector3 SkillBalloonOffset = new Vector3(0, 32, 0);

	#endregion 
	#region Constants

	const string CommonAtlasPath = "Prefabs/Atlas/ui-CommonAtlas";
	const string DeckAtlasPath = "Prefabs/Atlas/ui-DeckAtlas";
	const string EmptyListNotificationPath = "Prefabs/Common/UI/EmptyListNotification";
	const string BgSelSellSprite = "overlay-hero-sell";
	const string BgSelListSprite = "overlay-hero-list";

	/// <summary>
	/// Entry 0 is the effect played on the large hero picture, and entry 1 is the thumbnail effect
	/// played at the screen origin. PreloadCommand loads both.
	/// </summary>
	public static List<string> HeroListEfPaths = new List <string>(){ "Tmp/effect/HeroList/hero001_prefab", "Tmp/effect/HeroList/hero002_prefab"};
	/// <summary>
	/// Static, so it outlives a single screen. OpenHeroSelect treats any value of 0 or below as
	/// "start at the controller's base hero".
	/// </summary>
	private static int lastViewedHeroIndex = 0;
	/// <summary>
	/// The smoke tween moves to x = -1280 over 30 seconds and restarts from the beginning without
	/// end.
	/// </summary>
	private static Vector3 smokeAnimEndPos = new Vector3(-1280, 0, 0);

	#endregion Constants

	#region Fields

	/// <summary>
	/// Copied from the controller in Setup and exposed through Name and Attributes.
	/// </summary>
	string titleName;
	UISceneAttributes uiAttributes;
	
	/// <summary>
	/// Holds the last key applied to each button, so the update methods rebuild a button only when
	/// the controller's key changes. ResetUI sets them to null to force a rebuild.
	/// </summary>
	string leftButtonKey;
	string rightButtonKey;

	HeroListCtrlBase listCtrl;

	GoTween currentSmokeAnim;

	UIWidget emptyRoot;
	EmptyListNotification emptyNotification;

	/// <summary>
	/// Set by OpenHeroSelect and cleared by Setup and CloseHeroSelect. Update, CenterHeroCheack and
	/// OnCoverFlowCenter do nothing while it is false.
	/// </summary>
	bool isAlreadySetUp;

	/// <summary>
	/// The skill balloon opened by StatusSkillClick. CloseBalloonIfExist closes it and sets this
	/// back to null.
	/// </summary>
	HeroSkillBalloon balloon;

	#endregion Fields

	#region Static

	/// <summary>
	/// Shared across instances. These are filled by PreloadCommand's load callbacks or lazily by
	/// GetAtlas.
	/// </summary>
	static UIAtlas commonAtlas;
	static UIAtlas deckAtlas;


	#endregion


	public override string Name
	{
		get { return titleName; }
	}

	public override UISceneAttributes Attributes
	{
		get { return uiAttributes; }
	}


	#region Methods

	#region Static

	public static void ShowStartUp ()
	{
		lastViewedHeroIndex = 0;
		// Passes true, so the preload also waits for every startup hero's texture.
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(new PreloadCommand (true), () =>
		{
			UISceneManager.Instance.AddScreen ("Prefabs/Deck/HeroListScreen", new TransitionFade (), CategoryEnum.Deck, 
			                                   go => go.GetComponent<HeroListScreen>().Setup<StartUpCtrl> ());
		}, true);
	}

	public static void ShowHeroList ()
	{
		lastViewedHeroIndex = 0;
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(new PreloadCommand (), () =>
		                                                       {
			UISceneManager.Instance.AddScreen ("Prefabs/Deck/HeroListScreen", new TransitionFade (), CategoryEnum.Deck, 
				go => go.GetComponent<HeroListScreen>().Setup<PersonHeroListCtrl> ());
		}, true);
	}

	public static void ShowDeckHeroList (int deckIndex, int memberIndex, bool showResourceUI)
	{
		// Only this entry point sets -1 and uses a black-to-white fade. Setup unpacks the
		// arguments by position and casts them back, so the order deckIndex, memberIndex,
		// showResourceUI and their types must stay as they are.
		lastViewedHeroIndex = -1;
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(new PreloadCommand (), () =>
		                                                       {
			UISceneManager.Instance.AddScreen ("Prefabs/Deck/HeroListScreen", new TransitionFade (Color.black, Color.white), CategoryEnum.Deck, 
				go => go.GetComponent<HeroListScreen>().Setup<DeckHeroSelectCtrl> (deckIndex, memberIndex, showResourceUI));
		}, true);
	}

	public static void ShowAvatarSelect (Action<OtherPerson> callback)
	{
		lastViewedHeroIndex = 0;
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(new PreloadCommand (), () =>
		{
			// Unlike the other entry points, avatar selection is added under the Profile category.
			UISceneManager.Instance.AddScreen("Prefabs/Deck/HeroListScreen", new TransitionFade(), CategoryEnum.Profile,
			go => go.GetComponent<HeroListScreen>().Setup<AvatarHeroSelectCtrl>(callback));
		}, true);
	}

	public static void ShowEnchantHeroList ()
	{
		lastViewedHeroIndex = 0;
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(new PreloadCommand (), () =>
		{
			UISceneManager.Instance.AddScreen("Prefabs/Deck/HeroListScreen", new TransitionFade(), CategoryEnum.Deck,
			go => go.GetComponent<HeroListScreen>().Setup<EnchantHeroSelectCtrl>());
		}, true);
	}

	#endregion
	#region Update

	void Update ()
	{
		// Polling keeps the buttons and the sell label in step with controller state changed by
		// handlers such as LeftButtonClick. It stops while the screen is not set up or has no
		// controller.
		if(!this.isAlreadySetUp || listCtrl == null) return;
		// 表示更新があったときのみ更新処理
		UpdateLeftButton ();
		UpdateRightButton ();
		UpdateSellSPLabel ();
	}

	#endregion

	#region Setup

	#region ArgType

	public enum AtlasType
	{
		Common ,
		Deck, 
	}

	#endregion if

	[SerializeField]
	float effectLoadDelay = 0.2f;
	
	[SerializeField]
	float heroShowDuration = 1f;
	
	[SerializeField]
	float heroEffectHideDuration = 1f;

	public T Setup <T> (params object[] arg)
		where T : HeroListCtrlBase
	{
		// ResetUI does not read listCtrl, so it can run before the controller exists.
		this.ResetUI();

		var type = typeof(T);

		// Only the five listed controller types are built here. For any other T, no controller is
		// created, and the null check below throws when listCtrl is still unset.
		if(type == typeof(StartUpCtrl))
		{
			this.listCtrl = new StartUpCtrl();
		}
		else if(type == typeof(DeckHeroSelectCtrl))
		{
			this.listCtrl = new DeckHeroSelectCtrl((int)arg[0], (int)arg[1], (bool)arg[2]);
		}
		else if(type == typeof(PersonHeroListCtrl))
		{
			// The person list also gets the sort sprites, its initial sort, the total price label,
			// and SetCircularContent as the callback that rebuilds the strip when its filter mode
			// changes.
			this.listCtrl = new PersonHeroListCtrl(this.sortSelectedSprite);
			((PersonHeroListCtrl)this.listCtrl).InitializeSort ();
			((PersonHeroListCtrl)this.listCtrl).totalSellPLabel = this.totalheroSellSP;
			((PersonHeroListCtrl)this.listCtrl).filterModeChange = SetCircularContent;
		}
		else if(type == typeof(AvatarHeroSelectCtrl))
		{
			this.listCtrl = new AvatarHeroSelectCtrl(arg[0] as Action<OtherPerson>);
		}
		else if(type == typeof(EnchantHeroSelectCtrl))
		{
			this.listCtrl = new EnchantHeroSelectCtrl();
		}

		if(this.listCtrl == null) throw new UnityException("no initialized setting !! [HomeHorizontalListUI#Setup]");

		if(type != typeof(AvatarHeroSelectCtrl)) this.detailButton.SetActive(true);

		this.uiAttributes = listCtrl.Attributes;
		titleName = listCtrl.Name;

		lastViewedHeroIndex = 0;

		balloon = null;

		background.mainTexture = ResourceManager.Get<Texture2D>(listCtrl.BackgroundPath);
		
		// BGChange reads IsSellSPShow, so it must run after listCtrl is set.
		BGChange();

		// This key matches one of the three textures that PreloadCommand.Process queues.
		Texture2D smokeTexture = ResourceManager.Get<Texture2D>("ui-bg-smoke.unity3d|ui-bg-smoke");
		foreach (var item in this.smoke) {
			item.mainTexture = smokeTexture;
		}
						
		// Cleared so that the next OnShowing runs OpenHeroSelect in full.
		this.isAlreadySetUp = false;
		
		// Any drag stops the effects and the pending WaitLoad, so a picture does not appear for a
		// hero that is scrolling away.
		this.scrollView.onDragStarted = this.EffectHide;

		ResetSelectedIcons();

		// Clears the strip left from earlier use, so OpenHeroSelect builds a new protocol for the
		// new controller.
		if(this.circularContent != null && this.circularContent.proto != null)
		{
			this.circularContent.Empty();
			this.circularContent.proto = null;
		}
		
		return this.listCtrl as T;
	}

	#endregion

	#region Deactivate

	public override void OnUnspawn ()
	{
		// Runs when the screen returns to the pool. The strip is emptied, the controller is
		// disposed, and isHeroRecreate goes back to true so the next open rebuilds the cells.
		base.OnUnspawn ();
		this.circularContent.Empty();
		this.circularContent.proto = null;
		this.listCtrl.Dispose ();
		this.listCtrl = null;
		this.DestroySmoke();
		this.isHeroRecreate = true;
		ResetUI();
		AllEffectDispose();
	}

	#endregion

	#region Button events

	#region Common

	public void LeftArrowClick()
	{
		if(null == this.circularContent ||
			btnArrowLeft.bright == false) return;
		var proto = this.circularContent.proto as HeroListProtocol;
		// Steps from the cell nearest the picking point, not from lastViewedHeroIndex. It returns
		// without moving when the neighbouring cell is not spawned.
		int nextIndex =  this.CenterCellIndex(this.circularContent.PickingPoint()) - 1;
		if(nextIndex < 0) return;
		var nextCell = proto.GetCellWidget(nextIndex);
		if(nextCell == null) return;

		this.EffectHide();
		this.circularContent.Recenter(nextCell);
	}

	public void RightArrowClick()
	{
		if(null == this.circularContent ||
			btnArrowRight.bright == false) return;
		var proto = this.circularContent.proto as HeroListProtocol;
		int nextIndex =this.CenterCellIndex(this.circularContent.PickingPoint()) + 1;
		// The upper bound is the hero count; with 8 heroes, a centred index of 7 gives 8 and the
		// method returns.
		if(nextIndex >= this.listCtrl.GetHeroes().Count) return;

		var nextCell = proto.GetCellWidget(nextIndex);
		if(nextCell == null) return;

		this.EffectHide();
		this.circularContent.Recenter(nextCell);
	}

	int CenterCellIndex (Vector3 pickingPoint)
	{
		// Picks the nearest active cell by squared distance, which orders cells the same way as
		// true distance without a square root. It returns the cell's stored Index, not its
		// position in cellList, and returns 0 when no cell is active. For example, squared
		// distances 4, 1 and 9 choose the second cell.
		int mostCloseIndex = 0;
		float minimumDistance = float.MaxValue;
		var proto = this.circularContent.proto as HeroListProtocol;
		for (int l = 0; l < proto.CellList.Count; l++) {
			var current = proto.CellList [l].transform;
			if (!current.gameObject.activeInHierarchy) continue;
			var distance = Vector3.SqrMagnitude (current.position - pickingPoint);
			if (distance < minimumDistance) {
				minimumDistance = distance;
				mostCloseIndex = current.GetComponent <HeroListCell>().Index;
			}
		}
		return mostCloseIndex;
	}

	public void SortButtonClick()
	{
		// Clicks on a hidden sort button are ignored.
		if(!this.sortButton.activeSelf) return;
		SortDialog.Show(this.OnSortContentDecide, this.listCtrl.CreateSortDialogContents());

	}

	public void OnSortContentDecide(SortDialog.SelectedResult result)
	{
		this.listCtrl.OnSortContentDecide(result);
		UpdateSortSelectedSprite(listCtrl.SortSelectedParam);

		// After a sort, the view restarts at the first hero. The counter reads 1 of total, for
		// example FormatPageIndex(1, 12) for 12 heroes, or 0 of 0 for an empty list, and
		// SetCircularContent then rebuilds the strip.
		lastViewedHeroIndex = 0;

		this.listCtrl.UpdateHeroList();
		if(this.rotateCountLabel.gameObject.activeSelf)
		{
			int total_hero = this.listCtrl.GetHeroes().Count;
			if(total_hero > 0)
			{
				this.rotateCountLabel.text = Utility.FormatPageIndex(1, total_hero);
			}
			else
			{
				this.rotateCountLabel.text = Utility.FormatPageIndex(0, 0);
			}
		}

		SetCircularContent();
	}
	
	public void StatusSkillClick ()
	{
		// Uses the hero at lastViewedHeroIndex. The balloon object is deactivated while it is
		// reparented under the skill button icon and rescaled to one, then reactivated before
		// Open.
		var data = this.listCtrl.SelectInfo.GetHeroData(lastViewedHeroIndex);
		balloon = CommonBalloonBase.ShowHeroSkill(data.Hero.Skill, skillButtonIcon.transform, CommonBalloonBase.ArrowDirection.BottomRight, SkillBalloonOffset);
		var balloonObj = balloon.gameObject.GetComponentInParent<CommonBalloonBase>().gameObject;
		balloonObj.SetActive(false);
		balloonObj.transform.parent = skillButtonIcon.gameObject.transform;
		balloonObj.transform.localScale = Vector3.one;
		balloonObj.SetActive(true);
        balloon.Open();
	}

	public void OnHeroSelectClick ()
	{
		// The footer select button acts like a click on the centred cell.
		OnHeroClick(lastViewedHeroIndex);
	}

	public void StatusDetailClick ()
	{
		// Needs an idle scene manager and data for the centred hero.
		if(this.listCtrl.SelectInfo == null || this.listCtrl.SelectInfo.GetHeroData(lastViewedHeroIndex) == null) return;
		if(UISceneManager.Instance.State != UISceneManager.StateEnum.Idle) return;
		var data = this.listCtrl.SelectInfo.GetHeroData (lastViewedHeroIndex);
		if(!(this.listCtrl is AvatarHeroSelectCtrl))
		{
			// Clearing isHeroRecreate makes the next OpenHeroSelect keep the existing cells
			// instead of rebuilding them. Both effects are disposed before the detail screen
			// opens, and OnSellHero sets the flag back to true.
			isHeroRecreate = false;
			heroEffect.Dispose();
			thumbnailEffect.Dispose();
			HeroDetailScreen.ShowHeroDetail(data.Hero , this.listCtrl.HasDetailFooterButton, OnSellHero , OnEnchantHeroUpdate);
		}
	}

	public void LeftButtonClick ()
	{
		if(!this.leftButton.gameObject.activeSelf) return;
		// The controller switches its mode first. Then the sell label area, the centred hero's
		// price, the background and every live cell are refreshed to match the new mode.
		this.listCtrl.OnLeftButtonClick();
		var sellData = this.listCtrl.SelectInfo.GetHeroData(lastViewedHeroIndex);
		this.heroSellLabelArea.SetActive(this.listCtrl.IsSellSPShow);
		if(sellData != null)
		{
			IHero sellHero = sellData.Hero;
			this.heroSellSP.text = Model.Instance.D.DeckService.GetHeroByID(sellHero.person_hero_id).Price.ToString();
		}
		BGChange();
		(circularContent.proto as HeroListProtocol).InitializationHeroListCell();
		(circularContent.proto as HeroListProtocol).HeroListCellGrayOut(this.listCtrl);
	}

	public void RightButtonClick ()
	{
		if(!this.rightButton.gameObject.activeSelf) return;
		this.listCtrl.OnRightButtonClick();
		// For the person list, SetCircularContent is registered as sellFinished so the strip is
		// rebuilt once a sale completes.
		if(this.listCtrl is PersonHeroListCtrl)
		{
			var ctl = this.listCtrl as PersonHeroListCtrl;
			ctl.sellFinished = SetCircularContent;
		}
	}

	#endregion

	#region Heroをクリックしたときの処理

	public override void OnBackKey()
	{
		// An open skill balloon takes the back key first. Under the startup controller, the back
		// key shows a banner instead of leaving the screen.
		if(CloseBalloonIfExist()) return;

		if(listCtrl is StartUpCtrl)
		{
			ShowDisabledBackKeyBanner();
			return;
		}
		base.OnBackKey();
	}


	#endregion

	protected override void OnShowing()
	{
		base.OnShowing();
		// OpenHeroSelect must run first, because CenterHeroCheack returns early until
		// isAlreadySetUp is true.
		OpenHeroSelect();
		CenterHeroCheack();

	}

	protected override void OnHiding()
	{
		base.OnHiding();
		CloseHeroSelect();
		AllEffectDispose();
	}

	void ResetUI()
	{
		this.goStatus.SetActive(false);
		this.detailButton.SetActive(false);
		this.leftButton.gameObject.SetActive(false);
		this.rightButton.gameObject.SetActive(false);
		this.centerTitleLabel.gameObject.SetActive(false);
		this.sortButton.SetActive(false);
		this.goSellSP.SetActive(false);
		this.rotateCountLabel.gameObject.SetActive(false);
		// CenterHeroHide clears the picture's texture, so CenterHeroCheack skips until a hero
		// texture is shown again.
		this.CenterHeroHide();
		this.leftButtonKey = null;
		this.rightButtonKey = null;
	}

	#region Heroのcellが中央に来たときの判定

	void CenterHeroCheack ()
	{
		// Does nothing while a hero texture is loading, while no cells exist, or while the picture
		// has no texture.
		if(this.circularContent == null || this.circularContent.Cells.Count == 0 || this.heroTexture == null || this.heroTexture.mainTexture == null || !this.isAlreadySetUp || isHeroLoading) return;
		int index = this.CenterCellIndex(this.circularContent.PickingPoint());
		
		var heroData = this.listCtrl.SelectInfo.GetHeroData(index);
		// Detects a mismatch by comparing the shown texture's name with the centred hero's
		// SpriteName. On a mismatch it loads that hero at once, without the WaitLoad delay.
		if(this.heroTexture.mainTexture.name != heroData.Hero.SpriteName)
		{
			this.AddLoadHero(heroData.Hero);
			ShowStatus(heroData.Hero);
			lastViewedHeroIndex = index;
		}
		
		ArrowButtonSetBright();
	}

	void OpenHeroSelect ()
	{
		// Runs once per show. When isHeroRecreate is true it builds the whole strip; otherwise it
		// only reacquires the hero effect and keeps the cells from before.
		if(this.isAlreadySetUp) return;
		this.isAlreadySetUp = true;
		this.emptyNotification = ResourceManager.Spawn(EmptyListNotificationPath, this.transform, CategoryEnum.Deck, false).GetComponent<EmptyListNotification>();
		this.emptyRoot = this.GetComponent<UIWidget> ();

		GoTweenConfig goTweenConfig = new GoTweenConfig()
						.localPosition(smokeAnimEndPos)
						.setIterations(-1, GoLoopType.RestartFromBeginning);
		currentSmokeAnim = Go.to(goSmoke.transform, 30.0f, goTweenConfig);
		goSmoke.SetActive(true);

		if(isHeroRecreate)
		{
			this.listCtrl.SetUp(this.sellSPLabel, this.emptyNotification, this.emptyRoot);
			IList<IHero> heroes = this.listCtrl.GetHeroes();
			
			// 最後に見た場所に生成
			if(lastViewedHeroIndex <= 0)
			{
				// Starts at the controller's base hero when one exists. For example, a base hero
				// third in the list gives index 2.
				lastViewedHeroIndex = 0;
				IHero item = this.listCtrl.GetBaseHero();
				if(item != null)
				{
					lastViewedHeroIndex = heroes.IndexOf(item);
				}
			}
			
			this.circularContent.proto =new HeroListProtocol(this.listCtrl.GetHeroes(), this.circularContent.gameObject.transform, this.listCtrl, this.OnHeroClick);
			// OnCenter is assigned after Populate, so the initial population does not pass through
			// OnCoverFlowCenter.
			this.circularContent.Populate(lastViewedHeroIndex);
			this.circularContent.OnCenter = OnCoverFlowCenter;
			
			//Effect.
			heroEffect = EffectManager.Instance.Get(HeroListEfPaths).GetResource(HeroListEfPaths[0]);
			
			// Status最初に見たHero生成
			var heroData = this.listCtrl.SelectInfo.GetHeroData(lastViewedHeroIndex);
			if(heroData != null)
			{
				HeroTextureLoad(heroData.Hero);
				ShowStatus(heroData.Hero);
			}
			// arrowbutton setbright
			this.listCtrl.UpdateHeroList();
			ArrowButtonSetBright();
		}
		else
		{
			heroEffect = EffectManager.Instance.Get(HeroListEfPaths).GetResource(HeroListEfPaths[0]);
		}
		
		// center title
		if(!string.IsNullOrEmpty(this.listCtrl.CenterTitleText))
		{
			this.centerTitleLabel.gameObject.SetActive(true);
			this.centerTitleLabel.text = this.listCtrl.CenterTitleText;
		}
		else
		{
			this.centerTitleLabel.gameObject.SetActive(false);
		}
		
		// sort
		var sortItems = this.listCtrl.CreateSortDialogContents();
		if(sortItems != null && sortItems.Length > 0 )
		{
			this.sortButton.SetActive(true);
			this.sortButtonLabel.Key = this.listCtrl.SortButtonKey;
			this.sortButtonSprite.spriteName = this.listCtrl.SortButtonIconName;

			UpdateSortSelectedSprite (listCtrl.SortSelectedParam);
		}
		else
		{
			this.sortButton.SetActive(false);
		}
		UpdateLeftButton();

		UpdateRightButton();
		
		UpdateSellSPLabel();

		// The counter is 1-based; for example, index 2 of 10 heroes gives FormatPageIndex(3, 10).
		this.rotateCountLabel.text = Utility.FormatPageIndex(lastViewedHeroIndex + 1, this.listCtrl.GetHeroes().Count);
		this.rotateCountLabel.gameObject.SetActive(true);
		this.listCtrl.OpenHeroList();
		this.thumbnailEffect = EffectManager.Instance.Get(HeroListEfPaths).GetResource(HeroListEfPaths[1]);
		this.thumbnailEffect.Play(this.transform, Vector3.zero, "start");

		// Reset so that the next open rebuilds the strip unless a handler clears the flag again.
		isHeroRecreate = true;
	}

	void CloseHeroSelect ()
	{
		// Counterpart of OpenHeroSelect. It unspawns the notification and stops the smoke, but
		// leaves the cells for the next open.
		if(!this.isAlreadySetUp) return;
		this.isAlreadySetUp = false;
		this.listCtrl.CloseHeroList();

		if(this.emptyNotification != null)
		{
			ResourceManager.Unspawn(this.emptyNotification.gameObject);
			this.emptyNotification = null;
		}
		this.DestroySmoke();
	}

	void DestroySmoke()
	{
		if(currentSmokeAnim != null)
		{
			// The smoke is moved back to the origin so the next tween starts from its start
			// position.
			currentSmokeAnim.destroy();
			currentSmokeAnim = null;
			goSmoke.transform.localPosition = Vector3.zero;
			goSmoke.SetActive(false);
		}
	}

	/// <summary>
	/// Raises the cover flow center event. 表示するカードが変わって、ヒーロー情報が更新されたときに呼ばれる
	/// </summary>
	/// <param name="centerIndex">Center index.</param>
	void OnCoverFlowCenter (int centerIndex)
	{
		// For the same index as lastViewedHeroIndex, only the status and counter are refreshed. A
		// new index also updates the arrows and loads the new hero picture after the WaitLoad
		// delay.
		if(!this.isAlreadySetUp || this.listCtrl.GetHeroes().Count == 0) return;
		this.thumbnailEffect.Play(this.transform, Vector3.zero, "start");

		var heroData = this.listCtrl.SelectInfo.GetHeroData (centerIndex );
		this.CloseBalloonIfExist();

		if(heroData == null)
		{
			this.ShowStatus(null);
			this.rotateCountLabel.text = Utility.FormatPageIndex(0, 0);
		}
		else
		{
			this.ShowStatus(heroData.Hero);
			this.rotateCountLabel.text = Utility.FormatPageIndex(centerIndex + 1, this.listCtrl.GetHeroes().Count);
		}

		// SelectedIndexと同じばあいには、処理を行わない
		if(lastViewedHeroIndex == centerIndex) return;
		
		lastViewedHeroIndex = centerIndex;
		
		ArrowButtonSetBright();
		// An empty slot has no hero picture to load.
		if(heroData != null) HeroTextureLoad(heroData.Hero);
	}

	void OnHeroClick (int index)
	{
		// With the person list in sell mode, the click goes to the controller. Without sell mode,
		// clicking the centred cell opens the detail screen. For other controllers, clicking the
		// centred cell goes to the controller and plays the cell's effect and sound. A click on
		// any cell that is not centred recentres on it instead.
		if(UISceneManager.Instance.State != UISceneManager.StateEnum.Idle) return;
		
		var protocol = this.circularContent.proto as HeroListProtocol;
		if(listCtrl is PersonHeroListCtrl && (listCtrl as PersonHeroListCtrl).IsSellSPShow) 
		{
			listCtrl.OnCellClick(protocol.GetHeroListCell(index));
		}
		else if(listCtrl is PersonHeroListCtrl && !(listCtrl as PersonHeroListCtrl).IsSellSPShow && lastViewedHeroIndex == index) 
		{
			isHeroRecreate = false;
			HeroDetailScreen.ShowHeroDetail(this.listCtrl.SelectInfo.GetHeroData(index).Hero , this.listCtrl.HasDetailFooterButton, OnSellHero , OnEnchantHeroUpdate);
			
		}
		else if(lastViewedHeroIndex == index)
		{
			this.listCtrl.OnCellClick(protocol.GetHeroListCell(index));
			if(protocol.GetHeroListCell(index).effectStart != null)
			{
				protocol.GetHeroListCell(index).effectStart();
				SoundManager.Instance.PlaySE("Play_UI_HERO_CHANGE");
			}
		}
		if(lastViewedHeroIndex != index)
		{
			EffectHide();
			UIWidget targetCell = protocol.GetCellWidget(index);
			this.circularContent.Recenter(targetCell);
		}
	}	
	#endregion

#endregion Button events

	#region Fields

	#region HintMessage

	/// <summary>
	/// When true, OpenHeroSelect rebuilds the strip. It is set to false just before the detail
	/// screen opens, so the strip survives the round trip.
	/// </summary>
	bool isHeroRecreate = true;

	#endregion

		
	/// <summary>
	/// True from the start of WaitLoad until HeroTextureShow, EffectHide or AllEffectDispose clears
	/// it. CenterHeroCheack waits while it is set.
	/// </summary>
	bool isHeroLoading;

	#region VFX

	private EffectBase heroEffect;
	private EffectBase thumbnailEffect;
	#endregion

	#endregion


	#region HeroChange

	void HeroTextureLoad (IHero hero)
	{
		// Started by name so that StopCoroutine("WaitLoad") can cancel it.
		StartCoroutine("WaitLoad", hero);	
	}

	IEnumerator WaitLoad (IHero hero)
	{
		isHeroLoading = true;
		// The delay lets a quick drag or arrow press cancel the load before any texture is
		// requested.
		yield return new WaitForSeconds(effectLoadDelay);
		AddLoadHero(hero);
	}

	void AddLoadHero (IHero hero)
	{
		// Hides the old picture and plays the effect on the hero texture. The new texture is shown
		// at once if the bundle is already held, or after an asynchronous load otherwise.
		CenterHeroHide();

		// エフェクトの表示
		if(heroEffect != null && heroEffect.Target != null)
		{
			heroEffect.Target.GetComponent<UIWidget>().alpha = 1.0f;
		}
		heroEffect.Play(heroTexture.gameObject.transform, Vector3.zero, "start");
		

		var path = string.Format( "{0}|{1}",DMUtility.HeroSpriteToAssetBundle(hero.SpriteName), hero.SpriteName);
		if(!ResourceManager.ReserveIfContains(path))
		{
			// ロード完了のコールバックを受け取って表示 ステート変更など落ち着いてからロードされたら破棄する
			ResourceManager.AddLoadRequest<Texture2D>(path, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) => {
				// Unity's overloaded equality makes this false once the screen object is
				// destroyed, so a late load does not touch a destroyed screen.
				if(this != null) {
					HeroTextureShow(hero); 
				}
			});
		}
		else
		{
			HeroTextureShow(hero);
		}
	}

	void CenterHeroHide()
	{
		heroTexture.mainTexture = null;
		heroTexture.Key = string.Empty;
		// Alpha 0 keeps the cleared widget invisible until HeroTextureShow fades it in.
		heroTexture.GetComponent<UIWidget>().alpha = 0.0f;
	}

	void HeroTextureShow(IHero hero)
	{
		var path = string.Format( "{0}|{1}",DMUtility.HeroSpriteToAssetBundle(hero.SpriteName), hero.SpriteName);
		heroTexture.mainTexture = ResourceManager.Get<Texture2D>(path,Category);
		heroTexture.Key = hero.SpriteName;

		// fade
		Action action = () =>
		{
			if(this != null)
			{
				Action effectAction = () =>
				{
					heroEffect.Stop();
				};
				UIAnimationUtil.FadeOut (heroEffect.Target.GetComponent<UIWidget>(), heroEffectHideDuration, 0.0f, GoEaseType.Linear, effectAction);
			}
		};
		// The picture fades in over heroShowDuration. When that ends, the effect fades out over
		// heroEffectHideDuration and is stopped.
		UIAnimationUtil.FadeIn (heroTexture.GetComponent<UIWidget>(), heroShowDuration, 0.0f, GoEaseType.Linear, action);
		
		// 音
		SoundManager.Instance.PlaySE("Play_UI_HEROLIST_APPEAR");
		
		isHeroLoading = false;
	}

	#endregion

	#region OnSellHero
	void SetCircularContent ()
	{
		circularContent.Empty();

		// Rebuilds the strip from index 0. With no heroes, the arrows are dimmed, the effects
		// disposed, and the status and picture hidden.
		lastViewedHeroIndex = 0;
		if(listCtrl.GetHeroes().Count > 0)
		{
			this.goStatus.SetActive(true);
			this.circularContent.proto = new HeroListProtocol(listCtrl.GetHeroes(), this.circularContent.gameObject.transform, this.listCtrl, this.OnHeroClick);
			this.circularContent.Populate(lastViewedHeroIndex);
			var heroData = this.listCtrl.SelectInfo.GetHeroData(lastViewedHeroIndex);
			HeroTextureLoad(heroData.Hero);
			ShowStatus(heroData.Hero);
			ArrowButtonSetBright();
		}
		else
		{
			this.btnArrowLeft.bright = false;
			this.btnArrowRight.bright = false;
			this.AllEffectDispose();
			this.goStatus.SetActive(false);
			this.CenterHeroHide();
		}
	}

	void EffectHide()
	{
		// Stops the effects without disposing them, so they can play again. It also cancels any
		// pending WaitLoad.
		isHeroLoading = false;
		if(heroEffect != null)
		{
			heroEffect.Stop();
		}
		if(thumbnailEffect != null)
		{
			thumbnailEffect.Stop();
		}
		StopCoroutine("WaitLoad");
	}

	void AllEffectDispose()
	{
		isHeroLoading = false;
		if(heroEffect != null)
		{
			heroEffect.Dispose();
		}
		if(thumbnailEffect != null)
		{
			thumbnailEffect.Dispose();
		}
		StopCoroutine("WaitLoad");
		// The hero's fade-in stops too: its end fades the effect disposed here.
		Go.killAllTweensWithTarget(heroTexture.GetComponent<UIWidget>());
	}

	void OnSellHero ()
	{
		// After a sale, the index is clamped to the shortened list. For example, viewing index 4
		// of 5 and selling 2 leaves 3 heroes, so the index becomes 2.
		isHeroRecreate = true;		
		// 売却処理終わり次第 listCtrlでデータ更新 （フィルタリング処理終了後 売却できる武将のみデータが再度編されている状態）
		this.listCtrl.SelectInfo.UpdateHeroData(listCtrl.GetHeroes());
		// 売却はlastHero以降のcellが破棄される。 見えている位置で消したら、表示スクロールがずれてみえる気持ち悪い。
		if(lastViewedHeroIndex >= listCtrl.GetHeroes().Count)
		{
			lastViewedHeroIndex = listCtrl.GetHeroes().Count -1;
		}
	}

	/// <summary>
	/// 合成完了後 src部分の合成ボタン更新用
	/// </summary>
	/// <param name="item">Item.</param>
	void OnEnchantHeroUpdate (IHero item)
	{
		// Fetches the hero again by id, then updates the selection data, the status and the
		// matching cell, which must be spawned.
		var newHero = Model.Instance.D.DeckService.GetHeroByID(item.person_hero_id);
		this.listCtrl.SelectInfo.UpdateHeroData(newHero);
		ShowStatus(newHero);

		var protocol = this.circularContent.proto as HeroListProtocol;
		protocol.GetHeroListCell(newHero).UpdateHeroData(newHero);
	}
	#endregion

	void ArrowButtonSetBright ()
	{
		// With 4 heroes, index 0 dims left and brightens right, and index 3 dims right. With one
		// hero or none, both arrows are dimmed.
		this.btnArrowLeft.bright = lastViewedHeroIndex > 0;
		this.btnArrowRight.bright = lastViewedHeroIndex < this.listCtrl.GetHeroes().Count - 1;
	}

	bool CloseBalloonIfExist()
	{
		// Returns true only when an active balloon was closed, so the caller treats the event as
		// consumed.
		if(balloon == null || !balloon.isActiveAndEnabled){ return false; }
		
		balloon.Close();
		balloon = null;
		return true;
	}

	#region Status
	
	void ShowStatus (IHero hero)
	{
		// The panel shows only when the controller allows status display and a hero is given;
		// otherwise the whole panel is hidden.
		if(this.listCtrl.IsStatusShow == true && hero != null)
		{
			this.goStatus.SetActive(true);
			var heroStatus = new UnitStatusManager.HeroStatus(hero);
			
			// status about
			nameLabel.text = heroStatus.HeroName;

			enhance.text = string.Format("{0} / {1}", hero.LevelCapUpCount, hero.MaxLevelCap);
			
			level.text = heroStatus.Level;

			// The level-max marker shows once the level reaches the current level cap.
			if(hero.CurrentLevelCap <= hero.Level)
			{
				levelMax.SetActive(true);
			}
			else
			{
				levelMax.SetActive(false);
			}

			IHero baseHero = this.listCtrl.GetBaseHero();
			if(baseHero == null)
			{
				soldierNum.text =  heroStatus.NumberOfSoldier;
			}
			else
			{
				// With a base hero, the change in soldier count is shown with its sign. For
				// example, 120 against a base of 100 gives "120(+20)", and equal counts show only
				// the number.
				int increaseNumber = hero.NumberOfSoldier - baseHero.NumberOfSoldier;
				if(increaseNumber == 0)
				{
					soldierNum.text = string.Format("{0}", hero.NumberOfSoldier);
				}
				else
				{
					soldierNum.text = string.Format("{0}({1:+0;-0;0})", hero.NumberOfSoldier, increaseNumber);
				}
				SetStatusColor(soldierNum.GetComponent<UILabelAOE>(), increaseNumber, false);
			}
			// civilization
			this.civiIcon.spriteName = hero.CivilizationMId.CivilizationToIconName();

			// target
			if(hero.SoldierCategory == SoldierCategory.all)
			{
				this.boostTargetMilitiaIcon.SetActive(true);
				this.boostTargetSpearManIcon.SetActive(true);
				this.boostTargetCavalryIcon.SetActive(true);
				this.boostTargetArcherIcon.SetActive(true);		
			}
			else
			{
				this.boostTargetMilitiaIcon.SetActive(hero.SoldierCategory == SoldierCategory.militia);
				this.boostTargetSpearManIcon.SetActive(hero.SoldierCategory == SoldierCategory.spear_man);
				this.boostTargetCavalryIcon.SetActive(hero.SoldierCategory == SoldierCategory.cavalry);
				this.boostTargetArcherIcon.SetActive(hero.SoldierCategory == SoldierCategory.archer);		
			}
			this.boostTargetIconGrid.repositionNow = true;

			// bonus
			if(hero.BonusParameter1 != 0)
			{
				this.goBonus1.SetActive(true);
				this.bonus1Sprite.spriteName = hero.BonusParameter1.ToSpriteIconName();
				this.bonusParam1.text = DMUtility.UINumberFormatter(hero.Parameter1AddRate.Value, true, 2, true, DMUtility.UINFSignPlusMinus.plusMinus, true);
				SetStatusColor(this.bonusParam1.GetComponent<UILabelAOE>(), hero.Parameter1AddRate, hero.BonusParameter1.IsMinusDirection());
			}
			else
			{
				this.goBonus1.SetActive(false);
			}
			if(hero.BonusParameter2 != 0)
			{
				this.goBonus2.SetActive(true);
				this.bonus2Sprite.spriteName = hero.BonusParameter2.ToSpriteIconName();
				this.bonusParam2.text = DMUtility.UINumberFormatter(hero.Parameter2AddRate.Value, true, 2, true, DMUtility.UINFSignPlusMinus.plusMinus, true);
				SetStatusColor(this.bonusParam2.GetComponent<UILabelAOE>(), hero.Parameter2AddRate,hero.BonusParameter2.IsMinusDirection());
			}
			else
			{
				this.goBonus2.SetActive(false);
			}
			if(hero.BonusParameter3 != 0)
			{
				this.goBonus3.SetActive(true);
				this.bonus3Sprite.spriteName = hero.BonusParameter3.ToSpriteIconName();
				this.bonusParam3.text = DMUtility.UINumberFormatter(hero.Parameter3AddRate.Value, true, 2, true, DMUtility.UINFSignPlusMinus.plusMinus, true);
				SetStatusColor(this.bonusParam3.GetComponent<UILabelAOE>(),  hero.Parameter3AddRate, hero.BonusParameter3.IsMinusDirection());
			}
			else
			{
				this.goBonus3.SetActive(false);
			}
			for(int index = 0; index < this.goRarities.Length; index += 1)
			{
				// For example, Rarity 3 with 5 objects shows the first three.
				this.goRarities[index].SetActive(index < hero.Rarity);
			}
			this.rarityGrid.Reposition();
			
			// skill
			this.skillName.text = heroStatus.SkillName;
			if(hero.Skill != null)
			{
				this.skillButtonIcon.gameObject.SetActive(true);
				this.skillButtonIcon.spriteName = heroStatus.SkillButtonIcon;
				this.skillIcon.spriteName = heroStatus.SkillIcon;
				this.skillIconFrame.spriteName = heroStatus.SkillIconFrame;
			}
			else
			{
				this.skillButtonIcon.gameObject.SetActive(false);
			}

			if(this.listCtrl.IsSellSPShow)
			{
				this.heroSellLabelArea.SetActive(true);				
				//売却予定価格更新
				this.heroSellSP.text = Model.Instance.D.DeckService.GetHeroByID(hero.person_hero_id).Price.ToString();
				sellSpTable.repositionNow = true;
				sellSpTable.Reposition();
			}
			else
			{
				this.heroSellLabelArea.SetActive(false);
			}
		}
		else
		{
			this.goStatus.SetActive(false);
		}
	}

	private void SetStatusColor (UILabelAOE label, double? param, bool refrect = false)
	{
		// A positive value gets StatusUpLight and a negative one WarningLight, swapped when
		// refrect is true. Zero gets Default, and a null value leaves the color as it is.
		if(null == label || !param.HasValue) return;

		if (param.HasValue && param.Value > 0)
		{
			if(refrect == false)
			{
				label.FontColor = UILabelAOE.FontColorType.StatusUpLight;
			}
			else
			{
				label.FontColor = UILabelAOE.FontColorType.WarningLight;
			}
		}
		else if(param.HasValue && param.Value < 0)
		{
			if(refrect == false)
			{
				label.FontColor = UILabelAOE.FontColorType.WarningLight;
			}
			else
			{
				label.FontColor = UILabelAOE.FontColorType.StatusUpLight;
			}
		}
		else
		{
			label.FontColor = UILabelAOE.FontColorType.Default;
		}
	}

	#endregion
	#region ChangeUI

	void UpdateLeftButton ()
	{
		// While the button is active, its brightness is refreshed on every call. The label and
		// visibility change only when the key changes, and a null or empty key hides the button.
		if(leftButton.gameObject.activeInHierarchy)
		{
			leftButton.bright = this.listCtrl.LeftButtonEnable;
		}

		if(this.leftButtonKey == this.listCtrl.LeftButtonKey) return;
		
		this.leftButtonKey = this.listCtrl.LeftButtonKey;
		
		if(string.IsNullOrEmpty(leftButtonKey))
		{
			this.leftButton.gameObject.SetActive(false);
		}
		else
		{
			this.leftButton.gameObject.SetActive(true);
			this.leftButtonLabel.Key = leftButtonKey;
			this.leftButton.bright = this.listCtrl.LeftButtonEnable;
		}
	}
	
	void UpdateRightButton ()
	{
		// Same as UpdateLeftButton, but a key change also applies the controller's atlas and
		// sprite name.
		if(rightButton.gameObject.activeInHierarchy)
		{
			rightButton.bright = this.listCtrl.RightButtonEnable;
		}

		if(this.rightButtonKey == this.listCtrl.RightButtonKey) return;

		this.rightButtonKey = this.listCtrl.RightButtonKey;

		if(string.IsNullOrEmpty(rightButtonKey))
		{
			this.rightButton.gameObject.SetActive(false);
		}
		else
		{
			this.rightButton.gameObject.SetActive(true);
			this.rightButtonLabel.Key = rightButtonKey;
			this.rightButtonSprite.atlas = this.GetAtlas(listCtrl.RightButtonAtlas);
			this.rightButtonSprite.spriteName = listCtrl.RightButtonSpriteName;
			this.rightButton.bright = this.listCtrl.RightButtonEnable;
		}
	}
	
	void UpdateSellSPLabel ()
	{
		// Returns early when sell mode is off and the label is already hidden; otherwise it
		// mirrors the sell mode.
		if(!this.listCtrl.IsSellSPShow && !this.goSellSP.activeSelf) return;
		this.goSellSP.SetActive(this.listCtrl.IsSellSPShow);
	}
	
	void UpdateSortSelectedSprite (string[] select)
	{
		if(select == null)
		{
			ResetSelectedIcons(); 
			return; 
		}

		// Maps in reverse order. With 3 sort contents, sprite 0 shows select[2], sprite 1 shows
		// select[1] and sprite 2 shows select[0]. An index that is out of range or has an empty
		// entry hides its sprite.
		int sortContentLength = listCtrl.CreateSortDialogContents().Length;
		for (int index = 0, length = sortSelectedSprite.Length; index < length; index++) {
			int selectSpriteIdnex = sortContentLength - index - 1;
			if(select.Length > selectSpriteIdnex && selectSpriteIdnex > -1 && !string.IsNullOrEmpty(select[selectSpriteIdnex]))
			{
				this.sortSelectedSprite[index].gameObject.SetActive(true);
				this.sortSelectedSprite[index].spriteName = select[selectSpriteIdnex];
			}
			else
			{
				this.sortSelectedSprite[index].gameObject.SetActive(false);
			}
		}
	}

	void ResetSelectedIcons ()
	{
		for (int index = 0; index < this.sortSelectedSprite.Length; index++) {
			sortSelectedSprite[index].gameObject.SetActive(false);
		}		
	}
	
	#endregion

	#region AsignmentAtlas

	UIAtlas GetAtlas (AtlasType type)
	{
		// Falls back to a lazy lookup when the preload reserved the atlas instead of loading it,
		// since only a fresh load sets the static fields. An unknown type returns null.
		switch(type)
		{
		case AtlasType.Common:
			if(null == commonAtlas)
			{
				commonAtlas = ResourceManager.Get<GameObject>(CommonAtlasPath).GetComponent<UIAtlas> ();
			}
			return commonAtlas;
		case AtlasType.Deck:
			if(null == deckAtlas)
			{
				deckAtlas = ResourceManager.Get<GameObject>(DeckAtlasPath).GetComponent<UIAtlas> ();
			}
			return deckAtlas;
		default:
			return null;
		}
	}

	#endregion

	#region BGChange

	void BGChange()
	{
		UIAtlas bgAtlas = null;
		string bgSprite = string.Empty;

		// Sell mode uses the sell sprite from the deck atlas and SellBgColor; the list uses the
		// list sprite from the common atlas and ListBgColor.
		if(this.listCtrl.IsSellSPShow)
		{
			this.whiteBG.color = this.SellBgColor;
			
			bgAtlas = this.GetAtlas(AtlasType.Deck);
			bgSprite = BgSelSellSprite;
		}
		else
		{
			this.whiteBG.color = this.ListBgColor;
			
			bgAtlas = this.GetAtlas(AtlasType.Common);
			bgSprite = BgSelListSprite;
		}

		foreach (var item in this.overlayHeroBG) {
			item.atlas = bgAtlas;
			item.spriteName = bgSprite;
		}
	}
	#endregion

	#endregion Methods


	#region Footer

	public override object GetTarget ()
	{
		// Returns the strip, the controller and the hero picture together as the screen's target
		// list.
		return new List<object>()
		{
			circularContent,
			listCtrl,
			heroTexture,
		};
	}

	#endregion

	public object GetGuideTarget ()
	{
		// The guide target is the current controller, which is null after OnUnspawn.
		return listCtrl;
	}

}

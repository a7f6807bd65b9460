/*
 * Shows the technology tree screen, with five category tabs, badges counting unlockable
 * technologies and a tree controller that draws the chosen category. Show runs a preload command
 * under the loading indicator, then adds the screen prefab, hands over the effect loader and calls
 * PreSetup; OnShowing then calls SetUp, which waits for the scene manager to settle before
 * swapping in the real background and building the tree. Tab changes go through click handlers and
 * toggle validators, and both refuse while the tree is animating. Atlases loaded by the preload
 * command are kept in static fields shared by every instance and read through
 * GetTechnologyIconAtlas. RemoveScene tears down the tree and background, guarded by isInit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Daughters;
using DataModel;
using Sisters;
using UI.Technology;
using UnityEngine;

public class TechnologyTreeScreen : UISceneNode
{
	/// <summary>
	/// Effect prefabs loaded by the preload command through EffectManager; the loader it yields
	/// becomes EfLoader.
	/// </summary>
	public static List<string> EfPaths = new List<string> { "Tmp/effect/TechUnlockEffect/TechUnlockEffect" };
	[SerializeField]
	private UIToggle toggleUnit;
	[SerializeField]
	private UIToggle toggleUniqueUnits;
	[SerializeField]
	private UIToggle toggleFortification;
	[SerializeField]
	private UIToggle toggleSiege;
	[SerializeField]
	private UIToggle toggleCity;
	[SerializeField]
	private UIWidget labelUnit;
	[SerializeField]
	private UIWidget labelUniqueUnits;
	[SerializeField]
	private UIWidget labelFortification;
	[SerializeField]
	private UIWidget labelSiege;
	[SerializeField]
	private UIWidget labelCity;
	[SerializeField]
	private UISprite iconUnit;
	[SerializeField]
	private UISprite iconUniqueUnits;
	[SerializeField]
	private UISprite iconFortification;
	[SerializeField]
	private UISprite iconSiege;
	[SerializeField]
	private UISprite iconCity;
	[SerializeField]
	private BadgeCtrl badgeUnit;
	[SerializeField]
	private BadgeCtrl badgeUniqueUnits;
	[SerializeField]
	private BadgeCtrl badgeFortification;
	[SerializeField]
	private BadgeCtrl badgeSiege;
	[SerializeField]
	private BadgeCtrl badgeCity;
	[SerializeField]
	private UISprite selectedCursor;
	[SerializeField]
	private GameObject transitionBackground;
	[SerializeField]
	private UIButtonAOE civilizationButton;
	/// <summary>
	/// Category shown now; PreSetup resets it to Units each time the screen is opened.
	/// </summary>
	private TechnologyTileMeshCategory selectCategory = TechnologyTileMeshCategory.Units;
	private GameObject background;
	private TechnologyTreeCtrl tree;
	private bool isInit;
	/// <summary>
	/// Tint for the selected tab's icon. SetCategoryButton reads this with the indexer, so any
	/// category that can be selected needs an entry here. Units and Blacksmith share the same
	/// colour.
	/// </summary>
	private readonly Dictionary<TechnologyTileMeshCategory, Color> buttonIconColor = new Dictionary<TechnologyTileMeshCategory, Color>
	{
		{
			TechnologyTileMeshCategory.Units,
			Utility.ColorFromRGB(125, 113, 0)
		},
		{
			TechnologyTileMeshCategory.Blacksmith,
			Utility.ColorFromRGB(125, 113, 0)
		},
		{
			TechnologyTileMeshCategory.Fortification,
			Utility.ColorFromRGB(29, 66, 149)
		},
		{
			TechnologyTileMeshCategory.Siege,
			Utility.ColorFromRGB(139, 15, 41)
		},
		{
			TechnologyTileMeshCategory.Research,
			Utility.ColorFromRGB(27, 94, 14)
		}
	};
	/// <summary>
	/// Fade length in seconds of a tab label; with the 2 second delay below, a label stays fully
	/// visible for 2 seconds, then fades out over 0.5 seconds.
	/// </summary>
	private readonly float SelectedButtonLabelAnim = 0.5f;
	private readonly float SelectedButtonLabelAnimDelay = 2f;
	/// <summary>
	/// Label fade that is running; it is completed and removed before a new one starts and when the
	/// scene is removed.
	/// </summary>
	private GoTween currentButtonLabelAnim;
	/// <summary>
	/// Static, so they outlive one screen; preload callbacks fill them, and GetTechnologyIconAtlas
	/// loads any of the three building and unit atlases that is still null.
	/// </summary>
	private static UIAtlas technologyAtlas;
	private static UIAtlas unitsAtlas;
	private static UIAtlas buildingAtlas;
	private static UIAtlas commonBuildingAtlas;
	/// <summary>
	/// Set by Show from the preload command before PreSetup runs; disposed and cleared in
	/// OnUnspawn.
	/// </summary>
	public UIEffectLoader EfLoader { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		// Every toggle uses the same validator, so no tab can switch while the tree is animating,
		// which keeps the toggle state matching what the tree shows.
		toggleUnit.validator = ToggleValidate;
		toggleUniqueUnits.validator = ToggleValidate;
		toggleFortification.validator = ToggleValidate;
		toggleSiege.validator = ToggleValidate;
		toggleCity.validator = ToggleValidate;
	}

	public override UISceneAttributes Attributes
	{
		get
		{
			return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakFrame | UISceneAttributes.SubRoot;
		}
	}

	/// <summary>
	/// RemoveScene runs first so the tree and background are released before the effect loader they
	/// were set up with is disposed.
	/// </summary>
	public override void OnUnspawn()
	{
		RemoveScene();
		isInit = false;
		EfLoader.Dispose();
		EfLoader = null;
		base.OnUnspawn();
	}

	public override void OnBackKey()
	{
		// The back key goes to the tree first; if the tree handles it, the screen stays open.
		if (tree.OnBackKey())
		{
			return;
		}
		base.OnBackKey();
	}

	/// <summary>
	/// Clicking the tab that is already selected does nothing; ChangeCategory adds the animation
	/// check.
	/// </summary>
	public void OnClickUnits()
	{
		if (selectCategory != TechnologyTileMeshCategory.Units)
		{
			ChangeCategory(TechnologyTileMeshCategory.Units);
		}
	}

	public void OnClickUniqueUnits()
	{
		if (selectCategory != TechnologyTileMeshCategory.Blacksmith)
		{
			ChangeCategory(TechnologyTileMeshCategory.Blacksmith);
		}
	}

	public void OnClickFortification()
	{
		if (selectCategory != TechnologyTileMeshCategory.Fortification)
		{
			ChangeCategory(TechnologyTileMeshCategory.Fortification);
		}
	}

	public void OnClickSiege()
	{
		if (selectCategory != TechnologyTileMeshCategory.Siege)
		{
			ChangeCategory(TechnologyTileMeshCategory.Siege);
		}
	}

	public void OnClickCity()
	{
		if (selectCategory != TechnologyTileMeshCategory.Research)
		{
			ChangeCategory(TechnologyTileMeshCategory.Research);
		}
	}

	public void OnCivilizationClick()
	{
		// Blocked during tree animations; the camera settings are saved before the civilization
		// screen is added on top.
		if (!tree.IsCategoryChangeAnimation && !tree.IsUnlockAnimation)
		{
			tree.SaveCameraSettings();
			UISceneManager.Instance.AddScreen("Prefabs/Civilization/CiviSelectUI", new TransitionFade(), CategoryEnum.Civilization, delegate(GameObject obj)
			{
				CivilizationUI component = obj.GetComponent<CivilizationUI>();
				component.Init(CivilizationUIHelper.Trigger.OtherFunctions);
			});
		}
	}

	/// <summary>
	/// SetUp does its work once per opening because of isInit, but the points header is added on
	/// every showing and shows the current category.
	/// </summary>
	protected override void OnShowing()
	{
		base.OnShowing();
		SetUp();
		TechnologyPointBar technologyPointBar = UISceneManager.Instance.ResourcesUI.AddHeader<TechnologyPointBar>("Prefabs/Technology/TechnologyPointBar");
		technologyPointBar.Show(selectCategory);
	}

	protected override void OnHiding()
	{
		base.OnHiding();
		// Removes the header added in OnShowing.
		UISceneManager.Instance.ResourcesUI.RemoveHeader(false);
	}

	/// <summary>
	/// Called by Show from the AddScreen callback. It spawns the deep background inactive and shows
	/// the transition background with the same texture until DelayedTechnologySetup swaps them. The
	/// tree is spawned here but set up only later.
	/// </summary>
	private void PreSetup()
	{
		selectCategory = TechnologyTileMeshCategory.Units;
		SetCategoryButton();
		SetupUnlockableNumber();
		// The texture for the player's current civilization; the preload command has already
		// called LoadBackgroundHelper.Load for it.
		Texture2D texture = LoadBackgroundHelper.Get(Model.Instance.D.City.PlayerCivilization.CurrentCivilization, CategoryEnum.Technology);
		background = ResourceManager.Spawn("Prefabs/Common/UI/DeepBackground", null, CategoryEnum.Technology, true);
		background.GetComponent<DeepBackgroundCtrl>().ShowBackground(texture, hasResourceUI, true);
		background.SetActive(false);
		transitionBackground.GetComponent<UITextureBackground>().mainTexture = texture;
		transitionBackground.SetActive(true);
		// All tab labels start hidden; ActiveButtonLabelAnim shows one when a tab is chosen.
		labelUnit.gameObject.SetActive(false);
		labelUniqueUnits.gameObject.SetActive(false);
		labelFortification.gameObject.SetActive(false);
		labelSiege.gameObject.SetActive(false);
		labelCity.gameObject.SetActive(false);
		tree = ResourceManager.Spawn("Prefabs/Technology/TechnologyTreeCtrl", null, CategoryEnum.Technology, true).GetComponent<TechnologyTreeCtrl>();
	}

	private void SetUp()
	{
		// isInit makes repeat showings skip the setup until RemoveScene clears it.
		if (!isInit)
		{
			isInit = true;
			// Closing goes through RemoveScene first so the tree and background are released
			// before the screen is removed.
			buttonCloseOverride = delegate
			{
				RemoveScene();
				UISceneManager.Instance.RemoveScreen(false);
			};
			UISceneManager.StartIndicator(true);
			StartCoroutine(DelayedTechnologySetup());
		}
	}

	private IEnumerator DelayedTechnologySetup()
	{
		WaitForEndOfFrame weof = new WaitForEndOfFrame();
		// Waits frame by frame until the state equals exactly the KuruKuru and Idle flags
		// together; this is an equality test, so any other flag set keeps it waiting.
		while (UISceneManager.Instance.State != (UISceneManager.StateEnum.KuruKuru | UISceneManager.StateEnum.Idle))
		{
			yield return weof;
		}
		// Now the real background is shown and the transition one, which had the same texture, is
		// hidden.
		background.SetActive(true);
		transitionBackground.SetActive(false);
		// Runs the category change animation without the unlock animation; its callback shows the
		// tutorial, resets the camera and sets up the tree with the effect loader, category and
		// this transform, handing it SetupUnlockableNumber as a delegate.
		tree.SetChangeCategoryAnim(unlockAnim: false, delegate
		{
			EasyTutorialUI.ShowTechnology(null);
			tree.ResetCameraSettings();
			tree.Setup(EfLoader, selectCategory, base.transform, SetupUnlockableNumber, true);
		});
	}

	/// <summary>
	/// Both the close override and OnUnspawn call this; isInit makes only the first call do the
	/// teardown.
	/// </summary>
	private void RemoveScene()
	{
		if (isInit)
		{
			isInit = false;
			// The tree is disposed before its object is unspawned.
			tree.Dispose();
			background.SetActive(false);
			transitionBackground.SetActive(true);
			ResourceManager.Unspawn(tree.gameObject);
			ResourceManager.Unspawn(background);
			if (currentButtonLabelAnim != null)
			{
				// Completing before removing lets the tween's onComplete hide its label instead of
				// leaving it half faded.
				currentButtonLabelAnim.complete();
				Go.removeTween(currentButtonLabelAnim);
			}
		}
	}

	/// <summary>
	/// Ignored while the tree animates. Otherwise it updates the tab visuals, plays the tab sound
	/// and passes the category to the points header, if one is present, and to the tree.
	/// </summary>
	private void ChangeCategory(TechnologyTileMeshCategory category)
	{
		if (!tree.IsCategoryChangeAnimation && !tree.IsUnlockAnimation)
		{
			selectCategory = category;
			SetCategoryButton();
			SoundManager.Instance.PlaySE("Play_UI_TABCHANGE_B", null);
			GameObject replacementHeader = UISceneManager.Instance.ResourcesUI.GetReplacementHeader();
			// The header may be absent, so it is checked with Unity's null comparison before use.
			if (null != replacementHeader)
			{
				replacementHeader.GetComponent<TechnologyPointBar>().ChangeCategory(category);
			}
			tree.ChangeCategory(category);
		}
	}

	/// <summary>
	/// The requested value is ignored. Before the tree exists every change is allowed; afterwards
	/// changes are refused during category or unlock animations.
	/// </summary>
	private bool ToggleValidate(bool choice)
	{
		return tree == null || (!tree.IsCategoryChangeAnimation && !tree.IsUnlockAnimation);
	}

	/// <summary>
	/// Resets all five icons to white, then for the selected category sets its toggle, tints its
	/// icon, moves the cursor onto its toggle and fades in its label. A category outside the switch
	/// leaves target null, so every icon stays white and no label animates.
	/// </summary>
	private void SetCategoryButton()
	{
		iconUnit.color = Color.white;
		iconUniqueUnits.color = Color.white;
		iconFortification.color = Color.white;
		iconSiege.color = Color.white;
		iconCity.color = Color.white;
		UIWidget target = null;
		switch (selectCategory)
		{
		case TechnologyTileMeshCategory.Units:
			toggleUnit.value = true;
			target = labelUnit;
			iconUnit.color = buttonIconColor[selectCategory];
			selectedCursor.transform.localPosition = toggleUnit.transform.localPosition;
			break;
		case TechnologyTileMeshCategory.Blacksmith:
			toggleUniqueUnits.value = true;
			target = labelUniqueUnits;
			iconUniqueUnits.color = buttonIconColor[selectCategory];
			selectedCursor.transform.localPosition = toggleUniqueUnits.transform.localPosition;
			break;
		case TechnologyTileMeshCategory.Fortification:
			toggleFortification.value = true;
			target = labelFortification;
			iconFortification.color = buttonIconColor[selectCategory];
			selectedCursor.transform.localPosition = toggleFortification.transform.localPosition;
			break;
		case TechnologyTileMeshCategory.Siege:
			toggleSiege.value = true;
			target = labelSiege;
			iconSiege.color = buttonIconColor[selectCategory];
			selectedCursor.transform.localPosition = toggleSiege.transform.localPosition;
			break;
		case TechnologyTileMeshCategory.Research:
			toggleCity.value = true;
			target = labelCity;
			iconCity.color = buttonIconColor[selectCategory];
			selectedCursor.transform.localPosition = toggleCity.transform.localPosition;
			break;
		}
		ActiveButtonLabelAnim(target);
	}

	/// <summary>
	/// Reads the unlockable count for each category from the model; the Blacksmith count feeds the
	/// unique units badge and the Research count feeds the city badge.
	/// </summary>
	private void SetupUnlockableNumber()
	{
		badgeUnit.Value = Model.Instance.D.City.TechnologyTree.GetUnlockableNumber(TechnologyTileMeshCategory.Units);
		badgeUniqueUnits.Value = Model.Instance.D.City.TechnologyTree.GetUnlockableNumber(TechnologyTileMeshCategory.Blacksmith);
		badgeFortification.Value = Model.Instance.D.City.TechnologyTree.GetUnlockableNumber(TechnologyTileMeshCategory.Fortification);
		badgeSiege.Value = Model.Instance.D.City.TechnologyTree.GetUnlockableNumber(TechnologyTileMeshCategory.Siege);
		badgeCity.Value = Model.Instance.D.City.TechnologyTree.GetUnlockableNumber(TechnologyTileMeshCategory.Research);
	}

	/// <summary>
	/// Returns at once for a null target. Otherwise it finishes the previous fade so that label is
	/// hidden, shows this label at full alpha and starts a tween on its transform that serves only
	/// as a timer. After the delay, onUpdate lowers alpha linearly from 1 to 0: at 0.25 of the 0.5
	/// second duration alpha is 0.5. onComplete hides the label.
	/// </summary>
	private void ActiveButtonLabelAnim(UIWidget target)
	{
		if (target == null)
		{
			return;
		}
		if (currentButtonLabelAnim != null)
		{
			currentButtonLabelAnim.complete();
			Go.removeTween(currentButtonLabelAnim);
		}
		GoTweenConfig goTweenConfig = new GoTweenConfig().onUpdate(delegate(AbstractGoTween tw)
		{
			target.alpha = Mathf.Lerp(1f, 0f, tw.totalElapsedTime / tw.totalDuration);
		}).onComplete(delegate
		{
			target.alpha = 0f;
			target.gameObject.SetActive(false);
		});
		goTweenConfig.delay = SelectedButtonLabelAnimDelay;
		target.alpha = 1f;
		target.gameObject.SetActive(true);
		currentButtonLabelAnim = Go.to(target.transform, SelectedButtonLabelAnim, goTweenConfig);
	}

	/// <summary>
	/// Returns null for a null technology and for any category other than the four listed. Building
	/// categories pick the common or the civilization building atlas by CommonBundle; soldier and
	/// weapon unlocks share the units atlas. Each cached atlas is loaded here only if it is still
	/// null.
	/// </summary>
	public static UIAtlas GetTechnologyIconAtlas(ITechnology tech)
	{
		if (tech == null)
		{
			return null;
		}
		switch (tech.Category)
		{
		case TechnologyCategory.battle_building_unlock:
		case TechnologyCategory.building_level_unlock:
			if (tech.CommonBundle)
			{
				if (commonBuildingAtlas == null)
				{
					commonBuildingAtlas = GetTechnologyIconAtlas(tech.Category, tech.CommonBundle);
				}
				return commonBuildingAtlas;
			}
			if (null == buildingAtlas)
			{
				buildingAtlas = GetTechnologyIconAtlas(tech.Category, tech.CommonBundle);
			}
			return buildingAtlas;
		case TechnologyCategory.soldier_unlock:
		case TechnologyCategory.weapon_unlock:
			if (null == unitsAtlas)
			{
				unitsAtlas = GetTechnologyIconAtlas(tech.Category, tech.CommonBundle);
			}
			return unitsAtlas;
		default:
			return null;
		}
	}

	/// <summary>
	/// Turns category and bundle flag into a bundle path and takes the UIAtlas from the GameObject
	/// loaded there.
	/// </summary>
	private static UIAtlas GetTechnologyIconAtlas(TechnologyCategory category, bool isCommonBundle)
	{
		string path = DMUtility.TechnologyAtlasBundlePath(category, isCommonBundle);
		return ResourceManager.Get<GameObject>(path, CategoryEnum.Technology).GetComponent<UIAtlas>();
	}

	/// <summary>
	/// Runs the preload command under the loading indicator; when it finishes, the screen prefab is
	/// added and its callback passes the effect loader and calls PreSetup.
	/// </summary>
	public static void Show(Transition trasition)
	{
		TechnologyPreloadCommand comm = new TechnologyPreloadCommand();
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(comm, delegate
		{
			UISceneManager.Instance.AddScreen("Prefabs/Technology/TechnologyScreen", trasition, CategoryEnum.Technology, delegate(GameObject go)
			{
				TechnologyTreeScreen component = go.GetComponent<TechnologyTreeScreen>();
				component.EfLoader = comm.EfLoader;
				component.PreSetup();
			});
		}, true);
	}

	public override object GetTarget()
	{
		// Uses the tree, so it needs the tree to exist.
		return tree.GetTarget();
	}

    /// <summary>
    /// Counts the loads it starts and reports done when all have called back and the effect loader
    /// has loaded.
    /// </summary>
    private class TechnologyPreloadCommand : ILoadingIndicatorCommand
    {
        private int count;

        /// <summary>
        /// Starts at -1 so isDone stays false until Process runs, since count starts at 0.
        /// </summary>
        private int required = -1;

        public UIEffectLoader EfLoader { get; private set; }

        public bool isDone
        {
            get
            {
                return required == count && EfLoader != null && EfLoader.IsLoaded;
            }
        }

        /// <summary>
        /// Each asset that is already loaded is reserved and not counted; each missing one adds 1
        /// to required and gets a load callback that adds 1 to count. The background and tutorial
        /// loads always count. If three assets are missing, required is 5 and isDone waits for five
        /// callbacks.
        /// </summary>
        public void Process()
        {
            required = 0;
            // The null argument selects the building bundle whose atlas is stored as
            // commonBuildingAtlas.
            string assetBundleName = DMUtility.GetBuildingAssetBundleName(null);
            string buildingAtlasName = DMUtility.GetBuildingAtlasName(null);
            string path = DMUtility.AssetBundlePathOf(assetBundleName, buildingAtlasName);
            if (!ResourceManager.ReserveIfContains(path, null))
            {
                required++;
                ResourceManager.AddLoadRequest<GameObject>(path, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, delegate (Type type, string name)
                {
                    GameObject gameObject = ResourceManager.Get<GameObject>(name, CategoryEnum.Default);
                    TechnologyTreeScreen.commonBuildingAtlas = gameObject.GetComponent<UIAtlas>();
                    count++;
                });
            }
            // The same lookup with the current civilization ID, for the civilization's own
            // building atlas.
            int civilizationID = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;
            assetBundleName = DMUtility.GetBuildingAssetBundleName(civilizationID);
            buildingAtlasName = DMUtility.GetBuildingAtlasName(civilizationID);
            path = DMUtility.AssetBundlePathOf(assetBundleName, buildingAtlasName);
            if (!ResourceManager.ReserveIfContains(path, null))
            {
                required++;
                ResourceManager.AddLoadRequest<GameObject>(path, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, delegate (Type type, string name)
                {
                    GameObject gameObject = ResourceManager.Get<GameObject>(name, CategoryEnum.Default);
                    TechnologyTreeScreen.buildingAtlas = gameObject.GetComponent<UIAtlas>();
                    count++;
                });
            }
            if (!ResourceManager.ReserveIfContains("ui-units.unity3d|units", null))
            {
                required++;
                ResourceManager.AddLoadRequest<GameObject>("ui-units.unity3d|units", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, delegate (Type type, string name)
                {
                    GameObject gameObject = ResourceManager.Get<GameObject>(name, CategoryEnum.Default);
                    TechnologyTreeScreen.unitsAtlas = gameObject.GetComponent<UIAtlas>();
                    count++;
                });
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Atlas/ui-TechnologyTreeAtlas", null))
            {
                required++;
                ResourceManager.AddLoadRequest<GameObject>("Prefabs/Atlas/ui-TechnologyTreeAtlas", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, delegate (Type type, string name)
                {
                    GameObject gameObject = ResourceManager.Get<GameObject>(name, CategoryEnum.Default);
                    TechnologyTreeScreen.technologyAtlas = gameObject.GetComponent<UIAtlas>();
                    count++;
                });
            }
            // No reserve check here, so this load is always counted.
            required++;
            LoadBackgroundHelper.Load(Model.Instance.D.City.PlayerCivilization.CurrentCivilization, delegate
            {
                count++;
            });
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyTreeCtrl", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyTreeCtrl", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyTreeCellBase", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyTreeCellBase", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyTreeCellRoot", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyTreeCellRoot", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyTreeCellUpgrade", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyTreeCellUpgrade", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyTreeCellStrengthen", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyTreeCellStrengthen", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyTreeCellAutoUnlock", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyTreeCellAutoUnlock", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Common/UI/DeepBackground", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Common/UI/DeepBackground", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyTreeUnlockDialog", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyTreeUnlockDialog", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyTreeDialog", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyTreeDialog", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyUnsealedDialog", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyUnsealedDialog", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyTreeAgeCell", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyTreeAgeCell", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyAgeBelt", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyAgeBelt", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            if (!ResourceManager.ReserveIfContains("Prefabs/Technology/TechnologyPointBar", null))
            {
                required++;
                ResourceManager.AddLoadRequest("Prefabs/Technology/TechnologyPointBar", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, CountRM);
            }
            required++;
            EasyTutorialUI.PreloadTechnology(delegate
            {
                count++;
            });
            // Not counted in required; isDone instead checks EfLoader directly.
            EffectManager.Instance.Load(TechnologyTreeScreen.EfPaths, CategoryEnum.Shop, delegate (UIEffectLoader loader)
            {
                EfLoader = loader;
            });
        }

        /// <summary>
        /// Shared callback for the prefab loads, which need only the count.
        /// </summary>
        private void CountRM(Type type, string name)
        {
            count++;
        }
    }
}

/*
 * Shared base for building detail dialogs. It shows either a building already placed in the home
 * city or a class picked from the build list, and routes button taps to build, level-up, demolish
 * and exterior-change flows. Setup stores the target and calls Initialize, which hides every
 * button, fills common labels and calls one virtual Initialize step chosen by the building's
 * status. Error paths open dialogs whose callbacks set flags or store a retry action. ActiveScreen
 * acts on those flags and that action when this screen becomes active again.
 */
using DataModel;
using Sisters;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BuildingClasses = DataModel.BuildingClasses;
using ResourceSet = DataModel.ResourceSet;

public class HomeBuildingDetailPartsBase : DetailDialogItem
{
	/// <summary>
	/// References to the cost and time labels of a level-up panel, filled by SetCommonLevelUpInfo;
	/// each cost has a plain label for the text and a UILabelAOE for its colour.
	/// </summary>
	[Serializable]
	public struct LevelUpInfo
	{
		public UILabel WoodCostLabel;

		public UILabelAOE WoodCostLabelAOE;

		public UILabel FoodCostLabel;

		public UILabelAOE FoodCostLabelAOE;

		public UILabel GoldCostLabel;

		public UILabelAOE GoldCostLabelAOE;

		public UILabel StoneCostLabel;

		public UILabelAOE StoneCostLabelAOE;

		public UILabel LevelUpTimeLabel;
	}

	[SerializeField]
	protected UILabel buildingNameLabel;

	/// <summary>
	/// Buttons for each state; a button may appear in several lists, and the state's Initialize
	/// method turns on only its own list.
	/// </summary>
	[SerializeField]
	private List<UIButtonAOE> BuildingButtons;

	[SerializeField]
	private List<UIButtonAOE> NormalButtons;

	[SerializeField]
	private List<UIButtonAOE> LevelUpCheckButtons;

	[SerializeField]
	private List<UIButtonAOE> RemovingButtons;

	[SerializeField]
	private List<UIButtonAOE> BuildingListButtons;

	[SerializeField]
	private UISmartGrid buttonGrid;

	[SerializeField]
	private UIButtonAOE buildButton;

	[SerializeField]
	private UIButtonAOE demolishButton;

	[SerializeField]
	private UIButtonAOE exteriorButton;

	/// <summary>
	/// All buttons from the five lists without duplicates, rebuilt on each Setup so
	/// DisableAllButton can hide every one before a state shows its own.
	/// </summary>
	private List<UIButtonAOE> buttons;

	/// <summary>
	/// Supplied only by the build-list Setup; WaitExecuteBuildCallback invokes it with the class,
	/// the discount state seen at setup and an action that returns to the root screen.
	/// </summary>
	private Action<DataModel.IBuildingClassData, bool, Action> onBuildClickCallback;

	/// <summary>
	/// Retry stored when the virtual money dialog's callback runs; ActiveScreen calls it once and
	/// clears it.
	/// </summary>
	private Action returnFromSimpleShop;

	private bool isLevelUpCheck;

	/// <summary>
	/// Set by the close callbacks of the MAX_LEVEL and LOCKED dialogs; ActiveScreen then swaps this
	/// screen for the build menu.
	/// </summary>
	private bool isReturnBuildMenu;

	/// <summary>
	/// Set after the sale-ended dialog; ActiveScreen then removes this screen.
	/// </summary>
	private bool isReturnBack;

	/// <summary>
	/// Discount state captured at setup; ExecuteBuild compares it with the current one to notice a
	/// sale ending while the dialog is open.
	/// </summary>
	private bool isInitDiscounted;

	protected Home.BuildingObject TargetObject
	{
		get;
		private set;
	}

	protected DataModel.IBuildingClassData BuildTargetObject
	{
		get;
		private set;
	}

	/// <summary>
	/// Detail for a placed building; clears BuildTargetObject so the rest of the class can tell the
	/// two modes apart by which target is null.
	/// </summary>
	public void Setup(Home.BuildingObject targetObject, bool isLevelUpCheck = false)
	{
		this.TargetObject = targetObject;
		this.BuildTargetObject = null;
		this.isLevelUpCheck = isLevelUpCheck;
		this.isInitDiscounted = false;
		this.SetupButtons();
		this.Initialize();
	}

	/// <summary>
	/// Detail for a build-list entry. The callback is stored after SetupButtons but before
	/// Initialize, so it is set before any button can be tapped.
	/// </summary>
	public void Setup(DataModel.IBuildingClassData buildTarget, Action<DataModel.IBuildingClassData, bool, Action> onBuildClickCallback)
	{
		this.TargetObject = null;
		this.BuildTargetObject = buildTarget;
		this.isInitDiscounted = buildTarget.IsDiscounted;
		this.SetupButtons();
		this.onBuildClickCallback = onBuildClickCallback;
		this.Initialize();
	}

	public void OnDemolishClick()
	{
		this.ExecuteDemolish();
	}

	public void OnExteriorChangeClick()
	{
		this.ExecuteExteriorChange();
	}

	public void OnBuildClick()
	{
		this.ExecuteBuild();
	}

	public void OnLevelUpClick()
	{
		this.ExecuteLevelUp();
	}

	/// <summary>
	/// Runs when this screen becomes active again. In order, it replaces the screen with the build
	/// menu for the building's category, removes the screen, and then runs any stored shop retry.
	/// </summary>
	public override void ActiveScreen()
	{
		if (this.isReturnBuildMenu)
		{
			HomeBuildMenuUI.Preload(this.TargetObject.BuildData.BuildingCategory);
			UISceneManager.Instance.RemoveScreen(false);
			UISceneManager.Instance.AddScreen("Prefabs/SceneHome/UI/BuildMenu/BuildMenuUI", new TransitionBottom(), Daughters.CategoryEnum.Home, delegate(GameObject go)
			{
				HomeBuildMenuUI component = go.GetComponent<HomeBuildMenuUI>();
				component.Setup(this.TargetObject);
			});
		}
		if (this.isReturnBack)
		{
			UISceneManager.Instance.RemoveScreen(false);
		}
		if (this.returnFromSimpleShop != null)
		{
			this.returnFromSimpleShop();
			this.returnFromSimpleShop = null;
		}
	}

	/// <summary>
	/// Clears the build target, mode flag, button list and callback, and gives subclasses a cleanup
	/// point through Destory.
	/// </summary>
	public override void OnUnspawn()
	{
		base.OnUnspawn();
		this.Destory();
		this.BuildTargetObject = null;
		this.isLevelUpCheck = false;
		this.buttons = null;
		this.onBuildClickCallback = null;
	}

	/// <summary>
	/// Sets the name, thumbnail, atlas, built-count label and site-area icon shared by every state.
	/// The thumbnail takes the current civilization and age as well as the building's class, age
	/// and graphic id.
	/// </summary>
	protected virtual void InitializeCommon()
	{
		this.buildingNameLabel.text = ((!(this.TargetObject != null)) ? this.BuildTargetObject.Name : this.TargetObject.BuildData.Name);
		int civilizationID = Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;
		int buildingGraphicId = 0;
		int buildingClassId = 0;
		int num = 1;
		ICity d = Model.Instance.D.City;
		int age = d.PlayerCivilization.CurrentCivilization.Age;
		Sisters.BuildingCategory buildingCategory;
		if (this.TargetObject != null)
		{
			IBuilding buildData = this.TargetObject.BuildData;
			buildingClassId = buildData.BuildingClassId;
			buildingGraphicId = buildData.CivilizationGraphicId;
			buildingCategory = this.TargetObject.BuildData.BuildingCategory;
			// A placed town center keeps graphic age 1; other placed buildings use their own
			// civilization age.
			if (!(this is HomeTownCenterDetailParts))
			{
				num = buildData.CivilizationAge;
			}
		}
		else
		{
			// A build-list entry has no building yet, so its graphic id and age come from the
			// player's current civilization.
			buildingClassId = this.BuildTargetObject.BuildingClassID;
			buildingGraphicId = d.PlayerCivilization.CurrentCivilization.CivilizationID;
			buildingCategory = this.BuildTargetObject.BuildingCategory;
			num = d.PlayerCivilization.CurrentCivilization.Age;
		}
		this.thumbnailSprite.spriteName = DMUtility.GetBuildingGraphic(buildingClassId, num, buildingGraphicId, civilizationID, age);
		this.HeadTitle = "CITY_BUILDING_DETAIL_TITLE";
		string buildingAssetBundleName = DMUtility.GetBuildingAssetBundleName(buildingClassId, num, buildingGraphicId);
		string buildingAtlasName = DMUtility.GetBuildingAtlasName(buildingClassId, num, buildingGraphicId);
		string text = DMUtility.AssetBundlePathOf(buildingAssetBundleName, buildingAtlasName);
		// If the atlas resource is already held it is applied at once; otherwise it is loaded
		// asynchronously with SetAtlas as the completion callback, so the sprite may show without
		// its atlas briefly.
		if (ResourceManager.ReserveIfContains(text, null))
		{
			this.SetAtlas(typeof(GameObject), text);
		}
		else
		{
			ResourceManager.AddLoadRequest<GameObject>(text, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.Long, new Action<Type, string>(this.SetAtlas));
		}
		// Only categories other than the zero value and expand_object show a built/limit count.
		if (buildingCategory != 0 && buildingCategory != Sisters.BuildingCategory.expand_object)
		{
			int numberBuilt = Model.Instance.D.City.GetNumberBuilt(buildingClassId);
			int buildingLimitNum = Model.Instance.D.City.GetBuildingLimitNum(buildingClassId);
			this.SetCountLabel(numberBuilt, buildingLimitNum, true);
		}
		int buildingSize = Model.Instance.D.City.GetBuildingSize(buildingClassId);
		// A square footprint is assumed; for example size 3 gives the sprite name
		// icon-site-area-3x3.
		this.siteAreaIcon.spriteName = $"icon-site-area-{buildingSize}x{buildingSize}";
		this.siteAreaIcon.gameObject.SetActive(true);
	}

	protected virtual void InitializeBuilding()
	{
		foreach (UIButtonAOE item in this.BuildingButtons)
		{
			item.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the buttons for an available building and sets the demolish and exterior buttons from
	/// the building's current statuses.
	/// </summary>
	protected virtual void InitializeNormal()
	{
		foreach (UIButtonAOE item in this.NormalButtons)
		{
			item.gameObject.SetActive(true);
		}
		IBuilding buildData = this.TargetObject.BuildData;
		BuildingClasses.RemoveStatus statusRemove = buildData.GetStatusRemove();
		if (this.demolishButton != null)
		{
			// OK and RESOURCE_DESTROY_CHECK show a bright button and IMPOSSIBLE hides it. Any
			// other status shows a dimmed button, and tapping it reaches
			// RemoveBuildingErrorHandler for an explanation.
			if (statusRemove == BuildingClasses.RemoveStatus.OK || statusRemove == BuildingClasses.RemoveStatus.RESOURCE_DESTROY_CHECK)
			{
				this.demolishButton.gameObject.SetActive(true);
				this.demolishButton.SetBrightnessImmediate(true);
			}
			else if (statusRemove == BuildingClasses.RemoveStatus.IMPOSSIBLE)
			{
				this.demolishButton.gameObject.SetActive(false);
			}
			else
			{
				this.demolishButton.gameObject.SetActive(true);
				this.demolishButton.SetBrightnessImmediate(false);
			}
		}
		if (this.exteriorButton != null)
		{
			IBuilding buildData2 = this.TargetObject.BuildData;
			// A dimmed exterior button can still be tapped; ExecuteExteriorChange then shows the
			// level error instead of the list.
			if (buildData2.GetStatusExteriorChange() == DataModel.ExteriorChangeStatus.LevelNotEnough)
			{
				this.exteriorButton.SetBrightnessImmediate(false);
			}
			else
			{
				this.exteriorButton.SetBrightnessImmediate(true);
			}
		}
	}

	protected virtual void InitializeLevelUpCheck()
	{
		foreach (UIButtonAOE levelUpCheckButton in this.LevelUpCheckButtons)
		{
			levelUpCheckButton.gameObject.SetActive(true);
		}
	}

	protected virtual void InitializeRaisingLevel()
	{
	}

	protected virtual void InitializeRemoving()
	{
		foreach (UIButtonAOE removingButton in this.RemovingButtons)
		{
			removingButton.gameObject.SetActive(true);
		}
	}

	protected virtual void InitializeBuildingList()
	{
		foreach (UIButtonAOE buildingListButton in this.BuildingListButtons)
		{
			buildingListButton.gameObject.SetActive(true);
		}
		UILabelAOE.FontColorType fontColorType = UILabelAOE.FontColorType.LightBrown;
		int buildingClassID = this.BuildTargetObject.BuildingClassID;
		int numberBuilt = Model.Instance.D.City.GetNumberBuilt(buildingClassID);
		int buildingLimitNum = Model.Instance.D.City.GetBuildingLimitNum(buildingClassID);
		// The build button is dimmed only when the count equals the limit exactly; for example 3
		// built of 3 dims it and warns, while 2 of 3 keeps it bright.
		this.buildButton.bright = (numberBuilt != buildingLimitNum);
		if (!this.buildButton.bright)
		{
			fontColorType = UILabelAOE.FontColorType.WarningLight;
		}
		this.SetCountLabelColor(fontColorType);
	}

	protected virtual void Destory()
	{
	}

	protected void SetCivlizationIcon(UISprite civIconSprite, bool isCurrent = false)
	{
		// The building's own civilization graphic is used unless there is no placed building or
		// isCurrent is true, in which case the player's current civilization is used.
		int civilizationID = (this.TargetObject != null && !isCurrent) ? this.TargetObject.BuildData.CivilizationGraphicId : Model.Instance.D.City.PlayerCivilization.CurrentCivilization.CivilizationID;
		civIconSprite.spriteName = DMUtility.CivilizationToIconName(civilizationID, 0);
	}

	/// <summary>
	/// Hides the exterior button when the building does not support exterior change, and returns
	/// false so callers can skip further setup of that button.
	/// </summary>
	protected bool InitializeExteriorButton()
	{
		IBuilding buildData = this.TargetObject.BuildData;
		if (buildData.GetStatusExteriorChange() == DataModel.ExteriorChangeStatus.NotAvailableBuilding)
		{
			this.exteriorButton.gameObject.SetActive(false);
			return false;
		}
		return true;
	}

	protected virtual void ExecuteDemolish()
	{
		IBuilding buildData = this.TargetObject.BuildData;
		BuildingClasses.RemoveStatus statusRemove = buildData.GetStatusRemove();
		// OK and RESOURCE_DESTROY_CHECK both ask for confirmation, with different text;
		// RemoveBuildingStart acts only on the positive answer.
		if (statusRemove == BuildingClasses.RemoveStatus.OK)
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_DEMOLISH_DES"), DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_DEMOLISH_OK"), DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_DEMOLISH_NO"), null, UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative, RemoveBuildingStart, true, null);
		}
		else if (statusRemove == BuildingClasses.RemoveStatus.RESOURCE_DESTROY_CHECK)
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_OVER_RESOURCE_BUILDING_DES"), DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_OVER_RESOURCE_BUILDING_OK"), DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_OVER_RESOURCE_BUILDING_NO"), null, UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative, RemoveBuildingStart, true, null);
		}
		else
		{
			this.RemoveBuildingErrorHandler(statusRemove);
		}
	}

	protected virtual void ExecuteExteriorChange()
	{
		IBuilding buildData = this.TargetObject.BuildData;
		if (buildData.GetStatusExteriorChange() == DataModel.ExteriorChangeStatus.LevelNotEnough)
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_CHANGE_BUILDING_NOT_CHANGE_DES"), UICommonDialog.ButtonType.Positive, null, true, null);
		}
		else
		{
			HomeHorizontalListUI.ShowExteriorChange(buildData);
		}
	}

	protected virtual void ExecuteBuild()
	{
		int buildingClassID = this.BuildTargetObject.BuildingClassID;
		BuildingClasses.BuildStatus statusBuild = Model.Instance.D.City.GetStatusBuild(buildingClassID);
		if (statusBuild == BuildingClasses.BuildStatus.OK)
		{
			// The build status is OK, but if the class was discounted at setup and no longer is,
			// the player is told the sale ended and the screen closes instead of building at the
			// new price.
			if (this.isInitDiscounted && !this.BuildTargetObject.IsDiscounted)
			{
				UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_SALE_EVENT_END_DES"), UICommonDialog.ButtonType.Positive, delegate
				{
					this.isReturnBack = true;
				}, true, null);
			}
			else
			{
				// The callback runs in a coroutine so it waits until any notification banner has
				// left the screen.
				base.StartCoroutine(this.WaitExecuteBuildCallback());
			}
		}
		else
		{
			this.BuildErrorHandler(statusBuild);
		}
	}

	protected virtual void ExecuteLevelUp()
	{
		IBuilding buildData = this.TargetObject.BuildData;
		BuildingClasses.RaiseLevelStatus statusRaiseLevel = buildData.GetStatusRaiseLevel();
		// Level-up starts only when the city is below its simultaneous build limit and the status
		// is OK. Otherwise RaisingLevelErrorHandler checks the build limit first and then the
		// status.
		if (!Model.Instance.D.City.IsMaxSameTimeBuildNum() && statusRaiseLevel == BuildingClasses.RaiseLevelStatus.OK)
		{
			base.StartCoroutine(this.WaitExecuteLevelUp());
		}
		else
		{
			this.RaisingLevelErrorHandler(statusRaiseLevel);
		}
	}

	/// <summary>
	/// With no level-up cost, the labels stay blank and the first level-up check button is
	/// disabled. A cost above the player's stock turns that label to the warning colour: a wood
	/// cost of 500 with 300 held is a warning, while 300 with 500 held stays gray.
	/// </summary>
	protected void SetCommonLevelUpInfo(LevelUpInfo info)
	{
		ResourceSet? costRaiseLevel = this.TargetObject.BuildData.CostRaiseLevel;
		info.WoodCostLabel.text = ((!costRaiseLevel.HasValue) ? string.Empty : costRaiseLevel.Value.Wood.ToString());
		info.FoodCostLabel.text = ((!costRaiseLevel.HasValue) ? string.Empty : costRaiseLevel.Value.Food.ToString());
		info.GoldCostLabel.text = ((!costRaiseLevel.HasValue) ? string.Empty : costRaiseLevel.Value.Gold.ToString());
		info.StoneCostLabel.text = ((!costRaiseLevel.HasValue) ? string.Empty : costRaiseLevel.Value.Stone.ToString());
		// The time label is filled only when a cost exists, and PeriodRaiseLevel is then read as
		// having a value.
		info.LevelUpTimeLabel.text = ((!costRaiseLevel.HasValue) ? string.Empty : TimeFormat.BuildingTime((long)this.TargetObject.BuildData.PeriodRaiseLevel.Value));
		IPlayerService player = Model.Instance.D.City.Player;
		info.WoodCostLabelAOE.FontColor = ((!costRaiseLevel.HasValue || costRaiseLevel.Value.Wood <= player.Wood) ? UILabelAOE.FontColorType.Gray : UILabelAOE.FontColorType.WarningSmall);
		info.FoodCostLabelAOE.FontColor = ((!costRaiseLevel.HasValue || costRaiseLevel.Value.Food <= player.Food) ? UILabelAOE.FontColorType.Gray : UILabelAOE.FontColorType.WarningSmall);
		info.GoldCostLabelAOE.FontColor = ((!costRaiseLevel.HasValue || costRaiseLevel.Value.Gold <= player.Gold) ? UILabelAOE.FontColorType.Gray : UILabelAOE.FontColorType.WarningSmall);
		info.StoneCostLabelAOE.FontColor = ((!costRaiseLevel.HasValue || costRaiseLevel.Value.Stone <= player.Stone) ? UILabelAOE.FontColorType.Gray : UILabelAOE.FontColorType.WarningSmall);
		this.LevelUpCheckButtons[0].isEnabled = costRaiseLevel.HasValue;
	}

	/// <summary>
	/// A build-list entry is not built yet, so it shows level 1 against the class's max level.
	/// </summary>
	protected void SetBuildingLevelLabel(UILabel levelLabel, UILabel maxLevelLabel)
	{
		if (this.TargetObject == null)
		{
			levelLabel.text = "1";
			maxLevelLabel.text = this.BuildTargetObject.MaxLevel.ToString();
		}
		else
		{
			levelLabel.text = this.TargetObject.BuildData.Level.ToString();
			maxLevelLabel.text = this.TargetObject.BuildData.MaxLevel.ToString();
		}
	}

	/// <summary>
	/// Uses light level 1 for build-list entries and for buildings without a level-limit
	/// technology; otherwise it uses that technology's level.
	/// </summary>
	protected void SetBuildingThumbLight()
	{
		int level = 1;
		if (this.BuildTargetObject == null)
		{
			ITechnology levelLimitTechnology = this.TargetObject.BuildData.LevelLimitTechnology;
			if (levelLimitTechnology != null)
			{
				level = levelLimitTechnology.Level;
			}
		}
		this.SetThumbnailLight(level);
	}

	/// <summary>
	/// Adds BuildingButtons first and then each later list's buttons that are not already present.
	/// </summary>
	private void SetupButtons()
	{
		this.buttons = new List<UIButtonAOE>();
		foreach (UIButtonAOE buildingButton in this.BuildingButtons)
		{
			this.buttons.Add(buildingButton);
		}
		foreach (UIButtonAOE normalButton in this.NormalButtons)
		{
			if (!this.buttons.Contains(normalButton))
			{
				this.buttons.Add(normalButton);
			}
		}
		foreach (UIButtonAOE levelUpCheckButton in this.LevelUpCheckButtons)
		{
			if (!this.buttons.Contains(levelUpCheckButton))
			{
				this.buttons.Add(levelUpCheckButton);
			}
		}
		foreach (UIButtonAOE removingButton in this.RemovingButtons)
		{
			if (!this.buttons.Contains(removingButton))
			{
				this.buttons.Add(removingButton);
			}
		}
		foreach (UIButtonAOE buildingListButton in this.BuildingListButtons)
		{
			if (!this.buttons.Contains(buildingListButton))
			{
				this.buttons.Add(buildingListButton);
			}
		}
	}

	private void DisableAllButton()
	{
		foreach (UIButtonAOE button in this.buttons)
		{
			button.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Order matters here. Resetting the return flags stops stale navigation from a previous setup,
	/// all buttons are hidden before the state shows its own, and the grid is repositioned last so
	/// the layout matches the visible buttons.
	/// </summary>
	private void Initialize()
	{
		this.isReturnBuildMenu = false;
		this.isReturnBack = false;
		this.DisableAllButton();
		this.InitializeCommon();
		if (this.TargetObject != null)
		{
			// A status not listed here shows only the common content with no buttons.
			switch (this.TargetObject.BuildData.Status)
			{
			case Sisters.BuildingStatus.UNDER_CONSTRUCTION:
				this.InitializeBuilding();
				break;
			case Sisters.BuildingStatus.AVAILABLE:
				if (this.isLevelUpCheck)
				{
					this.InitializeLevelUpCheck();
				}
				else
				{
					this.InitializeNormal();
				}
				break;
			case Sisters.BuildingStatus.RAISING_LEVEL:
				this.InitializeRaisingLevel();
				break;
			case Sisters.BuildingStatus.REMOVING:
				this.InitializeRemoving();
				break;
			}
		}
		else
		{
			this.InitializeBuildingList();
		}
		if (this.buttonGrid != null)
		{
			this.buttonGrid.Reposition();
		}
	}

	private void SetAtlas(Type type, string name)
	{
		this.thumbnailSprite.atlas = ResourceManager.Get<GameObject>(name, Daughters.CategoryEnum.Default).GetComponent<UIAtlas>();
	}

	/// <summary>
	/// Waits frame by frame while a notification banner is the current screen, then invokes the
	/// build callback if one was supplied.
	/// </summary>
	private IEnumerator WaitExecuteBuildCallback()
	{
		WaitForEndOfFrame weof = new WaitForEndOfFrame();
		while (Utility.IsCurrentScreen<NotificationBanner>())
		{
			yield return weof;
		}
		if (this.onBuildClickCallback != null)
		{
			this.onBuildClickCallback(this.BuildTargetObject, this.isInitDiscounted, delegate
			{
				UISceneManager.Instance.RemoveUntilRoot(true, false);
			});
		}
	}

	/// <summary>
	/// Waits while a notification banner and then while a common dialog is current, so the level-up
	/// starts only after those screens have left, then returns to the root screen.
	/// </summary>
	private IEnumerator WaitExecuteLevelUp()
	{
		WaitForEndOfFrame weof = new WaitForEndOfFrame();
		while (Utility.IsCurrentScreen<NotificationBanner>())
		{
			yield return weof;
		}
		while (Utility.IsCurrentScreen<UICommonDialog>())
		{
			yield return weof;
		}
		this.TargetObject.OnLevelUpStart();
		UISceneManager.Instance.RemoveUntilRoot(true, false);
	}

	private void BuildErrorHandler(BuildingClasses.BuildStatus status)
	{
		switch (status)
		{
		// For each error, the retry passed to the shortening or buying dialog is ExecuteBuild, so
		// every status is checked again after the player acts.
		case BuildingClasses.BuildStatus.MAX_SAME_TIME_BUILD_NUM:
		{
			IBuilding lowShortenCostBuilding = Model.Instance.D.City.GetLowShortenCostBuilding();
			Home.Util.OpenMaxSameTimeBuildShortenDialog(lowShortenCostBuilding, new Action(this.ExecuteBuild));
			break;
		}
		case BuildingClasses.BuildStatus.RESOURCE_NOT_ENOUGH:
			// A charged class is paid with virtual money; its retry is stored for ActiveScreen
			// rather than passed to the dialog.
			if (this.BuildTargetObject.IsCharged)
			{
				SimpleBuyingDialog.ShowVirtualMoney(this.BuildTargetObject.CostVirtualMoneyBuild, delegate
				{
					this.returnFromSimpleShop = new Action(this.ExecuteBuild);
				}, null);
			}
			else
			{
				Home.Util.OpenSimpleBuyingResourceDialog(Home.Util.ResourceBuyingMode.Building, this.BuildTargetObject.CostBuild, new Action(this.ExecuteBuild));
			}
			break;
		case BuildingClasses.BuildStatus.MAX_NUMBER_BUILT:
		{
			// With a next-level limit the message is formatted with that level; without one, the
			// final-limit message is shown.
			int? limitOpenNextLevel = this.BuildTargetObject.LimitOpenNextLevel;
			if (limitOpenNextLevel.HasValue)
			{
				UICommonDialog.Show(string.Format(DMUtility.GetDicMappedString("CITY_ERROR_LIMIT_BUILDING_LV_DES"), limitOpenNextLevel), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CITY_ERROR_LIMIT_BUILDING_LV_OK"), null, true, null);
			}
			else
			{
				UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_ERROR_LIMIT_BUILDING_END_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CITY_ERROR_LIMIT_BUILDING_END_OK"), null, true, null);
			}
			break;
		}
		case BuildingClasses.BuildStatus.INSUFFICIENT_LEVEL:
			UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_BUILDING_SHORTAGE_LEVEL_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CITY_ERROR_DIALOG_BUILDING_SHORTAGE_LEVEL_OK"), null, true, null);
			break;
		default:
			UICommonDialog.Show("can't build. this is test dialog. [status:" + status + "]", UICommonDialog.ButtonType.Positive, null, true, null);
			break;
		}
	}

	private void RaisingLevelErrorHandler(BuildingClasses.RaiseLevelStatus status)
	{
		// The simultaneous build limit is checked before the status, so it wins even when the
		// status is OK.
		if (Model.Instance.D.City.IsMaxSameTimeBuildNum())
		{
			IBuilding lowShortenCostBuilding = Model.Instance.D.City.GetLowShortenCostBuilding();
			// Without a building to shorten, ExecuteLevelUp is called again directly to check the
			// conditions once more.
			if (lowShortenCostBuilding == null)
			{
				this.ExecuteLevelUp();
			}
			else
			{
				Home.Util.OpenMaxSameTimeBuildShortenDialog(lowShortenCostBuilding, new Action(this.ExecuteLevelUp));
			}
		}
		else
		{
			switch (status)
			{
			case BuildingClasses.RaiseLevelStatus.MAX_LEVEL:
				UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_ERROR_BUILDING_LV_LIMIT_AGE_MAX_DES"), DMUtility.GetDicMappedString("CITY_ERROR_BUILDING_LV_LIMIT_AGE_MAX_OK"), null, null, UICommonDialog.ButtonType.Positive, null, true, delegate
				{
					this.isReturnBuildMenu = true;
				});
				break;
			case BuildingClasses.RaiseLevelStatus.LOCKED:
			{
				// Names the next age; for example MaxAge 2 shows the roman numeral for age 3.
				int num = Model.Instance.D.City.PlayerCivilization.MaxAge + 1;
				string text = string.Format(DMUtility.GetDicMappedString("CITY_ERROR_BUILDING_LV_LIMIT_AGE_DES"), DMUtility.AgeToRomanNum(num));
				UICommonDialog.Show(text, DMUtility.GetDicMappedString("CITY_ERROR_BUILDING_LV_LIMIT_AGE_OK"), null, null, UICommonDialog.ButtonType.Positive, null, true, delegate
				{
					this.isReturnBuildMenu = true;
				});
				break;
			}
			case BuildingClasses.RaiseLevelStatus.RESOURCE_OVERFLOW:
				// On the positive answer the level-up starts despite the overflow, skipping a
				// second status check.
				UICommonDialog.Show(DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_OVER_RESOURCE_BUILDING_DES"), DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_OVER_RESOURCE_BUILDING_OK"), DMUtility.GetDicMappedString("CITY_DIALOG_BUILDING_CONFIRM_OVER_RESOURCE_BUILDING_NO"), null, UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative, delegate(UICommonDialog.ButtonType t)
				{
					if (t == UICommonDialog.ButtonType.Positive)
					{
						base.StartCoroutine(this.WaitExecuteLevelUp());
					}
				}, true, null);
				break;
			case BuildingClasses.RaiseLevelStatus.RESOURCE_NOT_ENOUGH:
				Home.Util.OpenSimpleBuyingResourceDialog(Home.Util.ResourceBuyingMode.Building, this.TargetObject.BuildData.CostRaiseLevel.Value, new Action(this.ExecuteLevelUp));
				break;
			default:
				// Statuses without a case here throw.
				throw new Exception("Unexpected Error[Building LevelUp]::" + status);
			}
		}
	}

	/// <summary>
	/// Starts removal and returns to the root screen only on the positive button; a negative answer
	/// leaves the dialog state unchanged.
	/// </summary>
	private void RemoveBuildingStart(UICommonDialog.ButtonType type)
	{
		if (type == UICommonDialog.ButtonType.Positive)
		{
			this.TargetObject.OnRemoveStart();
			UISceneManager.Instance.RemoveUntilRoot(true, false);
		}
	}

	private void RemoveBuildingErrorHandler(BuildingClasses.RemoveStatus status)
	{
		// Each listed status maps to a description key and a button key for one dialog; any other
		// status throws.
		string key;
		string key2;
		switch (status)
		{
		case BuildingClasses.RemoveStatus.LAST_ONE:
			key = "CITY_ERROR_DIALOG_NOT_DEMOLISH_LAST_ONE_DES";
			key2 = "CITY_ERROR_DIALOG_NOT_DEMOLISH_LAST_ONE_OK";
			break;
		case BuildingClasses.RemoveStatus.RESOURCE_OVERFLOW:
			key = "CITY_ERROR_DIALOG_NOT_DEMOLISH_STORE_HOUSE_DES";
			key2 = "CITY_ERROR_DIALOG_NOT_DEMOLISH_STORE_HOUSE_OK";
			break;
		case BuildingClasses.RemoveStatus.SOLDIER_TRAINING:
			key = "CITY_ERROR_DIALOG_NOT_DEMOLISH_SOLDIER_BUILDING_DES";
			key2 = "CITY_ERROR_DIALOG_NOT_DEMOLISH_SOLDIER_BUILDING_OK";
			break;
		case BuildingClasses.RemoveStatus.SOLDIER_OVERFLOW:
			key = "CITY_ERROR_DIALOG_NOT_DEMOLISH_ARMY_HOUSING_DES";
			key2 = "CITY_ERROR_DIALOG_NOT_DEMOLISH_ARMY_HOUSING_OK";
			break;
		default:
			throw new Exception("Unexpected Error[Building Remove]::" + status);
		}
		UICommonDialog.Show(DMUtility.GetDicMappedString(key), DMUtility.GetDicMappedString(key2), null, null, UICommonDialog.ButtonType.Positive, null, true, null);
	}

	/// <summary>
	/// Returns a two-entry list: the level-up check buttons, or null when that list is null or
	/// empty, followed by the placed building, which is null for build-list entries.
	/// </summary>
	public override object GetTarget()
	{
		return new List<object>
		{
			this.LevelUpCheckButtons != null && this.LevelUpCheckButtons.Count > 0 ? this.LevelUpCheckButtons : null,
			this.TargetObject
		};
	}
}

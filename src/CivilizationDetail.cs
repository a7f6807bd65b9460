/*
 * Shows one civilization's detail scene: its name in the header, background, icon, status bar,
 * current-age effects, and a footer with a history/basic-info toggle on the left and an action
 * button on the right. Init binds the civilization and builds every part. The right button's type
 * and state follow the startup, current, evolving, max-age and locked flags, and each click
 * handler checks those flags again before opening a dialog through CivilizationUIHelper. Switching
 * to history tweens the window's height from the info height up to the screen height minus the
 * header; switching back tweens it down again.
 */
using DataModel;
using UnityEngine;

public class CivilizationDetail : UISceneNode, IUITweenSupport
{
	private const string TitleFormat = "{0} -{1}-";

	private const string TitleKey = "CIVILIZATION_DETAIL_TITLE";

	/// <summary>
	/// Subtracted from the root's active height to give the window's lifted height while history is
	/// shown.
	/// </summary>
	private const int HeaderHeight = 40;

	/// <summary>
	/// The window's height with basic info shown; SetWindowAnchor places its top this far above the
	/// bottom edge.
	/// </summary>
	private const int InfoHeight = 194;

	private const int PosiBtnIndex = 1;

	[SerializeField]
	private CivilizationFooterButton leftButton;

	[SerializeField]
	private CivilizationFooterButton rightButton;

	[SerializeField]
	private GameObject civiInfo;

	[SerializeField]
	private CivilizationStatusBar statusBar;

	[SerializeField]
	private GameObject featureInfo;

	[SerializeField]
	private GameObject historyInfo;

	[SerializeField]
	private GameObject windowRoot;

	[SerializeField]
	private UILabel featureLabel;

	[SerializeField]
	private UITextureBackground background;

	[SerializeField]
	private UISprite civIcon;

	[SerializeField]
	private UITable effectTable;

	[SerializeField]
	private CivilizationEffectCtrl[] effectCtrls;

	private string titleName;

	private ICivilization civilization;

	private UITexture backgroundImage;

	private UIRoot uiRoot;

	/// <summary>
	/// Records whether history was last shown; OnShowing uses it to restore the history panel after
	/// the scene was hidden.
	/// </summary>
	private bool isHistoryShow;

	/// <summary>
	/// Tween id passed to UITweenSupport for the window lift animation.
	/// </summary>
	private string tweenName = "CivilizationDetail";

	public override string Name
	{
		get
		{
			return this.titleName;
		}
	}

	/// <summary>
	/// During startup the resources UI is left out; the other attributes are the same.
	/// </summary>
	public override UISceneAttributes Attributes
	{
		get
		{
			if (CivilizationUIHelper.IsStartup)
			{
				return UISceneAttributes.ButtonClose | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame | UISceneAttributes.NonLocalizeHeader;
			}
			return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame | UISceneAttributes.NonLocalizeHeader;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Cached so the lift animation can read the root's active height.
		this.uiRoot = NGUIToolsAOE.GetUIRoot().GetComponent<UIRoot>();
	}

	public void Init(ICivilization civilization)
	{
		this.civilization = civilization;
		this.SetTitleName(civilization.CivilizationMaster.Name);
		// The background texture is applied in SetupCiviDetail, once LoadBackgroundHelper has
		// loaded it.
		this.LoadBackgroundResource();
		this.civiInfo.SetActive(true);
		this.featureInfo.SetActive(true);
		this.historyInfo.SetActive(false);
		this.civIcon.spriteName = DMUtility.CivilizationToIconName(civilization.CivilizationID, 1);
		// Anchors the window to this node: left, right and bottom flush, and the top 194 above the
		// bottom edge, so it keeps the info height.
		this.SetWindowAnchor();
		this.SetupStatusBar();
		this.SetupFooterButton();
		this.SetupPassiveLabel();
		this.featureLabel.text = civilization.CivilizationMaster.FeatureDescription;
		// During startup, two background textures are requested asynchronously and released on
		// level change.
		if (CivilizationUIHelper.IsStartup)
		{
			ResourceManager.AddLoadRequest<Texture2D>(new string[]
			{
				"ui-background.unity3d|bg-window-hero"
			}, Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, null);
			ResourceManager.AddLoadRequest<Texture2D>("ui-bg-hero-shine.unity3d|ui-bg-hero-shine", Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.OnLevelChange, null);
		}
		SoundManager.Instance.PlaySE(DMUtility.CivilizationJingle(civilization.CivilizationID), null);
		this.isHistoryShow = false;
	}

	public void SetTitleName(string name)
	{
		string dicMappedString = DMUtility.GetDicMappedString("CIVILIZATION_DETAIL_TITLE");
		// Example: title text "T" and name "N" give "T -N-".
		this.titleName = string.Format("{0} -{1}-", dicMappedString, name);
	}

	private void LoadBackgroundResource()
	{
		LoadBackgroundHelper.Load(this.civilization, new System.Action(this.SetupCiviDetail));
	}

	private void SetupCiviDetail()
	{
		this.background.mainTexture = LoadBackgroundHelper.Get(this.civilization, Daughters.CategoryEnum.Civilization);
		this.background.Compute();
	}

	private void SetWindowAnchor()
	{
		NGUIToolsAOE.SetAnchors(this.windowRoot.GetComponent<UIWidget>(), new global::System.Collections.Generic.List<NGUIToolsAOE.AnchorSetting>
		{
			new NGUIToolsAOE.AnchorSetting(base.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
			new NGUIToolsAOE.AnchorSetting(base.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
			new NGUIToolsAOE.AnchorSetting(base.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, 0),
			new NGUIToolsAOE.AnchorSetting(base.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, 194)
		});
	}

	private void RemoveWindowAnchor()
	{
		NGUIToolsAOE.RemoveAnchor(this.windowRoot.GetComponent<UIRect>());
	}

	private void SetupStatusBar()
	{
		if (CivilizationUIHelper.IsStartup)
		{
			this.statusBar.SetActive(false);
			return;
		}
		this.statusBar.SetActive(true);
		this.statusBar.Init(this.civilization);
	}

	private void SetupFooterButton()
	{
		this.SetupLeftButton(false);
		this.SetupRightButton();
	}

	private void SetupLeftButton(bool isBasic)
	{
		if (isBasic)
		{
			this.leftButton.SetButton(CivilizationFooterButton.ButtonType.BasicInfo, CivilizationFooterButton.ButtonState.Default, true);
			// NGUI's EventDelegate finds the handler by its method name, so renaming these
			// handlers breaks the buttons.
			this.leftButton.SetEventDelegate(new EventDelegate(this, "OnBasicInfoButtonClicked"));
			return;
		}
		this.leftButton.SetButton(CivilizationFooterButton.ButtonType.History, CivilizationFooterButton.ButtonState.Default, true);
		this.leftButton.SetEventDelegate(new EventDelegate(this, "OnHistoryButtonClicked"));
	}

	private void SetupRightButton()
	{
		// During startup, the only action offered is Select.
		if (CivilizationUIHelper.IsStartup)
		{
			this.rightButton.SetButton(CivilizationFooterButton.ButtonType.Select, CivilizationFooterButton.ButtonState.Enable, true);
			this.rightButton.SetEventDelegate(new EventDelegate(this, "OnSelectButtonClicked"));
			return;
		}
		// For the current civilization, the button is Boost while an evolution runs. Otherwise it
		// is an evolve button: highlighted when evolving is possible, disabled at max age, plain
		// otherwise. All evolve variants call OnEvolveButtonClicked.
		if (this.civilization.IsCurrent)
		{
			if (CivilizationUIHelper.InEvolve)
			{
				this.rightButton.SetButton(CivilizationFooterButton.ButtonType.Boost, CivilizationFooterButton.ButtonState.Enable, true);
				this.rightButton.SetEventDelegate(new EventDelegate(this, "OnBoostButtonClicked"));
				return;
			}
			if (this.civilization.CanEvolve)
			{
				this.rightButton.SetButton(CivilizationFooterButton.ButtonType.EvolveAvailable, CivilizationFooterButton.ButtonState.Enable, true);
			}
			else if (CivilizationUIHelper.IsMaxAge)
			{
				this.rightButton.SetButton(CivilizationFooterButton.ButtonType.Evolve, CivilizationFooterButton.ButtonState.Disable, true);
			}
			else
			{
				this.rightButton.SetButton(CivilizationFooterButton.ButtonType.Evolve, CivilizationFooterButton.ButtonState.Default, true);
			}
			this.rightButton.SetEventDelegate(new EventDelegate(this, "OnEvolveButtonClicked"));
			return;
		}
		// For another civilization, Change is disabled when the civilization is locked or an
		// evolution runs; OnChangeButtonClicked checks the same conditions again to choose a
		// dialog.
		if (this.civilization.IsLocked || CivilizationUIHelper.InEvolve)
		{
			this.rightButton.SetButton(CivilizationFooterButton.ButtonType.Change, CivilizationFooterButton.ButtonState.Disable, true);
		}
		else
		{
			this.rightButton.SetButton(CivilizationFooterButton.ButtonType.Change, CivilizationFooterButton.ButtonState.Enable, true);
		}
		this.rightButton.SetEventDelegate(new EventDelegate(this, "OnChangeButtonClicked"));
	}

	private void SetupPassiveLabel()
	{
		// Shows only the current age's effects, with no next value, and hides controls beyond the
		// effect count. Example: two effects and three controls hide the third control.
		global::System.Collections.Generic.IList<ICivilizationEffect> effects = this.civilization.GetEffects(this.civilization.Age);
		for (int i = 0; i < this.effectCtrls.Length; i++)
		{
			CivilizationEffectCtrl civilizationEffectCtrl = this.effectCtrls[i];
			if (effects.Count <= i)
			{
				civilizationEffectCtrl.gameObject.SetActive(false);
			}
			else
			{
				civilizationEffectCtrl.gameObject.SetActive(true);
				civilizationEffectCtrl.Setup(effects[i], null);
			}
		}
		this.effectTable.repositionNow = true;
	}

	private void PlayWindowAnimation(bool reverse)
	{
		// Anchors are removed first so the tweened height is not reset by anchoring;
		// SetWindowAnchor is not called again afterwards.
		this.RemoveWindowAnchor();
		if (!reverse)
		{
			// Lifts the window from 194 to the root's active height minus 40; for example, an
			// active height of 1136 gives a target of 1096. The update and finish callbacks are
			// found by name.
			UITweenSupport.TweenValueTo(this, UITweenSupport.TweenValueParams(this, this.tweenName, 194f, (float)(this.uiRoot.activeHeight - 40), 0.2f, 0f, "OnUpdateWindowHeight", "OnFinishWindowLiftUp", base.gameObject));
			return;
		}
		// The reverse tween runs the same range backwards with the same timing, and on finish
		// restores the status bar outside startup.
		UITweenSupport.TweenValueTo(this, UITweenSupport.TweenValueParams(this, this.tweenName, (float)(this.uiRoot.activeHeight - 40), 194f, 0.2f, 0f, "OnUpdateWindowHeight", "OnFinishWindowLiftDown", base.gameObject));
	}

	/// <summary>
	/// Receives each tweened value and applies it as the window's height.
	/// </summary>
	private void OnUpdateWindowHeight(int value)
	{
		this.windowRoot.GetComponent<UIWidget>().height = value;
	}

	private void OnFinishWindowLiftUp()
	{
	}

	private void OnFinishWindowLiftDown()
	{
		if (CivilizationUIHelper.IsStartup)
		{
			this.statusBar.SetActive(false);
			return;
		}
		this.statusBar.SetActive(true);
	}

	private void ChangeCivilization()
	{
		CivilizationUIHelper.ChangeCivilization(this.civilization);
	}

	protected override void OnHiding()
	{
		base.OnHiding();
		// The history panel is hidden whenever the scene is hidden, and OnShowing restores it.
		this.historyInfo.SetActive(false);
	}

	protected override void OnShowing()
	{
		base.OnShowing();
		this.historyInfo.SetActive(this.isHistoryShow);
	}

	public void OnHistoryButtonClicked()
	{
		// Records the history view for OnShowing; the status bar hides at once while the window
		// lifts to full height.
		this.isHistoryShow = true;
		this.PlayWindowAnimation(false);
		this.statusBar.SetActive(false);
		this.historyInfo.SetActive(true);
		// The master's details description is passed in as the text to display.
		this.historyInfo.GetComponent<CivilizationHistory>().FillHistoryContent(this.civilization.CivilizationMaster.DetailsDescription);
		this.featureInfo.SetActive(false);
		// The left button now offers a way back to basic info.
		this.SetupLeftButton(true);
	}

	public void OnEvolveButtonClicked()
	{
		// At max age, an error dialog is shown instead of the evolve dialog.
		if (CivilizationUIHelper.IsMaxAge)
		{
			CivilizationUIHelper.ShowMaxAgeErrorDialog();
			return;
		}
		this.ShowEvolveAgeDialog();
	}

	public void OnBoostButtonClicked()
	{
		this.ShowShorteningConfirmDialog();
	}

	public void OnBasicInfoButtonClicked()
	{
		this.isHistoryShow = false;
		this.PlayWindowAnimation(true);
		this.historyInfo.SetActive(false);
		this.featureInfo.SetActive(true);
		this.SetupLeftButton(false);
	}

	public void OnChangeButtonClicked()
	{
		ITechnologyTree technologyTree = Model.Instance.D.City.TechnologyTree;
		// Checks run in order: a locked civilization shows its unlock conditions, an evolution in
		// progress shows an error, CanChange asks for confirmation, and otherwise the cost dialog
		// is shown with ChangeCivilization as its callback.
		if (this.civilization.IsLocked)
		{
			this.ShowUnlockConditionsDialog();
			return;
		}
		if (CivilizationUIHelper.InEvolve)
		{
			this.ShowInEvolutionErrorDialog();
			return;
		}
		if (this.civilization.CanChange)
		{
			this.ShowChangeConfirmDialog();
			return;
		}
		this.ShowChangeCostDialog();
	}

	public void OnSelectButtonClicked()
	{
		CivilizationUIHelper.ShowSelectConfirmDialog(this.civilization.CivilizationMaster.Name, delegate(int i)
		{
			// Only result 1 selects the civilization; any other result does nothing.
			if (i == 1)
			{
				CivilizationUIHelper.SelectCivilization(this.civilization);
			}
		});
	}

	private void ShowChangeConfirmDialog()
	{
		CivilizationUIHelper.ShowChangeConfirmDialog(this.civilization.CivilizationMaster.Name, delegate(int i)
		{
			// Only result 1 changes the civilization; any other result does nothing.
			if (i == 1)
			{
				this.ChangeCivilization();
			}
		});
	}

	private void ShowEvolveAgeDialog()
	{
		CivilizationUIHelper.ShowEvolveAgeDialog();
	}

	private void ShowShorteningConfirmDialog()
	{
		CivilizationUIHelper.ShowShorteningConfirmDialog();
	}

	private void ShowChangeCostDialog()
	{
		CivilizationUIHelper.ShowChangeCostDialog(this.civilization, new System.Action(this.ChangeCivilization));
	}

	private void ShowUnlockConditionsDialog()
	{
		CivilizationUIHelper.ShowUnlockConditionsDialog(this.civilization);
	}

	private void ShowInEvolutionErrorDialog()
	{
		CivilizationUIHelper.ShowInEvolutionErrorDialog();
	}
}

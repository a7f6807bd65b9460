/*
 * One row of the world map list, showing either a campaign category or a scenario depending on
 * listData.IsCategory. SetUp stores the owning list view and the row data, then calls SetCellView.
 * SetCellView hides every optional object, fills in the labels, the lock tag and the stars, and
 * ends with a forced SetSelected. SetSelected switches label colours and the background sprite to
 * match the selection state. Drag events and clicks go back to the list view, which decides what
 * is selected.
 */
using DataModel;
using Sisters;
using UnityEngine;

public class WorldMapListCell : MonoBehaviour
{
	/// <summary>
	/// Background heights in pixels, set by SetCellView for category rows and scenario rows.
	/// </summary>
	const int CategoryHeight = 96;
	const int ScenarioHeight = 112;
	const string UnselectCategoryBgSpriteName = "bg-list-category";
	const string SelectCategoryBgSpriteName = "bg-list-category-select";
	const string UnselectScenarioBgSpriteName = "bg-list-scenario";
	const string SelectScenarioBgSpriteName = "bg-list-scenario-select";

	[SerializeField]
	private GameObject lockedTag;

	[SerializeField]
	private GameObject lockedTagLabel;

	[SerializeField]
	private UIButtonAOE button;

	[SerializeField]
	private UISprite background;

	// 操作の影響を受けるセル全体のWidget
	[SerializeField]
	private UIWidget baseWidget;

	// for category
	[SerializeField]
	private GameObject goCategory;

	[SerializeField]
	private UILabel categoryIndexLabel;

	[SerializeField] private UILabelAOE categoryIndexLabelAOE;

	[SerializeField]
	private UILabel categoryLabel;

	[SerializeField] private UILabelAOE categoryLabelAOE;

	[SerializeField]
	private GameObject goPerfect; // 完全クリアタグ

	// for scenario
	[SerializeField]
	private GameObject goScenario;

	[SerializeField]
	private UILabel scenarioIndexLabel;

	[SerializeField] private UILabelAOE scenarioIndexLabelAOE;

	[SerializeField]
	private UILabel scenarioLabel;

	[SerializeField] private UILabelAOE scenarioLabelAOE;

	[SerializeField]
	private GameObject goStar;

	[SerializeField]
	private GameObject easyStarParent;

	[SerializeField]
	private GameObject normalStarParent;

	[SerializeField]
	private GameObject hardStarParent;

	[SerializeField]
	private GameObject easyStar;

	[SerializeField]
	private GameObject normalStar;

	[SerializeField]
	private GameObject hardStar;

	private WorldMapListView listCtrl;

	private WorldMapListView.ListItemData listData;

	public UIWidget Widget { get { return baseWidget; } }
	/// <summary>
	/// Lock state is read from the lock tag's visibility, so it is only meaningful after
	/// SetCellView has run.
	/// </summary>
	public bool IsLock { get { return lockedTag.activeSelf; } }
	public bool IsSelecting { get; private set; }

	private void OnDrag(Vector2 delta)
	{
		// Only the vertical part of the drag is forwarded, and the list view moves every row by
		// it.
		listCtrl.DragCell(delta.y);
	}

	private void OnDragEnd()
	{
		listCtrl.DragEnd();
	}

	public void SetUp(WorldMapListView listCtrl, WorldMapListView.ListItemData listData, bool isSelecting)
	{
		this.listCtrl = listCtrl;
		this.listData = listData;
		this.IsSelecting = isSelecting;

		SetCellView();
	}

	public void OnCellClick()
	{
		if (listData.IsCategory)
		{
			// The data is cast according to IsCategory, so the matching OnCellClick overload on
			// the list view is called.
			var data = listData.Data as ICampaignCategory;
			listCtrl.OnCellClick(data);
		}
		else
		{
			var data = listData.Data as ICampaignScenario;
			listCtrl.OnCellClick(data);
		}
	}

	public void SetSelected(bool selected, bool isForce = false)
	{
		// A locked row keeps its locked look and only records the new state. It also plays the
		// scroll sound on every selection while the list is shown, even when the row was already
		// selected.
		if (lockedTag.activeSelf)
		{
			if (listCtrl.IsShow && selected)
			{
				SoundManager.Instance.PlaySE("Play_UI_MAP_LISTSCROLL");
			}
			IsSelecting = selected;
			return;
		}

		// 変化が無ければ終了
		if (selected == IsSelecting && !isForce)
		{
			// SetCellView passes isForce = true, so a freshly cleared row gets its colours even
			// when the state has not changed.
			return;
		}

		if (selected)
		{
			// The sound plays only while the list is shown, so selections made while it is hidden
			// are silent.
			if (listCtrl.IsShow)
			{
				SoundManager.Instance.PlaySE("Play_UI_MAP_LISTSCROLL");
			}
			if (listData.IsCategory)
			{
				this.categoryIndexLabelAOE.FontColor = UILabelAOE.FontColorType.Brown;
				this.categoryLabelAOE.FontColor = UILabelAOE.FontColorType.DarkBrown;
				background.spriteName = SelectCategoryBgSpriteName;
			}
			else
			{
				this.scenarioIndexLabelAOE.FontColor = UILabelAOE.FontColorType.Brown;
				this.scenarioLabelAOE.FontColor = UILabelAOE.FontColorType.DarkBrown;
				background.spriteName = SelectScenarioBgSpriteName;
			}
		}
		else
		{
			if (listData.IsCategory)
			{
				this.categoryIndexLabelAOE.FontColor = UILabelAOE.FontColorType.LightBrown;
				this.categoryLabelAOE.FontColor = UILabelAOE.FontColorType.Default;
				background.spriteName = UnselectCategoryBgSpriteName;
			}
			else
			{
				this.scenarioIndexLabelAOE.FontColor = UILabelAOE.FontColorType.LightBrown;
				this.scenarioLabelAOE.FontColor = UILabelAOE.FontColorType.Default;
				background.spriteName = UnselectScenarioBgSpriteName;
			}
		}
		IsSelecting = selected;
	}

	private void SetCellView()
	{
		this.ClearView();

		if (listData.IsCategory)
		{
			background.spriteName = UnselectCategoryBgSpriteName;
			background.height = CategoryHeight;

			var data = listData.Data as ICampaignCategory;
			if (data != null)
			{
				this.categoryLabel.text = data.CategorySubject;
				// D2 pads the ID to two digits, so 3 becomes "03" and 12 stays "12".
				this.categoryIndexLabel.text = string.Format("{0:D2}", data.CampaignCategoryID);

				// If the cast gives null, only the background is set and every tag stays hidden by
				// ClearView.
				if (data.IsUnlocked)
				{
					this.goCategory.SetActive(true);
					this.button.SetBrightnessImmediate(true);
				}
				else
				{
					this.lockedTag.SetActive(true);
					this.lockedTagLabel.SetActive(true);
					this.button.SetBrightnessImmediate(false);
				}
			}
		}
		else
		{
			background.spriteName = UnselectScenarioBgSpriteName;
			background.height = ScenarioHeight;

			var data = listData.Data as ICampaignScenario;
			if (data != null)
			{
				this.scenarioLabel.text = data.Subject;
				this.scenarioIndexLabel.text = string.Format("{0:D2}", data.CampaignScenarioID);
				bool isPerfect;
				if (this.ScenarioExistUnlock(data, out isPerfect))
				{
					this.goScenario.SetActive(true);
					this.easyStarParent.SetActive(true);
					this.normalStarParent.SetActive(true);
					this.hardStarParent.SetActive(true);

					// Perfect means all three difficulties are cleared, so every star is lit and
					// the perfect tag is shown. Otherwise each star reflects its own difficulty.
					if (isPerfect)
					{
						this.goPerfect.SetActive(true);

						this.easyStar.SetActive(true);
						this.normalStar.SetActive(true);
						this.hardStar.SetActive(true);
					}
					else
					{
						this.easyStar.SetActive(data.Easy.Status == CampaignLevelStatus.CLEARED);
						this.normalStar.SetActive(data.Normal.Status == CampaignLevelStatus.CLEARED);
						this.hardStar.SetActive(data.Hard.Status == CampaignLevelStatus.CLEARED);
					}
					this.button.SetBrightnessImmediate(true);
				}
				else
				{
					this.lockedTag.SetActive(true);
					this.lockedTagLabel.SetActive(true);
					this.button.SetBrightnessImmediate(false);
				}

				// During the async battle tutorial, scenario rows are dimmed even when they are
				// unlocked.
				if (Model.Instance.D.BattleService.IsAsyncBattleTutorial)
				{
					this.button.SetBrightnessImmediate(false);
				}
			}
		}
		// Forced so that the colours and background sprite reset above are set again for the
		// current IsSelecting value.
		this.SetSelected(IsSelecting, true);
	}

	private bool ScenarioExistUnlock(ICampaignScenario scenario, out bool isPerfect)
	{
		// isPerfect is true only when Easy, Normal and Hard are all CLEARED. The return value is
		// true when any one difficulty is not LOCKED. For example, Easy CLEARED with Normal and
		// Hard LOCKED gives true, and isPerfect is false.
		isPerfect = true;
		isPerfect = isPerfect && scenario.Easy.Status == CampaignLevelStatus.CLEARED;
		isPerfect = isPerfect && scenario.Normal.Status == CampaignLevelStatus.CLEARED;
		isPerfect = isPerfect && scenario.Hard.Status == CampaignLevelStatus.CLEARED;

		return scenario.Easy.Status != CampaignLevelStatus.LOCKED || scenario.Normal.Status != CampaignLevelStatus.LOCKED || scenario.Hard.Status != CampaignLevelStatus.LOCKED;
	}

	private void ClearView()
	{
		// Everything is hidden first, so a row being set up again does not keep tags or stars from
		// its previous data.
		this.lockedTag.SetActive(false);
		this.lockedTagLabel.SetActive(false);
		this.goCategory.SetActive(false);
		this.goPerfect.SetActive(false);
		this.goScenario.SetActive(false);
		this.easyStarParent.SetActive(false);
		this.normalStarParent.SetActive(false);
		this.hardStarParent.SetActive(false);
		this.easyStar.SetActive(false);
		this.normalStar.SetActive(false);
		this.hardStar.SetActive(false);
	}
}

/*
 * Side list panel for the world map. Its cells lie along an arc, and it switches between campaign
 * categories and the scenarios of one chosen category. SetUpView records the shown and hidden
 * positions and builds the first list. ScenarioView and CategoryView rebuild the list through
 * RefreshView, sliding the panel out and back in when it is visible. SetCurrItems fills currItems
 * and the ID-to-index map and picks the selected index; Populate spawns one cell per item placed
 * relative to that selection; Update eases the cells back after a drag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataModel;
using Sisters;

public abstract partial class WorldMapListView : MonoBehaviour
{		
	#region property
	/// <summary>
	/// Radius of the circle the cells follow. Radius2 is its square, 384400, cached for GetPosX.
	/// </summary>
	private static float Radius = 620f;
	private static float Radius2 = Mathf.Pow(Radius, 2);

	/// <summary>
	/// Reads and writes whichever selection index matches the current mode, so SetCurrItems and
	/// Populate handle both lists with the same code.
	/// </summary>
	protected int currentSelectedIndex
	{
		get { return isCategory ? selectedCategoryIndex : selectedScenarioIndex; }
		set
		{
			if (isCategory) selectedCategoryIndex = value;
			else selectedScenarioIndex = value;
		}
	}
	protected Vector2 backgroundSize
	{
		get { return new Vector2 (bgTop.localSize.x, bgTop.localSize.y*2); }
	}
	public bool IsShow
	{
		get { return isShow; }
	}
	#endregion

	#region inspector
	/// <summary>
	/// selectDecision is set in Populate to a box 20 wide and one cell tall, centred at the origin.
	/// </summary>
	protected Bounds selectDecision;
	protected bool isDragging;
	protected float dragPosY;
	protected float dragAnimTime;
	protected bool isCategory;
	private const float SlideAnimDuration = 0.4f;
	[SerializeField]
	protected UITexture bgTop;
	[SerializeField]
	protected UITexture bgBottom;
	[SerializeField]
	protected GameObject backBtn;
	[SerializeField]
	private GameObject redArrow;
	[SerializeField]
	private UIWidget container;
	[SerializeField]
	private Transform scrollParent;

	#endregion

	#region method
	private void Update()
	{
		// There is nothing to settle while a drag is in progress or once dragPosY is back to zero.
		// Otherwise UpdatePosition shifts the cells one step per frame.
		if (isDragging || dragPosY == 0)
			return;
		UpdatePosition();
	}
	protected void SetUpView()
	{
		// Starts with no selection so that SetCurrItems and Populate choose one. The hidden
		// position is the shown one pushed right by the container width; for example, x 0 with
		// width 400 gives x 400.
		selectedCategoryIndex = selectedScenarioIndex = -1;
		showVec = container.transform.localPosition;
		hideVec = container.transform.localPosition;
		hideVec.x += container.width;

		container.transform.localPosition = hideVec;

		isCategory = false;
		backBtn.SetActive(true);
		SetCurrItems();
		Populate();
		
		Close();
	}
	protected void ScenarioView(int index)
	{
		// index is a position in CampaignService.CampaignCategories. SetCurrItems falls back to
		// the newest category when it is -1 or past the end.
		selectedCategoryIndex = index;
		isCategory = false;

		if (isShow)
		{
			// A visible panel slides out, is rebuilt while hidden, then slides back in. A hidden
			// panel is only rebuilt.
			Slide(false, () =>
			{
				RefreshView();
				Slide(true);
			});
		}
		else
		{
			RefreshView();
		}
	}
	protected void ScenarioView(ICampaignCategory category)
	{
		var categories = Model.Instance.D.CampaignService.CampaignCategories;
		// If no category has a matching ID, nothing changes.
		for (int i = 0; i < categories.Count; i++)
		{
			if (categories[i].CampaignCategoryID == category.CampaignCategoryID)
			{
				ScenarioView(i);
				break;
			}
		}
	}
	protected void CategoryView(Action callback)
	{
		isCategory = true;
		// selectedCategoryIndex is kept, and SetCurrItems uses it to highlight the category that
		// was last opened.
		selectedScenarioIndex = -1;

		if (isShow)
		{
			Slide(false, () =>
			{
				RefreshView();

				// The callback runs after the rebuild and, when the panel is visible, before it
				// slides back in.
				if (callback != null)
					callback();

				Slide(true);
			});
		}
		else
		{
			RefreshView();

			if (callback != null)
				callback();
		}
	}
	private void RefreshView()
	{
		// Old cells go back to the pool first, because SetCurrItems clears currItems and would
		// drop the references to them.
		RemoveView();

		backBtn.SetActive(!isCategory);

		SetCurrItems();
		Populate();
	}
	protected void RemoveView()
	{
		if (currItems == null)
			return;
		foreach (var item in currItems)
			ResourceManager.Unspawn(item.Controller.gameObject);
		currItems.Clear();
	
	}
	protected void RemoveAnim()
	{
		if (currentAnim != null)
		{
			// complete() may run the tween's onComplete from Slide, which sets currentAnim to
			// null; hence the second check before destroy.
			currentAnim.complete();
			if (currentAnim != null)
				currentAnim.destroy();
			currentAnim = null;
		}

		isAnim = false;
	}
	protected void Slide(bool isSlideIn, Action callback = null)
	{
		// When the panel is already in the requested state, the callback runs at once with no
		// sound or tween.
		if (isShow == isSlideIn)
		{
			if (callback != null)
				callback();
			return;
		}
		SoundManager.Instance.PlaySE("Play_UI_MAP_LISTOPEN", null);

		isShow = isSlideIn;

		// Any running slide is finished first, so only one tween moves the container at a time.
		RemoveAnim();
		isAnim = true;
		redArrow.SetActive(true);

		var goTweenConfig = new GoTweenConfig();
		goTweenConfig.localPosition((isShow ? showVec : hideVec), false);
		goTweenConfig.setEaseType(GoEaseType.QuadIn);
		goTweenConfig.onComplete((tw) =>
		{
			currentAnim = null;
			isAnim = false;

			if (callback != null)
				callback();
		});

		// The container moves over 0.4 seconds with QuadIn easing, and the callback runs from
		// onComplete.
		currentAnim = Go.to(container.transform, SlideAnimDuration, goTweenConfig);
	}
	public void ResetWorldMapList()
	{
		// Snaps the panel to hidden with no tween or sound, unlike Slide(false), and hides the red
		// arrow.
		if (isShow == false) {
			return;
		}
		isShow = false;

		RemoveAnim();
		isAnim = true;
		container.transform.localPosition = hideVec;
		redArrow.SetActive(false);
		
		currentAnim = null;
		isAnim = false;
	}

	protected float CalcPosX(float posY)
	{
		return GetPosX(posY);
	}
	protected void Dispose()
	{
		RemoveView();
		RemoveAnim();
		container.transform.localPosition = showVec;
	}
	#endregion
}

public partial class WorldMapListView
{
	#region other class
	/// <summary>
	/// Pairs a list position with its spawned cell. Data returns the subclass's payload, chosen by
	/// isCategory.
	/// </summary>
	public class ListItemData
	{
		private int index;
		private WorldMapListCell target;
		private bool isCategory;

		public ListItemData(int index, WorldMapListCell target, bool isCategory)
		{
			this.index = index;
			this.target = target;
			this.isCategory = isCategory;
		}

		public int Index
		{
			get { return index; }
		}
		public WorldMapListCell Controller
		{
			get { return target; }
			set { target = value; }
		}
		public Transform Target
		{
			get { return target.transform; }
		}
		public bool IsCategory
		{
			get { return isCategory; }
		}
		public object Data
		{
			get { return isCategory ? (object)(this as CategoryListItemData).Data : (object)(this as ScenarioListItemData).Data; }
		}
	}

	private class ScenarioListItemData : ListItemData
	{
		private ICampaignScenario data;

		public ScenarioListItemData(int index, WorldMapListCell target, ICampaignScenario data)
			: base(index, target, /*isCategory*/false)
		{
			this.data = data;
		}

		public ICampaignScenario Data
		{
			get { return data; }
		}
	}
	private class CategoryListItemData : ListItemData
	{
		private ICampaignCategory data;

		public CategoryListItemData(int index, WorldMapListCell target, ICampaignCategory data)
			: base(index, target, /*isCategory*/true)
		{
			this.data = data;
		}

		public ICampaignCategory Data
		{
			get { return data; }
		}
	}
	#endregion

	#region data
	protected List<ListItemData> currItems = new List<ListItemData>();
	/// <summary>
	/// Maps a category or scenario ID to its index in currItems and is rebuilt by SetCurrItems.
	/// Dictionary.Add throws on a duplicate ID.
	/// </summary>
	protected Dictionary<int, int> idAndIndexMap = new Dictionary<int, int>();

	/// <summary>
	/// -1 means no selection in that mode.
	/// </summary>
	protected int selectedCategoryIndex = -1;
	protected int selectedScenarioIndex = -1;

	private bool isShow;
	private Vector3 showVec;
	private Vector3 hideVec;

	private float cellWidth;
	private float cellHeight;
	private readonly Vector2 Padding = new Vector2(0, 8);
	private GoTween currentAnim;
	private bool isAnim;
	private int centerIndex;
	#endregion

	#region Abstract Method
	public abstract void Open();
	public abstract void Close();

	public abstract void DragCell(float moveY);
	public abstract void DragEnd();

	public abstract void SelectCell(ICampaignCategory category);
	public abstract void SelectCell(ICampaignScenario scenario);

	public abstract void OnCellClick(ICampaignCategory category);
	public abstract void OnCellClick(ICampaignScenario scenario);

	#endregion
}

public partial class WorldMapListView
{
	#region private method

	#region setdata
	private void SetCurrItems()
	{
		currItems.Clear();
		idAndIndexMap.Clear();

		var campaignCategories = Model.Instance.D.CampaignService.CampaignCategories;
		if (isCategory)
		{
			ICampaignCategory privateSelectedScenarioCategory;
			// An unset or out-of-range category index falls back to the newest category, and the
			// row with the matching ID becomes selected.
			if (selectedCategoryIndex == -1 || selectedCategoryIndex >= campaignCategories.Count) {
				privateSelectedScenarioCategory = Model.Instance.D.CampaignService.GetNewestCategory();
			} else {
				privateSelectedScenarioCategory = Model.Instance.D.CampaignService.CampaignCategories[selectedCategoryIndex];
			}

			for (int i = 0, c = campaignCategories.Count; i < c; i++)
			{
				var data = new CategoryListItemData(i, null, campaignCategories[i]);
	
				currItems.Add(data);
				idAndIndexMap.Add(campaignCategories[i].CampaignCategoryID, i);

				if (campaignCategories[i].CampaignCategoryID == privateSelectedScenarioCategory.CampaignCategoryID)
					currentSelectedIndex = i;
			}
		}
		else
		{
			ICampaignCategory category;
			if (selectedCategoryIndex == -1 || selectedCategoryIndex >= campaignCategories.Count) {
				category = Model.Instance.D.CampaignService.GetNewestCategory();
			} else {
				category = campaignCategories[selectedCategoryIndex];
			}

			// In scenario mode, the newest scenario of the chosen category is always selected,
			// whatever scenario was selected before.
			var campaignScenarios = category.CampaignScenarios;
			var newestScenario = Model.Instance.D.CampaignService.GetNewestScenario(category);
			for (int i = 0, c = campaignScenarios.Count; i < c; i++)
			{
				var data = new ScenarioListItemData(i, null, campaignScenarios[i]);
	
				currItems.Add(data);
				idAndIndexMap.Add(campaignScenarios[i].CampaignScenarioID, i);

				if (campaignScenarios[i].CampaignScenarioID == newestScenario.CampaignScenarioID)
					currentSelectedIndex = i;
			}
		}
	}
	#endregion

	#region create
	private void Populate()
	{
		for (int i = 0, c = currItems.Count; i < c; i++)
		{
			var windowPrefab = ResourceManager.Spawn("Prefabs/WorldMap/WorldMapListCell", this.scrollParent, Daughters.CategoryEnum.PreBattle, true);
			// If SetCurrItems matched no row, the first cell becomes selected.
			if (currentSelectedIndex == -1)
				currentSelectedIndex = i;
			
			var controller = windowPrefab.GetComponent<WorldMapListCell>();

			currItems[i].Controller = controller;

			controller.SetUp(this, currItems[i], currentSelectedIndex == i);

			// Cell size is read from the first spawned cell and used for every row.
			if (i == 0)
			{
				var widget = controller.Widget;
				cellWidth = widget.width;
				cellHeight = widget.height;

				selectDecision = new Bounds(
					new Vector3(0, 0, 0),
					new Vector3(20f, cellHeight, 1));
			}

			// Positions are relative to the selection. With cellHeight 100 and padding 8, the row
			// two below the selected one sits at y -216.
			windowPrefab.transform.localPosition = CalcPos(i - currentSelectedIndex);
		}
	}
	#endregion

	#region Position
	private void UpdatePosition()
	{
		// Uses unscaled time, so settling is not affected by Time.timeScale.
		dragAnimTime += Time.unscaledDeltaTime;

		var selectedItem = currItems[currentSelectedIndex];
		float futurePosY = 0;
		// After 0.4 s the offset is cleared and every cell shifts so the selected cell lands at y
		// 0. Before that, each frame's shift is the eased share of dragPosY minus dragPosY and the
		// selected cell's y.
		if (dragAnimTime > SlideAnimDuration)
		{
			dragPosY = 0;
			futurePosY = -selectedItem.Target.localPosition.y;
		}
		else
		{
			var posY = dragPosY * GoEaseQuadratic.EaseOut(dragAnimTime, 0, dragAnimTime / SlideAnimDuration, SlideAnimDuration);
			var totalMove = dragPosY + selectedItem.Target.localPosition.y;
			futurePosY = posY - totalMove;
		}

		if (futurePosY == 0)
			return;

		Vector3 localPos;
		foreach (var child in currItems)
		{
			localPos = child.Target.localPosition;
			localPos.y += futurePosY;
			// X is recomputed from the new Y so the cells keep following the arc.
			localPos.x = GetPosX(localPos.y);

			child.Target.localPosition = localPos;
		}
	}

	private Vector3 CalcPos(int index)
	{
		var y = GetPosY(index);
		return CalcPos(y);
	}
	private Vector3 CalcPos(float posY)
	{
		var x = GetPosX(posY);
		return new Vector3(x, posY, 0);
	}
	/// <summary>
	/// Row i lies i * (8 + cellHeight) below the selected row, which sits at y 0.
	/// </summary>
	private float GetPosY(int index)
	{
		return -index * (this.Padding.y + cellHeight);
	}
	/// <summary>
	/// Returns Radius minus the circle's half-chord at this height. For example, y 0 gives 0 and y
	/// 372 gives 620 - sqrt(384400 - 138384) = 620 - 496 = 124. Any height beyond the radius
	/// returns cellWidth.
	/// </summary>
	private float GetPosX(float posY)
	{
		if (Mathf.Abs(posY) > Radius) return cellWidth;

		var diff = Mathf.Pow(posY, 2);
		var dist = Mathf.Abs(Radius2 - diff);
		var dist2 = Mathf.Sqrt(dist);

		return Radius - dist2;
	}
	#endregion
	#endregion
}

/*
 * Drives the world map side list on top of WorldMapListView and keeps three things in step: the
 * selected row, the map position (mapCtrl.Move) and the map pins (pinCtrl). Setup takes the screen
 * and both controllers, then builds the view. Open and Close slide the list and refresh the async
 * battle buttons. Clicks and drags change currentSelectedIndex through SetCurrentCell or DragCell.
 * The map then moves with the category offset (maxMoveDiffX) or the scenario offset
 * (minMoveDiffX). During the async battle tutorial, choosing a scenario shows an error dialog
 * instead of the detail screen.
 */
using DataModel;
using Daughters;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapListCtrl : WorldMapListView
{
	[SerializeField]
	private GameObject arrowBtn;

	private WorldMapScreen screen { get; set; }
	private WorldMapCtrl mapCtrl { get; set; }
	private WorldMapPinCtrl pinCtrl { get; set; }

	private Coroutine waitAndMoveCoroutine;

	private float maxMoveDiffX
	{
		get
		{
			// The expression is ((bgW/bgH) / view.x) * view.y, so the result is the background
			// aspect times the view height, divided by 2. For a 2048x1024 background and
			// MaxViewSize (1000,500): ratio = 2/1000*500 = 1, which gives 1000*1/2 = 500.
			float ratio = (this.backgroundSize.x / this.backgroundSize.y) / this.mapCtrl.MaxViewSize.x * this.mapCtrl.MaxViewSize.y;
			return this.mapCtrl.MaxViewSize.x * ratio / 2;
		}
	}

	private float minMoveDiffX
	{
		get
		{
			// The same calculation as maxMoveDiffX but using MinViewSize. This offset is used when
			// moving to scenarios, and the max offset is used for categories.
			float ratio = (this.backgroundSize.x / this.backgroundSize.y) / this.mapCtrl.MinViewSize.x * this.mapCtrl.MinViewSize.y;
			return this.mapCtrl.MinViewSize.x * ratio / 2;
		}
	}

	// シーンのボタンから呼ばれる
	public void Setup(WorldMapScreen screen, WorldMapCtrl mapCtrl, WorldMapPinCtrl pinCtrl)
	{
		this.screen = screen;
		this.mapCtrl = mapCtrl;
		this.pinCtrl = pinCtrl;

		// Shows the arrow button, which Remove hides again before the scene changes.
		this.arrowBtn.SetActive(true);

		SetUpView();
	}

	public override void Open()
	{
		this.Slide(true);
		this.screen.ChangeAsyncBattleButtons();

		if (this.isCategory)
		{
			// In category mode, the map centres on the category at selectedCategoryIndex, and its
			// pin is selected with false passed.
			var category = Model.Instance.D.CampaignService.CampaignCategories[selectedCategoryIndex];
			this.mapCtrl.Move(category, this.maxMoveDiffX);
			this.pinCtrl.SelectPin(category, false);
		}
		else
		{
			// The pin's current scenario wins. Without one, the newest scenario of the current
			// row's category is used, which assumes that row holds a scenario.
			var scenario = this.pinCtrl.CurrentScenario != null ? this.pinCtrl.CurrentScenario
								: Model.Instance.D.CampaignService.GetNewestScenario((this.currItems[currentSelectedIndex].Data as ICampaignScenario).Category);
			this.SetCurrentCell(scenario);
			this.mapCtrl.Move(scenario, this.minMoveDiffX);
			this.pinCtrl.SetCurrentPin(scenario);
		}
	}

	public override void Close()
	{
		this.Slide(false);
		this.screen.ChangeAsyncBattleButtons();

		// ピンが選択中のままだったらリセットする
		if (!this.isCategory && this.pinCtrl.CurrentScenario != null)
		{
			this.pinCtrl.ResetCurrentPin();
		}
	}

	// シーン移動前に呼ばれる
	public void Remove()
	{
		this.arrowBtn.SetActive(false);
		this.backBtn.SetActive(false);
		this.Dispose();
	}

	public void SetCurrentCell(ICampaignCategory category)
	{
		if (!this.isCategory)
		{
			// A shown list builds its category rows only once it has slid out, so the row is
			// chosen then.
			this.CategoryView(() => this.SetCurrentCell(category));
			return;
		}

		// Deselect the old row, turn the category ID into a row index through idAndIndexMap,
		// select that row, and then call DragEnd.
		this.currItems[currentSelectedIndex].Controller.SetSelected(false);
		this.currentSelectedIndex = idAndIndexMap[category.CampaignCategoryID];
		this.currItems[currentSelectedIndex].Controller.SetSelected(true);

		this.DragEnd();
	}

	public void SetCurrentCell(ICampaignScenario scenario)
	{
		if (this.isCategory)
		{
			// Unlike the category overload, this one switches to the scenario view of the
			// scenario's own category straight away, with no callback, and then picks the row.
			this.ScenarioView(scenario.Category);
		}

		this.currItems[currentSelectedIndex].Controller.SetSelected(false);
		this.currentSelectedIndex = idAndIndexMap[scenario.CampaignScenarioID];
		this.currItems[currentSelectedIndex].Controller.SetSelected(true);

		this.DragEnd();
	}

	public override void DragCell(float moveY)
	{
		// Each row is moved by moveY, and its x is recomputed from its new y by CalcPosX, so the
		// rows follow a curve.
		if (this.currItems == null || this.currItems.Count == 0) return;
		this.isDragging = true;

		foreach (var item in this.currItems)
		{   //カーブ
			var posu = item.Target.localPosition;
			posu.y += moveY;
			posu.x = this.CalcPosX(posu.y);
			item.Target.localPosition = posu;

			// 選択状態確認
			if (item.Controller.IsSelecting)
			{
				// The selected row is skipped, so the test below only runs for unselected rows.
				continue;
			}

			// 表示枠の位置であるかどうか
			if (item.Controller.IsSelecting != this.selectDecision.Contains(posu))
			{
				// 選択IDを今のもの以外を未選択で変更
				this.currItems[currentSelectedIndex].Controller.SetSelected(false);
				item.Controller.SetSelected(true);
				this.currentSelectedIndex = item.Index;
				if (this.waitAndMoveCoroutine != null)
				{
					// Any pending delayed move is cancelled, so during a fast drag only the last
					// row selected moves the map.
					this.StopCoroutine(this.waitAndMoveCoroutine);
					this.waitAndMoveCoroutine = null;
				}
				this.waitAndMoveCoroutine = this.StartCoroutine(this.SelectCell(item));
			}
		}
	}

	public override void DragEnd()
	{
		this.isDragging = false;
		// Stores the negated y of the selected row and resets the animation time, for the base
		// view's drag state.
		this.dragPosY = -this.currItems[currentSelectedIndex].Target.localPosition.y;
		this.dragAnimTime = 0.0f;
	}

	public override void SelectCell(ICampaignCategory category)
	{
		// A locked category never opens the scenario list.
		if (!category.IsUnlocked)
		{
			return;
		}

		this.ScenarioView(category);
	}

	public override void SelectCell(ICampaignScenario scenario)
	{
		if (Model.Instance.D.BattleService.IsAsyncBattleTutorial)
		{
			UICommonDialog.Show(DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_ASYNC_BATTLE_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_ASYNC_BATTLE_OK"), (_) => { });
			return;
		}

		WorldMapScenarioDetailScreen.Show(scenario);
	}

	public void OnOpenButtonClick()
	{
		if (this.screen.IsLock)
		{
			return;
		}

		if (this.IsShow)
		{
			this.Close();
		}
		else
		{
			this.Open();
		}
	}

	public override void OnCellClick(ICampaignCategory category)
	{
		// Clicking the row that is already selected acts on it. Clicking any other row only
		// selects it and moves the map to that category.
		if (this.currItems[this.idAndIndexMap[category.CampaignCategoryID]].Controller.IsSelecting)
		{
			this.SelectCell(category);

			if (Model.Instance.D.BattleService.IsAsyncBattleTutorial)
			{
				SoundManager.Instance.PlaySE("Play_UI_ALERT");

				this.pinCtrl.SelectPin(category, false);
				this.mapCtrl.Move(category, this.maxMoveDiffX);
			}
			else
			{
				// 解放済みか解放可能かで分岐
				if (category.IsUnlocked)
				{
					SoundManager.Instance.PlaySE("Play_UI_DECIDE");

					// An unlocked category moves the map to its newest scenario with the scenario
					// offset.
					var scenario = Model.Instance.D.CampaignService.GetNewestScenario(category);

					this.pinCtrl.SelectPin(category);
					this.mapCtrl.Move(scenario, this.minMoveDiffX);
				}
				else
				{
					SoundManager.Instance.PlaySE("Play_UI_ALERT");

					this.pinCtrl.SelectPin(category, false);
					this.mapCtrl.Move(category, this.maxMoveDiffX);
				}
			}
		}
		else
		{
			SoundManager.Instance.PlaySE("Play_UI_DECIDE");

			this.SetCurrentCell(category);
			this.pinCtrl.SetCurrentPin(category);
			this.mapCtrl.Move(category, this.maxMoveDiffX);
		}
	}

	public override void OnCellClick(ICampaignScenario scenario)
	{
		SoundManager.Instance.PlaySE("Play_UI_DECIDE");

		var cell = this.currItems[this.idAndIndexMap[scenario.CampaignScenarioID]].Controller as WorldMapListCell;
		// The first click on a scenario selects it. A second click opens the detail screen, unless
		// the row is locked or the async battle tutorial is active.
		if (!cell.IsSelecting)
		{
			this.SetCurrentCell(scenario);
			this.pinCtrl.SetCurrentPin(scenario);
			this.mapCtrl.Move(scenario, this.minMoveDiffX);
		}
		else
		{
			if (Model.Instance.D.BattleService.IsAsyncBattleTutorial)
			{
				UICommonDialog.Show(DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_ASYNC_BATTLE_DES"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("CAMPAIGN_ERROR_DIALOG_ASYNC_BATTLE_OK"), (_) => { });
			}
			else if(!cell.IsLock)
			{
				WorldMapScenarioDetailScreen.Show(scenario);
			}
			this.pinCtrl.SelectPin(scenario);
		}
	}

	public void OnWideButtonClick()
	{
		var isOpened = this.IsShow;
		// Assumes the current row is a scenario. The list then switches to category view, and the
		// map offset applies only while the list is open.
		var currentCategory = (this.currItems[currentSelectedIndex].Data as ICampaignScenario).Category;
		this.CategoryView(null);
		if (isOpened)
		{
			this.mapCtrl.Move(currentCategory, this.maxMoveDiffX);
		}
		else
		{
			this.mapCtrl.Move(currentCategory, 0f);
		}
		this.pinCtrl.SelectPin(currentCategory, false);
	}

	public bool OnBackKey()
	{
		// The back key closes the list when it is shown, and returns true to report that it
		// handled the key.
		if (this.IsShow)
		{
			this.OnOpenButtonClick();
			return true;
		}

		return false;
	}

	private IEnumerator SelectCell(ListItemData item)
	{
		// The map and pin update after 0.1 seconds, which gives DragCell time to cancel it if
		// another row becomes selected first.
		yield return new WaitForSeconds(0.1f);

		if (item.IsCategory)
		{
			var data = item.Data as ICampaignCategory;
			this.mapCtrl.Move(data, this.maxMoveDiffX);
			this.pinCtrl.SetCurrentPin(data);
		}
		else
		{
			var data = item.Data as ICampaignScenario;
			this.mapCtrl.Move(data, this.minMoveDiffX);
			this.pinCtrl.SetCurrentPin(data);
		}
	}
}

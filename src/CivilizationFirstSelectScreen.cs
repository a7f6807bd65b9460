/*
 * Shows the opening civilization picker. Show first runs a loading command that loads the shared
 * background texture only if it is not already reserved, then adds the screen prefab and calls
 * Setup, which fetches the civilization list and applies that texture. Cells are spawned into two
 * grids when the component is enabled and returned to the pool when it is disabled. While
 * showBanner is true, new cells get disabled buttons; Update waits until no scene transition is
 * running, then shows the description notification once and enables every cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataModel;
using Daughters;

/// <summary>
/// オープニング文明選択画面
/// </summary>
public class CivilizationFirstSelectScreen : UISceneNode
{
	/// <summary>
	/// Bundle name and asset name joined by "|"; the screen and its loading command both use this
	/// constant, so they refer to the same texture.
	/// </summary>
	private const string bgName = "ui-background.unity3d|bg-window-win";
	[SerializeField] private UITextureBackground background;
	[SerializeField] private UISmartGrid upGrid;
	[SerializeField] private UISmartGrid downGrid;
	
	private IList<ICivilization> civilizationList;
	private List<CivilizationFirstSelectCell> civilizationCellList = new List<CivilizationFirstSelectCell>();
	/// <summary>
	/// True from Setup until Update has shown the notification; while true, newly spawned cells
	/// start with their buttons disabled.
	/// </summary>
	private bool showBanner;
	
	public override string Name
	{
		get { return "CIVILIZATION_SELECT_MAIN_TITLE"; }
	}

	public override UISceneAttributes Attributes { get { return UISceneAttributes.ButtonBack | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame; } }

	public static void Show() 
	{
		var command = new CiviFirstSelectLoadingCommand();
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, () => 
		{
			UISceneManager.Instance.AddScreen("Prefabs/Startup/CivilizationFirstSelectScreen", new TransitionFade(), CategoryEnum.Opening, (go) =>
			{
				go.GetComponent<CivilizationFirstSelectScreen>().Setup();
			});
		});
	}

	/// <summary>
	/// UI生成直後の初期化用メソッド
	/// </summary>
	public void Setup()
	{
		showBanner = true;
		civilizationList = Model.Instance.PreDataModel.GetInitCivilizationList(false);
        CivilizationUIHelper.Init(CivilizationUIHelper.Trigger.Startup);
		
		// 背景アクティベーション
		background.mainTexture = ResourceManager.Get<Texture2D>(CivilizationFirstSelectScreen.bgName, CategoryEnum.Opening);
	}

	/// <summary>
	/// SetupCells reads civilizationList.Count, so Setup must have filled the list before the
	/// component is enabled.
	/// </summary>
	private void OnEnable()
	{
		SetupCells();
	}

	private void OnDisable()
	{
		DisposeCells();
	}
	
	private void Update()
	{
		if (!showBanner)
		{
			return;
		}
		
		// Waits while the Transition bit is set, so the banner and button activation happen only
		// after the fade has finished.
		if ((UISceneManager.Instance.State & UISceneManager.StateEnum.Transition) == UISceneManager.StateEnum.Transition)
		{
			return;
		}
		
		showBanner = false;
		UISceneManager.Instance.ShowNotificationText("CIVILIZATION_SELECT_DESCRIPTION");
		foreach (var cell in civilizationCellList)
		{
			cell.SetButtonEnable(true);
		}
	}
	
	private void SetupCells()
	{
		civilizationCellList.Clear();
		
		// 上の列
		var upCellCount = civilizationList.Count / 2;
		for (var i = 0; i < upCellCount; i++)
		{
			var cell = ResourceManager.Spawn("Prefabs/Startup/CivilizationFirstSelectCell", upGrid.transform, CategoryEnum.Opening);
			cell.name = string.Format("{0}_{1}", i, cell.name);
			// Gives the cell a depth one above the grid so it draws over it.
			NGUIToolsAOE.AdjustDepth(cell, upGrid.depth + 1);
			var cell2 = cell.GetComponent<CivilizationFirstSelectCell>();
			cell2.Setup(civilizationList[i]);
			// If cells are spawned again after the banner has been shown, they come up enabled at
			// once.
			cell2.SetButtonEnable(!showBanner);
			civilizationCellList.Add(cell2);
		}
		
		// 下の列
		for (var i = upCellCount; i < civilizationList.Count; i++)
		{
			var cell = ResourceManager.Spawn("Prefabs/Startup/CivilizationFirstSelectCell", downGrid.transform, CategoryEnum.Opening);
			cell.name = string.Format("{0}_{1}", i, cell.name);
			NGUIToolsAOE.AdjustDepth(cell, downGrid.depth + 1);
			var cell2 = cell.GetComponent<CivilizationFirstSelectCell>();
			cell2.Setup(civilizationList[i]);
			cell2.SetButtonEnable(!showBanner);
			civilizationCellList.Add(cell2);
		}
		
		// 上段下段それぞれreposition
		upGrid.Reposition();
		downGrid.Reposition();
	}
	
	/// <summary>
	/// Each cell is returned to the pool and the list is then cleared, so the next OnEnable starts
	/// from an empty list.
	/// </summary>
	private void DisposeCells()
	{
		foreach (var cell in civilizationCellList)
		{
			ResourceManager.Unspawn(cell.gameObject);
		}
		civilizationCellList.Clear();
	}
	
	/// <summary>
	/// isDone compares loaded count with queued count; when the texture is already reserved nothing
	/// is queued, required stays 0 and the command is done at once.
	/// </summary>
	class CiviFirstSelectLoadingCommand : ILoadingIndicatorCommand
	{
		private int required = 0;
		private int count = 0;
		
		public bool isDone { get { return required == count; } }
		
		public void Process()
		{
			// AssetBundle
			if (!ResourceManager.ReserveIfContains(CivilizationFirstSelectScreen.bgName))
			{
				++required;
				ResourceManager.AddLoadRequest<Texture2D>(CivilizationFirstSelectScreen.bgName, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) =>
				{
					++count;
				});
			}
		}
	}
}

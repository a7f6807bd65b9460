/*
 * Builds and routes the battle screen's UI. Init spawns one pooled panel per BattleUILayer value
 * under this node, with the panel depth set to the enum value. It then spawns the header, footer
 * and camera zoom changer into those layers. Other code places objects through Spawn or
 * ChangeLayer, and both find their parent through GetLayerParent. BattleStart and BattleEnd fan
 * out to the three controls, the back key pauses or unpauses by BattleCtrl status, and DestroyUI
 * returns pooled layer children and panels before dropping both dictionaries. Awake sets Instance,
 * which Init relies on when it spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUIController : UISceneNode
{

	public static BattleUIController Instance { get; private set; }

	/// <summary>
	/// Each value is also the depth of that layer's UIPanel, so larger values draw above smaller
	/// ones, for example Pause at 60 over MainUI at 40. Values must stay distinct, since each
	/// becomes a dictionary key.
	/// </summary>
	public enum BattleUILayer
	{
		Pause = 60,
		MainEffect = 50,
		MainUI = 40,
		SubUI = 30,
		SelectedThumbnail = 20,
		PlayerHeroThumbnail = 14,
		PlayerWeaponThumbnail = 13,
		EnemyHeroThumbnail = 12,
		EnemyWeaponThumbnail = 11,
		Thumbnail = 10,
		Other = 5,
		None = 0,
	}

	public enum BattleUILayerSubUI
	{
		SkillCutin = 60,
		SubWindow = 50,
	}

	BattleUIHeader header;
	Battle.UI.BattleUIFooter footer;
	Battle.UI.BattleCameraZoomChanger zoomChanger;

	/// <summary>
	/// layerDict maps each layer to its panel transform; layerDepthDict holds a cached next widget
	/// depth per layer and is filled only by UpdateLayerDepth.
	/// </summary>
	Dictionary<BattleUILayer, Transform> layerDict;
	Dictionary<BattleUILayer, int> layerDepthDict;

	Transform mTransform;

	public Vector3 BrRootPosition {
		get { return this.header.BrRootPosition; }
	}

	#region UISceneNode methods

	protected override void Awake()
	{
		base.Awake();
		// Each Awake overwrites Instance, so the most recent controller wins.
		Instance = this;

		mTransform = transform;
	}

	public void Setup()
	{
		UISceneManager.Instance.Root = this;
	}

	#endregion


	#region public method

	public void Init()
	{
		this.layerDict = new Dictionary<BattleUILayer, Transform>();
		this.layerDepthDict = new Dictionary<BattleUILayer, int>();

		// Layers must exist before the header, footer and zoom changer spawn; without them,
		// GetLayerParent falls back to this node's transform.
		CreateUILayerPanel();
		ShowHeader();
		ShowFooter();
		ShowCameraZoomChanger();

		Battle.UI.BattleUIThumbBase.Initialize();
	}

	/// <summary>
	/// After DestroyUI has nulled the dictionaries, this recreates them and a full set of panels
	/// without spawning the header, footer or zoom changer again.
	/// </summary>
	public void InitBattleEndEffect()
	{
		CreateUILayerPanel();
	}

	public void BattleStart()
	{
		header.BattleStart();
		footer.BattleStart();
		zoomChanger.BattleStart();
	}

	public void BattleEnd()
	{
		header.BattleEnd();
		footer.BattleEnd();
		zoomChanger.BattleEnd();
	}

	public void DestroyUI()
	{
		Battle.DisplayObject.CloseAllUnitThumb();

		// これもぶっ壊されるからここでやる
		foreach (Transform layer in this.layerDict.Values) {
			// Counts down because unspawning may take the child out of this layer, and going
			// backwards keeps the remaining indices valid.
			for (int i = layer.childCount - 1; i > -1; i--) {
				Transform tr = layer.GetChild(i);

				if (ResourceManager.IsPoolManaged(tr.gameObject)) {
					ResourceManager.Unspawn(tr.gameObject);
				}
			}

			if (ResourceManager.IsPoolManaged(layer.gameObject)) {
				ResourceManager.Unspawn(layer.gameObject);
			}
		}

		// Spawn, ChangeLayer and the depth methods all read these dictionaries, so
		// CreateUILayerPanel (through Init or InitBattleEndEffect) has to run again before they
		// are used.
		this.layerDict.Clear();
		this.layerDict = null;
		this.layerDepthDict.Clear();
		this.layerDepthDict = null;
	}

	public GameObject Spawn(string path, BattleUILayer layer, bool isActive = true)
	{
		// When ReserveIfContains returns false, the path first gets a synchronous load request
		// kept until the level changes, and only then is spawned.
		if (!ResourceManager.ReserveIfContains(path)) {
			ResourceManager.AddLoadRequest(path, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
		}

		return ResourceManager.Spawn(path, GetLayerParent(layer), Daughters.CategoryEnum.Battle, isActive);
	}

	public void ChangeLayer(Transform target, BattleUILayer layer)
	{
		// Every UIWidget below is told its parent changed so NGUI looks up its panel again;
		// otherwise the widgets would keep drawing with the old layer's panel.
		target.parent = GetLayerParent(layer);

		foreach (UIWidget widget in target.GetComponentsInChildren<UIWidget>()) {
			widget.ParentHasChanged();
		}
	}

	public override void OnBackKey()
	{
		// Back during Battle opens pause and back during Pause closes it; any other status ignores
		// the key.
		switch (Battle.BattleCtrl.Instance.CurrentStatus) {
		case Battle.BattleCtrl.Status.Battle:
			header.OnPauseClick();
			break;
		case Battle.BattleCtrl.Status.Pause:
			header.ClosePause();
			break;
		}
	}

	public void Resume()
	{
		header.OpenPause(true);
	}

	public void UpdateLayerDepth(BattleUILayer layer)
	{
		Transform parent = GetLayerParent(layer);

		// With no parent the cached depth resets to 0; otherwise it becomes NGUI's next free depth
		// under that layer, which GetLayerDepth later returns.
		if (parent == null) {
			layerDepthDict[layer] = 0;
			return;
		}

		this.layerDepthDict[layer] = NGUITools.CalculateNextDepth(parent.gameObject);
	}

	public int GetLayerDepth(BattleUILayer layer)
	{
		// Layers never passed to UpdateLayerDepth report 0.
		if (layerDepthDict.ContainsKey(layer)) {
			return layerDepthDict[layer];
		}

		return 0;
	}

	/// <summary>
	/// Force the update battle resources.
	/// </summary>
	public void ForceUpdateBattleResources()
	{
		header.ForceUpdateBattleResource();
	}

	#endregion

	private void CreateUILayerPanel()
	{
		if (this.layerDict == null) {
			this.layerDict = new Dictionary<BattleUILayer, Transform>();
		}

		if (this.layerDepthDict == null) {
			this.layerDepthDict = new Dictionary<BattleUILayer, int>();
		}

		// Enum.GetValues yields all twelve layers, so twelve panels are spawned; Add throws if a
		// layer already has one.
		foreach (object obj in System.Enum.GetValues(typeof(BattleUILayer))) {
			BattleUILayer layer = (BattleUILayer)(int)obj;
			GameObject go = ResourceManager.Spawn("Prefabs/SceneBattle/BattleUILayer", mTransform, Daughters.CategoryEnum.Battle);
			layerDict.Add(layer, go.transform);
			UIPanel panel = go.GetComponent<UIPanel>();
			panel.depth = (int)layer;
		}
	}

	private Transform GetLayerParent(BattleUILayer layer)
	{
		// Lookup order is the requested layer, then the None layer, then this node itself, so a
		// caller always gets a parent.
		if (layerDict.ContainsKey(layer)) {
			return layerDict[layer];
		}

		if (layerDict.ContainsKey(BattleUILayer.None)) {
			return layerDict[BattleUILayer.None];
		}

		return mTransform;
	}

	private void ShowHeader()
	{

		// A previously spawned pooled header is returned before a new one is made, so a repeated
		// Init leaves one header.
		if (header != null && ResourceManager.IsPoolManaged(header.gameObject)) {
			ResourceManager.Unspawn(header.gameObject);
			header = null;
		}

		GameObject obj = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/BattleUIHeader", BattleUILayer.MainUI);
		header = obj.GetComponent<BattleUIHeader>();
		header.Initialize();

		//Set Anchor
		UIRect rect = obj.GetComponent<UIRect>();

		// All four edges anchor to this node's matching edges with zero offset, so the header
		// stretches over the whole screen.
		List<NGUIToolsAOE.AnchorSetting> list = new List<NGUIToolsAOE.AnchorSetting>() {
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, 0),
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 0),
		};

		NGUIToolsAOE.SetAnchors(rect, list);
	}

	private void ShowFooter()
	{
		// The same replace-then-anchor pattern as ShowHeader: the footer also fills this node edge
		// to edge.
		if (footer != null && ResourceManager.IsPoolManaged(footer.gameObject)) {
			ResourceManager.Unspawn(footer.gameObject);
			footer = null;
		}
		GameObject obj = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/BattleUIFooter", BattleUILayer.MainUI);
		footer = obj.GetComponent<Battle.UI.BattleUIFooter>();
		footer.Initialize();

		//Set Anchor
		UIRect rect = obj.GetComponent<UIRect>();

		List<NGUIToolsAOE.AnchorSetting> list = new List<NGUIToolsAOE.AnchorSetting>() {
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, 0),
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 0),
		};

		NGUIToolsAOE.SetAnchors(rect, list);
	}

	private void ShowCameraZoomChanger()
	{
		if (zoomChanger != null && ResourceManager.IsPoolManaged(zoomChanger.gameObject)) {
			ResourceManager.Unspawn(zoomChanger.gameObject);
			zoomChanger = null;
		}

		// Placed on SubUI (30), so it draws beneath the header and footer on MainUI (40).
		GameObject obj = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/CameraZoomChanger", BattleUILayer.SubUI);
		zoomChanger = obj.GetComponent<Battle.UI.BattleCameraZoomChanger>();

		//Set Anchor
		UIRect rect = obj.GetComponent<UIRect>();

		// A fixed box measured from the left and bottom edges: x runs from 35 to 67 and y from 26
		// to 274, giving 32 by 248 whatever the screen size.
		List<NGUIToolsAOE.AnchorSetting> list = new List<NGUIToolsAOE.AnchorSetting>() {
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 35),
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Left, 67),
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, 26),
			new NGUIToolsAOE.AnchorSetting(this.mTransform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, 274),
		};

		NGUIToolsAOE.SetAnchors(rect, list);
	}
}

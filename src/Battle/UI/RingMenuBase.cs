/*
 * Base class for the ring menus that pop up over a selected thumbnail. Up to seven items are
 * spawned from pooled prefabs and placed at fixed positions around the center. Init starts a fresh
 * item array and makes this menu the static Current. Subclasses then fill slots through AddItem,
 * ShowDestructItem and ShowEmptyItems, and anchor the menu with SetAnchors. Close clears the owner
 * and Current, notifies the battle camera, lets each item clean up via OnClose, and returns the
 * items and the menu itself to the pool. Update re-applies the anchor to AnchorTarget every frame.
 */
using System.Collections.Generic;
using BattleModel;
using Daughters;
using UnityEngine;

namespace Battle.UI
{
	public class RingMenuBase : MonoBehaviour
	{
		/// <summary>
		/// Also the number of entries in ITEM_POSITION; any index passed to AddItem must be below
		/// it.
		/// </summary>
		protected const int ITEM_MAX_COUNT = 7;     // 表示メニューアイテムの数
		// 各メニュー用アイテムの座標設定
		private static readonly Vector3[] ITEM_POSITION = new Vector3[]
		{
			new Vector3(-133.0f,  -43.0f, 0.0f),
			new Vector3(-126.0f, (75f * 1) + 2f - 20f, 0.0f),
			new Vector3(-51.0f,  129.0f, 0.0f),
			new Vector3( 51.0f,  129.0f, 0.0f),
			new Vector3( 126.0f, (75f * 1) + 2f - 20f, 0.0f),
			new Vector3( 133f,   -43f, 0f),
			new Vector3(67f,    -124f, 0f),
		};

		/// <summary>
		/// Set in Init and cleared in Close.
		/// </summary>
		public static RingMenuBase Current { get; private set; }

		public GameObject AnchorTarget { get; protected set; }

		protected BattleBasicModel ownerModel = null;
		protected GameObject[] menuItems = new GameObject[ITEM_MAX_COUNT];

		/// <summary>
		/// Runs every frame; Reposition does nothing while AnchorTarget is null.
		/// </summary>
		protected virtual void Update()
		{
			Reposition(0);
		}

		public virtual void Init()
		{
			menuItems = new GameObject[ITEM_MAX_COUNT];
			Current = this;
		}

		public virtual void Close()
		{
			// Clearing the owner first makes CheckOwner return false for any model from now on.
			ownerModel = null;
			Current = null;

			BattleCamera battleCamera = Camera.main.GetComponent<BattleCamera>();
			battleCamera.SendDeviateMessageToDisplayObject();

			foreach (GameObject go in menuItems)
			{
				if (go == null)
				{
					continue;
				}
				// Objects without a RingMenuItemBase are still unspawned, and objects the pool
				// doesn't manage are left in place.
				RingMenuItemBase ringMenuItemBase = go.GetComponent<RingMenuItemBase>();
				if (ringMenuItemBase != null)
				{
					ringMenuItemBase.OnClose();
				}
				if (ResourceManager.IsPoolManaged(go))
				{
					ResourceManager.Unspawn(go);
				}
			}
			// A fresh array keeps a reused menu from pointing at items already returned to the
			// pool.
			menuItems = new GameObject[ITEM_MAX_COUNT];

			if (ResourceManager.IsPoolManaged(gameObject))
			{
				ResourceManager.Unspawn(gameObject);
			}
		}

		/// <summary>
		/// リサイズ
		/// </summary>
		public void Reposition(int offset = 0)
		{
			if (AnchorTarget == null)
				return;
			NGUIToolsAOE.SetWidgetAnchorsToGameObject(GetComponent<UIWidget>(), AnchorTarget, offset);
		}

		/// <summary>
		/// A null on either side returns false, so a closed menu matches no model.
		/// </summary>
		public bool CheckOwner(BattleBasicModel model)
		{
			if (ownerModel == null || model == null)
			{
				return false;
			}
			return ownerModel == model;
		}

		/// <summary>
		/// Loads the prefab synchronously if it isn't already held, then spawns it under this menu.
		/// If the spawn returns null, the slot stays empty and null is returned.
		/// </summary>
		protected GameObject AddItem(string itemResourceName, int index)
		{
			if (!ResourceManager.ReserveIfContains(itemResourceName))
			{
				ResourceManager.AddLoadRequest(itemResourceName, PriorityEnum.Synchronous, LifeTimeEnum.OnLevelChange);
			}
			GameObject itemObject = ResourceManager.Spawn(itemResourceName, transform, CategoryEnum.Default, true);
			if (itemObject != null)
			{
				menuItems[index] = itemObject;
				itemObject.transform.localPosition = ITEM_POSITION[index];
			}
			return itemObject;
		}

		/// <summary>
		/// 破棄ボタンのインスタンスを作成
		/// </summary>
		protected void ShowDestructItem()
		{
			// The destroy item always takes the last slot (index 6).
			GameObject itemObject = AddItem("Prefabs/SceneBattle/UI/RingMenu/BattleDestroyBuildingRingMenuItem", ITEM_MAX_COUNT - 1);
			DestroyBuildingRingMenuItem destroyItem = itemObject.GetComponent<DestroyBuildingRingMenuItem>();
			destroyItem.Init(this, ownerModel);
		}

		/// <summary>
		/// 空ボタンのインスタンスを作成
		/// </summary>
		protected void ShowEmptyItems()
		{
			// Fills every still-empty slot with a placeholder item, so afterwards all slots are
			// occupied unless a spawn fails.
			int count = menuItems.Length;
			for (int i = 0; i < count; i++)
			{
				if (menuItems[i] == null)
				{
					menuItems[i] = AddItem("Prefabs/SceneBattle/UI/RingMenu/BattleEmptyMenuItem", i);
				}
			}
		}

		/// <summary>
		/// RingMenuの位置を調整.
		/// </summary>
		protected void SetAnchors(BattleUIThumbBase thumbnail)
		{
			// Anchors all four edges to the matching edges of the thumbnail with zero offset, so
			// the menu covers the thumbnail's rectangle.
			UIRect rect = gameObject.GetComponent<UIRect>();
			List<NGUIToolsAOE.AnchorSetting> anchorList = new List<NGUIToolsAOE.AnchorSetting>
			{
				new NGUIToolsAOE.AnchorSetting(thumbnail.transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
				new NGUIToolsAOE.AnchorSetting(thumbnail.transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
				new NGUIToolsAOE.AnchorSetting(thumbnail.transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom, 0),
				new NGUIToolsAOE.AnchorSetting(thumbnail.transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Top, 0)
				};
			NGUIToolsAOE.SetAnchors(rect, anchorList);
		}
	}
}

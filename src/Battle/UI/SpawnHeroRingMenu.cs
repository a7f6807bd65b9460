/*
 * Opens the hero spawn ring menu for a building. The static Open spawns the menu prefab, adds this
 * component if it is missing, sets the owner and thumbnail, runs Init and plays a sound. It
 * records the instance in Menu, so a second Open does nothing until Close clears it. Init adds one
 * hero item per non-null hero in the player's battalion, a destroy item on frontline bases, and
 * placeholders for the remaining slots. For enemy buildings or in auto mode it adds nothing.
 */
using BattleModel;
using UnityEngine;

namespace Battle.UI
{
	public class SpawnHeroRingMenu : RingMenuBase
	{
		private BattleBuildingThumb buildingThumb;

		public static SpawnHeroRingMenu Menu { get; private set; }

		/// <summary>
		/// 兵士リングメニューを開く.
		/// </summary>
		/// <param name="buildingThumb"></param>
		/// <param name="building"></param>
		public static void Open(BattleBuildingThumb buildingThumb, BattleBuildingModel building)
		{
			if (Menu != null)
				return;
			GameObject go = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/RingMenu/BattleHeroRingMenu", BattleUIController.BattleUILayer.SelectedThumbnail);
			if (go == null)
				return;
			SpawnHeroRingMenu spawnHeroRingMenu = go.GetComponent<SpawnHeroRingMenu>();
			if (spawnHeroRingMenu == null)
				spawnHeroRingMenu = go.AddComponent<SpawnHeroRingMenu>();
			// The owner and thumbnail are set before Init because Init reads them.
			spawnHeroRingMenu.ownerModel = building;
			spawnHeroRingMenu.buildingThumb = buildingThumb;
			spawnHeroRingMenu.Init();
			// SE再生
			BattleSound.PlaySE("Play_SE_RINGMANU");
			Menu = spawnHeroRingMenu;
		}

		public override void Init()
		{
			base.Init();

			if (ownerModel.IsEnemyGroup() || Battalion.IsAutoMode)
			{
				return;
			}

			ShowItems();
			this.SetAnchors(buildingThumb);
		}

		public override void Close()
		{
			if (Menu == this)
				Menu = null;

			base.Close();
		}

		/// <summary>
		/// An out-of-range index returns null.
		/// </summary>
		public UIButtonAOE GetButtonItem(int index)
		{
			if (index >= 0 && index < menuItems.Length)
			{
				return menuItems[index].GetComponent<UIButtonAOE>();
			}
			return null;
		}

		/// <summary>
		/// 兵士リングメニューアイテム一覧を表示
		/// </summary>
		private void ShowItems()
		{
			int index = 0;
			BattleHeroModel[] heroModels = BattleBattalionModel.Get(DataModel.BattleCondition.MyArmy.GroupID).Heroes;
			BattleBuildingModel building = ownerModel as BattleBuildingModel;
			// index counts only the items actually placed, so null heroes leave no gap in the
			// slots.
			for (int i = 0, max = heroModels.Length; i < max; i++)
			{
				BattleHeroModel model = heroModels[i];
				if (model == null)
				{
					continue;
				}
				GameObject itemObject = AddItem("Prefabs/SceneBattle/UI/RingMenu/BattleSpawnHeroRingMenuItem", index);
				index++;
				SpawnHeroRingMenuItem spawnHeroItem = itemObject.GetComponent<SpawnHeroRingMenuItem>();
				spawnHeroItem.Init(this, model.ModelKey, building);
			}
				
			// The destroy item goes into the last slot, before the placeholders fill the rest.
			if (ownerModel is BattleFrontlineBaseModel)
			{
				ShowDestructItem();
			}

			ShowEmptyItems();
		}
	}
}

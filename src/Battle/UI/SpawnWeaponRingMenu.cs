/*
 * Opens the siege weapon spawn ring menu for a building, with the same static Menu guard and Open
 * sequence as the hero menu. Init adds one item per entry in the player's available siege weapons,
 * each given its list index, then a destroy item and placeholders for the remaining slots. For
 * enemy buildings or in auto mode it adds nothing. GetButtonItem returns the button of the first
 * item whose WeaponType matches.
 */
using BattleModel;
using DataModel;
using Daughters;
using Sisters;
using UnityEngine;
using System.Collections.Generic;

namespace Battle.UI
{
	public class SpawnWeaponRingMenu : RingMenuBase
	{
		private BattleBuildingThumb buildingThumb; 

		public static SpawnWeaponRingMenu Menu { get; private set; }

		/// <summary>
		/// 兵器リングメニューを開く.
		/// </summary>
		/// <param name="buildingThumb"></param>
		/// <param name="building"></param>
		public static void Open(BattleBuildingThumb buildingThumb, BattleBuildingModel building)
		{
			if (Menu != null)
				return;
			GameObject go = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/RingMenu/BattleSpawnWeaponRingMenu", BattleUIController.BattleUILayer.SelectedThumbnail);
			if (go == null)
				return;
			SpawnWeaponRingMenu spawnWeaponRingMenu = go.GetComponent<SpawnWeaponRingMenu>();
			if (spawnWeaponRingMenu == null)
				spawnWeaponRingMenu = go.AddComponent<SpawnWeaponRingMenu>();
			spawnWeaponRingMenu.ownerModel = building;
			spawnWeaponRingMenu.buildingThumb = buildingThumb;
			spawnWeaponRingMenu.Init();
			// SE再生
			BattleSound.PlaySE("Play_SE_RINGMANU");
			Menu = spawnWeaponRingMenu;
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

		public UIButtonAOE GetButtonItem(WeaponSiegeType weaponType)
		{
			foreach (GameObject go in menuItems)
			{
				// Placeholder and destroy items have no SpawnWeaponRingMenuItem, so they fail the
				// null check and are skipped.
				SpawnWeaponRingMenuItem ringMenu = go.GetComponent<SpawnWeaponRingMenuItem>();

				if (ringMenu != null && ringMenu.WeaponType == weaponType)
				{
					return ringMenu.gameObject.GetComponent<UIButtonAOE>();
				}
			}
			return null;
		}

		/// <summary>
		/// 兵器リングメニューアイテム一覧を表示
		/// </summary>
		private void ShowItems()
		{
			int index = 0;
			IList<WeaponSiegeDeployable> weaponList = BattleCondition.MyArmy.AvailableWeaponSieges;
			for (int i = 0; i < weaponList.Count; i++)
			{
				// index always equals i here, since every weapon gets an item.
				GameObject itemObject = AddItem("Prefabs/SceneBattle/UI/RingMenu/BattleSpawnWeaponRingMenuItem", index);
				index++;
				SpawnWeaponRingMenuItem spawnWeaponItem = itemObject.GetComponent<SpawnWeaponRingMenuItem>();
				spawnWeaponItem.Init(this, i, ownerModel as BattleBuildingModel);
			}
			// Unlike the hero menu, the destroy item is added for every owner building.
			ShowDestructItem();
			ShowEmptyItems();
		}
	}
}

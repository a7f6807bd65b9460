/*
 * Ring menu for destroying one building. Open refuses while a menu is already open or when the
 * spawn fails. Otherwise it sets the building and thumb before Init and records the menu in Menu,
 * and Close clears it again.
 */
using UnityEngine;
using BattleModel;

namespace Battle.UI {
    public class DestroyBuildingRingMenu : RingMenuBase {

        private BattleBuildingThumb buildingThumb;
        public static DestroyBuildingRingMenu Menu { get; private set; }

        public static void Open(BattleBuildingThumb buildingThumb, BattleBuildingModel building)
        {
            if (Menu != null)
            {
                return;
            }

            // メニュー作成
            GameObject ringMenu = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/RingMenu/BattleDestroyBuildingRingMenu",
                BattleUIController.BattleUILayer.SelectedThumbnail, true);

            if (ringMenu == null)
            {
                return;
            }

            DestroyBuildingRingMenu menu = ringMenu.GetComponent<DestroyBuildingRingMenu>();
            if (menu == null)
            {
                menu = ringMenu.AddComponent<DestroyBuildingRingMenu>();
            }

            menu.ownerModel = building;
            menu.buildingThumb = buildingThumb;
            menu.Init();

            BattleSound.PlaySE("Play_SE_RINGMANU", null);

            Menu = menu;
        }

        public override void Init()
        {
            base.Init();

            // For an enemy building or in auto mode the menu stays empty and unanchored, yet Open
            // still registers it in Menu.
            if (ownerModel.IsEnemyGroup() || (Battalion.IsAutoMode == true))
            {
                return;
            }

            ShowItems();
            
            SetAnchors(buildingThumb);
        }

        public override void Close()
        {
            // Cleared only when this is the current menu.
            if (Menu == this) { Menu = null; }

            // close
            base.Close();
        }

        /// <summary>
        /// An empty override, so this menu does no per-frame work in place of the base Update.
        /// </summary>
        protected override void Update()
        {
        }

        private void ShowItems()
        {
            // 解体ボタン表示
            ShowDestructItem();

            ShowEmptyItems();
        }
    }
}

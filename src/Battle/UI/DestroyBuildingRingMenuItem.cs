/*
 * Destroy button for a building. Buildings from the initial placement get a disabled, dimmed
 * button, and a click closes the menu before telling the building to destroy itself.
 */
using UnityEngine;
using Battle;
using Battle.UI;
using Sisters;

namespace Battle.UI {
    public class DestroyBuildingRingMenuItem : RingMenuItemBase {

        private RingMenuBase parentMenu;
        private BattleModel.BattleBuildingModel buildingModel;

        public void Init(RingMenuBase parentMenu, BattleModel.BattleBasicModel model)
        {
            this.parentMenu = parentMenu;
            this.buildingModel = model as BattleModel.BattleBuildingModel;
            this.InitializeButton(this.buildingModel.IsInitialPlacement);
        }

        public override void OnMenuClick()
        {
            parentMenu.Close();
            this.buildingModel.OwnDestruction();
        }

        public override void OnMenuLongTap()
        {
        }

        private void InitializeButton(bool isInitBuilding)
        {
            // Disabled and dimmed together for initial-placement buildings, and enabled and bright
            // otherwise.
            this.button.isEnabled = !isInitBuilding;
            this.button.SetBrightnessImmediate(!isInitBuilding);
        }
    }
}

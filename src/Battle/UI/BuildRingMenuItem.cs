/*
 * One ring slot for a buildable building type. Init stores the menu and building data and fills in
 * the icon, cost and cap sprites. Update then refreshes the built count each frame and greys the
 * button when either the marker spot or the battalion forbids building. A click starts
 * construction at the menu's marker position and then closes the menu.
 */
using UnityEngine;

using Sisters;
using Battle;
using DataModel;
using BattleModel;

namespace Battle.UI {
    public class BuildRingMenuItem : RingMenuItemBase {
        private BuildRingMenu parentMenu;
        private BattleBuildingDeployable buildingInfo;

        [SerializeField]
        private UISprite maxCountSprite;

        [SerializeField]
        private UISprite countSprite;

        private BattleBattalionModel battalionModel;

        /// <summary>
        /// Starting at -1 makes the first Update after Init write the count sprite for any
        /// non-negative count.
        /// </summary>
        private int prevCount = -1;
        
        public BattleBuildingType BuildingType { get { return this.buildingInfo.BuildingType; } }

        public void Init(BuildRingMenu parentMenu, BattleBuildingDeployable buildingInfo)
        {
            this.parentMenu = parentMenu;
            this.buildingInfo = buildingInfo;
            this.battalionModel = BattleModel.BattleBattalionModel.Get(DataModel.BattleCondition.MyArmy.GroupID);

            this.SetThumbnail("Prefabs/Atlas/ui-BattleAtlas", DMUtility.GetBattleBuildingSpriteName(buildingInfo.BuildingType), Color.white);
            SetBattleResourceSprite(RoundBR(this.buildingInfo.BattleBuildCost));
            
            // For example, a cap of 3 selects the sprite "txt-num-3".
            maxCountSprite.spriteName = string.Format("txt-num-{0}", this.buildingInfo.BuildingCountCap);

            // Called directly so the count and colour are right before the first frame.
            Update();
        }

        void Update()
        {
            int currentCount = this.battalionModel.GetExistBuildingCount(this.buildingInfo.BuildingType);
            // The sprite is reassigned only when the count changes.
            if (currentCount != prevCount)
            {
                countSprite.spriteName = string.Format("txt-num-{0}", currentCount);
                prevCount = currentCount;
            }

            Color color = Color.white;
            if (!CanBuild())
            {
                color = Color.grey;
                this.button.SetBrightnessImmediate(false);
            }
            else
            {
                this.button.SetBrightnessImmediate(true);
            }
            ChangeColor(color);
        }

        public override void OnMenuClick()
        {
            if (CanBuild() == false)
            {
                return;
            }

            // The command is created for its side effects and not kept, and the marker position is
            // read here, before Close unspawns the marker.
            new BeginBuildCommand(
                DataModel.BattleCondition.MyArmy.GroupID,
                this.buildingInfo.BuildingType,
                this.parentMenu.BuildPosition,
                false
            );

            if (parentMenu != null)
            {
                parentMenu.Close();
            }
        }

        public override void OnMenuLongTap()
        {
        }

        private string GetAtlasName(bool atlasCommon)
        {
            int civilizationId = Model.Instance.D.PlayerService.MainCivilizationID;
            string bundleName = DMUtility.GetBattleAssetBundleName(civilizationId, atlasCommon);
            string atlasName;
            if (atlasCommon)
            {
                atlasName = "buildings-common";
            }
            else
            {
                atlasName = DMUtility.GetBuildingAtlasName(civilizationId);
            }
            return string.Format("{0}|{1}", bundleName, atlasName);
        }

        private bool CanBuild()
        {
            // Both the marker spot check and the battalion's own building check must pass.
            if (!this.parentMenu.CanBuild() || !this.battalionModel.CanBuildBuilding(buildingInfo.BuildingType))
            {
                return false;
            }

			return true;
        }
    }
}

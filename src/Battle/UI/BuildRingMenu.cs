/*
 * Ring menu for choosing a building to place. Open spawns it only when none is open and keeps it
 * in Menu. Init adds one item per buildable building, spawns the ground build-area marker and
 * anchors the menu to it. Update re-anchors every frame, so the menu follows the marker as it
 * moves. Items ask CanBuild and BuildPosition, and Close clears Menu and unspawns the marker.
 */
using UnityEngine;

using Sisters;
using DataModel;
using Battle;

namespace Battle.UI {
    public class BuildRingMenu : RingMenuBase {
        private GameObject buildArea;
        private BuildAreaObject buildAreaObject;
        private UIWidget widget;
        /// <summary>
        /// Offset passed to the anchoring helper each time the menu is re-anchored to the marker.
        /// </summary>
        private int RING_MENU_OFFSET = 10;

        public static BuildRingMenu Menu { get; private set; }

        public Vector3 BuildPosition {
            get {
                // Returns the origin before the marker exists, rather than failing.
                return (buildAreaObject != null) ? buildAreaObject.CachedTransform.position : Vector3.zero;
            }
        }

        public static void Open()
        {
            // Only one build menu exists at a time, so a second Open while one is open does
            // nothing.
            if (Menu != null) { return; }

            // メニュー作成
            GameObject ringMenu = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/RingMenu/BattleBuildRingMenu"
                , BattleUIController.BattleUILayer.SelectedThumbnail, true);
            // When the spawn fails, Menu stays null and a later Open can try again.
            if (ringMenu != null)
            {
                BuildRingMenu menu = ringMenu.GetComponent<BuildRingMenu>();
                if (menu == null)
                {
                    menu = ringMenu.AddComponent<BuildRingMenu>();
                }

                menu.Init();

                BattleSound.PlaySE("Play_SE_RINGMANU", null);

                // Menu is set after Init, so it is still null while the menu and its items
                // initialise.
                Menu = menu;
            }
        }

        public bool CanBuild()
        {
            if (buildAreaObject != null)
            {
                return buildAreaObject.CanBuild();
            }
            return false;
        }

        public void Pause()
        {
            if (buildAreaObject != null)
            {
                buildAreaObject.Pause();
            }
        }

        public void Resume()
        {
            if (buildAreaObject != null)
            {
                buildAreaObject.Resume();
            }
        }

        public override void Init()
        {
            base.Init();

            // Items come first, and CreateBuildingRect must run before Reposition, which uses the
            // widget and marker that it sets.
            ShowItems();

            CreateBuildingRect();
            Reposition();
        }

        public override void Close()
        {
            // Cleared only when this is the current menu, so closing a stale instance leaves
            // another open menu registered.
            if (Menu == this) { Menu = null; }

            if (ResourceManager.IsPoolManaged(buildArea))
            {
                ResourceManager.Unspawn(buildArea);
            }
            buildArea = null;

            // close
            base.Close();
        }

        void Update()
        {
            Reposition();
        }

        /// <summary>
        /// 建設対象建造物のボタンを取得
        /// </summary>
        public UIButtonAOE GetButtonItem(BattleBuildingType buildingType)
        {
            // Returns the button of the first item for that building type, or null when no item
            // matches.
            foreach (GameObject item in menuItems)
            {
                BuildRingMenuItem bRingMenuItem = item.GetComponent<BuildRingMenuItem>();
                if (bRingMenuItem.BuildingType == buildingType)
                {
                    return bRingMenuItem.gameObject.GetComponent<UIButtonAOE>();
                }
            }

            return null;
        }

        private void ShowItems()
        {
            int index = 0;

            foreach (BattleBuildingDeployable buildInfo in DataModel.BattleCondition.MyArmy.BuildableBuildingDict.Values)
            {
                GameObject item = AddItem("Prefabs/SceneBattle/UI/RingMenu/BattleBuildRingMenuItem", index);
                // Slots are numbered in the order in which the dictionary yields its values.
                ++index;

                BuildRingMenuItem bRingMenuItem = item.GetComponent<BuildRingMenuItem>();
                bRingMenuItem.Init(this, buildInfo);
            }

            ShowEmptyItems();
        }

        private void CreateBuildingRect()
        {
            // Loaded synchronously only when not already reserved, so the Spawn below finds the
            // prefab ready.
            if (!ResourceManager.ReserveIfContains("Effects.unity3d|Effects/Town/town041/town041_l_prefab"))
            {
                ResourceManager.AddLoadRequest("Effects.unity3d|Effects/Town/town041/town041_l_prefab", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
            }

            buildArea = ResourceManager.Spawn("Effects.unity3d|Effects/Town/town041/town041_l_prefab", 
                DisplayObject.BuildingsRoot.transform, Daughters.CategoryEnum.Battle, true);

            buildAreaObject = buildArea.GetComponent<BuildAreaObject>();

            if (buildAreaObject == null)
            {
                buildAreaObject = buildArea.AddComponent<BuildAreaObject>();
            }

            // Init also moves the marker to the ground under the screen centre.
            buildAreaObject.Init();

            widget = GetComponent<UIWidget>();
        }

        private void Reposition()
        {
            NGUIToolsAOE.SetWidgetAnchorsToGameObjectNotRenderer(widget, buildArea, RING_MENU_OFFSET);
        }
    }
}

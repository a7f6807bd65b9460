/*
 * Shows the player level-up screen. Initialize writes the levels, clears the grid, spawns one item
 * for each BuildingItemData and repositions the grid. Without a grid the items go under the screen
 * itself and are neither cleared nor laid out. Next and back share OnNextClicked, which removes
 * the screen only when it is current and runs the subscribers once.
 */
using System;
using UnityEngine;

namespace LevelUp
{
    /// <summary>
    /// The player level-up screen: the level before and after, and one item for each building whose
    /// build limit rose. Next closes it.
    /// </summary>
    public class PlayerLevelUpUI : UISceneNode
    {
        [SerializeField] private UILabel beforeLevelLabel;
        [SerializeField] private UILabel afterLevelLabel;
        [SerializeField] private UIGrid buildingGrid;
        [SerializeField] private UIButtonAOE nextButton;

        public event Action HandleNextButton;

        public override string Name { get { return "PlayerLevelUp"; } }

        public void Initialize(PlayerLevelUpParam param)
        {
            beforeLevelLabel.text = param.Level.Before.ToString();
            afterLevelLabel.text = param.Level.After.ToString();
            if (buildingGrid != null)
            {
                // Shown again, the screen drops the items of its last parameter first.
                foreach (Transform child in buildingGrid.transform)
                {
                    // Unity defers Destroy to the end of the frame, so the old children still
                    // exist while the new items are added in this call.
                    Destroy(child.gameObject);
                }
            }
            foreach (var item in param.BuildingItems)
            {
                AddBuildingItem(item);
            }
            if (buildingGrid != null)
            {
                // Lays out the new items in the grid once all of them are added.
                buildingGrid.Reposition();
            }
            EventDelegate.Add(nextButton.buttonEvent.onClick, OnNextClicked);
        }

        public void OnNextClicked()
        {
            if (UISceneManager.Instance.Current == this)
            {
                UISceneManager.Instance.RemoveScreen();
            }
            // The handler is cleared before it runs, so it runs at most once.
            var handler = HandleNextButton;
            HandleNextButton = null;
            if (handler != null)
            {
                handler();
            }
        }

        public override void OnBackKey()
        {
            OnNextClicked();
        }

        private void AddBuildingItem(BuildingItemData item)
        {
            var parent = buildingGrid != null ? buildingGrid.transform : transform;
            // Each item is spawned under the grid when there is one, in the BattleResult category.
            var go = ResourceManager.Spawn(ResType.PLAYER_LEVELUP_BUILDING_ITEM, parent, Daughters.CategoryEnum.BattleResult, true);
            var sprite = go.GetComponentInChildren<UISprite>();
            if (sprite != null)
            {
                // The atlas is looked up by bundle and atlas name. If it isn't found, the sprite
                // keeps its prefab atlas but still gets the new sprite name.
                var atlasObject = ResourceManager.Get<GameObject>(DMUtility.AssetBundlePathOf(item.AssetBundleName, item.AtlasName));
                if (atlasObject != null)
                {
                    sprite.atlas = atlasObject.GetComponent<UIAtlas>();
                }
                sprite.spriteName = item.SpriteName;
            }
            var label = go.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                // Limits 0 and 2 read "0 > 2".
                label.text = string.Format("{0} > {1}", item.Limit.Before, item.Limit.After);
            }
        }
    }
}

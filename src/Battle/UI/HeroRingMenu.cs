/*
 * Ring menu of commands for a player hero. Open ignores enemy heroes and refuses while a menu is
 * already open. It then sets the hero model and thumb, and Init adds the four AI mode items plus a
 * skill item when the hero has an active skill. Each AI item subscribes to the hero's AI change
 * event when opened, and Close unsubscribes them before the base close.
 */
using UnityEngine;

using Sisters;

namespace Battle.UI {
    public class HeroRingMenu : RingMenuBase {

        // 表示メニュー
        private Hero.HeroAIGroupID[] aiItems =
        {
            Hero.HeroAIGroupID.ATKMode,
            Hero.HeroAIGroupID.DEFMode,
            Hero.HeroAIGroupID.SearchMode,
            Hero.HeroAIGroupID.FreeMode,
            };
        
        private BattleHeroThumb heroThumb; // 召喚サムネイル

		public static HeroRingMenu Menu { get;private set; }
		public BattleModel.BattleHeroModel HeroModel{ get; private set; }

        public static void Open( BattleHeroThumb heroThumb, BattleModel.BattleHeroModel heroModel )
        {
            // Only one hero menu exists at a time, and only for heroes of the player's group.
            if( Menu != null || !heroModel.IsPlayerGroup() )
            {
                return;
            }

            // メニュー作成
            GameObject ringMenu = BattleUIController.Instance.Spawn(
                "Prefabs/SceneBattle/UI/RingMenu/BattleHeroRingMenu" ,
                BattleUIController.BattleUILayer.SelectedThumbnail , true );

            HeroRingMenu menu = ringMenu.GetComponent<HeroRingMenu>();
            if( menu == null )
            {
                menu = ringMenu.AddComponent<HeroRingMenu>();
            }

            // Both must be set before Init, which reads the hero model and anchors the menu to the
            // thumb.
            menu.HeroModel = heroModel;
            menu.heroThumb = heroThumb;

            menu.Init();

            BattleSound.PlaySE( "Play_SE_RINGMANU", null );

            Menu = menu;
        }

        public override void Init()
        {
            base.Init();

            // For an enemy hero or in auto mode the menu opens empty and unanchored, though Open
            // still records it in Menu.
            if (HeroModel.IsEnemyGroup() || (Battalion.IsAutoMode == true))
            {
                return;
            }

            this.ShowItems();

            this.SetAnchors(this.heroThumb);
        }

        public override void Close()
        {
            if( Menu == this ) { Menu = null; }

            // Every AI item this menu created is unsubscribed, even if auto mode came on while it
            // was open; this stops the hero event from calling items after they close.
            if( HeroModel.IsPlayerGroup() )
            {
                foreach( GameObject item in menuItems )
                {
                    // Entries that are null or already destroyed are skipped.
                    if( item == null )
                    {
                        continue;
                    }

                    HeroRingMenuAIItem aiItem = item.GetComponent<HeroRingMenuAIItem>();
                    if( aiItem != null )
                    {
                        aiItem.Finalize();
                    }
                }
            }

            // close
            base.Close();
        }

        public UIButtonAOE GetButtonItem( Hero.HeroAIGroupID aiType )
        {
            foreach( GameObject item in this.menuItems )
            {
                HeroRingMenuAIItem hRingMenuItem = item.GetComponent<HeroRingMenuAIItem>();
                // Items without the AI component are passed over, and the method returns null when
                // no item has that AI type.
                if( hRingMenuItem != null && hRingMenuItem.AIType == aiType )
                {
                    return item.GetComponent<UIButtonAOE>();
                }
            }

            return null;
        }

        /// <summary>
        /// スキル発動ボタンを返す
        /// </summary>
        public UIButtonAOE GetSkillButton()
        {
            foreach (GameObject item in this.menuItems)
            {
				HeroRingMenuSkillItem skill = item.GetComponent<HeroRingMenuSkillItem>();
                // Returns the first item carrying the skill component, or null when there is none.
                if (skill != null)
                {
                    return skill.GetComponent<UIButtonAOE>();
                }
            }

            return null;
        }

        private void ShowItems()
        {
            // Array order fixes the ring slots: ATKMode 0, DEFMode 1, SearchMode 2, FreeMode 3,
            // and a skill item, when present, takes slot 4.
            int index = 0;

            // AI4種類
            foreach( Hero.HeroAIGroupID hGroupID in this.aiItems )
            {
                GameObject item = AddItem( "Prefabs/SceneBattle/UI/RingMenu/BattleHeroRingMenuAIItem" , index );
                ++index;

                HeroRingMenuAIItem hRingMenuItem = item.GetComponent<HeroRingMenuAIItem>();
                hRingMenuItem.Open( this , hGroupID );
            }

            // スキル発動ボタン
            BattleModel.BattleHeroParameterModel hParam = this.HeroModel.HeroParam;
            // Skills whose type is not active get no button.
            if( hParam != null && hParam.HasSkill )
            {
                GameObject skill = null;
                if (hParam.SkillType == Sisters.HeroSkillType.active)
                {
                    skill = AddItem("Prefabs/SceneBattle/UI/RingMenu/BattleHeroRingMenuSkillItem", index);
                    ++index;

                    HeroRingMenuSkillItem skillItem = skill.GetComponent<HeroRingMenuSkillItem>();
                    skillItem.Open(this);
                }
            }

            ShowEmptyItems();
        }
    }
}

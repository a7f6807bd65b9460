/*
 * One AI mode button in the hero ring menu. Open subscribes to the hero's AI change event and sets
 * the button state from the hero's current AI, and OnHeroAIChanged keeps it in step afterwards.
 * Finalize must be called to drop the subscription. A click switches the hero to this mode, plays
 * the selection voice and closes the menu.
 */
using Daughters;
using UnityEngine;
using Battle;
using DataModel;
using Battle.UI;

namespace Battle.UI {
    public class HeroRingMenuAIItem : RingMenuItemBase {

        /// <summary>
        /// Shared by all instances and kept across menus, it records the last item marked as the
        /// hero's current mode.
        /// </summary>
        private static HeroRingMenuAIItem currentSelectedItem = null;

        private HeroRingMenu parentMenu;
        private Hero hero;
        private Hero.HeroAIGroupID aiID;

        [SerializeField]
        private UISprite aiIcon;

        [SerializeField]
        private UILabel aiLabel;

        public Hero.HeroAIGroupID AIType { get { return this.aiID; } }

        public void Open( HeroRingMenu parentMenu, Hero.HeroAIGroupID aiGroupID )
        {
            this.parentMenu = parentMenu;
            this.aiID = aiGroupID;

            this.hero = Hero.GetHeroGameObject( this.parentMenu.HeroModel );
            this.hero.OnHeroAIChanged += this.OnHeroAIChanged;

            // メニュー開いた時の状態で色を決定しておく
            if( hero.HeroAI == Hero.HeroAIGroupID.ConfuseMode || hero.HeroAI == Hero.HeroAIGroupID.EscapeMode )
            {
                // While the hero is confused or escaping, every mode button is dimmed and
                // disabled.
                this.ChangeButtonColorBright( false, false );
            }
            else if( hero.HeroAI == aiGroupID )
            {
                // The button for the hero's current mode is dimmed but left enabled, and the item
                // marked before it is restored to bright and enabled.
                if( currentSelectedItem != null )
                {
                    currentSelectedItem.ChangeButtonColorBright( true, true );
                }
                this.ChangeButtonColorBright( false, true );
                currentSelectedItem = this;
            }

            switch(aiGroupID)
            {
              case Hero.HeroAIGroupID.ATKMode:   aiIcon.spriteName = "icon-switch-ai-attack" ; break;
              case Hero.HeroAIGroupID.DEFMode:   aiIcon.spriteName = "icon-switch-ai-defense"; break;
              case Hero.HeroAIGroupID.FreeMode:  aiIcon.spriteName = "icon-switch-ai-off"    ; break;
              case Hero.HeroAIGroupID.SearchMode:aiIcon.spriteName = "icon-switch-ai-search" ; break;
            }

            aiLabel.text = aiGroupID.AIItemLabel();
        }

        public void Finalize()
        {
            this.hero.OnHeroAIChanged -= this.OnHeroAIChanged;
        }

        public override void OnMenuClick()
        {
            this.hero.ChangeHeroAI( this.aiID );
            this.hero.PlayAISelectVoice();

            if( parentMenu != null )
            {
                parentMenu.Close();
            }
        }

        public override void OnMenuLongTap()
        {
        }

        private void OnHeroAIChanged( Hero.HeroAIGroupID aiGroupID )
        {
            // Same three states as in Open: no choice while confused or escaping, the active mode
            // dimmed but enabled, and every other mode bright and enabled.
            if( aiGroupID == Hero.HeroAIGroupID.ConfuseMode || aiGroupID == Hero.HeroAIGroupID.EscapeMode )
            {
                this.ChangeButtonColorBright( false, false );
            }
            else if( aiID == aiGroupID )
            {
                this.ChangeButtonColorBright( false, true );
                currentSelectedItem = this;
            }
            else
            {
                this.ChangeButtonColorBright( true, true );
            }
        }

        private void ChangeButtonColorBright( bool bright, bool isEnabledChange = true )
        {
            this.button.SetBrightnessImmediate( bright );
            // The second argument sets isEnabled directly, whatever its previous value.
            this.button.isEnabled = isEnabledChange;
        }
    }
}

/*
 * Fills the hero level-up screen from a HeroLevelUpParam. The name comes from the after hero, the
 * level and soldier count from both heroes, and the sprite from the graphics the param took from
 * the before hero. Next or back removes the screen if it is on top, then runs the HandleNextButton
 * subscribers once.
 */
using System;
using UnityEngine;

namespace LevelUp
{
    /// <summary>
    /// The hero level-up screen: the hero's picture, name, and level and soldier count before and after. Next closes it.
    /// </summary>
    public class HeroLevelUpUI : UISceneNode
    {
        [SerializeField] private UILabel nameLabel;
        [SerializeField] private UILabel beforeLevelLabel;
        [SerializeField] private UILabel afterLevelLabel;
        [SerializeField] private UILabel beforeSoldierLabel;
        [SerializeField] private UILabel afterSoldierLabel;
        [SerializeField] private UISprite heroSprite;
        [SerializeField] private UIButtonAOE nextButton;

        public event Action HandleNextButton;

        public override string Name { get { return "HeroLevelUp"; } }

        public void Initialize(HeroLevelUpParam param)
        {
            var before = param.Heroes.Before;
            var after = param.Heroes.After;
            nameLabel.text = after.Name;
            beforeLevelLabel.text = before.Level.ToString();
            afterLevelLabel.text = after.Level.ToString();
            beforeSoldierLabel.text = before.NumberOfSoldier.ToString();
            afterSoldierLabel.text = after.NumberOfSoldier.ToString();
            heroSprite.spriteName = param.Graphics.SpriteName;
            EventDelegate.Add(nextButton.buttonEvent.onClick, OnNextClicked);
        }

        public void OnNextClicked()
        {
            if (UISceneManager.Instance.Current == this)
            {
                UISceneManager.Instance.RemoveScreen();
            }
            // The handler is taken and cleared before the call, so a second click or a back key
            // can't run it again.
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
    }
}

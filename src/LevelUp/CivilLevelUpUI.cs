/*
 * Opens the civilization level-up screen and fills it. Show stores the attributes in a static
 * field before asking the scene manager to add the prefab, and the new instance copies them in
 * Awake, so the value must be set before the prefab wakes. The setup callback then gets the
 * component, where the caller can call Initialize and subscribe to HandleNextButton. Next and back
 * share one path that closes the screen and runs the subscribers.
 */
using System;
using UnityEngine;
using Daughters;

namespace LevelUp
{
    /// <summary>
    /// The civilization level-up screen: the civilization, its icon and its level before and after. Next closes it.
    /// </summary>
    public class CivilLevelUpUI : UISceneNode
    {
        /// <summary>The attributes the next screen opens with; a screen takes them when it wakes.</summary>
        private static UISceneAttributes nextAttributes;

        [SerializeField] private UILabel nameLabel;
        [SerializeField] private UILabel beforeLevelLabel;
        [SerializeField] private UILabel afterLevelLabel;
        [SerializeField] private UISprite iconSprite;
        [SerializeField] private UISprite backgroundSprite;
        [SerializeField] private UIButtonAOE nextButton;

        private UISceneAttributes attributes;

        public event Action HandleNextButton;

        public override string Name { get { return "CivilLevelUp"; } }

        public override UISceneAttributes Attributes { get { return attributes; } }

        public static void Show(CategoryEnum category, Action<CivilLevelUpUI> setup, UISceneAttributes attributes)
        {
            nextAttributes = attributes;
            // With the Overlay bit set the screen is laid over the current one; otherwise it fades
            // in.
            Transition transition = (attributes & UISceneAttributes.Overlay) != 0 ? (Transition)new TransitionOverlay() : new TransitionFade();
            UISceneManager.Instance.AddScreen(ResType.CIVILIZATION_LEVELUP_PREFAB, transition, category, go =>
            {
                setup(go.GetComponent<CivilLevelUpUI>());
            });
        }

        protected override void Awake()
        {
            // Reads the value Show just stored, so the screen must wake after that assignment.
            attributes = nextAttributes;
            base.Awake();
        }

        public void Initialize(CivilLevelUpParam param)
        {
            nameLabel.text = param.Name;
            beforeLevelLabel.text = param.Level.Before.ToString();
            afterLevelLabel.text = param.Level.After.ToString();
            iconSprite.spriteName = param.IconSpriteName;
            backgroundSprite.spriteName = param.BackgroundSpriteName;
            EventDelegate.Add(nextButton.buttonEvent.onClick, OnNextClicked);
        }

        public void OnNextClicked()
        {
            // The top screen is removed only when it is this one, so a late click can't close a
            // screen pushed above it.
            if (UISceneManager.Instance.Current == this)
            {
                UISceneManager.Instance.RemoveScreen();
            }
            // The handler is taken and cleared before it runs, so it runs at most once even if
            // both Next and back fire.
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

using System;
using DataModel;
using Sisters;
using UnityEngine;

namespace BattleResult
{
    /// <summary>
    /// The result of a lost raid, or of one whose time ran out: who raided and the resources they
    /// took. It lies over the screen it was raised from, so the town and its top UI stay up beneath
    /// it; the button hands control back through the close callback, which removes the screen.
    /// </summary>
    public class BattleRobLoseResultScreen : UISceneNode
    {
        private const string TimeUpTitleKey = "ROB_TOP_LOSE_RESULT_HEADER";
        private const string LoseTitleKey = "BATTLE_RESULT_DEFEAT_TITLE";

        [SerializeField] private UILabel titleLabel;
        [SerializeField] private UILabel nameLabel;
        [SerializeField] private UISprite iconSprite;
        [SerializeField] private UILabel foodLabel;
        [SerializeField] private UILabel woodLabel;
        [SerializeField] private UILabel stoneLabel;
        [SerializeField] private UILabel goldLabel;
        [SerializeField] private UIButtonAOE okButton;

        private Action closeCallback;

        public override string Name { get { return "BattleRobLoseResult"; } }

        public override UISceneAttributes Attributes { get { return UISceneAttributes.Overlay; } }

        public static void Show(bool isTimeUp, OtherPerson person, BattleResults results, Daughters.CategoryEnum category, Action onClose)
        {
            UISceneManager.Instance.AddScreen(ResType.BATTLE_ROB_LOSE_RESULT_UI_PREFAB, new TransitionOverlayFade(), category, go =>
            {
                go.GetComponent<BattleRobLoseResultScreen>().Setup(isTimeUp, person, results, category, onClose);
            });
        }

        /// <summary>
        /// The raid is over once its result is seen: its record goes, as a raid battle's result
        /// clears it, so the town offers it no more, and the header shows what the raider left.
        /// </summary>
        public void OnClickOk()
        {
            var callback = closeCallback;
            closeCallback = null;
            if (callback != null)
            {
                Model.Instance.D.BattleRobService.ClearBattleRobInfo();
                UISceneManager.Instance.ResourcesUI.RefreshLabels();
                callback();
            }
        }

        public override void OnBackKey()
        {
            OnClickOk();
        }

        private void Setup(bool isTimeUp, OtherPerson person, BattleResults results, Daughters.CategoryEnum category, Action onClose)
        {
            closeCallback = onClose;
            EventDelegate.Add(okButton.buttonEvent.onClick, OnClickOk);
            titleLabel.text = DMUtility.GetDicMappedString(isTimeUp ? TimeUpTitleKey : LoseTitleKey);
            nameLabel.text = person.Name;
            iconSprite.atlas = LoadThumbnailHelper.Get(person.IconGraphic, category);
            iconSprite.spriteName = person.IconGraphic;

            // Lost resources: what the raider took.
            var lost = results.RewardResources;
            foodLabel.text = lost.Food.ToString();
            woodLabel.text = lost.Wood.ToString();
            stoneLabel.text = lost.Stone.ToString();
            goldLabel.text = lost.Gold.ToString();
        }
    }
}

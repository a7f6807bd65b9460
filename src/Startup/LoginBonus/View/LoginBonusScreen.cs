/*
 * Shows the daily login bonus as a grid of boxes cloned from one template, and lets the player
 * open as many boxes as the chances allow before closing. Show fetches the bonus from
 * G.loginBonusService if needed, Open adds the screen, and Setup builds the boxes. Each click
 * reveals the next item of bonus.Boxes in list order, whichever box was clicked, and once the
 * chances run out every other box is revealed. Closing is refused while chances remain, and the
 * caller's callback runs at most once, after the screen is removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataModel;
using DataModelImplements;

namespace Startup.LoginBonus.View
{
    /// <summary>
    /// The daily login bonus: the streak, and the shuffled boxes of which the player opens as many as the chances
    /// allow. The callback runs when the screen is closed.
    /// </summary>
    public class LoginBonusScreen : UISceneNode
    {
        private const string ClosedBoxSprite = "login-bonus-box";

        [SerializeField] private UILabel daysLabel;
        [SerializeField] private UILabel chanceLabel;
        [SerializeField] private UIGrid boxGrid;
        [SerializeField] private GameObject boxTemplate;
        [SerializeField] private UIButtonAOE closeButton;

        private ILoginBonus bonus;
        /// <summary>
        /// Opens still allowed. The close button and back key do nothing until this reaches zero.
        /// </summary>
        private int chances;
        /// <summary>
        /// Index of the next item in bonus.Boxes to show. It counts reveals, not the clicked box.
        /// </summary>
        private int opened;
        /// <summary>
        /// One flag per on-screen box, so a box is never revealed twice.
        /// </summary>
        private bool[] revealed;
        private readonly List<GameObject> boxes = new List<GameObject>();
        private Action callback;

        public override string Name { get { return "LoginBonus"; } }

        public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

        public static void Show(Action callback)
        {
            // When the bonus is already fetched, the screen opens without another fetch.
            if (G.loginBonusService.AlreadyFethced)
            {
                Open(callback);
                return;
            }
            G.loginBonusService.FetchBonus(() =>
            {
                // No chance left today: nothing to show.
                if (G.loginBonusService.AlreadyFethced)
                {
                    Open(callback);
                }
                else if (callback != null)
                {
                    callback();
                }
            });
        }

        private static void Open(Action callback)
        {
            // The bonus arrives asynchronously; Setup only runs once both the bonus and the added
            // screen are available.
            G.loginBonusService.GetLoginBonus(bonus =>
            {
                UISceneManager.Instance.AddScreen(ResType.LOGIN_BONUS, new TransitionDialog(), Daughters.CategoryEnum.LoginBonus, go =>
                {
                    go.GetComponent<LoginBonusScreen>().Setup(bonus, callback);
                });
            });
        }

        public void OnCloseClicked()
        {
            // The player must use every chance before leaving; OnBackKey goes through this same
            // check.
            if (chances > 0)
            {
                return;
            }
            // The callback is taken and cleared before RemoveScreen, so a second close cannot run
            // it again.
            var close = callback;
            callback = null;
            UISceneManager.Instance.RemoveScreen();
            if (close != null)
            {
                close();
            }
        }

        public override void OnBackKey()
        {
            OnCloseClicked();
        }

        private void Setup(ILoginBonus bonus, Action callback)
        {
            this.bonus = bonus;
            this.callback = callback;
            // Capping at the box count means every reveal stays inside bonus.Boxes. For example, 5
            // chances with 3 boxes gives 3. With 0 chances the close button is enabled at once and
            // box clicks are ignored.
            chances = Math.Min(bonus.ChanceCount, bonus.Boxes.Count);
            opened = 0;
            daysLabel.text = bonus.ConsecutiveDays.ToString();
            EventDelegate.Add(closeButton.buttonEvent.onClick, OnCloseClicked);

            revealed = new bool[bonus.Boxes.Count];
            for (int i = 0; i < bonus.Boxes.Count; i++)
            {
                var box = NGUITools.AddChild(boxGrid.gameObject, boxTemplate);
                box.name = "Box" + i;
                box.GetComponent<UISprite>().spriteName = ClosedBoxSprite;
                // A copy for each pass of the loop; the lambda would otherwise capture the shared
                // loop variable and see its final value.
                int index = i;
                EventDelegate.Add(box.GetComponent<UIButtonAOE>().buttonEvent.onClick, () => OnBoxClicked(index));
                boxes.Add(box);
            }
            // The template is hidden after cloning so it is not left in the grid as an extra box,
            // and Reposition lays out the new children.
            boxTemplate.SetActive(false);
            boxGrid.Reposition();
            Refresh();
        }

        /// <summary>
        /// The boxes come shuffled with the won ones first: whichever box is opened shows the next of them, and when
        /// the chances are used up the others show what was left.
        /// </summary>
        private void OnBoxClicked(int index)
        {
            // Clicks on an already opened box, or after the chances are used up, change nothing.
            if (chances <= 0 || revealed[index])
            {
                return;
            }
            chances--;
            Reveal(index);
            // Example with 4 boxes and 2 chances: clicking box 3 shows Boxes[0], then box 0 shows
            // Boxes[1]. With chances at zero, boxes 1 and 2 show Boxes[2] and Boxes[3].
            if (chances == 0)
            {
                for (int i = 0; i < boxes.Count; i++)
                {
                    if (!revealed[i])
                    {
                        Reveal(i);
                    }
                }
            }
            Refresh();
        }

        private void Reveal(int index)
        {
            // The item comes from the opened counter, not from the box index, so the list's order
            // decides what each reveal shows.
            var item = bonus.Boxes[opened++];
            revealed[index] = true;
            boxes[index].GetComponent<UISprite>().spriteName = item.SpriteName;
            // Reuses a label already under the box, or adds a child object carrying a new label
            // for the amount.
            var amount = boxes[index].GetComponentInChildren<UILabel>() ?? NGUITools.AddChild(boxes[index]).AddComponent<UILabel>();
            amount.text = item.Amount;
        }

        private void Refresh()
        {
            chanceLabel.text = chances.ToString();
            // The close button only becomes usable once no chances remain, matching the check in
            // OnCloseClicked.
            closeButton.isEnabled = chances == 0;
        }
    }
}

/*
 * Shows one win or lose condition as a small counter built from digit sprites, fading its
 * background in and out and redrawing the numbers as they change. Setup places the widget at a
 * height and builds the reusable count-up flash once. Initialize then picks a layout by the
 * condition's action type: time remaining as minutes and seconds, percentage revealed, or current
 * count over target. OnUpdate, called by its owner with a frame delta, drives the fade and redraws
 * only when the tracked value differs from the last one drawn. Pressing the widget opens a popup
 * label for the condition, and releasing it or calling Hide closes that popup.
 */
using UnityEngine;
using System;
using BattleModel;
using Sisters;

namespace Battle.UI
{
    public class BattleUIConditionCount : MonoBehaviour
    {
        /// <summary>
        /// Index of the middle slot in countImages: it holds the slash in the count layout, the
        /// colon in the time layout and the units digit in the rate layout.
        /// </summary>
        const byte CenterIndex = 3;
        /// <summary>
        /// Length of the background fade in or out, in seconds, used by OnUpdate.
        /// </summary>
        const float FadeSec = 0.3f;

        [SerializeField]
        UISprite background;
        [SerializeField]
        UISprite frame;
        [SerializeField]
        UISprite[] countImages;
        [SerializeField]
        UISprite countUpEffectImage;
        [SerializeField]
        UISprite highlightImage;

        public GameObject CachedObject { get; private set; }

        BattleWinLoseCondition condition;
        /// <summary>
        /// Fade state shared by Initialize, Hide and OnUpdate: time elapsed, whether a fade is
        /// running, and whether it runs downward.
        /// </summary>
        float fadeTime;
        bool isFade;
        bool isHide;
        bool isWin;
        const float hilightImageAlphaMax = 0.3f;
        /// <summary>
        /// Last value drawn by whichever update routine is active, which redraws only when the new
        /// value differs. Initialize resets it to 0, so a first reading of 0 leaves the initial
        /// sprites untouched.
        /// </summary>
        int prevQuantity;
        /// <summary>
        /// Built once in Setup and replayed from the start on each count change;
        /// autoRemoveOnComplete is off so the flow survives completion and can be replayed.
        /// </summary>
        GoTweenFlow countUpEffect;
        /// <summary>
        /// Becomes true once a Hide fade-out has run to its end; Initialize clears it.
        /// </summary>
        public bool IsShowEnd { get; private set; }

        BattleUILastConditionLabel conditionLabel;

        /// <summary>
        /// Sprite name for each decimal digit, indexed by the digit value 0 to 9.
        /// </summary>
        static readonly string[] numSpriteNames = new string[]
        {
            "txt-num-0",
            "txt-num-1",
            "txt-num-2",
            "txt-num-3",
            "txt-num-4",
            "txt-num-5",
            "txt-num-6",
            "txt-num-7",
            "txt-num-8",
            "txt-num-9",
        };

        /// <summary>
        /// Must run before the first OnUpdate of a count condition, since UpdateCoundCondition
        /// replays countUpEffect, which only this method creates.
        /// </summary>
        public void Setup(float y)
        {
            background.alpha = 0f;
            UIRect rect = background;
			// inspectorの設定イヤ過ぎるので
			var pos = rect.cachedTransform.localPosition;
			pos.y = y;
			rect.cachedTransform.localPosition = pos;

            CachedObject = gameObject;
            CachedObject.SetActive(true);
            countUpEffectImage.alpha = 0f;
            highlightImage.alpha = 0f;

            if (countUpEffect == null)
            {
                // Tween lengths are counted in frames at the target frame rate; at 30 fps one
                // frame is about 0.033 s, so the 15-frame scale lasts 0.5 s.
                float frameTime = 1f / Application.targetFrameRate;
                countUpEffect = new GoTweenFlow(new GoTweenCollectionConfig().setId(UIAnimationUtil.ForcePlayAnimationId));
                countUpEffect.autoRemoveOnComplete = false;

                var effectTransfrom = countUpEffectImage.cachedTransform;
                // The flash scales to 1.3 over 15 frames while its alpha rises to 0.611 in the
                // first 2 frames and falls back to 0 over the next 13, so scale and fade end
                // together.
                countUpEffect.insert(0f, Go.to(effectTransfrom, frameTime * 15f, new GoTweenConfig()
                    .scale(new Vector3(1.3f, 1.3f, 1f))
                    ));
                countUpEffect.insert(0f, Go.to(effectTransfrom, frameTime * 2f, new GoTweenConfig()
                    .onUpdate(tween => countUpEffectImage.alpha = Mathf.Lerp(0f, 0.611f, tween.totalElapsedTime / tween.totalDuration))
                ));
                countUpEffect.insert(frameTime * 2f, Go.to(effectTransfrom, frameTime * 13f, new GoTweenConfig()
                    .onUpdate(tween => countUpEffectImage.alpha = Mathf.Lerp(0.611f, 0f, tween.totalElapsedTime / tween.totalDuration))
                ));
            }
        }

        /// <summary>
        /// Resets the fade state so OnUpdate fades the background in from zero, and chooses
        /// background and frame sprites by win or lose. It hides every digit slot, and the layout
        /// routine re-enables only the slots it uses.
        /// </summary>
        public void Initialize(bool isWin, BattleWinLoseCondition condition)
        {
            IsShowEnd = false;
            fadeTime = 0f;
            isFade = true;
            isHide = false;
            this.isWin = isWin;
            background.alpha = 0f;

            background.spriteName = DMUtility.GetConditionBackgroundName(isWin, condition);
            frame.spriteName = isWin ? "bg-progress-condition-frame-win" : "bg-progress-condition-frame-lose";

            this.condition = condition;
            for (int i = 0, imageCount = countImages.Length; i < imageCount; i++)
                countImages[i].cachedGameObject.SetActive(false);

            // Cleared before the layout routine runs because SetupTimeCondition draws at once
            // through UpdateTimeCondition, which compares against this value.
            prevQuantity = 0;
            switch (condition.ActionType)
            {
                case CampaignActionType.timeout:
                    SetupTimeCondition();
                    break;
                case CampaignActionType.open:
                    SetupRateCondition();
                    break;
                default:
                    SetupCountCondition();
                    break;
            }
        }

        /// <summary>
        /// Restarts the fade with isHide set so OnUpdate runs the alpha from 1 down; IsShowEnd
        /// turns true when that fade finishes.
        /// </summary>
        public void Hide()
        {
            isHide = true;
            isFade = true;
            fadeTime = 0f;
            HideConditionLabel();
        }

        /// <summary>
        /// Requires Initialize to have set condition first, since the switch below reads it every
        /// call.
        /// </summary>
        public void OnUpdate(float deltaTime)
        {
            if (isFade)
            {
                fadeTime += deltaTime;
                // With isHide the progress is inverted, so the same timer fades out instead of in;
                // for example, 0.15 s into a hide gives alpha 0.5.
                float t = fadeTime / FadeSec;
                if (isHide)
                {
                    t = 1f - t;
                }
                background.alpha = t;
                // The fade stops on the first frame where the accumulated time passes FadeSec;
                // only a hide fade sets IsShowEnd.
                if (fadeTime > FadeSec)
                {
                    isFade = false;

                    if (isHide)
                    {
                        IsShowEnd = true;
                    }
                }
            }

            switch (condition.ActionType)
            {
                // Rate conditions are redrawn only for the fog target; other open targets keep the
                // 0 drawn by SetupRateCondition.
                case Sisters.CampaignActionType.open:
                    if (condition.TargetType == Sisters.CampaignTargetType.player_fog)
                    {
                        UpdateRateCondition();
                    }
                    break;
                case Sisters.CampaignActionType.timeout:
                    UpdateTimeCondition();
                    break;
                default:
                    UpdateCoundCondition();
                    break;
            }
        }

        /// <summary>
        /// Frees the count-up flow, which does not remove itself on completion.
        /// </summary>
        public void Destroy()
        {
            if (countUpEffect != null)
            {
                countUpEffect.destroy();
            }
        }

        #region object binding
        /// <summary>
        /// Pressing lights the highlight and opens a fresh popup for this condition; releasing dims
        /// it and closes the popup through HideConditionLabel.
        /// </summary>
        void OnPress(bool isPress)
        {
            if (isPress)
            {
                highlightImage.alpha = hilightImageAlphaMax;
                conditionLabel = BattleUILastConditionLabel.Initialize(condition, isWin, false);
                conditionLabel.ShowPopup();
            }
            else
            {
                highlightImage.alpha = 0f;
                HideConditionLabel();
            }
        }
        #endregion

        #region Condition setup
        /// <summary>
        /// Counts the target's digits by repeated division, then writes them units-first into the
        /// slots just below CenterIndex. Example: target 25 has 2 digits, so slot 1 gets '5' and
        /// slot 2 gets '2'. Slot 3 then gets the slash and slot 4 the starting '0' for the current
        /// count.
        /// </summary>
        void SetupCountCondition()
        {
            int digit = 1, work = condition.TargetQuantity;
            while ((work /= 10) != 0)
                digit++;
            int quantity = condition.TargetQuantity;
            for (int i = CenterIndex - digit; i < CenterIndex; i++)
            {
                countImages[i].cachedGameObject.SetActive(true);
                countImages[i].spriteName = numSpriteNames[quantity % 10];
                quantity /= 10;
            }
            countImages[CenterIndex].spriteName = "txt-num-slash";
            countImages[CenterIndex + 1].spriteName = numSpriteNames[0];
            countImages[CenterIndex].cachedGameObject.SetActive(true);
            countImages[CenterIndex + 1].cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// Enables slots 1 to 5 for a minutes:seconds readout with the colon at CenterIndex, then
        /// draws the current remaining time immediately.
        /// </summary>
        void SetupTimeCondition()
        {
            for (int i = 1, e = 6; i < e; i++)
                countImages[i].cachedGameObject.SetActive(true);
            countImages[CenterIndex].spriteName = "txt-num-colon";

            UpdateTimeCondition();
        }

        /// <summary>
        /// Percent layout: slot 2 shows the percent sign and slot 3 the units digit, starting at 0.
        /// Every other slot is disabled, and UpdateRateCondition enables higher slots as more
        /// digits appear.
        /// </summary>
        void SetupRateCondition()
        {
            countImages[2].spriteName = "txt-num-percent";
            countImages[3].spriteName = numSpriteNames[0];

            for (int i = 0, count = countImages.Length; i < count; i++)
                countImages[i].cachedGameObject.SetActive(i == CenterIndex || i == 2);
        }
        #endregion

        #region Update Condition
        /// <summary>
        /// Reads the current count for this action type. It uses the battalion's battle resources
        /// for resource-get conditions, the condition's own Quantity for create, destroy,
        /// all_destroy and move, and 0 for anything else.
        /// </summary>
        void UpdateCoundCondition()
        {
            int quantity = 0;
            switch (condition.ActionType)
            {
                case Sisters.CampaignActionType.get:
                    if (condition.TargetType == Sisters.CampaignTargetType.player_resource)
                    {
                        var model = BattleBattalionModel.Get(DataModel.BattleCondition.MyArmy.GroupID);
                        quantity = model.BattleResources;
                    }
                    break;
                case Sisters.CampaignActionType.create:
                case Sisters.CampaignActionType.destroy:
                case Sisters.CampaignActionType.all_destroy:
                case Sisters.CampaignActionType.move:
                    quantity = condition.Quantity;
                    break;
            }

            // While the value is unchanged nothing is redrawn and the flash is not replayed.
            if (quantity == prevQuantity)
                return;

            // 数値が増加したときのアニメーション
            countUpEffect.goToAndPlay(0);

            int digit = 1, work = quantity;
            while ((work /= 10) != 0)
                digit++;
            // minIndex is one past the last slot needed. Example: 7 has 1 digit, giving minIndex
            // 5, so slot 4 shows '7' and slots 5 and 6 are hidden; 120 fills slots 4, 5 and 6 with
            // '0', '2' and '1'.
            int minIndex = CenterIndex + digit + 1;
            int tmpQuantity = quantity;

            // Three slots above the separator hold the live count, which fits values up to 999.
            for (int i = CenterIndex + 1; i < CenterIndex + 4; i++)
            {
                // 右詰め表示にする
                if (i < minIndex)
                {
                    countImages[i].cachedGameObject.SetActive(true);
                    countImages[i].spriteName = numSpriteNames[tmpQuantity % 10];
                    tmpQuantity /= 10;
                }
                else
                {
                    countImages[i].cachedGameObject.SetActive(false);
                }
            }
            prevQuantity = quantity;
        }

        /// <summary>
        /// Percentage of the player's eyesight opened, truncated to an integer; a ratio of 0.456
        /// gives 45.
        /// </summary>
        void UpdateRateCondition()
        {
            int quantity = 0;
            switch (condition.ActionType)
            {
                case CampaignActionType.open:
                    if (condition.TargetType == CampaignTargetType.player_fog)
                    {
                        quantity = (int)(BattleEyeSightModel.Instance.GetEyesightOpenRatio(DataModel.BattleCondition.MyArmy.GroupID) * 100f);
                    }
                    break;
            }

            if (quantity == prevQuantity)
                return;

            int digit = 1, work = quantity;
            while ((work /= 10) != 0)
                digit++;

            int tmpQuantity = quantity;
            // Writes digits units-first from CenterIndex upward, so 45 puts '5' in slot 3 and '4'
            // in slot 4. The loop consumes quantity, so tmpQuantity keeps the value to remember.
            for (int i = CenterIndex; i < CenterIndex + digit; i++)
            {
                countImages[i].cachedGameObject.SetActive(true);
                countImages[i].spriteName = numSpriteNames[quantity % 10];
                quantity /= 10;
            }
            prevQuantity = tmpQuantity;
        }

        /// <summary>
        /// Remaining battle time in whole seconds, split by TimeSpan. Minutes is only the minutes
        /// component, so hours are not shown. Example: 125 s is 2 min 5 s, giving slot 1 '5', slot
        /// 2 '0', slot 4 '2' and slot 5 '0'.
        /// </summary>
        void UpdateTimeCondition()
        {
            int quantity = (int)BattleTimer.remainingTime;

            if (quantity == prevQuantity)
                return;

            TimeSpan t = new TimeSpan(0, 0, quantity);

            int work = t.Seconds;
            countImages[1].spriteName = numSpriteNames[work % 10];
            work /= 10;
            countImages[2].spriteName = numSpriteNames[work % 10];

            work = t.Minutes;
            countImages[4].spriteName = numSpriteNames[work % 10];
            work /= 10;
            countImages[5].spriteName = numSpriteNames[work % 10];

            prevQuantity = quantity;
        }
        #endregion

        /// <summary>
        /// Closing the popup and dropping the reference makes a second call a no-op.
        /// </summary>
        void HideConditionLabel()
        {
            if (conditionLabel != null)
            {
                conditionLabel.HidePopup();
                conditionLabel = null;
            }
        }
    }
}

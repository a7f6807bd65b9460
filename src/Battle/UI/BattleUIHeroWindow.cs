/*
 * Shows a battle window for one hero with its name, skill and buff icons. Initialize anchors and
 * depth-sorts the window and leaves it transparent with its collider off; Show fills the labels
 * and icons and makes it visible and tappable; Hide clears the hero and reverses that. While a
 * hero is set and the battle is in its Battle status, Update refreshes the buff icons about every
 * half second, and SwitchInfo swaps between the name panel and the skill panel.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Battle.UI
{
    public class BattleUIHeroWindow : MonoBehaviour
    {
        private const float RefreshTime = 0.5f;

        [SerializeField]
        private UIWidget window;

        [SerializeField]
        private GameObject goNameInfo;

        [SerializeField]
        private UILabel lName;

        [SerializeField]
        private UILabel lSkillName;

        [SerializeField]
        private UISprite spSkillIcon1;

        [SerializeField]
        private GameObject goSkillInfo;

        [SerializeField]
        private UISprite spSkillIcon2;

        [SerializeField]
        private UILabel lSkillDescription;

        [SerializeField]
        private UISprite[] spEffectSkills;

        [SerializeField]
        private UISmartGrid gridName;

        [SerializeField]
        private UISmartGrid gridEffectIcon;

        private BattleModel.BattleHeroModel heroInfo;

        /// <summary>
        /// Seconds since the last buff refresh; SetBuffIcons resets it to zero.
        /// </summary>
        private float time;

        private BoxCollider boxCollider;

        private void Update()
        {
            if (this.heroInfo == null || BattleCtrl.Instance == null ||
                BattleCtrl.Instance.CurrentStatus != BattleCtrl.Status.Battle)
            {
                return;
            }

            // The refresh runs on the first frame after the count passes RefreshTime, so the
            // interval is slightly over 0.5 seconds; time is added only on frames without a
            // refresh.
            if (time > RefreshTime)
            {
                SetBuffIcons();
            }
            else
            {
                time += Time.deltaTime;
            }
        }

        /// <summary>
        /// initializes
        /// </summary>
        /// <param name="anchorRoot"></param>
        public void Initialize(Transform anchorRoot)
        {
            // Spans 226 units each side of the anchor's centre (452 wide) and from 16 to 96 above
            // its bottom (80 high).
            List<NGUIToolsAOE.AnchorSetting> settingList = new List<NGUIToolsAOE.AnchorSetting>
                                                           {
                                                               new NGUIToolsAOE.AnchorSetting(
                                                                   anchorRoot,
                                                                   NGUIToolsAOE.AnchorSlot.Left,
                                                                   NGUIToolsAOE.AnchorValue.Center,
                                                                   -226),
                                                               new NGUIToolsAOE.AnchorSetting(
                                                                   anchorRoot,
                                                                   NGUIToolsAOE.AnchorSlot.Right,
                                                                   NGUIToolsAOE.AnchorValue.Center,
                                                                   226),
                                                               new NGUIToolsAOE.AnchorSetting(
                                                                   anchorRoot,
                                                                   NGUIToolsAOE.AnchorSlot.Bottom,
                                                                   NGUIToolsAOE.AnchorValue.Bottom,
                                                                   16),
                                                               new NGUIToolsAOE.AnchorSetting(
                                                                   anchorRoot,
                                                                   NGUIToolsAOE.AnchorSlot.Top,
                                                                   NGUIToolsAOE.AnchorValue.Bottom,
                                                                   96)
                                                           };

            NGUIToolsAOE.SetAnchors(window, settingList);

            // Depth 50 is pushed to the window's widgets only when the window is not already at
            // it.
            if (window.depth != 50)
            {
                NGUIToolsAOE.SetWidgetDepthsTo(window.cachedTransform, 50);
            }

            window.alpha = 0.0f;
            boxCollider = GetComponent<Collider>() as BoxCollider;

            // The collider stays off while hidden so the transparent window takes no touches.
            boxCollider.enabled = false;
        }

        /// <summary>
        /// show
        /// </summary>
        public void Show(BattleModel.BattleHeroModel heroInfo)
        {
            this.heroInfo = heroInfo;
            spSkillIcon1.spriteName = heroInfo.SkillGraphicName;
            spSkillIcon2.spriteName = heroInfo.SkillGraphicName;
            lName.text = heroInfo.ModelName;
            lSkillName.text = heroInfo.SkillName;
            lSkillDescription.text = heroInfo.SkillShortDescription;
            gridName.Reposition();

            SetBuffIcons();

            // The name panel opens first; since Show sets the two panels opposite, SwitchInfo then
            // alternates between them.
            goSkillInfo.SetActive(false);
            goNameInfo.SetActive(true);
            window.alpha = 1.0f;
            boxCollider.enabled = true;
        }

        /// <summary>
        /// 情報の表示切り替え
        /// </summary>
        public void SwitchInfo()
        {
            goSkillInfo.SetActive(!goSkillInfo.activeSelf);
            goNameInfo.SetActive(!goNameInfo.activeSelf);
        }

        /// <summary>
        /// The UI is closed.
        /// </summary>
        public void Hide()
        {
            // Clearing heroInfo also stops the periodic refresh in Update.
            this.heroInfo = null;
            window.alpha = 0.0f;
            goSkillInfo.SetActive(false);
            goNameInfo.SetActive(false);
            boxCollider.enabled = false;
        }

        /// <summary>
        /// Sets the buff icons.
        /// </summary>
        private void SetBuffIcons()
        {
            // Removes duplicate buffs by UserModelKey from the returned list, walking from the end
            // so the last occurrence of each key stays: keys A, B, A leave B, A.
            IList<DataModel.Buff> buffs = this.heroInfo.GetBuff();
            HashSet<string> hset = new HashSet<string>();
            for (int idx = buffs.Count - 1; 0 <= idx; --idx)
            {
                if (hset.Add(buffs[idx].UserModelKey))
                {
                    continue;
                }

                buffs.RemoveAt(idx);
            }

            // Fills icon slots in order and hides the rest; buffs beyond the slot count are not
            // shown.
            for (int i = 0, count = spEffectSkills.Length; i < count; i++)
            {
                if (buffs.Count > i)
                {
                    spEffectSkills[i].spriteName = buffs[i].GraphicName;
                    spEffectSkills[i].gameObject.SetActive(true);
                }
                else
                {
                    spEffectSkills[i].gameObject.SetActive(false);
                }
            }

            gridEffectIcon.Reposition();

            // Restarts the refresh timer, including when called from Show.
            time = 0f;
        }
    }
}

/*
 * A ring-menu entry for one siege weapon from the player's army, spawned from an owning building.
 * Init picks the weapon at listIndex in MyArmy.AvailableWeaponSieges, sets the thumbnail, cost and
 * cap sprites, shows the info panel and runs Update once. Each Update redraws the existing-count
 * sprite only when the count changes, then calls UpdateUI. UpdateUI swaps the info panel for the
 * production gauge while the building produces this weapon type, redraws the cost only on change,
 * and tints the thumbnail by whether the weapon can be built. A click issues a CreateWeaponCommand
 * when CanBuild allows it, then closes the parent menu.
 */
using DataModel;

using NGTools;

using UI;

using UnityEngine;

using Sisters;

namespace Battle.UI
{
    public class SpawnWeaponRingMenuItem : RingMenuItemBase
    {
        // 親メニュー
        private SpawnWeaponRingMenu parentMenu;

        //テーブル
        private WeaponSiegeDeployable weaponInfo;
        private BattleModel.BattleBuildingModel ownerBuilding;

        /// <summary>
        /// ウェポンタイプ
        /// </summary>
        public WeaponSiegeType WeaponType { get { return this.weaponInfo.WeaponSiegeType; } }

        /// <summary>
        /// 武器情報ウィンドウのオブジェクト
        /// </summary>
        [SerializeField] private GameObject weaponInfoObj;

        /// <summary>
        /// 生産ゲージ
        /// </summary>
        [SerializeField] private BattleUIProductionGauge productionGauge;

        /// <summary>
        /// バトル軍団モデル
        /// </summary>
        private BattleModel.BattleBattalionModel battalionModel;

        /// <summary>
        /// 配備リストの序数
        /// </summary>
        private int listIndex;

        /// <summary>
        /// 最大設置可能数
        /// </summary>
        [SerializeField]
        private UISprite maxCountSprite;

        /// <summary>
        /// 設置可能数
        /// </summary>
        [SerializeField]
        private UISprite countSprite;

        /// <summary>
        /// 前回描画時の存在数
        /// </summary>
        private int prevCount = -1;

        /// <summary>
        /// 前回描画時の必要BR
        /// </summary>
        private int prevBR = -1;


        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="parentMenu">親メニュー</param>
        /// <param name="listIndex">生産物の配列番号</param>
        /// <param name="ownerBuilding">発生させるテーブル</param>
        public void Init(SpawnWeaponRingMenu parentMenu, int listIndex, BattleModel.BattleBuildingModel ownerBuilding)
        {
            this.parentMenu = parentMenu;
            this.ownerBuilding = ownerBuilding;
            this.listIndex = listIndex;

            // Both the battalion and the weapon entry come from BattleCondition.MyArmy, so this
            // item always reflects the player's own army.
            this.battalionModel = BattleModel.BattleBattalionModel.Get(BattleCondition.MyArmy.GroupID);

            this.productionGauge.IsNoUpdateScale = true;

            // listIndex must be a valid index into AvailableWeaponSieges; the same index is later
            // passed to CreateWeaponCommand.
            weaponInfo = BattleCondition.MyArmy.AvailableWeaponSieges[listIndex];
            SetThumbnail("Prefabs/Atlas/ui-BattleAtlas", DMUtility.GetBattleWeaponSpriteName(weaponInfo.WeaponSiegeType), Color.white);
            this.SetBattleResourceSprite(RoundBR(weaponInfo.Cost));
            // The cap is drawn as a number sprite, e.g. a cap of 3 selects "txt-num-3", so the
            // atlas needs a sprite for each value shown.
            this.maxCountSprite.spriteName = string.Format("txt-num-{0}", weaponInfo.SiegeCountCap);

            weaponInfoObj.SetActive(true);
            productionGauge.CachedGameObject.SetActive(false);

            // Resetting to -1 makes the next comparison differ unless the new value is itself -1,
            // so the Update call below redraws both the count and the cost.
            prevCount = -1;
            prevBR = -1;

            Update();
            return;
        }

        /// <summary>
        /// 更新
        /// </summary>
        void Update()
        {
            int count = this.battalionModel.GetExistWeaponSiegeCount(this.weaponInfo.WeaponSiegeType);

            // Comparing with prevCount keeps the sprite name from being reassigned every frame.
            if (count != prevCount)
            {
                countSprite.spriteName = string.Format("txt-num-{0}", count);
                prevCount = count;
            }

            UpdateUI();
        }

        /// <summary>
        /// 実行
        /// </summary>
        public override void OnMenuClick()
        {
            if (!this.CanBuild())
            {
                return;
            }

            // The command gets the player's group ID, this item's listIndex, the owning building
            // and its position; the created instance is not kept here.
            new CreateWeaponCommand(BattleCondition.MyArmy.GroupID, listIndex, this.ownerBuilding.Position, this.ownerBuilding);

            // The parent menu closes only after a command was issued; a refused click leaves it
            // open.
            if (this.parentMenu != null)
            {
                this.parentMenu.Close();
            }
            return;
        }

        /// <summary>
        /// 長タップ （やりようがないので無効）
        /// </summary>
        public override void OnMenuLongTap()
        {
        }


        /// <summary>
        /// 起動可能か判定
        /// </summary>
        /// <returns></returns>
        private bool CanBuild()
        {
            return this.battalionModel.CanSortieWeapon(this.weaponInfo.WeaponSiegeType);
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void UpdateUI()
        {
            // This null check also covers UpdateSortieGauge and UpdateThumbnailColor, which read
            // ownerBuilding without checking and are reached only through this method.
            if (this.ownerBuilding == null)
            {
                return;
            }

            // ボタン表示切替
            if (this.ownerBuilding.ProductingObject != null)
            {
                // This cast gives null when the building is producing something other than a
                // weapon, so the next line checks model for null.
                BattleModel.BattleWeaponModel model = this.ownerBuilding.ProductingObject as BattleModel.BattleWeaponModel;

                if (model != null && model.WeaponSiegeType == WeaponType)
                {
                    // The activeSelf checks make each swap happen once per state change rather
                    // than on every frame.
                    if (!this.productionGauge.CachedGameObject.activeSelf)
                    {
                        this.weaponInfoObj.SetActive(false);
                        this.productionGauge.CachedGameObject.SetActive(true);
                    }
                }
                else
                {
                    if (this.productionGauge.CachedGameObject.activeSelf)
                    {
                        this.weaponInfoObj.SetActive(true);
                        this.productionGauge.CachedGameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (this.productionGauge.CachedGameObject.activeSelf)
                {
                    this.weaponInfoObj.SetActive(true);
                    this.productionGauge.CachedGameObject.SetActive(false);
                }
            }

            // BR
            int newBR = this.RoundBR(this.weaponInfo.Cost);
            // The cost is read and rounded every frame, but the sprite is rebuilt only when the
            // rounded value changes.
            if (newBR != this.prevBR)
            {
                this.prevBR = newBR;
                this.SetBattleResourceSprite(newBR);
            }

            // 生産ゲージ
            this.UpdateSortieGauge();

            // サムネイルの色
            this.UpdateThumbnailColor();

            return;
        }

        /// <summary>
        /// 生産ゲージ更新
        /// </summary>
        private void UpdateSortieGauge()
        {
            if (this.productionGauge == null)
            {
                return;
            }

            BattleModel.BattleWeaponModel model = this.ownerBuilding.ProductingObject as BattleModel.BattleWeaponModel;

            // The gauge is driven only while the building is producing this same weapon type.
            if (model == null || model.WeaponSiegeType != WeaponType)
            {
                return;
            }

            // ゲージ
            this.productionGauge.ProgressValue = model.SortieProgress;

            // Rounding up keeps a partial second on the label, e.g. 2.1 seconds left is passed as
            // 3, so the value is at least 1 while any time remains.
            int time = (int)Mathf.CeilToInt(model.SortieRemainingTime);
            this.productionGauge.RemainingTimeLabel = TimeFormat.BuildingTime(time);

            return;
        }

        /// <summary>
        /// サムネイルの色の更新
        /// </summary>
        private void UpdateThumbnailColor()
        {
            Color color = Color.white;

            BattleModel.BattleWeaponModel model = this.ownerBuilding.ProductingObject as BattleModel.BattleWeaponModel;

            // Production of this type keeps the thumbnail white and bright even when CanBuild is
            // false. Otherwise a weapon that cannot be built is greyed and dimmed, and one that
            // can is white and bright.
            if (model != null && model.WeaponSiegeType == WeaponType)
            {
                color = Color.white;
                this.button.SetBrightnessImmediate(true);
            }
            else if (!this.CanBuild())
            {
                color = Color.grey;
                this.button.SetBrightnessImmediate(false);
            }
            else
            {
                this.button.SetBrightnessImmediate(true);
            }

            this.ChangeColor(color);

            return;
        }
    }
}

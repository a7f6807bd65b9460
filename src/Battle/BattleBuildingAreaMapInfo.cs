/*
 * Keeps a danger score from 0 to 100 for one map cell, as seen by one group, and sorts it into
 * five danger levels. Each Update rebuilds a building term from scratch. A variation term carries
 * over between calls: enemy heroes and weapons in range raise it, and a decay of 3 lowers it. The
 * variation is clamped to 0..100, added to the building term, clamped again into Danger and mapped
 * to DangerType. The cell reads the static model lists directly, so the result depends on their
 * contents at the moment Update runs.
 */
namespace Battle
{
    using BattleModel;
    using Sisters;
    using System;
    using UnityEngine;

    public class BattleBuildingAreaMapInfo
    {
        /// <summary>
        /// Models whose IsSameGroup matches this id count as friends, and friends lower the score
        /// or leave it unchanged.
        /// </summary>
        private int groupId;
        private int buildingDanger;
        /// <summary>
        /// Carries over between Update calls and starts at 70, so a fresh cell sits at danger
        /// level3 until decay or nearby units move it.
        /// </summary>
        private int variationDanger;
        /// <summary>
        /// Set once the variation drops below 0 before clamping; nothing shown here clears it
        /// again.
        /// </summary>
        private bool isSafety;

        public BattleBuildingAreaMapInfo(int groupId, int x, int y)
        {
            this.groupId = groupId;
            this.X = x;
            this.Y = y;

            // 70 equals buildingDanger 0 plus variationDanger 70; DangerType is not assigned until
            // the first Update.
            Danger = 70;
            this.buildingDanger = 0;
            this.variationDanger = 70;
        }

        public BattleConst.BuildingDangerType DangerType { get; private set; }
        public int Danger { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }

        public void Update()
        {
            // The building term is replaced, not summed, so buildings that leave range or are
            // unfinished stop counting on the next call; it can go negative, for example -30 for
            // one friendly frontline alone.
            this.buildingDanger = this.CalculateBuildingDanger();
            // Hero and weapon amounts are added onto the previous variation, so an enemy staying
            // in range raises it again on every call until the 100 cap.
            this.variationDanger += this.CalculateHeroDanger();
            this.variationDanger += this.CalculateWeaponDanger();

            // 3 is subtracted on each call. Example: variation 70 with one enemy hero (+10) and
            // one enemy scorpion (+10) in range becomes 70+10+10-3 = 87.
            if (this.isSafety)
            {
                this.variationDanger += -3;
            }
            else
            {
                this.variationDanger += -3;
            }

            // 危険度を確定していく。
            if (!this.isSafety && this.variationDanger < 0)
            {
                // Example: variation 2 with nothing in range becomes -1 here, which sets the flag
                // before the clamp below turns the value into 0.
                this.isSafety = true;
            }

            this.variationDanger = (this.variationDanger > 0) ? Math.Min(100, this.variationDanger) : 0;
            // Example: variation 87 plus an enemy frontline (60) and a friendly watchtower (-10)
            // gives 87+50 = 137, which the next line caps at 100.
            this.Danger = this.buildingDanger + this.variationDanger;

            this.Danger = (this.Danger > 0) ? Math.Min(100, this.Danger) : 0;

            // 一応地上部隊移動コストを判断する材料を予め取得する。
            this.DangerType = this.ConvertDangerType(this.Danger);
        }

        /// <summary>
        /// Cell indices are scaled by 10 into world X and Z, so cell (3,4) is tested around
        /// (30,40). Buildings use a square-versus-sphere test with sizes 120 and 80. Other models
        /// pass when their squared XZ distance is below 14400: a hero at x=100, z=40 is 4900 away,
        /// so it counts. Height is ignored.
        /// </summary>
        private bool CheckDistance(BattleBasicModel model)
        {
            float mX = this.X * 10f;
            float mZ = this.Y * 10f;

            if (model is BattleBuildingModel)
            {
                return Utility.CheckCollisionSquareToSphere(new Vector3(mX, 0, mZ), 120f, model.Position, 80f);
            }

            mX -= model.Position.x;
            mZ -= model.Position.z;
            float distance = mX * mX + mZ * mZ;
            float limit = 120f * 120f;
            return distance < limit;
        }

        private int CalculateBuildingDanger()
        {
            int danger = 0;
            BattleBuildingModel.BuildingModels.ForEach((building) =>
            {
                if (building.IsCompletion() == false)
                {
                    return;
                }

                var checkDistanceResult = this.CheckDistance(building);
                if (checkDistanceResult == false)
                {
                    return;
                }

                var isFriend = building.IsSameGroup(this.groupId);

                var parameter = building.BuildingParameter;
                // Building types not in the switch add 0. An enemy garrison alone adds 100, and
                // friendly frontlines, watchtowers and workshops subtract, offsetting enemy ones.
                switch (parameter.buildingType)
                {
                    case BattleBuildingType.garrison: // 拠点
                        if (isFriend)
                        {
                            // 自分
                            danger += 0;
                        }
                        else
                        {
                            // 敵軍
                            danger += 100;
                        }
                        break;
                    case BattleBuildingType.frontline: // 開拓地
                        if (isFriend)
                        {
                            danger += -30;
                        }
                        else
                        {
                            danger += 60;
                        }
                        break;
                    case BattleBuildingType.watchtower: // しろ
                        if (isFriend)
                        {
                            danger += -10;
                        }
                        else
                        {
                            danger += 20;
                        }
                        break;
                    case BattleBuildingType.siege_workshop: // アトリエ
                        if (isFriend)
                        {
                            danger += -15;
                        }
                        else
                        {
                            danger += 30;
                        }
                        break;
                }
            });

            return danger;
        }

        private int CalculateHeroDanger()
        {
            int danger = 0;
            BattleHeroModel.HeroModels.ForEach((hero) =>
            {
                // ヒーローは活動してないと無視される
                if (hero.IsSortying() == false)
                {
                    return;
                }

                var checkDistanceResult = this.CheckDistance(hero);
                if (checkDistanceResult == false)
                {
                    return;
                }

                // Only enemy heroes count, 10 each, so three in range add 30 per call.
                var isFriend = hero.IsSameGroup(this.groupId);

                if (isFriend)
                {
                    // 自分。ヒーローは自分を優先するので影響はありません。
                    danger += 0;
                }
                else
                {
                    // 敵軍
                    danger += 10;
                }
            });

            return danger;
        }

        private int CalculateWeaponDanger()
        {
            int danger = 0;
            BattleWeaponModel.WeaponModels.ForEach((weapon) =>
            {
                // 同様です
                if (weapon.IsSortying() == false)
                {
                    return;
                }

                var checkDistanceResult = this.CheckDistance(weapon);
                if (checkDistanceResult == false)
                {
                    return;
                }

                var isFriend = weapon.IsSameGroup(this.groupId);
                var param = weapon.WeaponParam;

                // Each enemy cannon, mangonel or ram adds 15 and each enemy scorpion 10; friendly
                // weapons and unlisted categories add nothing.
                switch (param.WeaponCategory)
                {
                    case WeaponSiegeCategory.cannon:
                        if (isFriend)
                        {
                            danger += 0;
                        }
                        else
                        {
                            danger += 15;
                        }
                        break;
                    case WeaponSiegeCategory.mangonel:
                        if (isFriend)
                        {
                            danger += 0;
                        }
                        else
                        {
                            danger += 15;
                        }
                        break;
                    case WeaponSiegeCategory.ram:
                        if (isFriend)
                        {
                            danger += 0;
                        }
                        else
                        {
                            danger += 15;
                        }
                        break;
                    case WeaponSiegeCategory.scorpion:
                        if (isFriend)
                        {
                            danger += 0;
                        }
                        else
                        {
                            danger += 10;
                        }
                        break;
                }
            });

            return danger;
        }

        /// <summary>
        /// Bands are up to 10 level1, 11..35 level2, 36..70 level3, 71..90 level4, above 90 level5.
        /// Example: the starting 70 is level3, a capped 100 is level5, and any value of 10 or less
        /// maps to level1.
        /// </summary>
        private BattleConst.BuildingDangerType ConvertDangerType(int danger)
        {
            if (danger <= 10)
            {
                return BattleConst.BuildingDangerType.level1; // 超安全
            }
            else if (danger <= 35)
            {
                return BattleConst.BuildingDangerType.level2; // 喧騒
            }
            else if (danger <= 70)
            {
                return BattleConst.BuildingDangerType.level3; // 危険
            }
            else if (danger <= 90)
            {
                return BattleConst.BuildingDangerType.level4; // ものすごく危険
            }

            return BattleConst.BuildingDangerType.level5; // 死地
        }
    }
}

/*
 * Tracks one side of a battle: its heroes, its reinforcement heroes, its battle resources and the
 * checks that decide what it may deploy or build. Every instance registers itself by group id in a
 * shared static map, so Get and GetOtherBattalion can reach either side. Step acts as a countdown
 * timer that adds resources at a fixed interval. ConsumeResources and HaveEnoughResources gate
 * spending. The sortie and build checks combine three things: resource cost, per-type count caps
 * read from the army setup, and the live lists of weapons, buildings, frontlines and workshops
 * held by other model classes. The AI-facing Pickup methods use these checks to choose a hero, a
 * weapon slot or a building.
 */
using DataModel;
using System;
using System.Collections.Generic;
using Sisters;
using UnityEngine;
using ActionStatus = BattleModel.BattleBuildingModel.ActionStatus;

namespace BattleModel
{
    /// <summary>
    /// 大隊のデータを管理するクラス.
    /// パラメータ、兵器、兵舎などの集合体管理を行う。
    /// </summary>
    public class BattleBattalionModel : BattleBasicModel
    {
        /// <summary>資源が変わったときのイベント</summary>
        public event System.Action<int> onResourceChanged;
        /// <summary>スチュアート設定内容.</summary>
        public ActiveArmy activeArmy { get; private set; }
        /// <summary>援軍スチュアート設定内容.</summary>
        public ActiveArmy reinforcementArmy { get; private set; }
        /// <summary>英雄リスト.</summary>
        private BattleHeroModel[] heroes;
        /// <summary>
        /// Exposes the internal array itself, not a copy, so writes through it change this
        /// battalion's hero slots. Slots stay null until AddHero fills them.
        /// </summary>
        public BattleHeroModel[] Heroes { get { return heroes; } }
        /// <summary>援軍英雄リスト.</summary>
        private BattleHeroModel[] reinforcementHeroes;
        /// <summary>
        /// Stays null when the battalion was built without a reinforcement army.
        /// </summary>
        public BattleHeroModel[] ReinforcementHeroes { get { return reinforcementHeroes; } }
        /// <summary>
        /// Shared by all instances and keyed by GroupId. It holds battalions until Initialize
        /// clears it, so a new battle must call Initialize before creating battalions again.
        /// </summary>
        private static Dictionary<int, BattleBattalionModel> battalions = new Dictionary<int, BattleBattalionModel>();
        private int battleResources;
        /// <summary>
        /// Every write goes through the private setter, which raises onResourceChanged with the new
        /// total. It fires even when the value does not change, for example when IncreaseResources
        /// is already at the cap.
        /// </summary>
        public int BattleResources
        {
            get
            {
                return battleResources;
            }
            private set
            {
                battleResources = value;
                if (onResourceChanged != null)
                {
                    onResourceChanged(this.battleResources);
                }
            }
        }
        public bool HasHarvestedResources;

        /// <summary>
        /// Seconds left until the next resource grant. Step counts it down and refills it from
        /// resourceIncrementIntervalBase.
        /// </summary>
        private float resourceIncrementInterval;

        /// <summary>消費資源増加の基準となる時間</summary>
        private readonly float resourceIncrementIntervalBase;

        /// <summary>消費資源増加の基準量</summary>
        private readonly int resourceGetBase;

        /// <summary>
        /// Returns null instead of throwing when no battalion is registered for the id.
        /// </summary>
        public static BattleBattalionModel Get(int groupId)
        {
            if (battalions.ContainsKey(groupId))
                return battalions[groupId];
            else
                return null;
        }

        /// <summary>
        /// もう一方の陣営を返す。
        /// </summary>
        public static BattleBattalionModel GetOtherBattalion(int groupId)
        {
            // Returns the first registered battalion whose GroupId differs from the argument, in
            // the dictionary's enumeration order. It returns null when only the matching
            // battalion, or none, is registered.
            foreach (KeyValuePair<int, BattleBattalionModel> battleBattalionModelPair in battalions)
            {
                if (battleBattalionModelPair.Value.GroupId != groupId)
                {
                    return battleBattalionModelPair.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Empties the shared registry. The constructor uses Dictionary.Add, which throws on a
        /// duplicate key, so creating a second battalion with the same group id without clearing
        /// first fails.
        /// </summary>
        public static void Initialize()
        {
            battalions.Clear();
        }

        //-------------------------------------------------------------------------
        public BattleBattalionModel(int aGroupId, ActiveArmy army, ActiveArmy reinforcementArmy = null) : base(aGroupId)
        {
            // Both armies are kept as given. Only the main army's Length sizes the heroes array,
            // and its AvailableWeaponSieges get their spawn counts reset below.
            this.activeArmy = army;
            this.reinforcementArmy = reinforcementArmy;

            heroes = new BattleHeroModel[army.Length];
            // Without a reinforcement army the reinforcement array stays null.
            // AddReinforcementHero then dereferences null, while GetHeroes skips the reinforcement
            // part.
            if (reinforcementArmy != null)
            {
                reinforcementHeroes = new BattleHeroModel[reinforcementArmy.Length];
            }

            // Registration comes before the resource setup and building placement, so Get(GroupId)
            // already finds this instance while the rest of the constructor runs.
            battalions.Add(GroupId, this);
            // The player side is the one whose id matches BattleCondition.MyArmy.GroupID. Any
            // other id takes the enemy start amount, interval and grant size.
            if (aGroupId == BattleCondition.MyArmy.GroupID)
            {
                // プレイヤー陣営
                this.BattleResources = BattleCondition.InitialBattleResource;
                resourceIncrementInterval = BattleCondition.BattleResourceAddInterval;
                resourceGetBase = Model.Instance.D.Constant.BATTLE_RESOURCE_GET_BASE;
            }
            else
            {
                // 敵陣営
                this.BattleResources = BattleCondition.EnemyInitialBattleResource;
                resourceIncrementInterval = BattleCondition.EnemyBattleResourceAddInterval;
                resourceGetBase = BattleCondition.EnemyBattleResourceGetBase;
            }
            // The starting countdown becomes the fixed refill period. Because this field is
            // readonly, the period cannot change after construction.
            resourceIncrementIntervalBase = resourceIncrementInterval;

            // GroupIdが関連する処理のみ先に実行。活動開始はModelListEmployedに一任。
            BattleBuildingModel.InitialPlacement(GroupId);

            // 作製済スポーン数を初期化
            var weaponSieges = army.AvailableWeaponSieges;
            // Only the main army's weapon sieges are reset. The reinforcement army's list is not
            // touched here.
            for (var i = 0; i < weaponSieges.Count; ++i)
            {
                weaponSieges[i].ResetSpawnCount();
            }
        }

        /// <summary>
        /// Looks up the garrison registered under this battalion's group id. This can return null
        /// if none exists.
        /// </summary>
        public BattleGarrisonModel GetBaseModel()
        {
            return BattleGarrisonModel.Get(GroupId);
        }
        //-------------------------------------------------------------------------
        public BattleHeroModel AddHero(int index, int groupId)
        {
            // Builds a non-reinforcement hero and stores it at index, replacing any earlier
            // occupant. The index must lie within the main army's Length, or the array write
            // throws.
            var hero = new BattleHeroModel(index, groupId, false);
            heroes[index] = hero;
            return hero;
        }

        public BattleHeroModel GetHero(int index)
        {
            return heroes[index];
        }

        /// <summary>
        /// Builds a fresh list each call: main heroes first, then reinforcement heroes, skipping
        /// empty slots. When isSortieOnly is true, only heroes whose IsSortying returns true are
        /// kept.
        /// </summary>
        public List<BattleHeroModel> GetHeroes(bool isSortieOnly = false)
        {
            var result = new List<BattleHeroModel>();

            for (int i = 0, heroesCount = this.heroes.Length; i < heroesCount; i++)
            {
                var heroModel = this.heroes[i];
                if (heroModel == null)
                {
                    continue;
                }

                if (isSortieOnly)
                {
                    if (heroModel.IsSortying())
                    {
                        result.Add(heroModel);
                    }
                }
                else
                {
                    result.Add(heroModel);
                }
            }

            if (this.reinforcementHeroes != null)
            {
                for (int i = 0, heroesCount = this.reinforcementHeroes.Length; i < heroesCount; i++)
                {
                    var heroModel = this.reinforcementHeroes[i];
                    if (heroModel == null)
                    {
                        continue;
                    }

                    if (isSortieOnly)
                    {
                        if (heroModel.IsSortying())
                        {
                            result.Add(heroModel);
                        }
                    }
                    else
                    {
                        result.Add(heroModel);
                    }
                }
            }

            return result;
        }

        public BattleHeroModel AddReinforcementHero(int index, int groupId)
        {
            // Passes true as the reinforcement flag. The array exists only if the constructor
            // received a reinforcement army.
            var hero = new BattleHeroModel(index, groupId, true);
            reinforcementHeroes[index] = hero;
            return hero;
        }

        public BattleHeroModel GetReinforcementHero(int index)
        {
            return reinforcementHeroes[index];
        }
        //-------------------------------------------------------------------------

        /// <summary>
        /// 戦闘get資源を増やす
        /// </summary>
        /// <param name="amount">増加量</param>
        public void IncreaseResources(int amount)
        {
            // Clamps at the configured limit. For example, with a limit of 100, a total of 95 plus
            // 10 becomes 100, not 105. The new total is reported to the win/lose condition tracker
            // only for the player group.
            BattleResources = Math.Min(battleResources+amount, Model.Instance.D.Constant.BATTLE_RESOURCE_GET_LIMIT);

            if (IsPlayerGroup())
            {
                BattleWinLoseConditionModel.SendEvent(CampaignTargetType.player_resource, CampaignActionType.get, BattleResources, this, null);
            }

        }

        /// <summary>
        /// 資源消費
        /// </summary>
        /// <param name="br">消費する資源</param>
        public void ConsumeResources(int br)
        {
            // Spending more than is held clamps the total to zero rather than failing; 30 minus 50
            // leaves 0. Affordability is therefore checked separately, through
            // HaveEnoughResources, before anything is spent.
            if( BattleResources - br < 0 )
            {
                BattleResources = 0;
            }
            else {
                BattleResources -= br;
            }
        }
        //-------------------------------------------------------------------------
        /// <summary>
        /// 資源があるかどうか判定する
        /// </summary>
        /// <param name="br">調べる資源</param>
        /// <returns>
        ///  true  : 資源がある
        ///  false : 資源がない
        /// </returns>
        public bool HaveEnoughResources( int br )
        {
            // An exact match counts as enough, so a cost of 40 with 40 held returns true.
            return BattleResources >= br;
        }

        /// <summary>
        /// 毎フレームの処理
        /// </summary>
        /// <param name="elapsedTime">経過秒</param>
        protected override void Step(float elapsedTime)
        {
            // Each step subtracts the elapsed time. The loop then grants one resourceGetBase
            // amount per whole period that has run out, carrying the remainder forward. With a
            // period of 2.0, 0.5 left and 3.0 elapsed: the countdown goes to -2.5, is granted and
            // refilled to -0.5, then granted and refilled to 1.5, so two grants are made.
            resourceIncrementInterval -= elapsedTime;
            while (resourceIncrementInterval < 0)
            {
                // リソースを増やす
                IncreaseResources(resourceGetBase);

                // With a period of zero, the countdown is reset to zero. Then 0 < 0 fails and the
                // loop ends, giving one grant per Step with positive elapsed time.
                if (0 < resourceIncrementIntervalBase)
                {
                    resourceIncrementInterval += resourceIncrementIntervalBase;
                }
                else
                {
                    resourceIncrementInterval = resourceIncrementIntervalBase;
                }
            }
        }
        //-------------------------------------------------------------------------
        /// <summary>
        /// 出撃可能な兵隊、建物が存在するか。
        /// </summary>
        public bool CanSortieHero()
        {
            // Convenience overload that throws away the two counts and returns only the combined
            // verdict.
            int heroNum, buildingNum;
            return CanSortieHero(out heroNum, out buildingNum);
        }

        /// <summary>
        /// 指定可能な英雄と兵営を数える。
        /// </summary>
        public bool CanSortieHero(out int heroNum, out int buildingNum)
        {
            // Only the main heroes array is scanned; reinforcement heroes are not counted here.
            // Each hero must pass CheckCanSortie, which includes affording its production cost.
            int tmpHeroNum = 0;

            // 兵士の出撃条件判定
            var heroCount = heroes.Length;
            for (int i = 0; i < heroCount; i++)
            {
                var heroModel = heroes[i];
                if (heroModel == null)
                {
                    continue;
                }

                if (CheckCanSortie(heroModel))
                {
                    tmpHeroNum++;
                }
            }

            heroNum = tmpHeroNum;

            // 兵営の出撃条件判定
            var buildingList = GetSortieBuildingList(BattleAIDefine.SortieObject.hero);
            buildingNum = buildingList.Count;
            // Requires at least one eligible hero and at least one idle sortie building (own
            // garrison or completed frontline). Either count being zero yields false.
            return (heroNum > 0 && buildingList.Count > 0);
        }

        /// <summary>
        /// Both keys must resolve to models of the expected types, or the result is false. The
        /// building counts as free only when its ProductingObject is null.
        /// </summary>
        public bool CanSortieHero(string heroModelKey, string buildingModelKey)
        {
            var heroModel = BattleBasicModel.Get(heroModelKey) as BattleHeroModel;
            var buildingModel = BattleBasicModel.Get(buildingModelKey) as BattleBuildingModel;
            if (heroModel == null || buildingModel == null)
            {
                return false;
            }

            // 兵士の条件
            if (!CheckCanSortie(heroModel))
            {
                return false;
            }

            // 建物が空いている
            return (buildingModel.ProductingObject == null);
        }

        /// <summary>
        /// Scans only the main heroes. It returns null when nothing qualifies.
        /// </summary>
        public BattleHeroModel PickupSortieHeroModel(BattleAIDefine.Order order, BattleAIDefine.SortiePriority sortiePriority, List<SoldierCategory> soldierCategoryFilter)
        {
            BattleHeroModel targetModel = null;

            // 条件にあった兵士モデルを返す
            var heroCount = heroes.Length;
            for (int i = 0; i < heroCount; i++)
            {
                var heroModel = heroes[i];
                if (heroModel == null)
                {
                    continue;
                }

                var paramModel = heroModel.ParameterModel as BattleHeroParameterModel;

                // カテゴリーで除外
                if (soldierCategoryFilter != null && soldierCategoryFilter.Count > 0 && soldierCategoryFilter.Contains(paramModel.SoldierCategory))
                {
                    continue;
                }

                // 出撃条件
                if (!CheckCanSortie(heroModel))
                {
                    continue;
                }

                // The first eligible hero becomes the pick. Each later one replaces it only when
                // the priority comparison returns true, so when the comparison never returns true,
                // the earliest eligible hero in array order is kept.
                if (targetModel == null)
                {
                    targetModel = heroModel;
                }
                else if (MagnitudeComparisonSortieHeroPriority(order, sortiePriority, targetModel, heroModel))
                {
                    targetModel = heroModel;
                }
            }

            return targetModel;
        }

        /// <summary>
        /// 敵建物への距離で出撃を検討する建物を返します
        /// </summary>
        public BattleBuildingModel PickupSortieBuilding(BattleAIDefine.SortieObject sortieObject, BattleAIDefine.SortieBuildingPriority sortieBuildingPriority)
        {
            BattleBuildingModel targetBuildingModel = null;

            // Priorities other than the three handled cases leave the result null.
            switch (sortieBuildingPriority)
            {
                case BattleAIDefine.SortieBuildingPriority.nearestEnemyBase:
                case BattleAIDefine.SortieBuildingPriority.farthestEnemyBase:
                {
                    targetBuildingModel = PickupSortieBuildingToBaseDistance(sortieObject, sortieBuildingPriority);
                    break;
                }
                case BattleAIDefine.SortieBuildingPriority.garrison:
                {
                    targetBuildingModel = PickupSortieGarrison(sortieObject);
                    break;
                }
            }

            return targetBuildingModel;
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// 出撃可能な兵器、建物が存在するか。
        /// </summary>
        public bool CanSortieWeapon(out int weaponNum, out int buildingNum)
        {
            // A weapon type counts when it is both under its count cap and affordable. Buildings
            // are this group's completed workshops that are not currently producing.
            var weaponSieges = activeArmy.AvailableWeaponSieges;
            var weaponSiegesCount = weaponSieges.Count;
            var siegeNum = 0;
            for (var i = 0; i < weaponSiegesCount; ++i)
            {
                var weaponSiege = weaponSieges[i];
                if (CheckWeaponSiegeCountLimit(weaponSiege.WeaponSiegeType) && CheckWeaponSiegeCost(weaponSiege.WeaponSiegeType))
                {
                    ++siegeNum;
                }
            }

            weaponNum = siegeNum;

            var buildingList = GetSortieBuildingList(BattleAIDefine.SortieObject.weapon);
            buildingNum = buildingList.Count;
            return (weaponNum > 0 && buildingList.Count > 0);
        }

        /// <summary>
        /// 出撃可能な兵器か
        /// </summary>
        public bool CanSortieWeapon()
        {
            // 出撃できる建物はあるか
            var buildingList = GetSortieBuildingList(BattleAIDefine.SortieObject.weapon);
            // Checking buildings first lets the method return before scanning the weapon list when
            // no workshop is free.
            if (buildingList.Count == 0)
            {
                return false;
            }

            // 出撃可能な兵器があるか
            var weaponSieges = activeArmy.AvailableWeaponSieges;
            var siegeNum = 0;
            for (var i = 0; i < weaponSieges.Count; ++i)
            {
                var weaponSiege = weaponSieges[i];
                if (CheckWeaponSiegeCountLimit(weaponSiege.WeaponSiegeType) && CheckWeaponSiegeCost(weaponSiege.WeaponSiegeType))
                {
                    ++siegeNum;
                }
            }

            return (siegeNum > 0);
        }

        /// <summary>
        /// 指定した兵器を出撃可能か
        /// </summary>
        public bool CanSortieWeapon(WeaponSiegeType siegeType)
        {
            // 出撃できる建物はあるか
            var buildingList = GetSortieBuildingList(BattleAIDefine.SortieObject.weapon);
            // Same building check as the other overloads, applied to one weapon type.
            // PickupSortieWeapon calls this once per candidate, so the workshop list is rebuilt
            // for each one.
            if (buildingList.Count == 0)
            {
                return false;
            }

            // 出撃可能か
            return CheckWeaponSiegeCountLimit(siegeType) && CheckWeaponSiegeCost(siegeType);
        }

        /// <summary>
        /// 兵器の配置数が上限以内かチェック
        /// </summary>
        public bool CheckWeaponSiegeCountLimit(WeaponSiegeType siegeType)
        {
            // 配置可能な数を計算
            var maxCount = GetWeaponSiegeCountCap(siegeType);
            // Counts every registered weapon of this group and type, not only sortying ones as
            // GetExistWeaponSiegeCount does. The test runs after each element: with a cap of 2,
            // the second matching weapon returns false, while a cap of 3 and two matches returns
            // true.
            var exists = 0;
            var weaponModels = BattleWeaponModel.WeaponModels;
            for (var i = 0; i < weaponModels.Count; ++i)
            {
                var model = weaponModels[i];
                if (model.GroupId == GroupId && model.WeaponSiegeType == siegeType)
                {
                    ++exists;
                }

                // With a cap of 0 (the type is missing from the army or configured with no room),
                // a non-empty weapon list returns false at the first element. An empty list
                // returns true, and the type is then turned away by CheckWeaponSiegeCost if it is
                // missing from the army.
                if (exists >= maxCount)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 兵器を出撃させるにあたって、特に軍資金が足りているか
        /// </summary>
        public bool CheckWeaponSiegeCost(WeaponSiegeType siegeType)
        {
            // Uses the cost of the first entry with a matching type and returns false when the
            // type is not in the army. Math.Round uses banker's rounding by default, so 2.5
            // becomes 2 and 3.5 becomes 4 before the comparison.
            var weaponSieges = activeArmy.AvailableWeaponSieges;
            var weaponSiegesCount = weaponSieges.Count;
            for (var i = 0; i < weaponSiegesCount; ++i)
            {
                var weaponSiege = weaponSieges[i];
                if (weaponSiege.WeaponSiegeType == siegeType)
                {
                    return HaveEnoughResources((int) Math.Round(weaponSiege.Cost));
                }
            }
            return false;
        }

        /// <summary>
        /// 兵器・攻城の最大数を取得
        /// </summary>
        public int GetWeaponSiegeCountCap(WeaponSiegeType siegeType)
        {
            // Reads the cap from the first matching entry. An unknown type gives 0.
            var weaponSieges = activeArmy.AvailableWeaponSieges;
            var weaponSiegesCount = weaponSieges.Count;
            for (var i = 0; i < weaponSiegesCount; ++i)
            {
                var weaponSiege = weaponSieges[i];
                if (weaponSiege.WeaponSiegeType == siegeType)
                {
                    return weaponSiege.SiegeCountCap;
                }
            }
            return 0;
        }
        
        /// <summary>
        /// 兵器・攻城の現在数を取得
        /// </summary>
        public int GetExistWeaponSiegeCount(WeaponSiegeType siegeType)
        {
            // Counts only this group's weapons of the type whose IsSortying returns true. This can
            // be lower than the count used for the cap check.
            var weaponModels = BattleWeaponModel.WeaponModels;
            var exists = 0;
            for (var i = 0; i < weaponModels.Count; ++i)
            {
                var model = weaponModels[i];
                if (model.GroupId == GroupId && model.WeaponSiegeType == siegeType && model.IsSortying())
                {
                    ++exists;
                }
            }

            return exists;
        }

        /// <summary>
        /// Returns an index into activeArmy.AvailableWeaponSieges, not a model. int.MinValue means
        /// there is no army or no eligible weapon, so callers test for a negative value before
        /// indexing.
        /// </summary>
        public int PickupSortieWeapon(BattleAIDefine.Order order, BattleAIDefine.SortiePriority sortiePriority, List<WeaponSiegeCategory> weaponCategoryFilter)
        {
            var targetIndex = int.MinValue;

            if (activeArmy == null)
            {
                return targetIndex;
            }
            
            // 条件にあった兵器モデルを返す
            var weaponSieges = activeArmy.AvailableWeaponSieges;
            var weaponSiegesCount = weaponSieges.Count;
            for (var i = 0; i < weaponSiegesCount; ++i)
            {
                var weaponSiege = weaponSieges[i];
                // An empty or null filter lets every category through. A non-empty one keeps only
                // the listed categories.
                if (weaponCategoryFilter != null && weaponCategoryFilter.Count > 0 && !weaponCategoryFilter.Contains(weaponSiege.WeaponSiegeCategory))
                {
                    continue;
                }

                // 出撃条件
                if (!CanSortieWeapon(weaponSiege.WeaponSiegeType))
                {
                    continue;
                }

                // targetIndex is negative until the first eligible slot is found. Later slots
                // replace it only when the priority comparison returns true.
                if (targetIndex < 0)
                {
                    targetIndex = i;
                }
                else if (MagnitudeComparisonSortieWeaponPriority(order, sortiePriority, weaponSieges[targetIndex], weaponSiege))
                {
                    targetIndex = i;
                }
            }

            return targetIndex;
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// 出撃可能な建物が存在するか。
        /// </summary>
        public bool CanBuildBuilding()
        {
            // Returns true as soon as one available building type is under its cap and affordable.
            foreach (var buildingDeployable in activeArmy.AvailableBattleBuildings.Values)
            {
                if (CanBuildBuilding(buildingDeployable.BuildingType))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 建物が建造可能か
        /// </summary>
        public bool CanBuildBuilding(BattleBuildingType buildingType)
        {
            // The count cap is checked first, and cost is checked only when there is still room.
            if (!CheckBuildingCountLimit(buildingType))
            {
                return false;
            }
            return CheckBuildingCost(buildingType);
        }

        /// <summary>
        /// 建物の上限数の確認
        /// </summary>
        public bool CheckBuildingCountLimit()
        {
            // The garrison type is skipped. Every other available type must be under its cap, so a
            // single full type makes the whole check false.
            foreach (var buildingDeployable in activeArmy.AvailableBattleBuildings.Values)
            {
                // 砦は特別扱い
                if (buildingDeployable.BuildingType == BattleBuildingType.garrison)
                {
                    continue;
                }
                if (!CheckBuildingCountLimit(buildingDeployable.BuildingType))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 建物の配置数が上限以内かチェック
        /// </summary>
        public bool CheckBuildingCountLimit(BattleBuildingType buildingType)
        {
            // 配置可能な数を計算
            var maxCount = GetBuildingCountCap(buildingType);
            // No completion filter is applied, so every registered building of this group and type
            // counts toward the cap. The early return in the loop behaves as in
            // CheckWeaponSiegeCountLimit: a cap of 0 with a non-empty list gives false, and an
            // empty list gives true.
            var buildings = BattleBuildingModel.BuildingModels;
            var exists = 0;
            for (var i = 0; i < buildings.Count; ++i)
            {
                var building = buildings[i];
                if (building.GroupId == GroupId &&
                    building.BuildingParameter.buildingType == buildingType)
                {
                    ++exists;
                }
                if (exists >= maxCount)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 建物は軍資金が足りているか
        /// </summary>
        public bool CheckBuildingCost(BattleBuildingType buildingType)
        {
            // Takes the cost of the first available building of the type and rounds it with the
            // same banker's rounding as weapon costs. It returns false when the type is not
            // available to this army.
            foreach (var buildingDeployable in activeArmy.AvailableBattleBuildings.Values)
            {
                if (buildingDeployable.BuildingType == buildingType)
                {
                    return HaveEnoughResources( (int)Math.Round( buildingDeployable.BattleBuildCost ) );
                }
            }
            return false;
        }
        /// <summary>
        /// 建物の上限数を取得
        /// </summary>
        public int GetBuildingCountCap(BattleBuildingType buildingType)
        {
            // Returns 0 for a type not in the available buildings. The count-limit checks then
            // treat that type as full whenever any building exists.
            foreach (var buildingDeployable in activeArmy.AvailableBattleBuildings.Values)
            {
                if (buildingDeployable.BuildingType == buildingType)
                {
                    return buildingDeployable.BuildingCountCap;
                }
            }
            return 0;
        }
        
        /// <summary>
        /// 建物の現在数を取得
        /// </summary>
        public int GetExistBuildingCount(BattleBuildingType buildingType)
        {
            // Reads BattleBuildingModel.PlayerBuildings and applies no GroupId test. It counts
            // only buildings whose IsCompletion returns true, so ones still under construction are
            // excluded.
            var exists = 0;
            var buildings = BattleBuildingModel.PlayerBuildings;
            for (var i = 0; i < buildings.Count; ++i)
            {
                var building = buildings[i];

                if (building.BuildingParameter.buildingType == buildingType && building.IsCompletion())
                {
                    ++exists;
                }
            }
            return exists;
        }

        /// <summary>
        /// UIボタンが押下可能か判定する。
        /// スチュアートに含まれるか。
        /// </summary>
        /// <returns>
        ///  true  : 押下可能
        ///  false : 不可能
        ///</returns>
        public bool CheckCanBuild(BattleBuildingType buildingType )
        {
            // The type must appear in BuildableBuildingDict and be under its cap. Cost is not
            // checked here, so this can return true while CheckBuildingCost would return false.
            if (!activeArmy.BuildableBuildingDict.ContainsKey(buildingType))
            {
                return false;
            }
            return CheckBuildingCountLimit(buildingType);
        }

        // private methods. ----------------------------------------------

        /// <summary>
        /// 対象の単位の出撃可能判定
        /// </summary>
        private bool CheckCanSortie(BattleBasicModel model)
        {
            // Anything that is not a BattleMilitaryModel is rejected. Otherwise the model's own
            // CanSortie must pass and its rounded production cost must be affordable.
            var militaryModel = model as BattleMilitaryModel;
            if (militaryModel == null)
            {
                return false;
            }

            if (!militaryModel.CanSortie())
            {
                return false;
            }

            return HaveEnoughResources((int) Math.Round(militaryModel.ParameterModel.ProductionCost));
        }

        /// <summary>
        /// 兵士を優先度基準で比較する
        /// </summary>
        private bool MagnitudeComparisonSortieHeroPriority(BattleAIDefine.Order order, BattleAIDefine.SortiePriority sortiePriority, BattleHeroModel baseModel, BattleHeroModel comparisonModel)
        {
            // Returns true when comparisonModel should replace baseModel under the chosen stat and
            // order, as decided by MagnitudeComparison. An unhandled priority leaves the result
            // false, so the current pick stays.
            var result = false;
            var isAscending = order == BattleAIDefine.Order.ascend;
            var baseParam = baseModel.ParameterModel as BattleHeroParameterModel;
            var comparisonParam = comparisonModel.ParameterModel as BattleHeroParameterModel;

            switch (sortiePriority)
            {
                case BattleAIDefine.SortiePriority.hp:
                {
                    result = baseParam.MaxHP.MagnitudeComparison(comparisonParam.MaxHP, isAscending);
                    break;
                }
                case BattleAIDefine.SortiePriority.cost:
                {
                    result = baseParam.ProductionCost.MagnitudeComparison(comparisonParam.ProductionCost, isAscending);
                    break;
                }
                case BattleAIDefine.SortiePriority.attack:
                {
                    result = baseParam.AttackScore().MagnitudeComparison(comparisonParam.AttackScore(), isAscending);
                    break;
                }
                case BattleAIDefine.SortiePriority.sortieTime:
                {
                    result = baseParam.ProductionTime.MagnitudeComparison(comparisonParam.ProductionTime, isAscending);
                    break;
                }
                case BattleAIDefine.SortiePriority.moveSpeed:
                {
                    result = baseParam.MoveSpeed.MagnitudeComparison(comparisonParam.MoveSpeed, isAscending);
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 兵器を優先度基準で比較する
        /// </summary>
        private bool MagnitudeComparisonSortieWeaponPriority(BattleAIDefine.Order order, BattleAIDefine.SortiePriority sortiePriority, WeaponSiegeDeployable baseWeapon, WeaponSiegeDeployable comparisonWeapon)
        {
            // Handles the same priorities as the hero version except moveSpeed. For moveSpeed, or
            // any other unhandled value, it returns false, and PickupSortieWeapon keeps the first
            // eligible slot.
            var result = false;
            var isAscending = order == BattleAIDefine.Order.ascend;

            switch (sortiePriority)
            {
                case BattleAIDefine.SortiePriority.hp:
                {
                    result = baseWeapon.Hp.MagnitudeComparison(comparisonWeapon.Hp, isAscending);
                    break;
                }
                case BattleAIDefine.SortiePriority.cost:
                {
                    result = baseWeapon.Cost.MagnitudeComparison(comparisonWeapon.Cost, isAscending);
                    break;
                }
                case BattleAIDefine.SortiePriority.attack:
                {
                    result = baseWeapon.AttackPower.MagnitudeComparison(comparisonWeapon.AttackPower, isAscending);
                    break;
                }
                case BattleAIDefine.SortiePriority.sortieTime:
                {
                    result = baseWeapon.PeriodProduceSec.MagnitudeComparison(comparisonWeapon.PeriodProduceSec, isAscending);
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 敵地への距離を基準に出撃先の建物を選びます
        /// </summary>
        private BattleBuildingModel PickupSortieBuildingToBaseDistance(BattleAIDefine.SortieObject sortieObject, BattleAIDefine.SortieBuildingPriority sortieBuildingPriority)
        {
            // Distances are measured to the enemy group's garrison. If that garrison is missing,
            // no building is chosen.
            BattleBuildingModel targetBuildingModel = null;
            BattleBattalionModel otherBattalionModel = GetOtherBattalion(GroupId);
            targetBuildingModel = BattleGarrisonModel.Get(otherBattalionModel.GroupId);
            if (targetBuildingModel == null)
            {
                return null;
            }

            float targetDistance = float.NegativeInfinity;
            bool isSelfGetBuildingModelNearestAtFirstTime = true;
            BattleBuildingModel selfGetBuildingModel = null;

            var getBuildingList = GetSortieBuildingList(sortieObject);
            
            // The flag goes to MagnitudeComparison as its ascending argument: true for
            // nearestEnemyBase and false for farthestEnemyBase.
            if (sortieBuildingPriority == BattleAIDefine.SortieBuildingPriority.farthestEnemyBase)
            {
                isSelfGetBuildingModelNearestAtFirstTime = false;
            }

            for (int getBuildingModelIndex = 0, getBuildingListCount = getBuildingList.Count; getBuildingModelIndex < getBuildingListCount; ++getBuildingModelIndex)
            {
                var getBuildingModel = getBuildingList[getBuildingModelIndex];
                // Squared distance keeps the same order as true distance, so no square root is
                // needed. For example, 25 against 9 ranks the same as 5 against 3.
                float distance = Vector3.SqrMagnitude(targetBuildingModel.CenterPosition - getBuildingModel.CenterPosition);
                // The first candidate seeds both the pick and the distance, so the
                // negative-infinity start is never compared.
                if (selfGetBuildingModel == null)
                {
                    selfGetBuildingModel = getBuildingModel;
                    targetDistance = distance;
                }
                else if (targetDistance.MagnitudeComparison(distance, isSelfGetBuildingModelNearestAtFirstTime))
                {
                    selfGetBuildingModel = getBuildingModel;
                    targetDistance = distance;
                }
            }

            return selfGetBuildingModel;
        }

        /// <summary>
        /// 拠点を返す
        /// </summary>
        private BattleBuildingModel PickupSortieGarrison(BattleAIDefine.SortieObject sortieObject)
        {
            // Only heroes get a building here, namely this group's own garrison. Weapons get null.
            BattleBuildingModel selfGetBuildingModel = null;

            if (sortieObject == BattleAIDefine.SortieObject.hero)
            {
                // 拠点からしか出撃できない場合
                selfGetBuildingModel = BattleGarrisonModel.Get(GroupId);
            }
            return selfGetBuildingModel;
        }

        /// <summary>
        /// 指定された出撃タイプの建物リストを返します
        /// </summary>
        private List<BattleBuildingModel> GetSortieBuildingList(BattleAIDefine.SortieObject sortieObject)
        {
            // Builds a new list on every call. Heroes can use this group's garrison when it is not
            // producing, plus completed frontlines that are not producing. Weapons can use
            // completed workshops that are not producing. Any other sortie object gets an empty
            // list.
            var buildingModels = new List<BattleBuildingModel>();
            if (sortieObject == BattleAIDefine.SortieObject.hero)
            {
                // 拠点から出撃できる建物リスト
                var garrisonModel = BattleGarrisonModel.Get(GroupId);
                // The garrison is added without an IsCompletion test. Frontlines and workshops
                // must report completion.
                if (garrisonModel != null && garrisonModel.BuildingActionStatus != ActionStatus.Producting)
                {
                    buildingModels.Add(garrisonModel);
                }

                var frontlines = BattleFrontlineBaseModel.Frontlines;
                for (int frontlineIndex = 0, frontlinesCount = frontlines.Count; frontlineIndex < frontlinesCount; ++frontlineIndex)
                {
                    var frontlineModel = frontlines[frontlineIndex];
                    if (frontlineModel.GroupId == GroupId && frontlineModel.IsCompletion() && frontlineModel.BuildingActionStatus != ActionStatus.Producting)
                    {
                        buildingModels.Add(frontlineModel);
                    }
                }
            }
            else if (sortieObject == BattleAIDefine.SortieObject.weapon)
            {
                // 兵舎から生成できる建物のリスト
                var workshops = BattleWorkshopModel.Workshops;
                for (int workshopIndex = 0, workshopsCount = workshops.Count; workshopIndex < workshopsCount; ++workshopIndex)
                {
                    var workshopModel = workshops[workshopIndex];
                    if (workshopModel.GroupId == GroupId && workshopModel.IsCompletion() && workshopModel.BuildingActionStatus != ActionStatus.Producting)
                    {
                        buildingModels.Add(workshopModel);
                    }
                }
            }

            return buildingModels;
        }
    }
}

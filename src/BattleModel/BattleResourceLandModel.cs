/*
 * Tracks the resource lands on the battle map. Each land registers itself in a static list and
 * holds a harvestable amount that ReduceResource draws down; when the amount runs out, the land
 * removes itself. Removal queues a respawn countdown in productionList. Update turns an expired
 * countdown into a DeployRandom call, which picks an unused placement slot that overlaps no
 * building and issues a spawn command for it. Each land also keeps separate danger flags for the
 * player's group and the other group. UpdateDanger refreshes them from enemy garrison, watch tower
 * and hero positions, with throttling based on BattleTimer.remainingTime.
 */
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------
namespace BattleModel
{
    public class BattleResourceLandModel : BattleBasicModel
    {
        //--------------------------------------------------
        private struct Candiate
        {
            public int Index;
            public Battle.BattleMapObjectPlacement Data;

            public Candiate(int index , Battle.BattleMapObjectPlacement data)
            {
                Index = index;
                Data = data;
            }
        }

        /// <summary>
        /// Danger flag for one side, plus the BattleTimer.remainingTime at that side's last full
        /// check.
        /// </summary>
        private struct DangerInfo
        {
            public bool IsDanger;
            public float PrevCheckTime;

            public DangerInfo(bool isDanger, float prevCheckTime)
            {
                IsDanger = isDanger;
                PrevCheckTime = prevCheckTime;
            }
        }

        //--------------------------------------------------
        static private List<BattleResourceLandModel> resourceLands = new List<BattleResourceLandModel>();
        static public List<BattleResourceLandModel> ResourceLands
        {
            get { return resourceLands; }
        }

        /// <summary>
        /// Pending respawn countdowns in seconds, one per removed field; a static list that
        /// Initialize clears.
        /// </summary>
        static private List<float> productionList = new List<float>();
        /// <summary>
        /// Scratch list that each DeployRandom call fills and empties. It is null until Initialize
        /// creates it, so Initialize has to run before DeployRandom.
        /// </summary>
        static private List<Candiate> candiateList;

        /// <summary>
        /// Added to Position to get the centre. DeployRandom applies the same offset to placement
        /// positions, so both use the same centre point.
        /// </summary>
        static readonly Vector3 resourceLandOffset = new Vector3(40.0f , 0.0f, 40.0f);

        private bool isInitialLocated;
        private DangerInfo playerDangerInfo;
        private DangerInfo enemyDangerInfo;
        //--------------------------------------------------
        public BattleResourceLandModel(int index, bool isInitialLocated = false) : base(InvalidGroupId)
        {
            // オブジェクトリスト化
            resourceLands.Add(this);
            PlacementIndex = index;
            this.isInitialLocated = isInitialLocated;
            CanHarvest = true;
            ResourceAmount = Model.Instance.D.Constant.BATTLE_RESOURCE_AMOUNT;

            // PrevCheckTime starts at float.MaxValue, so the first CheckDanger for each side is
            // never held back by the 5-second gate.
            playerDangerInfo = new DangerInfo(false , float.MaxValue);
            enemyDangerInfo = new DangerInfo(false, float.MaxValue);
        }

        public override Vector3 CenterPosition
        {
            get
            {
                return Position + resourceLandOffset;
            }
        }

        public int ResourceAmount { get; private set; }

        public bool CanHarvest { get; private set; }

        public int PlacementIndex { get; private set; }

        //--------------------------------------------------
        static public void Initialize()
        {
            resourceLands.Clear();
            productionList.Clear();
            if(candiateList !=null)
            {
                candiateList.Clear();
            }
            candiateList = new List<Candiate>();
        }

        //--------------------------------------------------
        static public void Update(float elapsedTime)
        {
            // Walks backwards so that RemoveAt does not shift entries not yet visited. After one
            // successful respawn the loop stops, so at most one land is deployed per call, and
            // entries at lower indices are not decremented in that call. A countdown whose
            // DeployRandom fails stays at or below zero and is retried on the next call.
            for (int i = productionList.Count - 1; i >= 0; --i)
            {
                productionList[i] -= elapsedTime;
                if (productionList[i] <= 0.0f)
                {
                    if( BattleResourceLandModel.DeployRandom())
                    {
                        productionList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        //--------------------------------------------------
        static public bool DeployRandom( bool isLocated=false)
        {
            // ランダム配置される資源地の数を取得する
            int placementCount = resourceLands.Count;
            // Number of slots left to fill. With BATTLE_RESOURCE_FIRST_AMOUNT 5 and 3 lands
            // present, deployAmount is 2; with 5 or more lands, nothing is deployed.
            int deployAmount = Model.Instance.D.Constant.BATTLE_RESOURCE_FIRST_AMOUNT - placementCount;

            if (deployAmount <= 0)
            {
                return false;
            }

            var resourceLandList = Battle.BattleMapObjectPlacement.GetList(Battle.BattleMapObjectPlacement.MapObjectType.ResourceLand);
            if (resourceLandList == null)
            {
                return false;
            }

            var resourceLandCount = resourceLands.Count;

            Vector3 deployTestSize = new Vector3(80.0f , 0.0f , 80.0f);
            Vector3 buildTestSize = new Vector3(80.0f, 0.0f, 80.0f);

            //
            for (int i = 0; i < resourceLandList.Count; ++i)
            {
                bool isDeployableResourceLand = true;
                // 既に配置されているか？
                for (int j = 0; j < resourceLandCount; ++j)
                {
                    BattleResourceLandModel resourceLand = resourceLands[j];
                    // A slot counts as taken when any existing land carries this placement index.
                    if (resourceLand.PlacementIndex == i)
                    {
                        isDeployableResourceLand = false;
                        break;
                    }
                }

                // 配置済みで無い場合は、建物と重なってないかチェック
                if (isDeployableResourceLand)
                {
                    //
                    List<BattleBuildingModel> buildings = BattleBuildingModel.BuildingModels;
                    for (int j = 0, count = buildings.Count; j < count; ++j)
                    {
                        BattleBuildingModel buildingModel = buildings[j];
                        // Each test uses an 80 by 80 box in x and z, one around a building centre
                        // and one around the slot centre. Any overlap rules the slot out.
                        Bounds boundsResource = new Bounds(buildingModel.CenterPosition, deployTestSize);
                        Bounds boundsBuilding = new Bounds(resourceLandList[i].Position + resourceLandOffset, buildTestSize);

                        if (boundsResource.Intersects(boundsBuilding))
                        {
                            isDeployableResourceLand = false;
                            break;
                        }
                    }
                }

                //
                if (isDeployableResourceLand)
                {
                    candiateList.Add(new Candiate(i, resourceLandList[i]));
                }
            }

            //
            if (candiateList.Count == 0)
            {
                return false;
            }

            //
            for (int i = deployAmount; i > 0; --i)
            {
                if (candiateList.Count == 0) break;

                // Random position among the candidates, which the inner loop walks to. If no
                // candidate is found at that position, placeData stays null and this round is
                // skipped.
                int hitIndex = BattleRandom.Range(0, candiateList.Count);
                int counter = 0;
                int placeIndex = 0;
                int listIndex = -1;
                Battle.BattleMapObjectPlacement placeData = null;

                // 配置されていない配置場所からランダムで配置する
                for (int j = 0, count = candiateList.Count ; j < count; ++j)
                {
                    Candiate candiate = candiateList[j];
                    if(counter == hitIndex)
                    {
                        listIndex = j;
                        placeIndex = candiate.Index;
                        placeData = candiate.Data;
                        break;
                    }
                    counter++;
                }

                if (placeData == null)
                {
                    continue;
                }
                //
                new Battle.ResourceLandSpawnCommand(placeIndex, placeData.Position, isLocated);

                if( listIndex > -1)
                {
                    // Removing the chosen candidate keeps it from being picked again in a later
                    // round.
                    candiateList.RemoveAt(listIndex);
                }

                // Without isLocated, one land is spawned per call. With it, up to deployAmount
                // lands are spawned.
                if (!isLocated)
                {
                    break;
                }
            }

            // Emptied so that the next call starts from an empty candidate list.
            candiateList.Clear();
            return true;
        }

        //--------------------------------------------------
        public int ReduceResource(int amount)
        {
            // When the request uses up the rest, only what remained is returned and the land is
            // removed. With 20 left, asking for 30 returns 20. With exactly 30 left, asking for 30
            // returns 30 and also removes the land. With 100 left, asking for 30 returns 30 and
            // keeps 70.
            if (ResourceAmount - amount <= 0)
            {
                int ret = ResourceAmount;

                ResourceAmount = 0;
                CanHarvest = false;
                //
                RemoveModels();
                return ret;
            }

            ResourceAmount -= amount;
            return amount;
        }

        public void UpdateDanger(int groupId , Vector3 nearPosition,bool isDamaged = false)
        {
            // Any group other than the player's MyArmy group uses the enemy record.
            var isPlayer = groupId == DataModel.BattleCondition.MyArmy.GroupID;

            var checkTime = isPlayer ? playerDangerInfo.PrevCheckTime : enemyDangerInfo.PrevCheckTime;
            var danger = IsDanger(groupId);

            // The chosen record's fields are copied to locals, updated by reference and then
            // written back, because the records are structs held in fields.
            CheckDanger(groupId, nearPosition, isDamaged, ref checkTime, ref danger);

            if (isPlayer)
            {
                playerDangerInfo.IsDanger = danger;
                playerDangerInfo.PrevCheckTime = checkTime;
            }
            else
            {
                enemyDangerInfo.IsDanger = danger;
                enemyDangerInfo.PrevCheckTime = checkTime;
            }
        }

        public bool IsDanger(int groupId)
        {
            return groupId == DataModel.BattleCondition.MyArmy.GroupID ? playerDangerInfo.IsDanger : enemyDangerInfo.IsDanger;
        }

        protected override void OnRemove()
        {
            if(resourceLands.Contains(this))
            {
                resourceLands.Remove(this);
            }

            // Each removal queues one respawn countdown, converted from
            // BATTLE_RESOURCE_SET_INTERVAL, for Update to count down.
            productionList.Add((float)DataModel.Permillion.ToRate(Model.Instance.D.Constant.BATTLE_RESOURCE_SET_INTERVAL));
        }


        void CheckDanger(int groupId, Vector3 nearPosition, bool isDamaged, ref float prevTime,ref bool isDanger)
        {
            //警戒を1回取ると、次取るまで5秒間取れない。（それまでフラグが維持される）
            float time = BattleTimer.remainingTime;

            // Damage sets the flag at once and moves prevTime 10 seconds below the current
            // remaining time. The gate below measures prevTime minus time, so the flag then holds
            // for 15 seconds of countdown before the next full check.
            if(isDamaged)
            {
                isDanger = true;
                prevTime =  time - 10.0f;
                return;
            }

            // remainingTime counts down, so prevTime minus time is the number of seconds since the
            // last check. Under 5, the current flag is kept.
            if(prevTime - time < 5)
            {
                return;
            }

            prevTime = time;

            // Threats are looked for in the other battalion, in the order garrison, watch towers,
            // heroes. The first hit sets the flag and returns.
            BattleBattalionModel enemyModel = BattleBattalionModel.GetOtherBattalion(groupId);
            int enemeyGroupId = enemyModel.GroupId;

            // wall
            BattleGarrisonModel garrrisonWall = BattleGarrisonModel.Get(enemeyGroupId);
            // 視界内なら
            if (garrrisonWall.IsWithinEyesight(groupId))
            {
                // distance or length
                float dist = (garrrisonWall.CenterPosition - nearPosition).sqrMagnitude;
                // 90000 is 300 squared. The garrison counts as a threat when it is within 300
                // units of the given position, or when IsAttackRange finds that its range reaches
                // the 80 by 80 square around that position.
                if(dist < 90000 || IsAttackRange(nearPosition, garrrisonWall.CenterPosition, garrrisonWall.ModelMaxAttackRange))
                {
                    isDanger = true;
                    return;
                }
            }

            // show tower
            var watchTowerList = BattleWatchTowerModel.WatchTowers;
            for (int i = 0, count = watchTowerList.Count; i < count; ++i)
            {
                // 違うグループのか監視塔
                if (!watchTowerList[i].IsSameGroup(enemeyGroupId))
                {
                    continue;
                }
                // 視界内なら
                if (watchTowerList[i].IsWithinEyesight(groupId))
                {
                    // distance or length
                    var dist = (watchTowerList[i].CenterPosition - nearPosition).sqrMagnitude;
                    if (dist < 90000 || IsAttackRange(nearPosition, watchTowerList[i].CenterPosition, watchTowerList[i].ModelMaxAttackRange))
                    {
                        isDanger = true;
                        return;
                    }
                }
            }

            var heroList = BattleHeroModel.HeroModels;
            for (int i = 0, count = heroList.Count; i < count; ++i)
            {
                BattleHeroModel heroModel = heroList[i];
                // 違うグループのヒーローなら
                if (!heroModel.IsSameGroup(enemeyGroupId))
                {
                    continue;
                }
                // distance 
                if (((heroModel.CenterPosition - nearPosition).sqrMagnitude) < 90000)
                {
                    isDanger = true;
                    return;
                }
            }

            // Finding no threat clears the flag.
            isDanger = false;
        }

        /// <summary>
        /// 攻撃範囲に入っているか？
        /// </summary>
        /// <returns><c>true</c>, if attack range was ised, <c>false</c> otherwise.</returns>
        /// <param name="buildPos">防衛物の座標</param>
        /// <param name="attackBuildingPos">攻撃する物の座標</param>
        /// <param name="attackRange">攻撃距離</param>
        bool IsAttackRange(Vector3 buildPos,Vector3 attackBuildingPos, float attackRange)
        {
            //防衛物の最近座標
            Vector3 nearPos = Vector3.zero;
            //座標比較前提があるので建物のセンターを用いる
            const float sizeHalf = 40;
            // Clamps the attacker's x and z into the 80 by 80 square around buildPos to get the
            // square's nearest point. y is copied from the attacker, so height does not count.
            // Example: with the square at the origin, an attacker at (100, 5, 0) and range 70, the
            // nearest point is (40, 5, 0), 60 away, so the result is true.
            nearPos.x = Mathf.Clamp(attackBuildingPos.x, buildPos.x - sizeHalf, buildPos.x + sizeHalf);
            nearPos.z = Mathf.Clamp(attackBuildingPos.z, buildPos.z - sizeHalf, buildPos.z + sizeHalf);
            nearPos.y = attackBuildingPos.y;

            //攻撃範囲に入っているか？計算
            attackRange *= attackRange;
            // Squared distance is compared with the squared range, so no square root is needed.
            var result = Vector3.SqrMagnitude(nearPos - attackBuildingPos);
            if(result <= attackRange)
            {
                return true;
            }
            return false;
        }
    }
}

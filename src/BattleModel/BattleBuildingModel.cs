/*
 * Models a building on the battle map and the static registries that track every building. A
 * building registers itself when constructed and starts in Construction. Build either completes it
 * at once or starts a countdown, and BuildUpdate finishes that countdown during Step. Lethal
 * damage, OwnDestruction or SendBreakage move it to Breakage, and the same Step that sees Breakage
 * raises OnBuildingStatusChanged and then drops it from the registry. Static Initialize must run
 * before UpdateBuildingList, because it creates the player and enemy lists. GetAttackerPosition
 * and RemoveAttacker share a four-slot array that gives each attacker a fixed spot around the
 * building.
 */
using System;
using System.Collections.Generic;
using Battle;
using Sisters;
using UnityEngine;

namespace BattleModel
{
    /// <summary>
    /// 拠点
    /// </summary>
    public class BattleBuildingModel : BattleBasicModel
    {
        /// <summary>
        /// 製造中オブジェクト取得時の排他制御用オブジェクト
        /// </summary>
        private readonly object procutionLockObject = new object();

        /// <summary>
        /// 製造ロボット
        /// </summary>
        private BattleMilitaryModel productingObject;

        /// <summary>
        /// 建物状態変化イベント
        /// </summary>
        public Action<BattleBuildingModel> OnBuildingStatusChanged;

        /// <summary>
        /// 攻撃後処理
        /// </summary>
        protected Action onAttack;

        /// <summary>
        /// 攻撃者座標
        /// </summary>
        private BattleBasicModel[] attackerPosition = new BattleBasicModel[4];
        
        /// <summary>
        /// 拠点モデル
        /// </summary>
        /// <param name="aGroupId"></param>
        /// <param name="aMasterId"></param>
        /// <param name="buildPosition"></param>
        /// <param name="aInitialPlacement"></param>
        public BattleBuildingModel(int aGroupId, int aMasterId, Vector3 buildPosition, bool aInitialPlacement) : base(aGroupId)
		{
			// Position is assigned before the sortie position is computed, because
			// GetSortiePosition reads CenterPosition, which is derived from Position.
			masterId = aMasterId;
            IsInitialPlacement = aInitialPlacement;
            Position = buildPosition;
            // Registration happens here, so the building is listed in BuildingModels while it is
            // still under construction; RemoveModels is the only place in this class that takes it
            // out again.
            buildingModels.Add(this);
            SortiePosition = GetSortiePosition();
            // BeforeStatus keeps its default, which is also Construction (value 0), so the first
            // Step raises no status event until the status really moves.
            Status = BuildingStatus.Construction;
            // The specific parameter model is kept in a second typed field; both fields refer to
            // the one object, so IsDead on ParameterModel reflects damage applied through
            // buildingParameterModel.
            ParameterModel = new BattleBuildingParameterModel(aGroupId, aMasterId, ModelKey);
            buildingParameterModel = ParameterModel as BattleBuildingParameterModel;
            // Both flags are readonly and evaluated once, after Position and the parameters are
            // set; Damaged later uses them to choose which HP warning log to send.
            isDefenceBuilding = BattleWinLoseConditionModel.IsDefenceBuilding(this);
            isTargetBuilding = BattleWinLoseConditionModel.IsAttackTargetBuilding(this);
            IsOwnDestruction = false;
            IsAttacked = false;
        }

        /// <summary>
        /// モデル一覧
        /// </summary>
        private static List<BattleBuildingModel> buildingModels = new List<BattleBuildingModel>();

        /// <summary>
        /// 行動状態変化イベント
        /// </summary>
        public event Action<BattleBuildingModel> OnActionStatusChanged;

        /// <summary>
        /// モデル一覧
        /// </summary>
        public static List<BattleBuildingModel> BuildingModels
        {
            // This is one static list shared by all building subclasses: the constructor adds to
            // it, RemoveModels removes from it and Initialize empties it.
            get { return buildingModels; }
        }

        /// <summary>
        /// プレイヤー軍保有建物一覧
        /// </summary>
        public static List<BattleBuildingModel> PlayerBuildings
        {
            // This stays null until Initialize creates it; UpdateBuildingList only clears and
            // refills it, so Initialize has to run first.
            get;
            private set;
        }

        /// <summary>
        /// 敵軍保有建物一覧
        /// </summary>
        public static List<BattleBuildingModel> EnemyBuildings
        {
            get;
            private set;
        }

        /// <summary>
        /// 製造中オブジェクト
        /// </summary>
        public BattleMilitaryModel ProductingObject
        {
            get { return productingObject; }
            set
            {
                // The check and the assignment happen together under the lock, so only the first
                // value offered while the slot is empty is kept. Later values are ignored until
                // ChangeWorkshopStatus clears the backing field directly.
                lock (procutionLockObject)
                {
                    if (productingObject == null)
                    {
                        productingObject = value;
                    }
                }
            }
        }

        /// <summary>
        /// 中心位置
        /// </summary>
        public override Vector3 CenterPosition
        {
            get
            {
				// The center is a fixed offset of 40 on x and z; for example, a building at (100,
				// 0, 200) has its center at (140, 0, 240).
				float buildCenterDistance = 40f;

                return Position + new Vector3(buildCenterDistance, 0, buildCenterDistance);
            }
        }

        /// <summary>
        /// 建設残り時間
        /// </summary>
        public float BuildRemainingTime
        {
            // The counter is reduced by whole frame times and can go below zero in the frame the
            // build finishes, so it is clamped to 0 here.
            get { return Math.Max(0, buildTimeLimitCounter); }
        }

        /// <summary>
        /// 建設進捗率
        /// </summary>
        public float BuildProgress
        {
            get
            {
                // When the limit is 0 the result is 0. That covers the time before Build runs and
                // buildings that Build completes at once.
                if (buildTimeLimit > 0)
                {
                    // Example: with a limit of 30 and 12 left, the rate is 0.4 and the progress is
                    // 0.6.
                    float progressRate = buildTimeLimitCounter / buildTimeLimit;
                    if (progressRate > 1.0f)
                    {
                        progressRate = 1.0f;
                    }
                    return 1.0f - progressRate;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 状態
        /// </summary>
        public BuildingStatus Status
        {
            // Build, BuildUpdate, Damaged, OwnDestruction and SendBreakage are the only writers of
            // this value.
            get;
            private set;
        }

        /// <summary>
        /// アクション状態
        /// </summary>
        public ActionStatus BuildingActionStatus
        {
            // ChangeWorkshopStatus switches this between Waiting and Producting and raises
            // OnActionStatusChanged each time it does.
            get;
            protected set;
        }

        /// <summary>
        /// When this is true, Build skips the timer and the BuildComplete log, and SendDestroyEvent
        /// sends the campaign destroy event only in this case.
        /// </summary>
        public bool IsInitialPlacement
        {
            get;
            private set;
        }

        /// <summary>
        /// This holds the last status that Step has reported, so OnBuildingStatusChanged fires once
        /// for each change and not on every frame.
        /// </summary>
        public BuildingStatus BeforeStatus
		{
			get;
			private set;
		}

        /// <summary>
        /// A negative id makes Build complete the building at once.
        /// </summary>
        private int masterId;

        /// <summary>
        /// This counts down by the elapsed time in BuildUpdate; while it is 0, a building in
        /// Construction never completes.
        /// </summary>
        private float buildTimeLimitCounter;

        /// <summary>
        /// This is the full build time taken from ProductionTime; BuildProgress divides the
        /// remaining time by it.
        /// </summary>
        private float buildTimeLimit;

        private BattleBuildingParameterModel buildingParameterModel;

        private readonly bool isDefenceBuilding;

        private readonly bool isTargetBuilding;

        public override string ModelName
        {
            get { return buildingParameterModel.ModelName; }
        }

        /// <summary>
        /// 基礎パラメータ
        /// </summary>
        public BattleBuildingParameterModel BuildingParameter
        {
            get { return buildingParameterModel; }
        }

        /// <summary>
        /// 自壊したかどうか
        /// </summary>
        public bool IsOwnDestruction
        {
            // Only OwnDestruction sets this, which separates self-destruction from destruction by
            // damage.
            get; private set;
        }

        /// <summary>
        /// 攻撃を受けたかどうか
        /// </summary>
        public bool IsAttacked
        {
            // Attack sets this to true and only the constructor sets it to false, so once set it
            // keeps IsAbsoluteWithinEyesight true.
            get;
            private set;
        }


        /// <summary>
        /// 出撃ポジション
        /// </summary>
        public Vector3 SortiePosition;

        /// <param name="groupId"></param>
        public static void InitialPlacement(int groupId)
        {
            // Both caches are reset first, even when the battle is not a campaign, so
            // GetInitPlacementBuilding rebuilds them on its next call.
            playerInitPlacement = null;
            enemyInitPlacement = null;
            if (!DataModel.BattleCondition.IsCampaign)
            {
                return;
            }

            List<BattleMapObjectPlacement> frontlines;
            List<BattleMapObjectPlacement> watchtowers;
            List<BattleMapObjectPlacement> workshops;
            List<BattleMapObjectPlacement> resourceBuildings;
            // Group 0 reads the player placements and any other group reads the enemy placements;
            // GetInitPlacementBuilding decides the side by comparing with MyArmy.GroupID instead.
            if (groupId == 0)
            {
                frontlines = BattleMapObjectPlacement.GetList(BattleMapObjectPlacement.MapObjectType.PlayerFrontline);
                watchtowers = BattleMapObjectPlacement.GetList(BattleMapObjectPlacement.MapObjectType.PlayerWatchtower);
                workshops = BattleMapObjectPlacement.GetList(BattleMapObjectPlacement.MapObjectType.PlayerWorkshop);
                resourceBuildings = BattleMapObjectPlacement.GetList(BattleMapObjectPlacement.MapObjectType.PlayerResourceBuilding);
            }
            else
            {
                frontlines = BattleMapObjectPlacement.GetList(BattleMapObjectPlacement.MapObjectType.EnemyFrontline);
                watchtowers = BattleMapObjectPlacement.GetList(BattleMapObjectPlacement.MapObjectType.EnemyWatchtower);
                workshops = BattleMapObjectPlacement.GetList(BattleMapObjectPlacement.MapObjectType.EnemyWorkshop);
                resourceBuildings = BattleMapObjectPlacement.GetList(BattleMapObjectPlacement.MapObjectType.EnemyResourceBuilding);
            }
            // Each placement becomes a BeginBuildCommand with the initial-placement flag set to
            // true; the command object is created only for what its constructor does and is not
            // kept.
            if (frontlines != null)
            {
                foreach (var frontline in frontlines)
                {
                    new BeginBuildCommand(groupId, BattleBuildingType.frontline, frontline.Position, true);
                }
            }
            if (watchtowers != null)
            {
                foreach (var watchtower in watchtowers)
                {
                    new BeginBuildCommand(groupId, BattleBuildingType.watchtower, watchtower.Position, true);
                }
            }
            if (workshops != null)
            {
                foreach (var workshop in workshops)
                {
                    new BeginBuildCommand(groupId, BattleBuildingType.siege_workshop, workshop.Position, true);
                }
            }
            if (resourceBuildings != null)
            {
                foreach (var resourceBuilding in resourceBuildings)
                {
                    new BeginBuildCommand(groupId, BattleBuildingType.resource_building, resourceBuilding.Position, true);
                }
            }
        }

        /// <summary>
        /// These are per-side caches that GetInitPlacementBuilding fills on first use;
        /// InitialPlacement resets them to null.
        /// </summary>
        private static List<BattleBuildingModel> playerInitPlacement;
        private static List<BattleBuildingModel> enemyInitPlacement;

        public static List<BattleBuildingModel> GetInitPlacementBuilding(int groupId, bool includeGarrison)
        {
            bool isPlayer = DataModel.BattleCondition.MyArmy.GroupID == groupId;
            List<BattleBuildingModel> buildings = isPlayer ? playerInitPlacement : enemyInitPlacement;
            // The cache is built only once, so buildings added or removed afterwards do not show
            // in it until InitialPlacement resets it.
            if (buildings == null)
            {
                buildings = new List<BattleBuildingModel>();
                for (int i = 0, count = buildingModels.Count; i < count; i++)
                {
                    var model = buildingModels[i];
                    if (!model.IsSameGroup(groupId))
                        continue;
                    if (!model.IsInitialPlacement)
                        continue;
                    buildings.Add(model);
                }
                if (isPlayer)
                {
                    playerInitPlacement = buildings;
                }
                else
                {
                    enemyInitPlacement = buildings;
                }
            }
            // FindAll returns a new list, but when garrisons are included the cached list itself
            // is returned, so changing that result changes the cache.
            if (!includeGarrison)
            {
                return buildings.FindAll(building => !(building is BattleGarrisonModel));
            }
            return buildings;
        }
        

        /// <summary>
        /// 建物リストを更新
        /// </summary>
        public static void UpdateBuildingList()
        {
            // Every building whose IsPlayerGroup is false goes into EnemyBuildings.
            PlayerBuildings.Clear();
            EnemyBuildings.Clear();
            for (int i = 0, count = buildingModels.Count; i < count; i++)
            {
                var model = buildingModels[i];
                if (model.IsPlayerGroup())
                {
                    PlayerBuildings.Add(model);
                }
                else
                {
                    EnemyBuildings.Add(model);
                }
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public static void Initialize()
        {
            // This clears only the shared list and the side lists; the frontline and garrison
            // registries are cleared by their own Initialize methods, and the placement caches by
            // InitialPlacement.
            buildingModels.Clear();
            PlayerBuildings = new List<BattleBuildingModel>();
            EnemyBuildings = new List<BattleBuildingModel>();
        }

        /// <summary>
        /// 攻撃後処理を登録
        /// </summary>
        /// <param name="action"></param>
        public void SetOnAttack(Action action)
        {
            // A new callback replaces the old one, so only one callback is registered at a time.
            onAttack = action;
        }

        /// <summary>
        /// 建設開始
        /// </summary>
        public void Build()
        {
            // The instant path sets Completion directly and does not call SendCreateEvent, which
            // only the timed path in BuildUpdate sends. Its BuildComplete log is sent only for
            // buildings that were not placed at the start.
            if (masterId < 0 || IsInitialPlacement)
            {
                buildTimeLimitCounter = buildTimeLimit = 0.0f;
                Status = BuildingStatus.Completion;
                buildingParameterModel.BuildComplete();
                if(!IsInitialPlacement) SendBattleLog(BattleLogModel.LogType.BuildComplete);
            }
            else
            {
                // The timed path leaves the status at Construction; BuildUpdate counts the timer
                // down and completes the building.
                buildTimeLimitCounter = buildTimeLimit = (float)buildingParameterModel.ProductionTime;
            }
            
        }
        public void SendBreakage()
		{
            // This sets Breakage without applying damage, sending events or cancelling production;
            // the next Step reports the change and removes the model.
            Status = BuildingStatus.Breakage;
		}

        /// <summary>
        /// 建設中か
        /// </summary>
        /// <returns></returns>
        public bool IsConstruction()
        {
            return Status == BuildingStatus.Construction;
        }

        /// <summary>
        /// 建築完了しているか
        /// </summary>
        /// <returns></returns>
        public bool IsCompletion()
        {
            return Status == BuildingStatus.Completion;
        }

        /// <summary>
        /// 侵攻されているか
        /// </summary>
        /// <returns></returns>
        public bool IsBreakeage()
        {
            return Status == BuildingStatus.Breakage;
        }

        /// <summary>
        /// 視界内にいるか
        /// </summary>
        /// <param name="aGroupId"></param>
        /// <returns></returns>
        public override bool IsWithinEyesight(int aGroupId)
        {
            return BattleEyeSightModel.GetIsVisible(aGroupId, Position, 7, false, 
                BattleEyeSightUtil.SizeType.S4);
        }


        /// <summary>
        /// 視界内にいるか
        /// </summary>
        /// <param name="aGroupId"></param>
        /// <returns></returns>
        public bool IsAbsoluteWithinEyesight(int aGroupId)
        {
            // This differs from IsWithinEyesight in the true flag passed on, and it also returns
            // true once the building has attacked with a visible attack.
            return BattleEyeSightModel.GetIsVisible(aGroupId, Position, 7, true,
                BattleEyeSightUtil.SizeType.S4) || IsAttacked;
        }

        /// <summary>
        /// 攻撃可能か
        /// </summary>
        /// <returns></returns>
        public override bool CanAttack()
        {
            // A building under construction or broken cannot attack, whatever IsReadyToAttack
            // says.
            if (Status != BuildingStatus.Completion)
            {
                return false;
            }

            return IsReadyToAttack();
        }

        /// <summary>
        /// 攻撃
        /// </summary>
        /// <param name="targets"></param>
        public override void Attack(List<BattleBasicModel> targets)
        {
            // IsAttacked is set only when AttackedEyesightExtent is not -1 and at least one target
            // was given. The onAttack callback still runs on every call, even when there are no
            // targets.
            base.Attack(targets);
            if (AttackedEyesightExtent > -1 && targets.Count > 0)
            {
                IsAttacked = true;
            }
            
            if (onAttack != null)
            {
                onAttack();
            }
        }


        /// <summary>
        /// ダメージ
        /// </summary>
        /// <param name="attacker"></param>
        /// <param name="damage"></param>
        public override void Damaged(BattleBasicModel attacker, int damage)
        {
            // A building that is already dead ignores further hits, so the breakage work, the
            // destroy event and the objective update below happen only once.
            if (ParameterModel.IsDead)
            {
                return;
            }
            buildingParameterModel.Damaged(damage);
            base.Damaged(attacker, damage);
            if (ParameterModel.IsDead)
            {
                // Breakage here means the same Step that processes it will report the change and
                // remove the model.
                Status = BuildingStatus.Breakage;
                CancelReserveAction();
                if (productingObject != null)
                {
                    //生産キャンセル
                    productingObject.SortieCancel();
                }
                SendDestroyEvent();
                // Only a player attacker counts toward the objective; damage with a null attacker
                // never does.
                if (attacker != null && attacker.IsPlayerGroup())
                {
                    UpdateObjective(ObjectiveGroup.battle_enemy_structure_destroy);
                }
            }
            else if(buildingParameterModel.buildingType == BattleBuildingType.garrison 
                || isDefenceBuilding 
                || isTargetBuilding)
            {
                // The cast truncates: an HPPercent of 0.509 gives 50 and sends the 50% log, while
                // 0.51 gives 51 and sends nothing. Each hit that leaves HP at or below a threshold
                // sends a log, and garrison takes precedence over defence building, which takes
                // precedence over target building.
                int per = (int)(HPPercent * 100.0);
                if(per < 51)
				{
                    BattleLogModel.LogType logtype = BattleLogModel.LogType.None;
                    if(per <= 25)
					{
                        if (buildingParameterModel.buildingType == BattleBuildingType.garrison)
                        {
                            logtype = BattleLogModel.LogType.GarrisonHPRate25;
                        }
                        else if (isDefenceBuilding)
                        {
                            logtype = BattleLogModel.LogType.DefencedBuildingHPRate25;
                        }
                        else if (isTargetBuilding)
                        {
                            logtype = BattleLogModel.LogType.TargetBuildingHPRate25;
                        }

                        SendBattleLog(logtype);
                    }
                    else if(per <= 50)
					{
                        if (buildingParameterModel.buildingType == BattleBuildingType.garrison)
                        {
                            logtype = BattleLogModel.LogType.GarrisonHPRate50;
                        }
                        else if (isDefenceBuilding)
                        {
                            logtype = BattleLogModel.LogType.DefencedBuildingHPRate50;
                        }
                        else if (isTargetBuilding)
                        {
                            logtype = BattleLogModel.LogType.TargetBuildingHPRate50;
                        }

                        SendBattleLog(logtype);
                    }
				}
            }
        }

        /// <summary>
        /// 自壊
        /// </summary>
        public void OwnDestruction()
        {
            // Damage is applied to the parameter model directly, so the Damaged override is
            // bypassed: no destroy event, objective or HP log is sent here.
            buildingParameterModel.Damaged(buildingParameterModel.MaxHP);
            Status = BuildingStatus.Breakage;
            IsOwnDestruction = true;
            CancelReserveAction();
            if (productingObject != null)
            {
                //生産キャンセル
                productingObject.SortieCancel();
            }
        }

        /// <summary>
        /// 攻撃者によって相対位置が変わるため、移動マスを特定する
        /// </summary>
        /// <param name="attackerModel"></param>
        /// <returns></returns>
        public Vector3 GetAttackerPosition(BattleBasicModel attackerModel)
        {
            // An attacker that already has a slot gets the same position again, so repeated calls
            // are stable.
            int index = Array.IndexOf(attackerPosition, attackerModel);
            if (index != -1)
            {
                return GetConstantPosition(index);
            }
            // 建物中心座標から見た攻撃者の座標との角度を求める
            Vector3 diffPosition = attackerModel.Position - CenterPosition;
            // Vector3.Angle returns 0 to 180 degrees from +x, and the flip for positive z extends
            // this to a full 0 to 360 degrees.
            float angle = Vector3.Angle(Vector3.right, diffPosition);
            if (diffPosition.z > 0)
            {
                angle = 360 - angle;
            }
            // 正面を計算。端の座標は線対象にしたいので各90度単位をずらして割り出し
            int front = (int) ((angle + 45.0f) / 90.0f);
            front %= 4;
            // 正面から時計回りに確認する
            for (int i = 0; i < attackerPosition.Length; i++)
            {
                // The search starts at the facing slot and moves to higher indices with
                // wraparound, so the attacker takes the nearest free slot in that order.
                int temp = (front + i) % 4;
                if (attackerPosition[temp] == null)
                {
                    attackerPosition[temp] = attackerModel;
                    return GetConstantPosition(temp);
                }
            }
            // 攻撃対象座標が確保できない場合は建物中心座標を返す
            return GetConstantPosition(4);
        }

        /// <summary>
        /// 攻撃者退去時の処理
        /// </summary>
        /// <param name="attackerModel"></param>
        public void RemoveAttacker(BattleBasicModel attackerModel)
        {
            int index = Array.IndexOf(attackerPosition, attackerModel);
            if (index != -1)
            {
                // Clearing the slot lets the next attacker that asks take it.
                attackerPosition[index] = null;
            }
        }

	
		#region 行動


		/// <summary>
		/// 毎フレーム処理
		/// </summary>
		/// <param name="elapsedTime">経過時間</param>
		protected override void Step(float elapsedTime)
        {
            // 生産/復帰
            base.Step(elapsedTime);
            // 建設
            BuildUpdate(elapsedTime);
            // The comparison runs after BuildUpdate, so a build that completes this frame is
            // reported in the same frame.
            if (Status != BeforeStatus)
			{
                if (OnBuildingStatusChanged != null)
                {
                    OnBuildingStatusChanged(this);
                }
                BeforeStatus = Status;
            }
            // 削除
            if (Status == BuildingStatus.Breakage)
            {
                // Removal happens after the status event, so listeners still see the broken
                // building once.
                RemoveModels();
            }
        }

        /// <summary>
        /// 生産物のステータスが変化した場合の自身の状態自動変更を行う
        /// </summary>
        protected void ChangeWorkshopStatus()
        {
            // Frontline and garrison Step call this every frame. One call can raise
            // OnActionStatusChanged twice: once for Waiting to Producting, and again when the
            // product is already sortying.
            if(productingObject == null)
            {
                return;
            }

            if(BuildingActionStatus == ActionStatus.Waiting)
            {
                BuildingActionStatus = ActionStatus.Producting;
                if (OnActionStatusChanged != null)
                {
                    OnActionStatusChanged(this);
                }
            }
            
            BattleHeroModel heroModel = productingObject as BattleHeroModel;
            if(heroModel != null && heroModel.Status == BattleHeroModel.HeroStatus.Sortying)
            {
                //戦線へ移動するために出口へ行こうとしているロボットが次の戦線を要求したときは待機状態に戻す
                BuildingActionStatus = ActionStatus.Waiting;
                // The backing field is cleared directly because the ProductingObject setter only
                // fills an empty slot; once it is cleared, the setter accepts the next product.
                productingObject = null;
                if (OnActionStatusChanged != null)
                {
                    OnActionStatusChanged(this);
                }
            }

            BattleWeaponModel weaponModel = productingObject as BattleWeaponModel;
            if (weaponModel != null && weaponModel.Status == BattleWeaponModel.WeaponStatus.Sortying)
            {
                //戦線へ移動するために出口へ行こうとしているロボットが次の戦線を要求したときは待機状態に戻す
                BuildingActionStatus = ActionStatus.Waiting;
                productingObject = null;
                if (OnActionStatusChanged != null)
                {
                    OnActionStatusChanged(this);
                }
            }
        }

        /// <summary>
        /// モデルを削除する
        /// </summary>
        protected override void RemoveModels()
        {
            // The base removal runs first, then the building leaves the shared list; subclasses
            // add their own registry removal around this call.
            base.RemoveModels();
            buildingModels.Remove(this);
        }

        /// <summary>
        /// 出撃ポジションを取得。上下左右90度で算出する
        /// </summary>
        /// <returns></returns>
        private Vector3 GetSortiePosition()
        {
            Vector3 center = CenterPosition;

            // Each value is the room between the center and one map edge; the two differences
            // point toward the side with more room. For example, on a 1000 x 1000 map with the
            // center at (140, 0, 240), the differences are 520 on z and 720 on x.
            float northWall = DataModel.BattleCondition.MapHeight - center.z;
            float westWall = center.x;
            float southWall = center.z;
            float eastWall = DataModel.BattleCondition.MapWidth - center.x;
            float northWest = northWall - southWall;
            float eastWest = eastWall - westWall;

            // When the center is within 1 of the map middle on both axes, the direction would be
            // nearly zero, so z is forced to -1 and the point is pushed toward -z.
            if (northWest > -1 && northWest < 1 && eastWest > -1 && eastWest < 1)
            {
                northWest = -1;
            }

            Vector3 dir = new Vector3(eastWest, 0, northWest);
            // Continuing the example: (720, 0, 520) normalized and scaled by 80 is about (64.9, 0,
            // 46.8).
            Vector3 point = center + dir.normalized * 80f;

            float battlemapOffset = 52;
            float minX = center.x - battlemapOffset;
            float maxX = center.x + battlemapOffset;
            float minZ = center.z - battlemapOffset;
            float maxZ = center.z + battlemapOffset;

            // Each axis is kept within 52 of the center, so the example point becomes (192, 0,
            // 286.8): x is clamped from 204.9 and z is unchanged.
            point.x = Mathf.Clamp(point.x, minX, maxX);
            point.z = Mathf.Clamp(point.z, minZ, maxZ);

            return point;
        }

        /// <summary>
        /// 攻撃ポジション取得
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private Vector3 GetConstantPosition(int index)
        {
            // Indices above 4 are clamped to 4, which is the fallback entry GetAttackerPosition
            // uses when every slot is taken.
            if (index > 4)
            {
                index = 4;
            }
            return CenterPosition + BattleConst.ATTACK_POSITION_40[index];
        }

        /// <summary>
        /// 戦役イベント用に建物種別を変換
        /// </summary>
        /// <param name="buildingType"></param>
        /// <returns></returns>
        private CampaignTargetType ConvertCampaignTargetType(BattleBuildingType buildingType)
        {
            // The result depends on both the building type and whether the building is on the
            // player side; any other type gives -1 cast to the enum.
            switch (buildingType)
            {
                case BattleBuildingType.garrison:
                    return IsPlayerGroup() ? CampaignTargetType.player_garrison : CampaignTargetType.enemy_garrison;
                case BattleBuildingType.watchtower:
                    return IsPlayerGroup() ? CampaignTargetType.player_watch_tower : CampaignTargetType.enemy_watch_tower;
                case BattleBuildingType.siege_workshop:
                    return IsPlayerGroup() ? CampaignTargetType.player_siege_workshop : CampaignTargetType.enemy_siege_workshop;
                case BattleBuildingType.frontline:
                    return IsPlayerGroup() ? CampaignTargetType.player_front_line : CampaignTargetType.enemy_front_line;
                case BattleBuildingType.resource_building:
                    return IsPlayerGroup() ? CampaignTargetType.player_resource_building : CampaignTargetType.enemy_resource_building;
                default: return (CampaignTargetType)(-1);
            }
        }

        /// <summary>
        /// 拠点生成
        /// </summary>
        private void SendCreateEvent()
        {
            // Only the timed completion in BuildUpdate calls this.
            var type = ConvertCampaignTargetType(buildingParameterModel.buildingType);
            BattleWinLoseConditionModel.SendEvent(type, Sisters.CampaignActionType.create, 0, this, null);
            if (!IsInitialPlacement)
                SendBattleLog(BattleLogModel.LogType.BuildComplete);
        }

		/// <summary>
		/// 拠点破壊
		/// </summary>
		private void SendDestroyEvent()
        {
            var type = ConvertCampaignTargetType(buildingParameterModel.buildingType);
            // The campaign destroy event is sent only for buildings placed at the start; the
            // destroy log is sent for every type except garrison.
            if(IsInitialPlacement)
            {
                BattleWinLoseConditionModel.SendEvent(type, Sisters.CampaignActionType.destroy, 0, this, null);
            }
            if(buildingParameterModel.buildingType != BattleBuildingType.garrison)
            {
                SendBattleLog(BattleLogModel.LogType.BuildingDestroy);
            }            
        }

        /// <summary>
        /// 建築時間
        /// </summary>
        /// <param name="elapsedTime"></param>
        private void BuildUpdate(float elapsedTime)
        {
            if (Status != BuildingStatus.Construction)
            {
                return;
            }
            // The counter is positive only after a timed Build, so instant builds and buildings
            // never built do not pass this check.
            if(buildTimeLimitCounter > 0)
			{
                buildTimeLimitCounter -= elapsedTime;
                // Example: with a limit of 10 and frames of 0.5, the building completes on the
                // 20th frame. Completion updates the parameters, sends the create event, and plays
                // the build sound only for the player group.
                if (buildTimeLimitCounter <= 0)
                {
                    Status = BuildingStatus.Completion;
                    buildingParameterModel.BuildComplete();
                    SendCreateEvent();
                    if (IsPlayerGroup())
                    {
                        BattleSound.PlaySE("Play_SE_BUILD", null);
                        BattleSound.EventManager.Instance.PlayBuldingEvent();
                    }
				}
			}
        }

        /// <summary>
        /// 建物が破壊された場合は保留中のコマンドをキャンセルする
        /// </summary>
        private void CancelReserveAction()
        {
            // Only garrisons and frontline bases cancel pending ReserveAction entries; other
            // building types return without doing so.
            if (!(this is BattleGarrisonModel) && !(this is BattleFrontlineBaseModel))
            {
                return;
            }
            ReserveAction.CancelAll(this);
        }

        #endregion

        #region enum

        /// <summary>
        /// 建設状態
        /// </summary>
        public enum BuildingStatus
        {
            /// <summary>
            /// 建設中
            /// </summary>
            Construction = 0,
            /// <summary>
            /// 建設完了
            /// </summary>
            Completion,
            /// <summary>
            /// 崩壊
            /// </summary>
            Breakage
        }

        /// <summary>
        /// 行動状態
        /// </summary>
        public enum ActionStatus
        {
            /// <summary>
            /// 待機
            /// </summary>
            Waiting = 0,
            /// <summary>
            /// 生産中
            /// </summary>
            Producting
        }

        #endregion
    }
}

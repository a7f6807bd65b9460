/*
 * Base type for battle entities that keeps every live instance in a static dictionary keyed by a
 * generated string, steps them each frame and handles targeting, damage and range tests. The
 * constructor registers the model, RemoveModels only flags it, and StepAllModels later calls
 * OnRemove and drops it, so removal takes effect on the next step pass. Initialize and Finalize
 * both clear the registry, and only Finalize restarts key numbering. Targets flow from
 * PickupAttackTargets, which scans the building, hero and weapon lists, into attackTargets. Attack
 * applies damage and starts a reload timer that Step counts down, clearing the targets when it
 * expires, while damage taken is logged with timestamps for the windowed statistics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Battle;

namespace BattleModel
{

public class BattleBasicModel
{
	/// <summary>
	/// Counter shared by all instances and appended to keys; it only grows until Finalize sets it
	/// back to 0.
	/// </summary>
	private static int DataModelKeyIndex = 0;

	/// <summary>
	/// The base constructor runs before any subclass constructor body, so the model is already in
	/// battleModels by then. Eyesight extent comes from constants only for buildings and military
	/// units; other types keep 0.
	/// </summary>
	public BattleBasicModel(int aGroupId)
	{
		GroupId = aGroupId;
		otherGroupId = -1;
		ResetBattleLog();
		AddModels();
		if(this is BattleBuildingModel)
		{
			AttackedEyesightExtent = Model.Instance.D.Constant.BATTLE_BUILDING_ATTACKED_EYESIGHT_EXTENT;
		}
		else if(this is BattleMilitaryModel)
		{
			AttackedEyesightExtent = Model.Instance.D.Constant.BATTLE_UNIT_ATTACKED_EYESIGHT_EXTENT;
		}
		takingFireEnemies.Clear();
	}

	/// <summary>
	/// Group id that marks neutral models; IsNeutralGroup compares against it and IsEnemyGroup
	/// excludes it.
	/// </summary>
	public static int InvalidGroupId
	{
		get
		{
			return int.MaxValue;
		}
	}

	public int GroupId
		{
			get;
			protected set;
		}

	public string ModelKey
		{
			get;
			protected set;
		}

	public Vector3 Position
		{
			get;
			set;
		}

	public DataModel.BattleCalculationResourceBasic ParameterModel
		{
			get;
			protected set;
		}

	/// <summary>
	/// Seconds left before this model may attack again; Attack sets it to AttackSpeed and Step
	/// reduces it.
	/// </summary>
	private float attackReloadTimeLimit = 0f;

	public float LastAttackElapsedTime
		{
			get;
			private set;
		}

	/// <summary>
	/// Set by RemoveModels; StepAllModels then removes the model instead of stepping it.
	/// </summary>
	private bool reserveKill = false;

	private BattleAIDefine.AISignal aiSignal;

	/// <summary>
	/// Cached id of the opposing battalion, -1 until the first Attack that hits another group looks
	/// it up.
	/// </summary>
	private int otherGroupId = -1;

	/// <summary>
	/// Bit set of log types already sent, so each type is logged once until ResetBattleLog.
	/// </summary>
	private BattleLogModel.LogType sendBattleLogType;

	/// <summary>
	/// Registry of every constructed model by ModelKey, shared across all subclasses.
	/// </summary>
	private static Dictionary<string, BattleBasicModel> battleModels = new Dictionary<string, BattleBasicModel>();

	public virtual Vector3 CenterPosition
	{
		get
		{
			return Position;
		}
	}

	public Vector3 TargetPosition
	{
		get;
		set;
	}

	private List<BattleBasicModel> attackTargets = new List<BattleBasicModel>();

	/// <summary>
	/// Returns the live list, not a copy, so changes made through it affect this model's targets.
	/// </summary>
	public List<BattleBasicModel> AttackTargets
	{
		get
		{
			return attackTargets;
		}
	}

	public bool IsAttacking
	{
		get;
		private set;
	}

	/// <summary>
	/// Example: HP 30 of MaxHP 120 gives 0.25.
	/// </summary>
	public double HPPercent
	{
		get
		{
			return (double)ParameterModel.HP / (double)ParameterModel.MaxHP;
		}
	}

	public float UnwalkableRadius
	{
		get
		{
			return this.ParameterModel.UnwalkableRadius;
		}
	}

	public float ModelMaxAttackRange
	{
		get
		{
			return this.ParameterModel.ModelMaxAttackRange;
		}
	}

	public double MaxAttackRange
	{
		get
		{
			return this.ParameterModel.MaxAttackRange;
		}
	}

	public float AttackSpeed
	{
		get
		{
			return this.ParameterModel.AttackSpeed;
		}
	}

	public double FieldView
	{
		get
		{
			return this.ParameterModel.FieldView;
		}
	}

	public virtual string ModelName
	{
		get
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Radius opened in the opposing side's view when this model attacks unseen; a value of -1 or
	/// less turns that off in Attack.
	/// </summary>
	public int AttackedEyesightExtent
	{
		get;
		private set;
	}

	/// <summary>
	/// Timestamped damage entries appended by Damaged and read by the damage log methods; only
	/// ResetModel clears it.
	/// </summary>
	private List<DamageLogParameter> damageLog = new List<DamageLogParameter>();

	public static void Initialize()
	{
		battleModels.Clear();
	}

	/// <summary>
	/// Unlike Initialize, also restarts key numbering, so keys such as model_0_0 can appear again
	/// afterwards.
	/// </summary>
	public static void Finalize()
	{
		battleModels.Clear();
		DataModelKeyIndex = 0;
	}

	/// <summary>
	/// Returns null for a null key or a key that is not registered.
	/// </summary>
	public static BattleBasicModel Get(string modelKey)
	{
		BattleBasicModel ret = null;
		if(modelKey == null)
		{
			return ret;
		}
		battleModels.TryGetValue(modelKey, out ret);
		return ret;
	}

	/// <summary>
	/// The values are copied into an array first so entries can be removed from the dictionary
	/// inside the loop; the copy also means models created during this pass are not stepped until
	/// the next one.
	/// </summary>
	public static void StepAllModels(float elapsedTime)
	{
		var values = battleModels.Values;
		var array = new BattleBasicModel[values.Count];
		values.CopyTo(array, 0);
		var length = array.Length;
		for(var i = 0; i < length; i++)
		{
			var model = array[i];
			// A flagged model gets OnRemove before it is dropped from the registry, and it is not
			// stepped in that pass.
			if(model.reserveKill)
			{
				string mKey = model.ModelKey;
				BattleBasicModel bModel;
				if(battleModels.TryGetValue(mKey, out bModel))
				{
					bModel.OnRemove();
					battleModels.Remove(mKey);
				}
			}
			else
			{
				model.Step(elapsedTime);
			}
		}
		array = null;
	}

	public virtual bool IsMovableUnit()
	{
		return false;
	}

	public virtual bool IsMilitaryUnit()
	{
		return false;
	}

	public bool IsSameGroup(int groupId)
	{
		return GroupId == groupId;
	}

	public bool IsPlayerGroup()
	{
		return IsPlayerGroup( GroupId );
	}

	public bool IsPlayerGroup(int aGroupId)
	{
		return aGroupId == DataModel.BattleCondition.MyArmy.GroupID;
	}

	public bool IsNeutralGroup()
	{
		return GroupId == InvalidGroupId;
	}

	public bool IsEnemyGroup()
	{
		return (!IsNeutralGroup() && !IsPlayerGroup());
	}

	public virtual bool IsAttackTarget(BattleBasicModel target)
	{
		return true;
	}

	/// <summary>
	/// Returns -1 when this model is a worker, 1 when only the other is, 0 otherwise; two workers
	/// give -1.
	/// </summary>
	public int IsCompareWeakness(BattleBasicModel aModel)
	{
		if(this is BattleWorkerModel)
		{
			return -1;
		}
		else if(aModel is BattleWorkerModel)
		{
			return 1;
		}
		return 0;
	}

	public enum AntiCompare
	{
		Equal = 0,
		High = 1, // ベースが高い
		Low = 2, // ベースが低い
		Risky = 3,
	}

	/// <summary>
	/// High means the base rate of this model against aModel exceeds 100 percent, Low means the
	/// rate of aModel against this one does, Risky means both do, and Equal covers the rest.
	/// </summary>
	public BattleBasicModel.AntiCompare CompareAnti(BattleBasicModel aModel)
	{
		// ベースとの相対差の判断
		var rateBase = DataModel.BattleCalculator.GetAnitUnitBaseRate(ParameterModel, aModel.ParameterModel);
		var rateAnti = DataModel.BattleCalculator.GetAnitUnitBaseRate(aModel.ParameterModel, ParameterModel);
		// 小数点で100%判定やると相対値によっては矛盾が出るので小数点も切る
		var __rateBase = (int)Math.Ceiling(rateBase * 100);
		var __rateAnti = (int)Math.Ceiling(rateAnti * 100);
		// Example: a rate of 1.004 becomes 101 and counts as above 100, while 0.996 becomes 100
		// and counts as equal.
		if(__rateBase == 100 && __rateAnti == 100)
		{
			return AntiCompare.Equal;
		}
		if(__rateBase > 100 && __rateAnti > 100)
		{
			return AntiCompare.Risky;
		}
		if(__rateBase > 100)
		{
			return AntiCompare.High;
		}
		if(__rateAnti > 100)
		{
			return AntiCompare.Low;
		}
		return AntiCompare.Equal;
	}

	/// <summary>
	/// True only when this model has targets, is visible to the player army, and either targetModel
	/// or one of its targets is also visible and within 200 units by CheckDistance. targetModel is
	/// checked first and need not be in AttackTargets.
	/// </summary>
	public bool IsFighting(BattleBasicModel targetModel = null)
	{
		var groupId = DataModel.BattleCondition.MyArmy.GroupID;
		if(AttackTargets.Count == 0 || !IsWithinEyesight(groupId))
		{
			return false;
		}
		if(targetModel != null && targetModel.IsWithinEyesight(groupId) && CheckDistance(targetModel, 200f))
		{
			return true;
		}
		for(int i = 0, length = AttackTargets.Count; i < length; i++)
		{
			var target = AttackTargets[i];
			if(target.IsWithinEyesight(groupId) && CheckDistance(target, 200f))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Deferred removal: the model stays in the registry until the next StepAllModels pass.
	/// </summary>
	protected virtual void RemoveModels()
	{
		reserveKill = true;
	}

	protected virtual void OnRemove()
	{

	}

	protected virtual void ResetModel()
	{
		damageLog.Clear();
		ClearAttackTargets();
		takingFireEnemies.Clear();
	}

	/// <summary>
	/// When the reload timer crosses zero the targets are cleared and IsAttacking drops, which
	/// makes IsReadyToAttack true again. A timer already at or below zero is left alone.
	/// </summary>
	protected virtual void Step(float elapsedTime)
	{
		if(attackReloadTimeLimit > 0.0f)
		{
			attackReloadTimeLimit -= elapsedTime;
			if(attackReloadTimeLimit <= 0f)
			{
				ClearAttackTargets();
			}
		}
		// For player models, dead targets are taken out of this model's own takingFireEnemies
		// list; they stay in AttackTargets.
		if(IsPlayerGroup())
		{
			AttackTargets.ForEach(delegate(BattleBasicModel target)
			                      {
				if(target.ParameterModel.IsDead)
				{
					RemoveFromFireEnemies(target);
				}
			});
		}
	}

	protected void UpdateObjective(Sisters.ObjectiveGroup objectiveGroup)
	{
	}

	/// <summary>
	/// Resources come from the battalion of this model's own group.
	/// </summary>
	protected void ConsumeResources(int br)
	{
		var targetBattalion = BattleBattalionModel.Get(GroupId);
		targetBattalion.ConsumeResources(br);
	}

	protected void ResetBattleLog()
	{
		sendBattleLogType = BattleLogModel.LogType.None;
	}

	/// <summary>
	/// Enemy models the player army cannot see send nothing, and a type already in
	/// sendBattleLogType is skipped, so each type is logged once per model until ResetBattleLog.
	/// </summary>
	protected void SendBattleLog(BattleLogModel.LogType logType)
	{
		if(logType == BattleLogModel.LogType.None)
		{
			return;
		}
		if(IsEnemyGroup() && !IsWithinEyesight(DataModel.BattleCondition.MyArmy.GroupID))
		{
			return;
		}
		if((sendBattleLogType & logType) != 0)
		{
			return;
		}
		sendBattleLogType |= logType;
		int? hpRate = null;
		switch(logType)
		{
		case BattleLogModel.LogType.GarrisonHPRate50:
		case BattleLogModel.LogType.GarrisonHPRate25:
		case BattleLogModel.LogType.DefencedBuildingHPRate50:
		case BattleLogModel.LogType.DefencedBuildingHPRate25:
		case BattleLogModel.LogType.TargetBuildingHPRate50:
		case BattleLogModel.LogType.TargetBuildingHPRate25:
			// Example: HPPercent 0.37 gives 37 and rate 50; 0.20 gives 25; 0.60 leaves the rate
			// null. Other log types always pass null.
			int hpPercent = (int)(HPPercent * 100);
			if(hpPercent <= 25)
			{
				hpRate = 25;
			}
			else if(hpPercent <= 50)
			{
				hpRate = 50;
			}
			break;
		}
		BattleLogModel.Instance.AddLog(this, logType, hpRate);
	}

	/// <summary>
	/// Returns true once the squared distance to targetPosition is at or below moveEndDistance,
	/// otherwise moves one step and returns false. The step itself heads toward the TargetPosition
	/// property, not the argument.
	/// </summary>
	protected bool MoveTo(float elapsedTime, float moveSpeed, Vector3 targetPosition, float moveEndDistance)
	{
		if(Vector3.SqrMagnitude(targetPosition - Position) > moveEndDistance)
		{
			// Example: speed 100 and elapsed 0.1 move 10 units; if only 6 remain, the overshoot
			// test below snaps Position onto TargetPosition.
			float moveDistance = moveSpeed * elapsedTime;
			Vector3 backUpPosition = new Vector3(Position.x, Position.y, Position.z);
			Vector3 pre = TargetPosition - Position;
			Position += moveDistance * pre.normalized;
			if(Vector3.SqrMagnitude(pre) < Vector3.SqrMagnitude(Position - backUpPosition))
			{
				Position = TargetPosition;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Keeps x and z within 40 units of the building center and takes y from the building. Example:
	/// center x 100 and end x 200 give x 140.
	/// </summary>
	protected Vector3 CalcWorkerSpawnPosition(Vector3 spawnBuildingCenterPos, Vector3 endCenter)
	{
		return new Vector3(Mathf.Clamp(endCenter.x, spawnBuildingCenterPos.x - 40.0f, spawnBuildingCenterPos.x + 40.0f), spawnBuildingCenterPos.y, Mathf.Clamp(endCenter.z, spawnBuildingCenterPos.z - 40.0f, spawnBuildingCenterPos.z + 40.0f));
	}

	/// <summary>
	/// Example: group 2 with counter 5 gives model_2_5; the counter advances even when the key is
	/// then rejected.
	/// </summary>
	private string CreateModelKey()
	{
		ModelKey = string.Format("model_{0}_{1}", GroupId, DataModelKeyIndex);
		DataModelKeyIndex++;
		return ModelKey;
	}

	/// <summary>
	/// Retries with the next counter value until the key is free, so a model never replaces another
	/// in the registry.
	/// </summary>
	private void AddModels()
	{
		while(true)
		{
			var key = CreateModelKey();
			if(!battleModels.ContainsKey(key))
			{
				battleModels.Add(key, this);
				break;
			}
		}
	}

	private void ClearAttackTargets()
	{
		attackTargets.Clear();
		IsAttacking = false;
	}

	public void AddAttackTarget(BattleBasicModel target)
	{
		attackTargets.Add(target);
	}

	public virtual bool IsMultipleAttack()
	{
		return false;
	}

	public virtual bool IsTargetOfAttack()
	{
		return true;
	}

	public virtual bool CanAttack()
	{
		return false;
	}

	public virtual bool CanMove()
	{
		return false;
	}

	/// <summary>
	/// Ready only when the reload timer has run out and no attack is marked in progress; Step
	/// resets both when the timer expires.
	/// </summary>
	protected bool IsReadyToAttack()
	{
		return (attackReloadTimeLimit <= 0.0f && !IsAttacking);
	}

	public virtual bool IsWithinEyesight(int aGroupId)
	{
		// 視野判定
		return BattleEyeSightModel.GetIsVisible(aGroupId, Position);
	}

	/// <summary>
	/// Does nothing when CanAttack is false, as in the base type, or when no targets are held.
	/// Otherwise a move command to the current Position is created before the attack command.
	/// </summary>
	public virtual void SendAttackCommand()
	{
		if(CanAttack() && attackTargets.Count > 0)
		{
			new MoveToCommand( this ) { TargetPosition = Position };
			new AttackToCommand( this, attackTargets );
		}
	}

	/// <summary>
	/// Every living target takes damage, same-group ones included, but the eyesight step only runs
	/// when at least one living target belongs to another group.
	/// </summary>
	public virtual void Attack(List<BattleBasicModel> targets)
	{
		LastAttackElapsedTime = BattleTimer.elapsedTime;
		attackReloadTimeLimit = AttackSpeed;
		IsAttacking = true;
		bool attackedSucces = false;
		for(int i = 0, length = targets.Count; i < length; i++)
		{
			var model = targets[i];
			if(model.ParameterModel.IsDead)
			{
				continue;
			}
			if(!attackedSucces && model.GroupId != GroupId)
			{
				attackedSucces = true;
			}
			// Math.Round uses banker's rounding by default, so 12.5 becomes 12 and 13.5 becomes
			// 14.
			int damage = (int)Math.Round(DataModel.BattleCalculator.DamageCalculation(ParameterModel, model.ParameterModel));
			model.Damaged(this, damage);
		}
		if(!attackedSucces)
		{
			return;
		}
		if(otherGroupId == -1)
		{
			otherGroupId = BattleBattalionModel.GetOtherBattalion( GroupId ).GroupId;
		}
		bool isWithinEyesight;
		var building = this as BattleBuildingModel;
		if(building != null)
		{
			// 建物だけは攻撃されたら絶対に視界を開ける
			isWithinEyesight = building.IsAbsoluteWithinEyesight(otherGroupId);
		}
		else
		{
			isWithinEyesight = IsWithinEyesight(otherGroupId);
		}
		// The view is forced open only when the opposing side cannot already see this model.
		if(!isWithinEyesight && AttackedEyesightExtent > -1)
		{
			BattleEyeSightModel.Instance.ForceOpenEyesight(otherGroupId, CenterPosition, AttackedEyesightExtent);
		}
	}

	/// <summary>
	/// The entry is logged before HP changes. With no attacker the rate stays 1, so the flag passed
	/// on is false; it is true only when the attacker's anti rate exceeds 1.
	/// </summary>
	public virtual void Damaged(BattleBasicModel attacker, int damage)
	{
		float time = BattleTimer.elapsedTime;
		damageLog.Add(new DamageLogParameter(time, damage));
		float antiRate = 1f;
		if(attacker != null)
		{
			antiRate = (float)DataModel.BattleCalculator.GetAntiUnitRate(attacker.ParameterModel, ParameterModel);
		}
		ParameterModel.Damaged(damage, (antiRate > 1f));
		AddToTakingFireEnemies(attacker);
	}

	/// <summary>
	/// Only buildings and heroes hit by the enemy army record attackers, and each new attacker
	/// plays the alert sound once, with different sounds for heroes and buildings. Death empties
	/// the list.
	/// </summary>
	private void AddToTakingFireEnemies(BattleBasicModel attacker)
	{
		if(attacker == null)
		{
			return;
		}
		if(ParameterModel.IsDead)
		{
			takingFireEnemies.Clear();
			return;
		}
		if(attacker.IsSameGroup(DataModel.BattleCondition.EnemyArmy.GroupID))
		{
			bool isBuilding = (this is BattleBuildingModel);
			bool isHero = (this is BattleHeroModel);
			if(isBuilding || isHero)
			{
				if(!takingFireEnemies.Contains(attacker))
				{
					takingFireEnemies.Add(attacker);
					BattleSound.PlaySE(isHero ? "Play_SE_ALERT_ATTACK_A" : "Play_SE_ALERT_ATTACK_B", null);
				}
			}
		}
	}

	public void RemoveFromFireEnemies(BattleBasicModel enemy)
	{
		takingFireEnemies.Remove(enemy);
	}

	/// <summary>
	/// Attackers that have hit this building or hero; entries leave through RemoveFromFireEnemies,
	/// death or ResetModel.
	/// </summary>
	private List<BattleBasicModel> takingFireEnemies = new List<BattleBasicModel>();

	/// <summary>
	/// Without isForce, surviving current targets are kept and the search is skipped. A new search
	/// runs only when forced or when every target is dead; returns whether the model ends with
	/// targets.
	/// </summary>
	public bool PickupAttackTargets(BattleAIDefine.Order order, BattleAIDefine.AttackPriority attackPriority, List<BattleAIDefine.AttackTargetFilter> targetFilters, BattleAIDefine.AttackTargetGroupType attackTargetGroupType, bool isForce = false)
	{
		if(isForce)
		{
			ClearAttackTargets();
		}
		else if(AttackTargets.Count > 0)
		{
			// Walks backward so RemoveAt does not shift entries not yet visited.
			for(int i = AttackTargets.Count - 1; i > -1; i--)
			{
				if(AttackTargets[i].ParameterModel.IsDead)
				{
					AttackTargets.RemoveAt(i);
				}
			}
			if(AttackTargets.Count > 0)
			{
				return true;
			}
			ClearAttackTargets();
		}
		List<BattleBasicModel> list;
		if(!SearchAttackTargets(order, attackPriority, targetFilters, attackTargetGroupType, out list))
		{
			return false;
		}
		for(int i = 0, length = list.Count; i < length; i++)
		{
			var target = list[i];
			AddAttackTarget(target);
		}
		return true;
	}

	/// <summary>
	/// num is the count of attackable models of other groups within ModelMaxAttackRange; the return
	/// value equals num &gt; 0.
	/// </summary>
	public bool PickupInAttackRangeTargets(out int num)
	{
		List<BattleBasicModel> inRangeList;
		bool ret = SearchInRangeTargets(ModelMaxAttackRange, out inRangeList);
		num = inRangeList.Count;
		return ret;
	}

	/// <summary>
	/// Buildings and resource land count as area shapes: a pair of them uses radius 160, one of
	/// them against a unit uses 80. When the target is one, this model's center and the distance
	/// form the first pair passed to the collision test; when only this model is one, the roles
	/// swap.
	/// </summary>
	public bool CheckDistance(BattleBasicModel targetModel, float distance)
	{
		if(targetModel == null)
		{
			return false;
		}
		bool isBuilding = (this is BattleBuildingModel);
		bool targetIsBuilding = (targetModel is BattleBuildingModel);
		bool isResource = (this is BattleResourceLandModel);
		bool targetIsResource = (targetModel is BattleResourceLandModel);
		bool isBR = (isBuilding || isResource);
		bool targetIsBR = (targetIsBuilding || targetIsResource);
		float checkRadius = 0f;
		if(isBuilding && targetIsBuilding)
		{
			checkRadius = 160f;
		}
		else if(isResource && targetIsResource)
		{
			checkRadius = 160f;
		}
		else if(isBuilding && targetIsResource || isResource && targetIsBuilding)
		{
			checkRadius = 160f;
		}
		else if(isBuilding || targetIsBuilding)
		{
			checkRadius = 80f;
		}
		else if(isResource || targetIsResource)
		{
			checkRadius = 80f;
		}
		if(isBR && targetIsBR)
		{
			return Utility.CheckCollisionSquareToSphere(CenterPosition, distance, targetModel.CenterPosition, checkRadius);
		}
		else if(targetIsBR)
		{
			return Utility.CheckCollisionSquareToSphere(CenterPosition, distance, targetModel.CenterPosition, checkRadius);
		}
		else if(isBR)
		{
			return Utility.CheckCollisionSquareToSphere(targetModel.CenterPosition, distance, CenterPosition, checkRadius);
		}
		else
		{
			// Between two units the test is a plain squared distance. Example: distance 200
			// between two military units with target radius 20 allows 220 squared, 48400.
			bool model = (this is BattleMilitaryModel);
			bool target = (targetModel is BattleMilitaryModel);
			// float.MaxValue is neither padded nor squared, so it keeps meaning any distance.
			if(distance < float.MaxValue)
			{
				if(model && target)
				{
					distance += targetModel.UnwalkableRadius;
				}
				distance *= distance;
			}
			return Vector3.SqrMagnitude(targetModel.CenterPosition - CenterPosition) <= distance;
		}
	}

	/// <summary>
	/// A building or resource land tests the point against a sphere of radius 80 around its center;
	/// a military unit pads the distance by its own UnwalkableRadius.
	/// </summary>
	public bool CheckDistance(Vector3 targetPos, float distance)
	{
		bool fromIsBuilding = (this is BattleBuildingModel);
		bool fromIsResource = (this is BattleResourceLandModel);
		bool fromIsBR = (fromIsBuilding || fromIsResource);
		if(fromIsBR)
		{
			return Utility.CheckCollisionSquareToSphere(targetPos, distance, CenterPosition, 80f);
		}
		else
		{
			bool model = (this is BattleMilitaryModel);
			if(distance < float.MaxValue)
			{
				if(model)
				{
					distance += UnwalkableRadius;
				}
				distance *= distance;
			}
			return Vector3.SqrMagnitude(targetPos - CenterPosition) <= distance;
		}
	}

	/// <summary>
	/// Covers entries from elapsedTime minus sec, floored at 0, up to now. Example: at time 10 with
	/// sec 3, entries from 7 on count. Returns int.MinValue when none fall in the window.
	/// </summary>
	public int GetMaxDamageLog(float sec)
	{
		int max = int.MinValue;
		float lastTime = Mathf.Max(0f, (BattleTimer.elapsedTime - sec));
		for(int i = 0, length = damageLog.Count; i < length; i++)
		{
			var pram = damageLog[i];
			if(pram.ElapsedTime < lastTime)
			{
				continue;
			}
			if(max < pram.Damage)
			{
				max = pram.Damage;
			}
		}
		return max;
	}

	public int GetMinDamageLog(float sec)
	{
		int min = int.MinValue;
		float lastTime = Mathf.Max(0f, (BattleTimer.elapsedTime - sec));
		for(int i = 0, length = damageLog.Count; i < length; i++)
		{
			var pram = damageLog[i];
			if(pram.ElapsedTime < lastTime)
			{
				continue;
			}
			// The min < 0 test lets the first entry replace the int.MinValue start value.
			if(pram.Damage < min || min < 0)
			{
				min = pram.Damage;
			}
		}
		return min;
	}

	/// <summary>
	/// int.MinValue marks an empty window; the first entry replaces it and later ones add on.
	/// </summary>
	public int GetSumDamageLog(float sec)
	{
		int pSum = int.MinValue;
		float lastTime = Mathf.Max(0f, (BattleTimer.elapsedTime - sec));
		for(int i = 0, length = damageLog.Count; i < length; i++)
		{
			var pram = damageLog[i];
			if(pram.ElapsedTime < lastTime)
			{
				continue;
			}
			if(pSum < 0)
			{
				pSum = pram.Damage;
			}
			else
			{
				pSum += pram.Damage;
			}
		}
		return pSum;
	}

	/// <summary>
	/// Integer average of the window. Example: 10, 20 and 30 give 20; 10 and 11 give 10. A sum of
	/// zero or below is returned as is, so an empty window gives int.MinValue.
	/// </summary>
	public int GetAverageDamageLog(float sec)
	{
		int pSum = int.MinValue;
		int count = 0;
		float lastTime = Mathf.Max(0f, (BattleTimer.elapsedTime - sec));
		for(int i = 0, length = damageLog.Count; i < length; i++)
		{
			var pram = damageLog[i];
			if(pram.ElapsedTime < lastTime)
			{
				continue;
			}
			if(pSum < 0)
			{
				pSum = pram.Damage;
			}
			else
			{
				pSum += pram.Damage;
			}
			count++;
		}
		return ((pSum > 0) ? (pSum / count) : pSum);
	}

	/// <summary>
	/// Only one signal is held; setting a new one replaces the previous.
	/// </summary>
	public void SetOnSignal(BattleAIDefine.AISignal targetSignal)
	{
		aiSignal = targetSignal;
	}

	public bool IsOnSignal(BattleAIDefine.AISignal targetSignal)
	{
		return aiSignal == targetSignal;
	}

	/// <summary>
	/// Immutable record of one hit: battle time and damage taken.
	/// </summary>
	private struct DamageLogParameter
	{
		private float elapsedTime;
		private int damage;

		public DamageLogParameter(float time, int damage)
		{
			elapsedTime = time;
			this.damage = damage;
		}

		public float ElapsedTime
		{
			get
			{
				return elapsedTime;
			}
		}

		public int Damage
		{
			get
			{
				return damage;
			}
		}
	}

	/// <summary>
	/// Buildings are always scanned with the filters; heroes and weapons only when the filter list
	/// is empty or names them, and then without filters. One list is shared, so single-target mode
	/// picks one best across all three lists.
	/// </summary>
	private bool SearchAttackTargets(BattleAIDefine.Order order, BattleAIDefine.AttackPriority attackPriority, List<BattleAIDefine.AttackTargetFilter> targetFilters, BattleAIDefine.AttackTargetGroupType attackTargetGroupType, out List<BattleBasicModel> targetList)
	{
		targetList = new List<BattleBasicModel>();
		ListAttackModel<BattleBuildingModel>(order, attackPriority, targetFilters, attackTargetGroupType, BattleBuildingModel.BuildingModels, ref targetList, true);
		if(targetFilters == null || targetFilters.Count == 0 || targetFilters.Contains(BattleAIDefine.AttackTargetFilter.hero))
		{
			ListAttackModel<BattleHeroModel>(order, attackPriority, null, attackTargetGroupType, BattleHeroModel.HeroModels, ref targetList, false);
		}
		if(targetFilters == null || targetFilters.Count == 0 || targetFilters.Contains(BattleAIDefine.AttackTargetFilter.weapon))
		{
			ListAttackModel<BattleWeaponModel>(order, attackPriority, null, attackTargetGroupType, BattleWeaponModel.WeaponModels, ref targetList, false);
		}
		return (targetList.Count > 0);
	}

	/// <summary>
	/// Skips self, filtered-out models, broken buildings, non-sortying units, same-group models
	/// under the enemy group type, dead and non-attackable models, and models hidden from this
	/// group. Multiple-attack models collect every remaining model within ModelMaxAttackRange;
	/// others keep one best candidate with no range test.
	/// </summary>
	private void ListAttackModel<T>(BattleAIDefine.Order order, BattleAIDefine.AttackPriority attackPriority, List<BattleAIDefine.AttackTargetFilter> targetFilters, BattleAIDefine.AttackTargetGroupType attackTargetGroupType, List<T> models, ref List<BattleBasicModel> list, bool isBuilding) where T : BattleBasicModel
	{
		float checkRadius = ParameterModel.ModelMaxAttackRange;
		for(int i = 0, length = models.Count; i < length; i++)
		{
			var model = models[i];
			var model2 = (BattleBasicModel)model;
			if(isBuilding)
			{
				var building = model2 as BattleBuildingModel;
				if(model2 == null || model2 == this || !CheckAttackTargetFilter(model2, targetFilters) || building.IsBreakeage())
				{
					continue;
				}
			}
			else
			{
				var military = model2 as BattleMilitaryModel;
				if(model2 == null || model2 == this || !CheckAttackTargetFilter(model2, targetFilters) || !military.IsSortying())
				{
					continue;
				}
			}
			if(attackTargetGroupType == BattleAIDefine.AttackTargetGroupType.enemy && model2.IsSameGroup(GroupId))
			{
				continue;
			}
			if(model2.ParameterModel.IsDead || !IsAttackTarget(model2))
			{
				continue;
			}
			if(isBuilding)
			{
				var building = model2 as BattleBuildingModel;
				if(!building.IsAbsoluteWithinEyesight(GroupId))
				{
					continue;
				}
			}
			else if(!model2.IsWithinEyesight(GroupId))
			{
				continue;
			}
			if(IsMultipleAttack())
			{
				if(CheckDistance(model2, checkRadius))
				{
					list.Add(model2);
				}
			}
			else
			{
				if(list.Count > 0)
				{
					// The list holds one entry here; a candidate replaces it when the priority
					// comparison favors it.
					if(MagnitudeComparisonAttackPriority(order, attackPriority, list[0], model2))
					{
						list.Clear();
						list.Add(model2);
					}
				}
				else
				{
					list.Add(model2);
				}
			}
		}
	}

	/// <summary>
	/// belowComparison is true for ascend order. Distance uses squared lengths, which keeps the
	/// same order as real lengths. An unhandled priority returns false, so the current best stays.
	/// </summary>
	private bool MagnitudeComparisonAttackPriority(BattleAIDefine.Order order, BattleAIDefine.AttackPriority attackPriority, BattleBasicModel baseModel, BattleBasicModel comparisonModel)
	{
		bool ret = false;
		bool belowComparison = (order == BattleAIDefine.Order.ascend);
		switch(attackPriority)
		{
		case BattleAIDefine.AttackPriority.hp:
			ret = Utility.MagnitudeComparison<int>(baseModel.ParameterModel.HP, comparisonModel.ParameterModel.HP, belowComparison);
			break;
		case BattleAIDefine.AttackPriority.attack:
			ret = Utility.MagnitudeComparison<double>(baseModel.ParameterModel.AttackScore(), comparisonModel.ParameterModel.AttackScore(), belowComparison);
			break;
		case BattleAIDefine.AttackPriority.distance:
			float distance = Vector3.SqrMagnitude(baseModel.Position - Position);
			float distance2 = Vector3.SqrMagnitude(comparisonModel.Position - Position);
			ret = Utility.MagnitudeComparison<float>(distance, distance2, belowComparison);
			break;
		case BattleAIDefine.AttackPriority.antiRate:
			double antiRateBase = DataModel.BattleCalculator.GetAntiUnitRate(ParameterModel, baseModel.ParameterModel);
			double antiRateComparison = DataModel.BattleCalculator.GetAntiUnitRate(ParameterModel, comparisonModel.ParameterModel);
			ret = Utility.MagnitudeComparison<double>(antiRateBase, antiRateComparison, belowComparison);
			break;
		}
		return ret;
	}

	/// <summary>
	/// Unlike the attack search, no filters apply, only completed buildings and sortying units
	/// count, and models of any other group, neutral ones included, qualify.
	/// </summary>
	private bool SearchInRangeTargets(float radius, out List<BattleBasicModel> targetList)
	{
		targetList = new List<BattleBasicModel>();
		ListInRangeModel<BattleBuildingModel>(radius, BattleBuildingModel.BuildingModels, ref targetList, true);
		ListInRangeModel<BattleHeroModel>(radius, BattleHeroModel.HeroModels, ref targetList, false);
		ListInRangeModel<BattleWeaponModel>(radius, BattleWeaponModel.WeaponModels, ref targetList, false);
		return (targetList.Count > 0);
	}

	private void ListInRangeModel<T>(float radius, List<T> models, ref List<BattleBasicModel> list, bool isBuilding) where T : BattleBasicModel
	{
		for(int i = 0, length = models.Count; i < length; i++)
		{
			var model = models[i];
			var model2 = (BattleBasicModel)model;
			if(model2 == null)
			{
				continue;
			}
			if(isBuilding)
			{
				var building = model2 as BattleBuildingModel;
				if(!building.IsCompletion())
				{
					// 未完成の建物はこのリストに含めない
					continue;
				}
			}
			else
			{
				var military = model2 as BattleMilitaryModel;
				if(!military.IsSortying())
				{
					continue;
				}
			}
			if(model2.IsSameGroup(GroupId) || !CheckDistance(model2, radius))
			{
				continue;
			}
			if(model2.ParameterModel.IsDead || !IsAttackTarget(model2))
			{
				continue;
			}
			list.Add(model2);
		}
	}

	/// <summary>
	/// A null or empty filter list accepts any model. Buildings match by subtype or, with
	/// constructionBuilding, while under construction; heroes and weapons match only their own
	/// filter.
	/// </summary>
	private bool CheckAttackTargetFilter(BattleBasicModel model, List<BattleAIDefine.AttackTargetFilter> targetFilters)
	{
		if(targetFilters == null || targetFilters.Count == 0)
		{
			return true;
		}
		var building = model as BattleBuildingModel;
		if(building != null)
		{
			if(targetFilters.Contains(BattleAIDefine.AttackTargetFilter.buildingAll))
			{
				return true;
			}
			for(int i = 0, length = targetFilters.Count; i < length; i++)
			{
				var filter = targetFilters[i];
				switch(filter)
				{
				case BattleAIDefine.AttackTargetFilter.garrison:
					if(model is BattleGarrisonModel)
					{
						return true;
					}
					break;
				case BattleAIDefine.AttackTargetFilter.watchtower:
					if(model is BattleWatchTowerModel)
					{
						return true;
					}
					break;
				case BattleAIDefine.AttackTargetFilter.frontline:
					if(model is BattleFrontlineBaseModel)
					{
						return true;
					}
					break;
				case BattleAIDefine.AttackTargetFilter.siegeworkshop:
					if(model is BattleWorkshopModel)
					{
						return true;
					}
					break;
				case BattleAIDefine.AttackTargetFilter.resourcebuilding:
					if(model is BattleResourceBuildingModel)
					{
						return true;
					}
					break;
				case BattleAIDefine.AttackTargetFilter.buildingAll:
					if(building.IsCompletion())
					{
						// 完成している建物は全てを入れる
						return true;
					}
					break;
				case BattleAIDefine.AttackTargetFilter.constructionBuilding:
					if(building.IsConstruction())
					{
						// 建設中の建物は全てを入れる
						return true;
					}
					break;
				}
			}
		}
		else
		{
			if(model is BattleHeroModel && targetFilters.Contains(BattleAIDefine.AttackTargetFilter.hero))
			{
				return true;
			}
			else if(model is BattleWeaponModel && targetFilters.Contains(BattleAIDefine.AttackTargetFilter.weapon))
			{
				return true;
			}
		}
		return false;
	}
}

}

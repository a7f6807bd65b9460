/*
 * Keeps one set of prebuilt hero and soldier models per pool key under a hidden root, so battle
 * units can be reused instead of rebuilt. Initialize must run first to create the root and the
 * dictionary. CreateHeroPool builds the hero (with any horse), its motion and empty soldier slots
 * sized to the hero's maximum soldier count; AddSoldierPool fills those slots by index. ReturnHero
 * and ReturnSoldier park models under the root on the invisible layer with their motion reset and
 * paused. Destroy tears everything down, after which Initialize is needed again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ユニットモデルを一定数プールしておくためのクラス
/// </summary>
public static class UnitPoolManager
{
	/// <summary>
	/// A class, so the entry read from the dictionary is the same object that is edited and written
	/// back.
	/// </summary>
	public class PooledUnit
	{
		public UnitMaterialManager.CreateResult Unit;
		public UnitMotion HeroMotion;
		public UnitMaterialManager.CreateResult[] Soldiers;
		public UnitMotion[] SoldierMotions;

		public PooledUnit(UnitMaterialManager.CreateResult unit, UnitMotion heroMotion, UnitMaterialManager.CreateResult[] soldiers, UnitMotion[] soldierMotions)
		{
			Unit = unit;
			HeroMotion = heroMotion;
			Soldiers = soldiers;
			SoldierMotions = soldierMotions;
		}
	}

	/// <summary>
	/// Keyed by the hero model's PoolKey; null before Initialize and after Destroy.
	/// </summary>
	static Dictionary<string, PooledUnit> unitPool;
	static GameObject  poolRootObj;
	static Transform poolRoot;
	static WaitForEndOfFrame weof = new WaitForEndOfFrame();

	public static bool IsInitialize()
	{
		// Checks only the root object, which Destroy nulls together with the dictionary.
		return poolRootObj != null;
	}

	public static void Initialize()
	{
		poolRootObj = new GameObject("PoolRoot");
		poolRoot	= poolRootObj.transform;
		poolRoot.parent = Battle.DisplayObject.WorldRoot.transform;
		// Parks the root far from the battlefield so pooled models stay out of view.
		poolRoot.position = new Vector3(100000, -100000, 100000);
		unitPool = new Dictionary<string, PooledUnit>();
	}

	public static bool IsAlreadyPooled(BattleModel.BattleHeroModel heroModel)
	{
		PooledUnit p;
		return unitPool.TryGetValue(heroModel.PoolKey, out p);
	}

	public static IEnumerator CreateHeroPool(BattleModel.BattleHeroModel heroModel)
	{
		// Nothing is built when the key is already pooled; run as a coroutine, each yield return
		// null spreads the work over frames.
		if (!IsAlreadyPooled(heroModel))
		{
			var unit = Battle.Hero.CreateHeroModel(heroModel, poolRootObj);
			yield return null;

			// アニメーターをアタッチ
			var heroAnim = new List<Animator>();
			unit.Unit.name = heroModel.ModelKey;
			heroAnim.Add(unit.Unit.GetComponentInChildren<Animator>());
			if (unit.Horse != null)
			{
				unit.Horse.name = "Horse(" + heroModel.ModelKey + ")";
				heroAnim.Add(unit.Horse.GetComponentInChildren <Animator>());
			}
			var animators = heroAnim.ToArray();
			Battle.Hero.AddMilitaryUnitMotionEvent(animators);

			// モーションをアタッチ
			var heroMotion = new UnitMotion(animators, "Motions/Motions_Mechanim/AnimatorControllers/" + heroModel.HeroAnimationType, unit.Unit, heroModel.HeroParam.HeroMotionEventData);
			// Paused right away so the pooled hero does not animate while parked.
			heroMotion.Pause();
			yield return null;

			// Slots are left unfilled here; AddSoldierPool fills them by index, for example a
			// MaxSoldierNum of 5 gives indices 0 to 4.
			var soldierCount = heroModel.HeroParam.MaxSoldierNum;
			var soldiers = new UnitMaterialManager.CreateResult[soldierCount];
			var soldierMotions = new UnitMotion[soldierCount];

			// The key is checked again after the yields; if it was added meanwhile, this new entry
			// overwrites it.
			if (unitPool.ContainsKey(heroModel.PoolKey))
			{
				unitPool[heroModel.PoolKey] = new PooledUnit(unit, heroMotion, soldiers, soldierMotions);
			}
			else
			{
				unitPool.Add(heroModel.PoolKey, new PooledUnit(unit, heroMotion, soldiers, soldierMotions));
			}
		}
	}

	/// <summary>
	/// Does nothing for an unknown key; the index must be below the hero's MaxSoldierNum. The
	/// motion is paused before it is stored.
	/// </summary>
	public static void AddSoldierPool(string poolKey, int index, UnitMaterialManager.CreateResult model, UnitMotion motion)
	{
		PooledUnit p;
		if(!unitPool.TryGetValue(poolKey, out p))
		{
			return;
		}

		motion.Pause();
		p.Soldiers[index] = model;
		p.SoldierMotions[index] = motion;
		unitPool[poolKey] = p;
	}

	/// <summary>
	/// Returns null when the key is not pooled.
	/// </summary>
	public static PooledUnit GetUnitPool(string poolKey)
	{
		PooledUnit p;
		unitPool.TryGetValue(poolKey, out p);
		return p;
	}

	public static void ReturnHero(string poolKey)
	{
		// Returning here lets callers return heroes before Initialize or after Destroy.
		if(unitPool == null)
		{
			return;
		}
		PooledUnit poolUnit;
		if(!unitPool.TryGetValue(poolKey, out poolUnit))
		{
			return;
		}

		var model = poolUnit.Unit;
		Utility.SetLayerRecursively(poolUnit.Unit.Unit, LayerConst.Invisible);
		var heroTransform = model.Unit.transform;
		heroTransform.parent = poolRoot;
		heroTransform.localPosition = Vector3.zero;

		if(model.Horse != null)
		{
			Utility.SetLayerRecursively(poolUnit.Unit.Horse, LayerConst.Invisible);
			var horseTransform = poolUnit.Unit.Horse.transform;
			horseTransform.parent = poolRoot;
			horseTransform.localPosition = Vector3.zero;
		}

		// Reset and then Pause leave the motion stopped at its start for the next use.
		poolUnit.HeroMotion.Reset();
		poolUnit.HeroMotion.Pause();
		poolUnit.Unit = model;
		unitPool[poolKey] = poolUnit;
	}

	public static void ReturnSoldier(string poolKey, int index)
	{
		PooledUnit poolUnit;
		if(!unitPool.TryGetValue(poolKey, out poolUnit))
		{
			return;
		}

		// The slot must have been filled by AddSoldierPool; the soldier and any horse are parked
		// the same way as the hero.
		var model = poolUnit.Soldiers[index];
		Utility.SetLayerRecursively(model.Unit, LayerConst.Invisible);
		var soldierTransform = model.Unit.transform;
		soldierTransform.parent = poolRoot;
		soldierTransform.localPosition = Vector3.zero;

		if(model.Horse != null)
		{
			Utility.SetLayerRecursively(model.Horse, LayerConst.Invisible);
			var horseTransform = model.Horse.transform;
			horseTransform.parent = poolRoot;
			horseTransform.localPosition = Vector3.zero;
		}

		poolUnit.SoldierMotions[index].Reset();
		poolUnit.SoldierMotions[index].Pause();
		poolUnit.Soldiers[index] = model;
		unitPool[poolKey] = poolUnit;
	}

	/// <summary>
	/// オブジェクトプールの破棄処理
	/// </summary>
	public static void Destroy()
	{
		// Every motion is destroyed, models are unspawned only when ResourceManager manages them,
		// and all references are cleared; unfilled soldier motion slots are null and skipped.
		foreach(var pool in unitPool.Values)
		{
			pool.HeroMotion.Destroy();
			pool.HeroMotion = null;
			for(var i = 0; i < pool.SoldierMotions.Length; ++i)
			{
				if (pool.SoldierMotions[i] == null)
				{
					continue;
				}
				pool.SoldierMotions[i].Destroy();
				pool.SoldierMotions[i] = null;
			}

			if (pool.Unit.Unit != null && ResourceManager.IsPoolManaged(pool.Unit.Unit))
			{
				ResourceManager.Unspawn(pool.Unit.Unit);
			}
			pool.Unit.Unit = null;
			if (pool.Unit.Horse != null && ResourceManager.IsPoolManaged(pool.Unit.Horse))
			{
				ResourceManager.Unspawn(pool.Unit.Horse);
			}
			pool.Unit.Horse = null;

			for(var i = 0; i < pool.Soldiers.Length; ++i)
			{
				if (pool.Soldiers[i].Unit != null && ResourceManager.IsPoolManaged(pool.Soldiers[i].Unit))
				{
					ResourceManager.Unspawn(pool.Soldiers[i].Unit);
				}
				pool.Soldiers[i].Unit = null;
				if (pool.Soldiers[i].Horse != null && ResourceManager.IsPoolManaged(pool.Soldiers[i].Horse))
				{
					ResourceManager.Unspawn(pool.Soldiers[i].Horse);
				}
				pool.Soldiers[i].Horse = null;
			}
		}

		unitPool.Clear();
		unitPool = null;

		// Destroying the root also leaves IsInitialize false until Initialize runs again.
		GameObject.Destroy(poolRootObj);
		poolRootObj = null;
	}
}

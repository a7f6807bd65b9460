/*
 * Runs battle visual effects from one scene-wide instance. It schedules delayed projectile throws,
 * fires them through lazily created emitters, and tracks spawned effects in three lists. The lists
 * are the timed disposals and callbacks, the effects that end when they finish playing, and the
 * target markers. It also spaces out hero skill cut-ins with a queue. Update drives emitters,
 * throws and cut-ins and stops while the battle is paused. OnUpdate advances the timer and
 * one-shot lists and runs only when something calls it with a delta. PauseAll, ResumeAll and Reset
 * act on the same lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sisters;
using Battle;
using BattleModel;

/// <summary>
/// Expected to exist once per battle: Initialize spawns the prefab and Awake publishes it through
/// Instance.
/// </summary>
public class BattleEffectManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and never cleared, so after Dispose it still refers to the unspawned object.
	/// </summary>
	public static BattleEffectManager Instance{ get; private set; }

	public enum ThrowEffectType {
		arrow,					//! 矢：雑兵
		crossbow,				//! クロスボウ：雑兵
		ax,						//! 投げ斧：雑兵
		scimitar,				//! 投げ曲刀：雑兵
		shell,					//! 砲弾：雑兵
		largeCrossbow,			//! 大型クロスボウ（矢）：兵器
		stone,					//! 投石：兵器
		buildingArrow,			//! 拠点矢：拠点雑兵
	};

	/// <summary>
	/// A throw waiting to fire: Update counts ThrowTime down and emits once it reaches zero or
	/// below.
	/// </summary>
	private class ThrowEffectInfo
	{
		public ThrowEffectInfo (ThrowEffectType effectType, Vector3 throwPos, Vector3 targetPos, float throwTime)
		{
			EffectType = effectType;
			ThrowPos = throwPos;
			TargetPos = targetPos;
			ThrowTime = throwTime;
		}

		public ThrowEffectType EffectType { get; private set; }
		public Vector3 ThrowPos { get; private set; }
		public Vector3 TargetPos { get; private set; }

		/// <summary>
		/// Left writable because Update decrements it in place each unpaused frame.
		/// </summary>
		public float ThrowTime { get; set; }
	}

	/// <summary>
	/// Prefab loaded in Start and instantiated by PopBuildingAreaOccupationEffect.
	/// </summary>
	UnityEngine.Object town003_l;
	
	/// <summary>
	/// Pending throws added by ReserveThrowEffect and drained by Update.
	/// </summary>
	List<ThrowEffectInfo> throwEffectList = new List<ThrowEffectInfo>();

	/// <summary>
	/// Every emitter made by CreateEmitter is added here, so Update, PauseAll, ResumeAll and Reset
	/// reach it.
	/// </summary>
	List<BattleThrowEffect> effectList = new List<BattleThrowEffect> ();

	/// <summary>
	/// One emitter per throw type, created on first use; while loading fails the field stays null
	/// and the next throw tries again.
	/// </summary>
	BattleThrowEffect arrowEmitter;
	BattleThrowEffect crossbowEmitter;
	BattleThrowEffect axEmitter;
	BattleThrowEffect scimitarEmitter;
	BattleThrowEffect shellEmitter;
	BattleThrowEffect largeCrossbowEmitter;
	BattleThrowEffect stoneEmitter;
	BattleThrowEffect buildingArrowEmitter;

	/// <summary>
	/// Effects removed once their GameObject is gone or IsEnd reports true; the Time field is
	/// unused here and is passed as 0.
	/// </summary>
	List<UnspawnTimerEvent> oneShotEffectList = new List<UnspawnTimerEvent>();

	/// <summary>
	/// Target effects, dropped from the list by OnUpdate once their GameObject is gone and disposed
	/// by Reset if still alive.
	/// </summary>
	List<EffectBase>	forcePlayEffectList	= new List<EffectBase>();

	/// <summary>
	/// Entries disposed and called back when ElaspedTime passes Time; Effect may be null for
	/// callback-only timers from AddTimerEvent.
	/// </summary>
	List<UnspawnTimerEvent> unspawnTimerEventList = new List<UnspawnTimerEvent>();
	
	/// <summary>
	/// Heroes waiting for a skill cut-in, drained by ExecuteHeroSkillCutin at most one per
	/// ExecuteSkillCutinRate seconds.
	/// </summary>
	Queue<Hero> cutinHeroQueue;
	float cutinSecondsSinceLastExecuted;
	const float ExecuteSkillCutinRate = 1.8f;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		town003_l = Resources.Load("Effects/Town/town040/town040_l_prefab");
		cutinHeroQueue = new Queue<Hero>();
		// Starting the elapsed counter at the rate lets the first queued cut-in play on the first
		// frame without waiting 1.8 seconds.
		cutinSecondsSinceLastExecuted = ExecuteSkillCutinRate;
	}

	void Update()
	{
		// While paused, throw countdowns, emitter updates and the cut-in timer all freeze, because
		// nothing below runs.
		if (BattleCtrl.Instance.IsPause)
		{
			return;
		}

		// end is read once, so an emitter added during this loop is first updated on the next
		// frame.
		for ( int i = 0, end = effectList.Count; i < end; i++ )
		{
			effectList[i].Update();
		}
		
		// Walking backwards lets RemoveAt run without skipping an entry. An entry reserved with
		// throwTime 0 fires on the next unpaused frame. One reserved with 0.05 s at 60 fps counts
		// down over three frames and fires on the fourth.
		for (int i = throwEffectList.Count - 1; i >= 0; --i )
		{
			ThrowEffectInfo info = throwEffectList[i];
			
			if ( info.ThrowTime <= 0f )
			{
				ThrowEffectEmit(info.EffectType, info.ThrowPos, info.TargetPos);
				throwEffectList.RemoveAt(i);
			}
			else
			{
				info.ThrowTime -= Time.deltaTime;
			}
		}

		ExecuteHeroSkillCutin(Time.deltaTime);
	}

	/// <summary>
	/// Queues the manager prefab for a synchronous load tied to the level, then spawns it; Awake on
	/// the spawned object sets Instance.
	/// </summary>
	public static void Initialize()
	{
		ResourceManager.AddLoadRequest("Prefabs/SceneBattle/BattleEffectManager", Daughters.PriorityEnum.Synchronous,
			Daughters.LifeTimeEnum.OnLevelChange);
		ResourceManager.Spawn("Prefabs/SceneBattle/BattleEffectManager", null, Daughters.CategoryEnum.Battle, true);
	}

	public void ReserveThrowEffect ( ThrowEffectType type, Vector3 startPos, Vector3 targetPos, float throwTime )
	{
		// The null check means a missing list drops the reservation instead of throwing.
		if (throwEffectList == null)
		{
			return;
		}
		
		throwEffectList.Add (new ThrowEffectInfo (type, startPos, targetPos, throwTime));
	}

	/// <summary>
	/// A struct, so list elements are copies: a changed ElaspedTime only sticks after it is written
	/// back into the list, as OnUpdate does.
	/// </summary>
	struct UnspawnTimerEvent
	{
		public EffectBase Effect;
		public float Time;
		public float ElaspedTime;
		public Action Callback;

		public UnspawnTimerEvent(EffectBase effect, float time, Action callback = null)
		{
			Effect = effect;
			Time = time;
			this.ElaspedTime = 0;
			Callback = callback;
		}
	}

	/// <summary>
	/// Disposes every tracked effect first, then returns this object to the pool only if the pool
	/// manages it.
	/// </summary>
	public void Dispose()
	{
		Reset();

		if (Instance && ResourceManager.IsPoolManaged(gameObject))
		{
			ResourceManager.Unspawn(gameObject);
		}
	}

	/// <summary>
	/// Each list is emptied back to front. Effects already disposed elsewhere are skipped, so none
	/// is disposed twice. The entries are removed either way.
	/// </summary>
	public void Reset()
	{
		if (effectList.Count > 0)
		{
			for ( int i = effectList.Count - 1; i > -1; --i )
			{
				BattleThrowEffect effect = effectList[i];
				if (effect.IsAlreadyDispose == false)
				{
					effect.Dispose();
				}
				effectList.RemoveAt(i);
			}
		}

		if (unspawnTimerEventList.Count > 0)
		{
			for (int i = unspawnTimerEventList.Count - 1; i > -1; i--)
			{
				var eventRequest = unspawnTimerEventList[i];
				// Callback-only timers carry a null Effect; their callbacks are dropped, not run.
				if (eventRequest.Effect != null &&
				    eventRequest.Effect.IsAlreadyDispose == false)
				{
					eventRequest.Effect.Dispose();	
				}
				
				unspawnTimerEventList.RemoveAt(i);
			}
		}

		if ( oneShotEffectList.Count > 0 )
		{
			for ( int i = oneShotEffectList.Count - 1; i > -1; --i )
			{
				var eventRequest = oneShotEffectList[i];
				if ( eventRequest.Effect.IsAlreadyDispose == false )
				{
					eventRequest.Effect.Dispose();
				}
				
				oneShotEffectList.RemoveAt(i);
			}
		}

		if ( forcePlayEffectList.Count > 0 )
		{
			for ( int i = forcePlayEffectList.Count - 1; i > -1; --i )
			{
				EffectBase reserve = forcePlayEffectList[i];
				if ( reserve.IsAlreadyDispose == false )
				{
					reserve.Dispose();
				}
				forcePlayEffectList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Advances timers by deltaTime and removes one-shots whose object is gone or finished. Pausing
	/// is left to the caller: a zero delta freezes the timers.
	/// </summary>
	public void OnUpdate(float deltaTime)
	{
		if (unspawnTimerEventList.Count > 0)
		{
			for(int i = unspawnTimerEventList.Count - 1; i>-1; i--)
			{
				UnspawnTimerEvent eventRequest = unspawnTimerEventList[i];
				// Because the element is a copy, the new ElaspedTime is stored back at the else
				// branch; skipping that would keep every timer at zero.
				eventRequest.ElaspedTime += deltaTime;
				
				// The test is strictly greater. A Time of 1.0 with 0.4 s steps expires on the
				// third call, when the elapsed time reaches 1.2. A Time of 0 expires on the first
				// call with any positive delta.
				if (eventRequest.ElaspedTime > eventRequest.Time)
				{
					// The callback runs before the effect is disposed, so it can still reach the
					// effect's objects.
					if (eventRequest.Callback != null)
					{
						eventRequest.Callback();
					}
					
					if (eventRequest.Effect != null)
					{
						eventRequest.Effect.Dispose();
					}
					
					unspawnTimerEventList.RemoveAt(i);
				}
				else
				{
					unspawnTimerEventList[i] = eventRequest;
				}
			}
		}
		
		if (oneShotEffectList.Count > 0)
		{
			for(int i = oneShotEffectList.Count - 1; i > -1; i--)
			{
				UnspawnTimerEvent eventRequest = oneShotEffectList[i];
				
				// One-shot entries are only removed here, not disposed; effects with IsAutoDispose
				// or a matching timer entry handle their own cleanup.
				if (eventRequest.Effect.Target == null || eventRequest.Effect.IsEnd())
				{
					if (eventRequest.Callback != null)
					{
						eventRequest.Callback();
					}
					
					oneShotEffectList.RemoveAt(i);
				}
			}
		}

		if ( forcePlayEffectList.Count > 0 )
		{
			for ( int i = forcePlayEffectList.Count - 1; i > -1; --i )
			{
				EffectBase reserve = forcePlayEffectList[i];
				if ( reserve.Target == null )
				{
					// Dispose時点で既にゲームオブジェクトがない場合、そのエフェクトは存在しないということ
					// リストから取り除いて構わない
					forcePlayEffectList.RemoveAt(i);
				}
			}
		}
	}

	public void PopSortieSmoke(Vector3 aPos)
	{
		// The ba027 prefab is requested only when the effects bundle is present; Get is called
		// even when it is not.
		if ( ResourceManager.Contains ("Effects.unity3d") ) {
			string path = "Effects.unity3d|Effects/Battle/ba027/ba027_prefab";
			if ( ResourceManager.ReserveIfContains(path) == false )
				ResourceManager.AddLoadRequest<GameObject>(path, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
		}
		
		var ob027 = ResourceManager.Get<GameObject> ("Effects.unity3d|Effects/Battle/ba027/ba027_prefab", Daughters.CategoryEnum.Battle);
		// Made with Instantiate rather than the pool, hidden from the hierarchy and destroyed by
		// Unity after 3 seconds, so no list tracks it.
		var fog = Instantiate(ob027, aPos, Quaternion.identity) as GameObject;
		Utility.SetLayerRecursively(fog, LayerConst.TransparentFX);
		fog.hideFlags = HideFlags.HideInHierarchy;
		Destroy(fog, 3);
	}
	
	public void PopCriticalEffect(Transform parent, Vector3 pos, float size = 1f)
	{
		var effect = EffectLoader.Instance.GetParticleEffectResource("Effects.unity3d|Effects/Battle/battleThum/ba062_prefab");
		if (effect != null)
		{
			effect.Spawn(parent, pos, Vector3.one * size, Quaternion.identity);
			// Plays one loop and adds a 1-second timer entry, so OnUpdate disposes it about a
			// second later even if it is still playing.
			effect.SetLoopCount(1);
			effect.SetLayer(LayerConst.TransparentFX);
			effect.IsAutoDispose = true;
			effect.Play();

			unspawnTimerEventList.Add(new UnspawnTimerEvent(effect, 1.0f));

			// The sound plays on the parent's GameObject, so parent must not be null when the
			// effect loads.
			BattleSound.PlaySE("Play_SE_BA_001",
				parent.gameObject);
		}
	}
	
	public void PopBuildingAreaOccupationEffect(Vector3 aPos)
	{
		// Like the sortie smoke, this copy is not pooled and Unity destroys it after 2 seconds.
		var step = Instantiate(town003_l, aPos, Quaternion.identity) as GameObject;
		Utility.SetLayerRecursively(step, LayerConst.TransparentFX);
		step.hideFlags = HideFlags.HideInHierarchy;
		Destroy(step, 2);
	}

	public BattleTargetEffect PopTargetEffect(string path, Transform parent, Vector3 pos, Vector3 size)
	{
		// The path comes from the caller; when loading yields null, nothing is spawned or tracked
		// and null is returned.
		BattleTargetEffect effect = EffectLoader.Instance.GetTargetEffectResource(path);
		if (effect != null)
		{

			effect.Spawn(parent, pos);
			effect.CachedTransform.localScale = size;
			Utility.SetLayerRecursively(effect.Target, LayerConst.TransparentFX);

			// Tracked for Reset and pruned by OnUpdate, with no timer, so it stays until its
			// object disappears or Reset runs.
			forcePlayEffectList.Add(effect);
		}

		return effect;
	}

	public BattleEffect PopHeroSkillEffect(SkillEffectType aType, Transform parent, Vector3 aPos, bool isWithinEyesight, bool buff = false, Action callback = null)
	{
		BattleEffect effect = EffectLoader.Instance.GetSkillEffectResource(aType, buff);
		if(effect != null)
		{
			// The world position is set again after Spawn, which may position relative to parent,
			// so aPos ends up as a world coordinate.
			effect.Spawn(parent, aPos);

			effect.CachedTransform.position = aPos;
			effect.CachedTransform.localRotation = Quaternion.identity;
			Utility.SetLayerRecursively(effect.Target, LayerConst.TransparentFX);

			// The callback runs from OnUpdate once the effect ends or its object is destroyed.
			oneShotEffectList.Add(new UnspawnTimerEvent(effect, 0, callback));

			// Only the sound depends on visibility; the effect spawns either way.
			if(isWithinEyesight)
			{
				BattleSound.PlaySkillSE(aType);
			}

			effect.Play();
		}

		return effect;
	}

	public BattleEffect PopInvokeSkillEffect(bool isExtensive, Transform parent, Vector3 pos, bool isWithinEyesight, Action callback = null)
	{
		// isExtensive picks between the sk100 and sk000 prefabs; the rest matches
		// PopHeroSkillEffect without the sound.
		string path = isExtensive ? "Effects.unity3d|Effects/Skill/sk100/sk100_prefab" : "Effects.unity3d|Effects/Skill/sk000/sk000_prefab";
		
		BattleEffect effect = EffectLoader.Instance.GetResource(path);
		if(effect != null)
		{
			effect.Spawn(parent, pos);

			effect.CachedTransform.position = pos;
			effect.CachedTransform.localRotation = Quaternion.identity;
			Utility.SetLayerRecursively(effect.Target, LayerConst.TransparentFX);

			oneShotEffectList.Add(new UnspawnTimerEvent(effect, 0, callback));

			effect.Play();
		}

		return effect;
	}

	public EffectBase PopHeroSkillAvailableEffect(Transform parent, Vector3 pos,
		Vector3? scale = null, Quaternion? rotation = null)
	{
		EffectBase effect = EffectLoader.Instance.GetParticleEffectResource ("Effects.unity3d|Effects/Battle/ba067/ba067_prefab");
		if (effect != null)
		{
			// Auto-dispose is set before Spawn. With two loops, the effect is expected to end on
			// its own, and the one-shot list then releases it.
			effect.IsAutoDispose = true;
			effect.Spawn(parent, pos, scale, rotation);
			effect.SetLoopCount(2);
			effect.SetLayer(LayerConst.TransparentFX);
			effect.Play();

			oneShotEffectList.Add(new UnspawnTimerEvent(effect, 0));
		}
		
		return effect;
	}

	public BattleEffect PopWeaponEffect(WeaponEffectType aType, Transform parent, Vector3 aPos, string aOption = "")
	{
		// Unlike the skill pop methods, the returned effect is used without a null check.
		BattleEffect effect = EffectLoader.Instance.GetWeaponEffectResource(aType, aOption);
		effect.Spawn(parent, aPos);

		effect.CachedTransform.localRotation = Quaternion.identity;
		Utility.SetLayerRecursively(effect.Target, LayerConst.TransparentFX);

		oneShotEffectList.Add(new UnspawnTimerEvent(effect, 0));

		return effect;
	}

	public BattleEffect PopBattleEffect(SkillEffectType aType, Transform parent, Vector3 aPos)
	{
		BattleEffect effect = EffectLoader.Instance.GetBattleEffectResource(aType);
		effect.Spawn(parent, aPos);
		effect.CachedTransform.localRotation = Quaternion.identity;
		Utility.SetLayerRecursively(effect.Target, LayerConst.TransparentFX);

		oneShotEffectList.Add(new UnspawnTimerEvent(effect, 0));

		return effect;
	}

	/// <summary>
	/// This overload loads by path and is not added to any list, so the caller owns its disposal
	/// and it is left out of PauseAll and Reset.
	/// </summary>
	public BattleEffect PopBattleEffect(string path, Transform parent, Vector3 aPos)
	{
		BattleEffect effect = EffectLoader.Instance.GetBattleEffect(path);
		effect.Spawn(parent, aPos);

		effect.CachedTransform.localRotation = Quaternion.identity;

		return effect;
	}

	/// <summary>
	/// Returned untracked; the caller owns the tween effect's lifetime.
	/// </summary>
	public NGUITweenEffect PopNGUIEffect(string path, Transform parent, Vector3 aPos)
	{
		NGUITweenEffect effect = EffectLoader.Instance.GetNGUIEffect(path);
		effect.Spawn(parent, aPos);

		effect.CachedTransform.localRotation = Quaternion.identity;

		return effect;
	}

	public Effect PopEffect(string path, Transform parent, Vector3 aPos, Vector3? scale = null, Quaternion? rotation = null)
	{
		Effect effect = EffectLoader.Instance.GetEffect(path);
		// A null rotation falls back to identity; a null scale goes through as is. The effect is
		// not tracked.
		effect.Spawn(parent, aPos, scale, (rotation != null) ? rotation : Quaternion.identity);
		
		return effect;
	}

	/// <summary>
	/// Tracked as a one-shot; when the object carries DestroyByTime, that timer is disabled and its
	/// time moved to unspawnTimerEventList. Disposal then follows this manager's clock and pause
	/// state, not Unity's own timer.
	/// </summary>
	public EffectBase PopUIEffect(EffectBase effect, Transform parent, Vector3 pos)
	{
		effect.Spawn(parent, pos);
		oneShotEffectList.Add(new UnspawnTimerEvent(effect, 0));
		
		var destroyTime = effect.Target.GetComponent<DestroyByTime>();
		if (destroyTime != null)
		{
			float time = destroyTime.time;

			destroyTime.enabled = false;
			unspawnTimerEventList.Add(new UnspawnTimerEvent(effect, time));
		}

		return effect;
	}

	/// <summary>
	/// Replacing a matching entry with Time 0 and no callback makes the next OnUpdate with a
	/// positive delta dispose the effect. Any callback on that entry is lost.
	/// </summary>
	public void UpdateEffectLife(EffectBase effect)
	{
		for (int i = 0, len = unspawnTimerEventList.Count; i < len; i++)
		{
			if (unspawnTimerEventList[i].Effect == effect)
			{
				unspawnTimerEventList[i] = new UnspawnTimerEvent(effect, 0);
			}
		}
	}

	public BattleEffect PopBuildingDamageEffect(Transform aTransform, MilitaryCenter.BuildingDamageStatus status)
	{
		// Each damage level maps to a ba050 prefab suffix from a to d.
		string path = string.Empty;
		switch (status)
		{
			case MilitaryCenter.BuildingDamageStatus.Small:
				path = string.Format("Effects.unity3d|Effects/Battle/ba050/ba050_{0}_prefab", "a");
				break;

			case MilitaryCenter.BuildingDamageStatus.Medium:
				path = string.Format("Effects.unity3d|Effects/Battle/ba050/ba050_{0}_prefab", "b");
				break;

			case MilitaryCenter.BuildingDamageStatus.Large:
				path = string.Format("Effects.unity3d|Effects/Battle/ba050/ba050_{0}_prefab", "c");
				break;

			case MilitaryCenter.BuildingDamageStatus.Destroyed:
				path = string.Format("Effects.unity3d|Effects/Battle/ba050/ba050_{0}_prefab", "d");
				break;
		}
		
		if (ResourceManager.ReserveIfContains(path) == false)
			ResourceManager.AddLoadRequest(path, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
		// Created directly rather than through EffectLoader and not tracked, so the caller
		// disposes it.
		BattleEffect effect = new BattleEffect (path, Daughters.CategoryEnum.Battle);

		effect.Spawn(aTransform, Vector3.zero);

		return effect;
	}
	
	
	/// <summary>
	/// A callback-only timer: after time seconds of OnUpdate deltas the callback runs, with nothing
	/// to dispose.
	/// </summary>
	public void AddTimerEvent(float time, Action callback)
	{
		unspawnTimerEventList.Add(new UnspawnTimerEvent(null, time, callback));
	}

	public void PauseAll()
	{
		for ( int i = 0, end = effectList.Count; i < end; i++ )
		{
			BattleThrowEffect effect = effectList[i];
			effect.Pause();
		}

		for ( int i = 0, end = oneShotEffectList.Count; i < end; i++ )
		{
			var eventRequest = oneShotEffectList[i];
			// Entries whose object is gone are skipped, since pausing them would touch a destroyed
			// object.
			if(eventRequest.Effect.Target != null)
			{
				eventRequest.Effect.Pause();
			}
		}

		for (int i = unspawnTimerEventList.Count - 1; i > -1; i--)
		{
			var eventRequest = unspawnTimerEventList[i];
			if (eventRequest.Effect != null && eventRequest.Effect.Target != null)
			{
				eventRequest.Effect.Pause();				
			}
		}
	}

	public void ResumeAll()
	{
		for (int i = 0, end = effectList.Count; i < end; i++)
		{
			var effect = effectList[i];
			effect.Resume();
		}

		for (int i = 0, end = oneShotEffectList.Count; i < end; i++)
		{
			// Resume checks IsAlreadyDispose here, while PauseAll checks Target; an entry can pass
			// one test and fail the other.
			if (oneShotEffectList[i].Effect.IsAlreadyDispose == false)
			{
				oneShotEffectList[i].Effect.Resume();
			}
		}

		for (int i = unspawnTimerEventList.Count - 1; i > -1; i--)
		{
			var eventRequest = unspawnTimerEventList[i];
			if (eventRequest.Effect != null && eventRequest.Effect.Target != null)
			{
				eventRequest.Effect.Resume();
			}
		}
	}

	/// <summary>
	/// Lets callers schedule disposal of any effect after time seconds, with an optional callback
	/// run just before it.
	/// </summary>
	public void AddUnspawnTimerEvent(EffectBase target, float time, Action callback = null)
	{
		unspawnTimerEventList.Add(new UnspawnTimerEvent(target, time, callback));
	}

	public void AddSkillCutinHero(Hero hero)
	{
		// Null heroes are never queued; the dequeue loop still rechecks because a queued hero may
		// have died meanwhile.
		if(hero == null)
		{
			return;
		}

		cutinHeroQueue.Enqueue(hero);
	}

	/// <summary>
	/// Maps each throw type to its firing method; an unmatched value emits nothing.
	/// </summary>
	void ThrowEffectEmit ( ThrowEffectType type, Vector3 startPos, Vector3 targetPos )
	{
		switch (type)
		{
		case ThrowEffectType.arrow:
			ShotArrow (startPos, targetPos);
			break;
			
		case ThrowEffectType.crossbow:
			ShotCrossbow (startPos, targetPos);
			break;
			
		case ThrowEffectType.ax:
			ThrowAx (startPos, targetPos);
			break;
			
		case ThrowEffectType.scimitar:
			ThrowScimitar (startPos, targetPos);
			break;
			
		case ThrowEffectType.shell:
			ShotShell (startPos, targetPos);
			break;
			
		case ThrowEffectType.largeCrossbow:
			ShotLargeCrossbow (startPos, targetPos);
			break;
			
		case ThrowEffectType.stone:
			ThrowStone (startPos, targetPos);
			break;
			
		case ThrowEffectType.buildingArrow:
			ShotBuildingArrow (startPos, targetPos);
			break;
		}
	}
	
	void ShotArrow(Vector3 shotPos, Vector3 targetPos)
	{
		if (arrowEmitter == null)
		{
			arrowEmitter = CreateEmitter("Effects.unity3d|Effects/Battle/ba003/ba003_prefab");
		}

		if (arrowEmitter == null)
		{
			return;
		}

		// Only the horizontal offset is used, so the arrow travels as if the target were at launch
		// height.
		Vector3 p = targetPos - shotPos;
		p.y = 0.0f;
		
		float g = arrowEmitter.Gravity * 10;
		float distance = p.magnitude;
		// Flight time grows with distance plus 1% random spread. For d = 99 and a roll of 1.0, t =
		// 1.0; the largest roll, 1.2, gives 1.2.
		float t = (1.0f + distance) * 0.01f * UnityEngine.Random.Range(1.0f, 1.2f);
		// The speed is chosen so the horizontal part is d/t and the vertical part is g·t/2. That
		// launch returns to start height after t under downward acceleration g. With Gravity 1 (g
		// = 10), d = 99 and t = 1: v = √(9801 + 25) ≈ 99.13.
		float v = Mathf.Sqrt((distance * distance) / (t * t) + (g * g) * (t * t) / 4);
		// tan θ = g·t²/(2d) = (g·t/2)/(d/t); in the example θ = atan(10/198) ≈ 0.0505 rad, giving
		// force ≈ (99 horizontal, 5 up).
		float theta = Mathf.Atan(g * t * t / distance * 0.5f);
		Vector3 force = (new Vector3(0.0f, Mathf.Sin(theta), 0.0f) + p.normalized * Mathf.Cos(theta)) * v;
		
		arrowEmitter.Emit(1, shotPos, targetPos, force, t);
	}
	
	void ShotCrossbow ( Vector3 shotPos, Vector3 targetPos )
	{
		if (crossbowEmitter == null)
		{
			crossbowEmitter = CreateEmitter("Effects.unity3d|Effects/Battle/ba006/ba006_prefab");
		}

		if (crossbowEmitter == null)
		{
			return;
		}

		// Same ballistic setup as ShotArrow, using this emitter's Gravity.
		Vector3		p = targetPos - shotPos;
		p.y = 0.0f;
		
		float		g		= crossbowEmitter.Gravity * 10;
		float		distance = p.magnitude;
		float		t		= (1.0f + distance) * 0.01f * UnityEngine.Random.Range( 1.0f, 1.2f );
		float		v	= Mathf.Sqrt( ( distance * distance ) / ( t * t ) + ( g * g ) * ( t * t ) / 4 );
		float		theta	= Mathf.Atan( g * t * t / distance * 0.5f );
		Vector3		force	= ( new Vector3( 0.0f, Mathf.Sin( theta ), 0.0f ) + p.normalized * Mathf.Cos( theta ) ) * v;
		
		crossbowEmitter.Emit( 1, shotPos, targetPos, force, t );
	}

	void ThrowAx (Vector3 shotPos, Vector3 targetPos)
	{
		if (axEmitter == null)
		{
			axEmitter = CreateEmitter("Effects.unity3d|Effects/Battle/ba007/ba007_prefab");
		}

		if (axEmitter == null)
		{
			return;
		}

		// Flattened to the ground plane; the ax flies straight at a constant speed with no arc.
		Vector3 p = targetPos - shotPos;
		p.y = 0.0f;

		float speed = axEmitter.Speed;
		// A zero speed is replaced by 1 to keep the division below finite.
		if (speed == 0f)
		{
			speed = 1f;
		}

		float distance = p.magnitude;
		// For example, 12 units at speed 4 give a 3-second flight and a force of 4 along the flat
		// direction.
		float time = distance / speed;

		Vector3 force = p.normalized * speed;
		axEmitter.Emit(1, shotPos, targetPos, force, time);
	}

	void ThrowScimitar (Vector3 shotPos, Vector3 targetPos)
	{
		if (scimitarEmitter == null)
		{
			scimitarEmitter = CreateEmitter("Effects.unity3d|Effects/Battle/ba008/ba008_prefab");
		}

		if (scimitarEmitter == null)
		{
			return;
		}

		// Same straight, constant-speed flight as ThrowAx, with the speed from this emitter.
		Vector3 p = targetPos - shotPos;
		p.y = 0.0f;
		
		float speed = scimitarEmitter.Speed;
		if (speed == 0f)
		{
			speed = 1f;
		}
		
		float distance = p.magnitude;
		float time = distance / speed;
		
		Vector3 force = p.normalized * speed;
		scimitarEmitter.Emit(1, shotPos, targetPos, force, time);
	}

	void ShotShell ( Vector3 shotPos, Vector3 targetPos )
	{
		if (shellEmitter == null)
		{
			// Shells are created with a second prefab for the hit, both loaded before the emitter
			// is built.
			shellEmitter = CreateEmitter("Effects.unity3d|Effects/Weapon/we002/we002_a_prefab", "Effects.unity3d|Effects/Weapon/we002/we002_c_prefab");
		}

		if (shellEmitter == null)
		{
			return;
		}

		// The full 3D offset is kept, unlike the arrow: distance includes height difference and
		// the arc aims along it.
		Vector3		p = targetPos - shotPos;

		float		g		= shellEmitter.Gravity * 10;
		float		distance = p.magnitude;
		float		t		= (1.0f + distance) * 0.01f * UnityEngine.Random.Range( 1.0f, 1.2f );
		float		v	= Mathf.Sqrt( ( distance * distance ) / ( t * t ) + ( g * g ) * ( t * t ) / 4 );
		float		theta	= Mathf.Atan( g * t * t / distance * 0.5f );
		Vector3		force	= ( new Vector3( 0.0f, Mathf.Sin( theta ), 0.0f ) + p.normalized * Mathf.Cos( theta ) ) * v;

		shellEmitter.Emit( 1, shotPos, targetPos, force, t );
	}

	void ShotLargeCrossbow ( Vector3 shotPos, Vector3 targetPos )
	{
		if (largeCrossbowEmitter == null)
		{
			largeCrossbowEmitter = CreateEmitter("Effects.unity3d|Effects/Weapon/we003/we003_b_prefab", "Effects.unity3d|Effects/Weapon/we003/we003_c_prefab");
		}

		if (largeCrossbowEmitter == null)
		{
			return;
		}

		// Same full 3D ballistic setup as ShotShell, with its own launch and hit prefabs.
		Vector3		p = targetPos - shotPos;
		
		float		g		= largeCrossbowEmitter.Gravity * 10;
		float		distance = p.magnitude;
		float		t		= (1.0f + distance) * 0.01f * UnityEngine.Random.Range( 1.0f, 1.2f );
		float		v	= Mathf.Sqrt( ( distance * distance ) / ( t * t ) + ( g * g ) * ( t * t ) / 4 );
		float		theta	= Mathf.Atan( g * t * t / distance * 0.5f );
		Vector3		force	= ( new Vector3( 0.0f, Mathf.Sin( theta ), 0.0f ) + p.normalized * Mathf.Cos( theta ) ) * v;
		
		largeCrossbowEmitter.Emit( 1, shotPos, targetPos, force, t );
	}

	void ThrowStone ( Vector3 shotPos, Vector3 targetPos )
	{
		if (stoneEmitter == null)
		{
			stoneEmitter = CreateEmitter("Effects.unity3d|Effects/Weapon/we004/we004_a_prefab", "Effects.unity3d|Effects/Weapon/we004/we004_b_prefab");
		}

		if (stoneEmitter == null)
		{
			return;
		}

		// Same full 3D ballistic setup as ShotShell, using the stone emitter's Gravity.
		Vector3		p = targetPos - shotPos;
		
		float		g		= stoneEmitter.Gravity * 10;
		float		distance = p.magnitude;
		float		t		= (1.0f + distance) * 0.01f * UnityEngine.Random.Range( 1.0f, 1.2f );
		float		v	= Mathf.Sqrt( ( distance * distance ) / ( t * t ) + ( g * g ) * ( t * t ) / 4 );
		float		theta	= Mathf.Atan( g * t * t / distance * 0.5f );
		Vector3		force	= ( new Vector3( 0.0f, Mathf.Sin( theta ), 0.0f ) + p.normalized * Mathf.Cos( theta ) ) * v;
		
		stoneEmitter.Emit( 1, shotPos, targetPos, force, t );
	}

	void ShotBuildingArrow (Vector3 shotPos, Vector3 targetPos)
	{
		if (buildingArrowEmitter == null)
		{
			buildingArrowEmitter = CreateEmitter("Effects.unity3d|Effects/Weapon/we005/we005_prefab");
		}

		if (buildingArrowEmitter == null)
		{
			return;
		}

		// Flattened like ShotArrow, with the building arrow prefab and its Gravity.
		Vector3 p = targetPos - shotPos;
		p.y = 0.0f;

		float g = buildingArrowEmitter.Gravity * 10;
		float distance = p.magnitude;
		float t = (1.0f + distance) * 0.01f * UnityEngine.Random.Range(1.0f, 1.2f);
		float v = Mathf.Sqrt((distance * distance) / (t * t) + (g * g) * (t * t) / 4);
		float theta = Mathf.Atan(g * t * t / distance * 0.5f);
		Vector3 force = (new Vector3(0.0f, Mathf.Sin(theta), 0.0f) + p.normalized * Mathf.Cos(theta)) * v;

		buildingArrowEmitter.Emit(1, shotPos, targetPos, force, t);
	}

	BattleThrowEffect CreateEmitter ( string emitterPath, string hitEmitterPath = null )
	{
		if (emitterPath == null)
		{
			return null;
		}

		// Without the effects bundle, null is returned and the caller skips the throw; it tries
		// again on the next throw.
		if (ResourceManager.Contains("Effects.unity3d") == false)
		{
			return null;
		}

		// Reserves an already-known resource, or else queues a synchronous load that lasts until
		// the level changes; the hit prefab gets the same treatment.
		if (ResourceManager.ReserveIfContains(emitterPath) == false)
		{
			ResourceManager.AddLoadRequest(emitterPath, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
		}

		if (hitEmitterPath != null &&
			ResourceManager.ReserveIfContains(hitEmitterPath) == false)
		{
			ResourceManager.AddLoadRequest(hitEmitterPath, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
		}

		// Registered in effectList before returning so it is updated, paused and disposed with the
		// others.
		var effect = new BattleThrowEffect(emitterPath, hitEmitterPath, Daughters.CategoryEnum.Battle);
		effectList.Add (effect);

		return effect;
	}

	void ExecuteHeroSkillCutin(float deltaTime)
	{
		if (cutinHeroQueue.Count == 0)
		{
			return;
		}

		// The timer only advances while heroes are queued, so an empty queue never builds up
		// credit beyond its current value.
		cutinSecondsSinceLastExecuted += deltaTime;
		if (cutinSecondsSinceLastExecuted < ExecuteSkillCutinRate)
		{
			return;
		}

		Hero hero = null;
		// Dequeues until it finds a living hero who still has skill time or whose skill time is
		// zero; each hero skipped is dropped for good. If none qualifies, the queue ends empty.
		while (cutinHeroQueue.Count > 0)
		{
			hero = cutinHeroQueue.Dequeue();
			if (hero != null && !hero.HeroModel.ParameterModel.IsDead)
			{
				var model = hero.HeroModel;
				if (model.IsSkillTimeRemain() == true ||
					model.HeroParam.IsSkillTimeZero == true)
				{
					break;
				}
			}

			hero = null;
		}

		if (hero == null)
		{
			return;
		}

		// When the cut-in reports completion with nothing queued, the timer is set back to the
		// full rate. A hero queued afterwards then plays at once instead of waiting 1.8 seconds.
		hero.ShowSkillEffect(() =>
			{
				if (cutinHeroQueue.Count == 0)
				{
					cutinSecondsSinceLastExecuted = ExecuteSkillCutinRate;
				}
			});

		// Restarts spacing from this cut-in, so the next queued hero waits at least 1.8 seconds of
		// unpaused frames.
		cutinSecondsSinceLastExecuted = 0;
	}
}

/*
 * Builds asset paths for skill, weapon and battle effects and returns effect handles for them.
 * Load caches the shared "Effects.unity3d" bundle and records a path list. After that,
 * CheckEffectPrevLoad decides whether each effect key is served from that bundle or loaded on its
 * own. Every getter resolves its key through CheckEffectPrevLoad except GetTargetEffectResource,
 * which requests its path directly.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using UnityEngine;
using Sisters;

/// <summary>
/// エフェクトデータ(Effects.unity3d以下のアセットデータ)を１つのVariantFileにまとめてロードします
/// </summary>
public class EffectLoader : MonoBehaviour
{
	private const string EF_SKILL_PATH = "Effects/Skill/{0}/{0}_prefab";
	private const string EF_SKILL_BUFF_PATH = "Effects/Skill/{0}/db{1}_prefab";
	private const string EF_WEAPON_PATH = "Effects/Weapon/{0}/{0}{1}_prefab";
	private const string EF_BATTLE_PATH = "Effects/Battle/{0}/{0}_prefab";

	public static EffectLoader Instance { get; private set; }
	
	private bool nowLoading = false;
	private List<string> effectList = new List<string>();
	
	private Action onLoaded;
	
	private void Awake()
	{
		Instance = this;
	}

	// PathGenerator

	public static string GenerateSkillEffectPath(SkillEffectType type)
	{
		var path = string.Format(EF_SKILL_PATH, type);
		return Utility.ConvAssetBundleName("Effects.unity3d", path, false);
	}

	// EffectLoader

	public BattleEffect GetSkillEffectResource(SkillEffectType type, bool buff = false)
	{
		string path;
		if (buff)
		{
			var strType = type.ToString();
			// Strips every non-digit from the enum name, so a name like x12 yields the path
			// db12_prefab inside the x12 folder.
			var reg = new Regex("[^0-9]");
			path = string.Format(EF_SKILL_BUFF_PATH, type, reg.Replace(strType, string.Empty));
		}
		else
		{
			path = string.Format(EF_SKILL_PATH, type);
		}
		return GetResource(path);
	}
	public BattleEffect GetWeaponEffectResource(WeaponEffectType type, string aOption)
	{
		var path = string.Format(EF_WEAPON_PATH, type, aOption);
		return GetResource(path);
	}
	public BattleEffect GetBattleEffectResource(SkillEffectType type)
	{
		var path = string.Format(EF_BATTLE_PATH, type);
		return GetResource(path);
	}

	public BattleTargetEffect GetTargetEffectResource(string path)
	{
		// Requests a synchronous load only when the resource is not already held; the reservation
		// keeps an existing one.
		if (!ResourceManager.ReserveIfContains(path))
		{
			ResourceManager.AddLoadRequest(path, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
		}
		return new BattleTargetEffect(path, Daughters.CategoryEnum.Battle);
	}

	public Particle GetParticleEffectResource(string key)
	{
		var path = CheckEffectPrevLoad(key);
		return new Particle(path, Daughters.CategoryEnum.Battle);
	}

	public BattleEffect GetBattleEffect(string key)
	{
		return GetResource(key);
	}

	public Effect GetEffect(string key)
	{
		var path = CheckEffectPrevLoad(key);
		return new Effect(path, Daughters.CategoryEnum.Battle);
	}

	public NGUITweenEffect GetNGUIEffect(string key)
	{
		var path = CheckEffectPrevLoad(key);
		return new NGUITweenEffect(path, Daughters.CategoryEnum.Battle);
	}

	public void Load(List<string> effectPathList, Action onLoaded)
	{
		// A second Load while one is pending is ignored, including its callback.
		if (nowLoading) return;

		effectList.Clear();
		if (effectPathList.Count > 0)
		{
			effectList.AddRange(effectPathList);
		}

		ResourceManager.CacheAssetBundle(new[] { "Effects.unity3d" },
			Daughters.LifeTimeEnum.OnLevelChange, ResourceLoadedCallback);

		this.onLoaded = onLoaded;
		nowLoading = true;
	}

	public BattleEffect GetResource(string key)
	{
		var path = CheckEffectPrevLoad(key);
		return new BattleEffect(path, Daughters.CategoryEnum.Battle);
	}

	/// <summary>
	/// Resolves a key to a loadable path. Once the shared bundle is cached, the bundle-qualified
	/// path is reserved or loaded individually and recorded in effectList. If that path is listed
	/// and reservable it is returned. Otherwise the raw key is reserved or loaded and returned.
	/// </summary>
	private string CheckEffectPrevLoad(string key)
	{
		var path = Utility.ConvAssetBundleName("Effects.unity3d", key, false);

		if (ResourceManager.Contains("Effects.unity3d"))
		{
			if (!ResourceManager.ReserveIfContains(path))
			{
				// ResourcePolicyリストにないEffectは個別ロード
				ResourceManager.AddLoadRequest(path, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
				effectList.Add(path);
			}
		}

		if (effectList.Contains(path))
		{
			if(ResourceManager.ReserveIfContains(path)) {
				return path;
			}
		}

		// Fallback for keys not available through the bundle, for example before Load has cached
		// it.
		if (!ResourceManager.ReserveIfContains(key))
		{
			ResourceManager.AddLoadRequest(key, Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);
		}
		return key;
	}

	private void ResourceLoadedCallback(Type type, string key)
	{
		// nowLoading is cleared only here and only when a callback was given.
		if (onLoaded != null)
		{
			onLoaded();
			nowLoading = false;
		}
	}

}

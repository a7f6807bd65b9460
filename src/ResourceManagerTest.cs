/*
 * Exercises ResourceManager. Start makes synchronous and asynchronous load requests for prefabs,
 * resource textures, a web image and asset bundles, spawns and unspawns pooled objects, and caches
 * bundles. After five seconds it kills everything with the Never lifetime. callbackTex routes each
 * loaded texture to a UITexture slot by matching its path against the request lists, and
 * callbackModel spawns and unspawns loaded models. The two callbacks share categoryTest and count,
 * so the spawned alliance cell is released from the texture callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Daughters;

public class ResourceManagerTest : BaseCtrl
{
	[SerializeField]
	private UITexture bg;

	[SerializeField]
	private UITexture wwwPic;

	/// <summary>
	/// Slots 0-1 take imgABBG, 2-3 imgABlistBG and 4-5 difTypeAB2, so six entries are needed.
	/// </summary>
	[SerializeField]
	private List<UITexture> abPic = new List<UITexture>();

	private const string imgUrl = "http://i2.kym-cdn.com/photos/images/newsfeed/000/264/200/acb.jpg";
	private const string modelAB = "building-briton-mill-lv2.unity3d|model";
	/// <summary>
	/// Asset keys are the bundle file, a '|', then the asset name.
	/// </summary>
	private const string difTypeAB1 = "building-zensen-a.unity3d|model";

	private string[] imgABBG  = new string[2]{"ui-background.unity3d|bg-window-gacha", "ui-background.unity3d|bg-window-briton"};
	private string[] imgABlistBG  = new string[2]{"ui-background.unity3d|bg-window-huns", "ui-background.unity3d|bg-window-submenu"};
	private string[] difTypeAB2 = new string[2]{"unit-worker-man-asia.unity3d|tex-g", "unit-worker-man-asia.unity3d|tex-b"};
	private string[] cacheList = new string[3]{"ui-civilization-briton.unity3d", "ui-civilization-celt.unity3d", "ui-civilization-china.unity3d"};

	private int count = 0;
	private GameObject categoryTest;

	void Awake()
	{
		AwakeCtrl();
	}

	public IEnumerator Start ()
	{
		ResourceManager.EnsureCreation();

		// spawn test for no loading case and unspawn test
		ResourceManager.AddLoadRequest("Prefabs/ItemList/ItemCell", PriorityEnum.Synchronous, LifeTimeEnum.Medium);
		// Spawns twice and unspawns only the second, so one instance stays in the scene and one
		// goes back to the pool.
		GameObject obj = ResourceManager.Spawn("Prefabs/ItemList/ItemCell", this.transform.root);
		obj = ResourceManager.Spawn("Prefabs/ItemList/ItemCell", this.transform.root);
		ResourceManager.Unspawn(obj);
		// spawn test for core lack
		ResourceManager.Spawn("Prefabs/ItemList/ItemCell", this.transform.root);

		// lack test
		ResourceManager.Spawn("Prefabs/Alliance/AllianceActivityCell", this.transform.root);
		// Requested after the Spawn above, so that spawn runs before any load; callbackModel
		// spawns the cell again once it has loaded.
		ResourceManager.AddLoadRequest("Prefabs/Alliance/AllianceActivityCell", PriorityEnum.Asynchronous, LifeTimeEnum.Long, callbackModel);

		// texture synchronous test
		string texPath = "Textures/bg-window-war";
		ResourceManager.AddLoadRequest<Texture2D>(texPath, PriorityEnum.Synchronous, LifeTimeEnum.Medium);
		// Get reads the texture on the next line, relying on the synchronous request having
		// finished.
		bg.mainTexture = ResourceManager.Get<Texture2D>(texPath);
		bg.MarkAsChanged();
		bg.Invalidate(false);

		// asynchronous Url load test
		ResourceManager.AddLoadRequest<Texture2D>(imgUrl, PriorityEnum.Asynchronous, LifeTimeEnum.Never, callbackTex);
		
		// asynchronous AB load test
		ResourceManager.AddLoadRequest<Texture2D>(imgABBG[0], PriorityEnum.Asynchronous, LifeTimeEnum.Never, callbackTex);
		ResourceManager.AddLoadRequest<Texture2D>(imgABBG[1], PriorityEnum.Asynchronous, LifeTimeEnum.Never, callbackTex);
		// An array request for both list backgrounds; callbackTex matches each path separately.
		ResourceManager.AddLoadRequest<Texture2D>(imgABlistBG, PriorityEnum.Asynchronous, LifeTimeEnum.Medium, callbackTex);
		
		// model AB test
		ResourceManager.AddLoadRequest(difTypeAB1, PriorityEnum.Asynchronous, LifeTimeEnum.Medium, callbackModel);

		// dif type test
		ResourceManager.AddLoadRequest<Texture2D>(difTypeAB2, PriorityEnum.Asynchronous, LifeTimeEnum.Medium, callbackTex);

		// caching AB test
		ResourceManager.CacheAssetBundle(cacheList, LifeTimeEnum.Medium, null);

		// Gives the asynchronous requests five seconds before the unload.
		yield return new WaitForSeconds(5f);

		// All unload test
		ResourceManager.KillByLifetime (LifeTimeEnum.Never);
	}

	private void callbackTex(Type type, string path)
	{
		// The texture is fetched by its loaded path; the web image also resizes its widget to the
		// texture's pixel size.
		Texture2D returnTex = ResourceManager.Get<Texture2D>(path);

		if (path == imgUrl)
		{
			wwwPic.mainTexture = returnTex;
			wwwPic.width = returnTex.width;
			wwwPic.height = returnTex.height;
		}

		for (int i = 0; i < imgABBG.Length; i++)
		{
			if (path == imgABBG[i])
			{
				// Counts only imgABBG arrivals, so both background textures bring it to 2.
				count++;
				abPic[i].mainTexture = returnTex;
			}
		}

		for (int j = 0; j < imgABlistBG.Length; j++)
		{
			if (path == imgABlistBG[j])
			{
				abPic[j+2].mainTexture = returnTex;
			}
		}

		for (int k = 0; k < difTypeAB2.Length; k++)
		{
			if (path == difTypeAB2[k])
			{
				abPic[k+4].mainTexture = returnTex;
			}
		}

		// Once both background textures have arrived and the alliance cell is spawned, unspawns
		// the cell and resets the shared state.
		if (count == 2 && categoryTest != null)
		{
			ResourceManager.Unspawn (categoryTest);
			count = 0;
			categoryTest = null;
		}
	}

	private void callbackModel(Type type, string path)
	{
		if (path == difTypeAB1)
		{
			// The building model is spawned and at once unspawned, only to check that the loaded
			// bundle can be instantiated.
			GameObject obj = ResourceManager.Spawn(path);
			ResourceManager.Unspawn(obj);
		}

		if (path == "Prefabs/Alliance/AllianceActivityCell")
		{
			// Spawn, unspawn, spawn: the second instance is kept in categoryTest for callbackTex
			// to release.
			categoryTest = ResourceManager.Spawn("Prefabs/Alliance/AllianceActivityCell", this.transform.root);
			ResourceManager.Unspawn(categoryTest);
			categoryTest = ResourceManager.Spawn("Prefabs/Alliance/AllianceActivityCell", this.transform.root);
		}
	}
}

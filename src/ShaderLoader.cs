/*
 * Releases any shader bundle already held under its category, loads the bundle again, loads all of
 * its assets, warms up all shaders, and only then calls the callback from inside the load
 * completion.
 */
using Daughters;

using System;

using UnityEngine;


public class ShaderLoader
{
	// Shareasset[Daughters.AssetBundle.AssetBundleName]に格納されているShaders.unity3dのパス
	public static readonly string AssetName = "Shaders.unity3d";
	
	public static void Load(Action callback)
	{
		ResourceManager.KillByCategory(CategoryEnum.ShaderLoader);

		ResourceManager.CacheAssetBundle(new string[] { AssetName }, CategoryEnum.ShaderLoader, delegate(Type type, string name)
		{
			AssetBundle bundle = ResourceManager.Get<AssetBundle>(name, CategoryEnum.ShaderLoader);
			Array all = bundle.LoadAll();

			//大量にグループを持つオブジェクトが大量に出てると伺ったので
			//シェーダーをウォームアップさせました
			//0.5秒ほど掛かります
			Shader.WarmupAllShaders();

			callback();			
		});
	}
}

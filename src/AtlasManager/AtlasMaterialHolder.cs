/*
 * Keeps per-category reference counts for one atlas material. The first LoadTextureFromAssetBundle
 * for a category asynchronously requests the configured texture and puts it on the material;
 * repeated loads only raise the count. UnloadTextureFromAssetBundle lowers the count and drops a
 * category at zero. Once no category holds the material, it restores the original texture and
 * releases the material.
 */
using UnityEngine;
using Daughters;
using System.Collections.Generic;

namespace AtlasManager
{
	public class AtlasMaterialHolder //Atlas情報を保持
	{
		private Material material; //AOE標準でこれを使ってテクスチャを変更している
		private Texture2D originalTexture; //最初にロードしたデフォルトのテクスチャ

	    private IReplacableTextureData confData; // 追加テクスチャ情報

	    /// <summary>
	    /// テクスチャを利用しているもの
	    /// ゼロになったら戻す
	    /// </summary>
		private Dictionary<CategoryEnum, int> holdingRefCount = new  Dictionary<CategoryEnum, int>();

	    public AtlasMaterialHolder(IReplacableTextureData data)
		{
	        confData = data;
            
            // Throws when Resources has no material at the path, so a holder never starts with a
            // null material.
            material = Resources.Load<Material> (confData.MaterialPath);

			if(material == null)
			{
				throw new UnityException(string.Format("Material loading failed: There is no such material in Resources folder: {0}", confData.MaterialPath));
			}

			// Kept so the original texture can be put back when the last category unloads.
			originalTexture = material.mainTexture as Texture2D;

            // 初期化
			holdingRefCount.Clear();
		}

		public Material CurrentMaterial
		{
			get {return material;}
		}

		public IReplacableTextureData ConfData
		{
			get { return confData; }
		}

		public Dictionary<CategoryEnum, int> RefCount
		{
			get { return holdingRefCount; }
		}

		public bool HasConfigData(IReplacableTextureData conf)
		{
			return confData.ID.Equals(conf.ID);
		}
		
		public void CleanAndResetMaterial()
		{
			holdingRefCount.Clear();
			// After this, CurrentMaterial returns null, and any texture load still in flight is
			// discarded.
			material.mainTexture = originalTexture;
	        material = null; // 参照を外しておく
	        originalTexture = null;

            // もう使ってないからってLoadしているマテリアルも解放
            Resources.UnloadUnusedAssets();
		}
		
		public bool IsBeingUsedByCategory(CategoryEnum category)
		{
			return holdingRefCount.ContainsKey(category);
		}
		
		public bool IsValidHolder()
		{
			return holdingRefCount.Count > 0 ;
		}
		
		
		public void LoadTextureFromAssetBundle(CategoryEnum category) //テクスチャをロードして、されてなかったらマテリアル情報を書き換えます
		{
		    // A category outside the config's UsedCategoryList throws instead of being counted.
		    if (!confData.UsedCategoryList.Contains(category))
		    {
		        throw new System.Exception(string.Format("Category: {0} doesn't use atlas which contains material: {1}", category.ToString(),  confData.MaterialPath));
            }

			if (holdingRefCount.ContainsKey(category))
			{
				holdingRefCount[category] ++;
			}
			else
			{
				holdingRefCount.Add(category, 1);
				// Only a category's first reference starts a load, and every category loads the
				// same texture path.
				ResourceManager.AddLoadRequest<Texture2D>(confData.AssetBundleTexturePath, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (t, s) =>
				{
					Texture2D texture = ResourceManager.Get<Texture2D>(s, category);

					if (texture == null)
					{
						throw new UnityException(string.Format("Texture loading failed: There is no such texture in AssetBundle: {0}", confData.AssetBundleTexturePath));
					}

					// If the holder was cleaned before the load completed, material is null here
					// and the loaded texture is not applied.
					if (material == null)
					{
						return;
					}

					material.mainTexture = texture;
				});
			}
		}
		
		public void UnloadTextureFromAssetBundle(CategoryEnum category)
		{
			// Unknown categories are ignored, so extra unloads cannot drive a count negative.
			if(holdingRefCount.ContainsKey(category))
			{
				holdingRefCount[category] --;
				
				if(holdingRefCount[category] == 0)
				{
					holdingRefCount.Remove(category);
				}
				if(holdingRefCount.Count == 0)
				{
				    CleanAndResetMaterial();
				}
			}
		}
	}
}

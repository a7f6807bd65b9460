using System.Collections.Generic;
using Daughters;

namespace AtlasManager
{
    /// <summary>
    /// Puts the atlas textures of a category into the shared atlas materials while a screen of that category is
    /// loaded (AtlasManagerConfig lists them), and gives the materials their first textures back after.
    /// </summary>
    public class ReplaceAtlasTextureService
    {
        private static ReplaceAtlasTextureService instance;

        private readonly List<AtlasMaterialHolder> holders = new List<AtlasMaterialHolder>();

        public static ReplaceAtlasTextureService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ReplaceAtlasTextureService();
                }
                return instance;
            }
        }

        /// <summary>Gives every material its first texture back and drops the service, for a reboot.</summary>
        public static void CleanOnReboot()
        {
            if (instance != null)
            {
                instance.UnloadAllMaterials();
                instance = null;
            }
        }

        public void LoadMaterials(CategoryEnum category)
        {
            foreach (IReplacableTextureData data in AtlasManagerConfig.AtlasConfigData)
            {
                if (!data.UsedCategoryList.Contains(category))
                {
                    continue;
                }
                AtlasMaterialHolder holder = holders.Find(h => h.HasConfigData(data));
                if (holder == null)
                {
                    holder = new AtlasMaterialHolder(data);
                    holders.Add(holder);
                }
                holder.LoadTextureFromAssetBundle(category);
            }
        }

        public void UnloadMaterials(CategoryEnum category)
        {
            foreach (AtlasMaterialHolder holder in holders)
            {
                if (holder.IsBeingUsedByCategory(category))
                {
                    holder.UnloadTextureFromAssetBundle(category);
                }
            }
            holders.RemoveAll(h => !h.IsValidHolder());
        }

        public void UnloadAllMaterials()
        {
            foreach (AtlasMaterialHolder holder in holders)
            {
                if (holder.IsValidHolder())
                {
                    holder.CleanAndResetMaterial();
                }
            }
            holders.Clear();
        }
    }
}

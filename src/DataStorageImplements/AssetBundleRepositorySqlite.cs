/*
 * Lets callers pick out the bundles of one platform from the asset bundle list held in memory.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    /// <summary>
    /// The asset bundle list, read once in the constructor.
    /// </summary>
    public class AssetBundleRepositorySqlite : IAssetBundleRepository
    {
        private AssetBundleListMaster[] bundles;

        public AssetBundleRepositorySqlite(IDbConnection conn)
        {
            bundles = AssetBundleListMaster.LoadAll(conn, string.Empty).ToArray();
        }

        public IEnumerable<AssetBundleListMaster> GetByPlatform(AssetBundlePlatformType type)
        {
            // The filter is lazy over the cached array, so each enumeration scans every row again.
            return bundles.Where(t => t.platform == type);
        }
    }
}

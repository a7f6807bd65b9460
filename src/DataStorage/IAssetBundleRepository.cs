/*
 * Returns the asset bundle list master entries for one platform type.
 */
namespace DataStorage
{
	using System.Collections.Generic;
	using Sisters;

	public interface IAssetBundleRepository
	{
		IEnumerable<AssetBundleListMaster> GetByPlatform(AssetBundlePlatformType type);
	}
}

/*
 * Read-only texture record: a Guid identity, a material path, an asset bundle texture path and the
 * categories it is used in.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AtlasManager
{
	public interface IReplacableTextureData
	{
		System.Guid ID { get; }

		string MaterialPath { get; }
		string AssetBundleTexturePath { get; }
		IList<Daughters.CategoryEnum> UsedCategoryList { get; }
	}
}

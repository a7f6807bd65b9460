using System;
using System.Collections.Generic;

namespace Sisters
{
    [Serializable]
    public class GetMasterVersionResponse : IDLiteBase
    {
        public int version;
        public string hash;
        public bool is_review;
        public List<AssetBundleFile> asset_bundles;

        public GetMasterVersionResponse(Dictionary<string, object> dict)
        {
            version = ParseInt(GetItem(dict, "version"));
            hash = ParseString(GetItem(dict, "hash"));
            is_review = ParseBool(GetItem(dict, "is_review"));
            asset_bundles = GetList(dict, "asset_bundles", o => new AssetBundleFile((Dictionary<string, object>)o));
        }
    }
}

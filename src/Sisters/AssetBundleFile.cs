/*
 * Wraps a single asset bundle file name and copies it to and from a one-key dictionary under
 * file_name.
 */
using System;
using System.Collections.Generic;

namespace Sisters
{
    /// <summary>
    /// An asset bundle file the client should have.
    /// </summary>
    [Serializable]
    public class AssetBundleFile : IDLiteBase
    {
        public string file_name;

        public AssetBundleFile(string file_name)
        {
            this.file_name = file_name;
        }

        public AssetBundleFile(Dictionary<string, object> dict)
        {
            // Only file_name is read; any other keys in the dictionary are ignored.
            file_name = ParseString(GetItem(dict, "file_name"));
        }

        public override Dictionary<string, object> Serialize()
        {
            return new Dictionary<string, object>()
            {
                { "file_name", file_name }
            };
        }
    }
}

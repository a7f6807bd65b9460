/*
 * Loads asset_bundle_list_m rows into immutable per-file records. LoadAll converts the platform
 * column from an integer to AssetBundlePlatformType and streams records lazily from the caller's
 * connection.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sisters
{
    public class AssetBundleListMaster
    {
        const string SELECT_STMT = "SELECT platform, filename, filesize, hash, asset_bundle_upload_history_id FROM asset_bundle_list_m";
        /// <summary>
        /// プラットフォーム
        /// </summary>
        public readonly AssetBundlePlatformType platform;

        /// <summary>
        /// ファイル名
        /// </summary>
        public readonly string filename;

        /// <summary>
        /// ファイルサイズ
        /// </summary>
        public readonly int filesize;

        /// <summary>
        /// hash値
        /// </summary>
        public readonly string hash;

        /// <summary>
        /// アセットバンドルアップロード履歴ID
        /// </summary>
        public readonly int asset_bundle_upload_history_id;

        public AssetBundleListMaster(AssetBundlePlatformType platform, string filename, int filesize, string hash, int asset_bundle_upload_history_id)
        {
            this.platform = platform;
            this.filename = filename;
            this.filesize = filesize;
            this.hash = hash;
            this.asset_bundle_upload_history_id = asset_bundle_upload_history_id;
        }

        /// <summary>
        /// Each enumeration opens a fresh command and reader. The connection is only borrowed and
        /// is never closed here.
        /// </summary>
        public static IEnumerable<AssetBundleListMaster> LoadAll(IDbConnection conn, string whereClause = "")
        {
            using (var command = conn.CreateCommand())
            {
                if(whereClause != string.Empty)
                {
                    command.CommandText = SELECT_STMT + " WHERE " + whereClause;
                }
                else
                {
                    command.CommandText = SELECT_STMT;
                }
                using(var reader = command.ExecuteReader())
                {
                    // The int-to-enum cast does no range check, so a platform value with no named
                    // member is kept and prints as its number in ToString. filesize is read as a
                    // 32-bit integer.
                    while (reader.Read())
                        yield return new AssetBundleListMaster((AssetBundlePlatformType)reader.GetInt32(0), reader.GetString(1), reader.GetInt32(2), reader.GetString(3), reader.GetInt32(4));
                }
            }
        }

        public override string ToString()
        {
            // Enum fields print by member name through the standard enum ToString.
            return "AssetBundleListMaster(platform=" + platform + ", filename=" + filename + ", filesize=" + filesize + ", hash=" + hash + ", asset_bundle_upload_history_id=" + asset_bundle_upload_history_id + ")";
        }
    }
}

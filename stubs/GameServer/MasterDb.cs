// Stand-in for the game's server: builds the master database from the project's schema and rows, and serves it as the client loads it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;

namespace GameServer
{
    class MasterDb
    {
        public int Version { get; private set; }
        public string Hash { get; private set; }
        public byte[] Encrypted { get; private set; }

        readonly string dbPath;

        public MasterDb(string masterDataDir)
        {
            dbPath = Path.Combine(Path.GetTempPath(), "gameserver-" + Guid.NewGuid().ToString("N") + ".db");
            using (var conn = Open())
            using (var tx = conn.BeginTransaction())
            {
                foreach (var name in new[] { "schema.sql", "rows.sql" })
                {
                    string file = Path.Combine(masterDataDir, name);
                    if (!File.Exists(file))
                    {
                        Console.WriteLine("master data: " + file + " not found");
                        continue;
                    }
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = File.ReadAllText(file);
                        cmd.ExecuteNonQuery();
                    }
                }
                tx.Commit();
            }
            Version = 1;
            if (TableExists("masterdata_version"))
            {
                object v = Scalar("SELECT version FROM masterdata_version");
                if (v != null && v != DBNull.Value)
                {
                    Version = Convert.ToInt32(v);
                }
            }
            SqliteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            byte[] plain = File.ReadAllBytes(dbPath);
            using (var sha1 = SHA1.Create())
            {
                Hash = string.Concat(sha1.ComputeHash(plain).Select(b => b.ToString("x2")));
            }
            var gz = new MemoryStream();
            using (var z = new GZipStream(gz, CompressionMode.Compress, true))
            {
                z.Write(plain, 0, plain.Length);
            }
            using (var aes = new AesManaged())
            {
                aes.BlockSize = 128;
                aes.KeySize = 256;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Encoding.UTF8.GetBytes(APIConfig.masterDBKey);
                aes.IV = Encoding.UTF8.GetBytes(APIConfig.masterDBKey.Substring(0, 16));
                using (var enc = aes.CreateEncryptor())
                {
                    byte[] zipped = gz.ToArray();
                    Encrypted = enc.TransformFinalBlock(zipped, 0, zipped.Length);
                }
            }
            Console.WriteLine("master data: version " + Version + ", " + plain.Length + " bytes, sha1 " + Hash);
        }

        SqliteConnection Open()
        {
            var conn = new SqliteConnection("URI=file:" + dbPath);
            conn.Open();
            return conn;
        }

        public bool TableExists(string table)
        {
            return Scalar("SELECT name FROM sqlite_master WHERE type = 'table' AND name = @p0", table) != null;
        }

        public object Scalar(string sql, params object[] args)
        {
            var rows = Query(sql, args);
            return rows.Count == 0 ? null : rows[0][0];
        }

        /// <summary>
        /// Rows of a query on the master database; the values take the place of @p0, @p1, ...
        /// </summary>
        public List<object[]> Query(string sql, params object[] args)
        {
            var result = new List<object[]>();
            using (var conn = Open())
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = sql;
                for (int i = 0; i < args.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, args[i]);
                }
                using (var r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        var row = new object[r.FieldCount];
                        r.GetValues(row);
                        result.Add(row);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The columns of a table, or none when the table is not there.
        /// </summary>
        public List<string> Columns(string table)
        {
            if (!TableExists(table))
            {
                return new List<string>();
            }
            return Query("SELECT name FROM pragma_table_info(@p0)", table).Select(r => (string)r[0]).ToList();
        }
    }
}

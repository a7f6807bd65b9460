/*
 * Keeps the client master database current and opens it. Setup compares versions and, if needed,
 * downloads the encrypted file before LocalSetup runs. LocalSetup runs on a worker thread: it
 * decrypts and gunzips to a dot-prefixed file, checks its SHA-1 against the server hash, opens
 * SQLite and preloads. Its completion callback then records the version or wipes the files and
 * shows a fatal dialog. Load can only run after LocalSetup has opened the connection. The
 * decrypted copy is deleted again by CloseSqliteConn.
 */
using Daughters;
using DataModel;
using Mono.Data.Sqlite;
using Sisters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Ionic.Zlib;
using AoE.Common;

/// <summary>
/// マスターデータのロード
/// </summary>
public class LoadDB : MonoBehaviour
{
    public static LoadDB Instance { get; private set; }

    public int Version
    {
        get
        {
            // -1 means unknown; the version is read from the open database once and then cached.
            if (dbversion < 0 && sqliteConn != null)
            {
                dbversion = SqliteMasterLoader.GetVersion(sqliteConn);
            }
            return dbversion;
        }
    }

    static string dataPath = Application.persistentDataPath;

    public static string FilePath
    {
        get
        {
            return Path.Combine(dataPath, ApiEndPoint.MasterDbName);
        }
    }

    public static string DecryptFilePath
    {
        get
        {
            // Same folder, name prefixed with a dot, holding the decrypted plaintext database.
            return Path.Combine(dataPath, "." + ApiEndPoint.MasterDbName);
        }
    }

    SqliteConnection sqliteConn;
    int dbversion = -1;

    public void Setup(int version, string serverHash, LanguageCode code, System.Action callback)
    {
        if (CheckDBUpdateDemand(version))
        {
            InteriorCommandManager.Instance.Cleanup();
            Debug.Trace("masterdb download start");

            LoadMasterDataFromServer(version, serverHash, () =>
            {
                Debug.Trace("masterdb download end");
                LocalSetup(serverHash, code, callback);
            });
        }
        else
        {
            LocalSetup(serverHash, code, callback);
        }
    }

    public void Load(int platformCode, System.Action callback)
    {
        Debug.Trace("masterdb loading start");

        SimpleThread.Call(() =>
        {
            SqliteMasterLoader.Load(sqliteConn, platformCode);
        },
        () =>
        {
            Debug.Trace("masterdb loading end");
            callback.Invoke();
        });
    }

    public bool CheckDBUpdateDemand(int serverVersion)
    {
        // A negative server version always forces a download.
        if(serverVersion < 0)
        {
            return true;
        }

        int localVersion = Version;
        // Before a connection exists, the version last stored on the device is used.
        if(localVersion < 0)
        {
            localVersion = DeviceInfo.Instance.MasterVersion;
        }

        // Downloads only when the server is strictly newer: server 12 against local 11 is true, 12
        // against 12 is false.
        return serverVersion > localVersion;
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        CloseSqliteConn();
        Instance = null;
    }

    void LocalSetup(string serverHash, LanguageCode code, System.Action callback)
    {
        Debug.Trace("masterdb setup start");

        bool failed = false;
        // Steps run in order on a worker thread; each depends on the file or connection the
        // previous one produced.
        SimpleThread.Call(() =>
        {
            try
            {
                Debug.Trace("masterdb decrypt start");
                DecryptMasterData();
                Debug.Trace("masterdb decrypt end");

                Debug.Trace("masterdb checksum start");
                CheckDBHash(serverHash);
                Debug.Trace("masterdb checksum end");

                Debug.Trace("masterdb connect start");
                OpenSqliteConn();
                Debug.Trace("masterdb connect end");

                Debug.Trace("masterdb preloading start");
                SqliteMasterLoader.Preload(sqliteConn, code);
                Debug.Trace("masterdb preloading end");
            }
            catch (Exception)
            {
                // Any exception from any step marks failure; the next callback handles it.
                failed = true;
            }
        },
        () =>
        {
            Debug.Trace("masterdb setup end");
            if (failed)
            {
                // Clears the stored version and deletes both files, so the next Setup call sees
                // version -1 and downloads again.
                DeviceInfo.Instance.MasterVersion = -1;
                CloseSqliteConn();
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
                Game.Instance.ShowFatalErrorDialogAndReboot(
                    10003,
                    DataModelImplements.G.uiDicMapping.Get("ERROR_DIALOG_DATA_DOWNLOAD_DES")
                );
            }
            else
            {
                // The version is taken from the database itself and stored on the device for the
                // next comparison.
                dbversion = SqliteMasterLoader.GetVersion(sqliteConn);
                DeviceInfo.Instance.MasterVersion = dbversion;
                callback.Invoke();
            }
        });
    }

    void CheckDBHash(string serverHash)
    {
        if (!File.Exists(DecryptFilePath))
        {
            throw new Exception("decrypted clientdb is not exist.");
        }

        byte[] fileBytes = null;
        using (FileStream fs = new FileStream(DecryptFilePath, FileMode.Open))
        {
            fileBytes = new byte[fs.Length];
            fs.Read(fileBytes, 0, fileBytes.Length);
        }

        // The digest is formatted as 40 lowercase hex characters, and must match serverHash
        // exactly, case included.
        using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
        {
            var sha1hash = sha1.ComputeHash(fileBytes, 0, fileBytes.Length)
                .Select(s => s.ToString("x2"));
            string client_hash = string.Join(string.Empty, sha1hash.ToArray());

            if (client_hash != serverHash)
            {
                throw new Exception("invalid client hash.");
            }
        }
    }

    void DecryptMasterData()
    {
        if (!File.Exists(FilePath))
        {
            throw new Exception("clientdb is not exist.");
        }

        // The key is the UTF-8 bytes of the config string, which must be 32 bytes for a 256-bit
        // key. The IV is its first 16 characters.
        using (FileStream dec_fs = new FileStream(DecryptFilePath, FileMode.Create, FileAccess.Write))
        using (FileStream src = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
        using (AesManaged aes = new AesManaged())
        {
            aes.BlockSize = 128;
            aes.KeySize = 256;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = System.Text.Encoding.GetEncoding("utf-8").GetBytes(APIConfig.masterDBKey);
            aes.IV = System.Text.Encoding.GetEncoding("utf-8").GetBytes(APIConfig.masterDBKey.Substring(0, 16));

            var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

            // The source is AES-decrypted, then gunzipped, and copied in 1 KB chunks to the
            // decrypted file.
            using (var c_stream = new CryptoStream(src, decryptor, CryptoStreamMode.Read))
            using (var d_stream = new GZipStream(c_stream, CompressionMode.Decompress))
            {
                int size;
                byte[] data = new byte[1024];
                while ((size = d_stream.Read(data, 0, 1024)) > 0)
                {
                    dec_fs.Write(data, 0, size);
                }
            }
        }
    }

    void OpenSqliteConn()
    {
        // Closes an earlier connection before reopening, so repeated setups do not leave handles
        // open.
        if (sqliteConn != null && sqliteConn.State == System.Data.ConnectionState.Open)
        {
            sqliteConn.Close();
        }
        sqliteConn = new SqliteConnection("URI=file:" + DecryptFilePath);
        sqliteConn.Open();
    }

    /// <summary>
    /// Also deletes the decrypted file, so plaintext only exists while a connection is open or
    /// during setup.
    /// </summary>
    void CloseSqliteConn()
    {
        if (sqliteConn != null && sqliteConn.State == System.Data.ConnectionState.Open)
        {
            sqliteConn.Close();
        }

        if (File.Exists(DecryptFilePath))
        {
            File.Delete(DecryptFilePath);
        }
    }

    IEnumerator DownloadMasterData(int version, string hash, System.Action OnComplete, System.Action<string> OnError)
    {
        // The 4 bytes of the version int, in platform byte order, are SHA-1 hashed, and the hex
        // string fills the URL template.
        byte[] data = BitConverter.GetBytes(version);

        string version_hash = null;
        using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
        {
            var sha1hash = sha1.ComputeHash(data, 0, data.Length)
                .Select(s => s.ToString("x2"));
            version_hash = string.Join(string.Empty, sha1hash.ToArray());
        }

        Dictionary<string, string> headers = new Dictionary<string, string>();
        if (ApiEndPoint.developmentSymbol != null && ApiEndPoint.developmentSymbol != "")
        {
            headers.Add("X-DEVELOPMENT-SYMBOL", ApiEndPoint.developmentSymbol);
        }

        string url = string.Format(ApiEndPoint.MasterDbUrl, version_hash);
        WWW loadDB = new WWW(url, null, headers);

        yield return loadDB;

        // On success the encrypted file is overwritten and OnComplete runs; any error leads to a
        // fatal dialog and reboot.
        if (loadDB.isDone && string.IsNullOrEmpty(loadDB.error))
        {
            File.WriteAllBytes(FilePath, loadDB.bytes);
            OnComplete();
        }
        else
        {
            OnError("DownloadMasterData error. message : " + loadDB.error + "url : " + url);
        }
    }

    public void LoadMasterDataFromServer(int version, string hash, System.Action callback)
    {
		StartCoroutine(
			DownloadMasterData(version, hash, callback, msg =>
			{
				Game.Instance.ShowFatalErrorDialogAndReboot(
					10003,
					DataModelImplements.G.uiDicMapping.Get("ERROR_DIALOG_DATA_DOWNLOAD_DES")
				);
			})
        );
    }
}

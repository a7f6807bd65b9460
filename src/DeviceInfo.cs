/*
 * Keeps per-device settings and identity values in PlayerPrefs behind one lazily created shared
 * instance. Sound switches, graphics quality and language are read from PlayerPrefs on every
 * access. Common key, person id, auth count and master version are cached in fields and written
 * through with an immediate PlayerPrefs.Save. The nested Uuid class holds the device id in static
 * state and needs Generate and then Save before Get succeeds. Clear resets the cached fields to
 * their not-loaded markers and deletes the stored uuid.
 */
using UnityEngine;
using System.Diagnostics;
using Sisters;

public class DeviceInfo
{
    // [FXBTS-3934] DevGodなどデバイス横断できる情報保持用
    #region SINGLETON PATTERN
    public DeviceInfo () {}
    private static object lockObject = new object();
    private static DeviceInfo instance = null;
    public static DeviceInfo Instance
    {
        get
        {
            // The lock serializes creation, so concurrent first accesses still share one instance.
            // Destroy clears it without the lock, and the next access builds a fresh one.
            lock (lockObject) {
                if (instance == null) {
                    instance = new DeviceInfo();
                }
                return instance;
            }
        }
    }
    #endregion

    #region BGM/SE/Voice can_play情報
    public bool CanPlayBgm
    {
        // A missing key reads as 1, so each sound channel counts as on until it is turned off.
        get { return (PlayerPrefs.GetInt(PrefKey.SOUND_BGM, 1)) == 1; }
        set
        {
            PlayerPrefs.SetInt(PrefKey.SOUND_BGM, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool CanPlaySe
    {
        get { return (PlayerPrefs.GetInt(PrefKey.SOUND_SE, 1)) == 1; }
        set
        {
            PlayerPrefs.SetInt(PrefKey.SOUND_SE, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public bool CanPlayVoice
    {
        get { return (PlayerPrefs.GetInt(PrefKey.SOUND_VOICE, 1)) == 1; }
        set
        {
            PlayerPrefs.SetInt(PrefKey.SOUND_VOICE, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    #endregion
    #region Graphics QUALITY情報
    public GraphicsQualityController.GraphicsQuality GraphicsQualityMode
    {
        get{
            // With nothing stored, the default comes from AppConfig; the stored int is cast back
            // to the enum as it is.
            var mode = PlayerPrefs.GetInt(PrefKey.GRAPHICS_QUALITY_MODE, (int)AppConfig.GetDefaultGraphicsQuality());
            return(GraphicsQualityController.GraphicsQuality)mode;
        }
        set{
            PlayerPrefs.SetInt(PrefKey.GRAPHICS_QUALITY_MODE, (int)value);
            PlayerPrefs.Save();
        }
    }
    #endregion
    #region LANGUAGE情報
    public LanguageCode LanguageCode
    {
        get{
            var code = PlayerPrefs.GetInt(PrefKey.PREDM_LANGUAGE);
            // GetInt gives 0 for an absent key, and 0 means no choice has been stored. The
            // language is then derived from the system language on every read, without being
            // saved. For example, a Korean system gives ko and any unlisted language gives en.
            if (code == 0)
            {
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Japanese: 		return LanguageCode.ja;
                    case SystemLanguage.Chinese:        return LanguageCode.zht;
                    case SystemLanguage.Korean:         return LanguageCode.ko;
                    default:							return LanguageCode.en;
                }
            }
            else
            {
                return (LanguageCode)code;
            }
        }
        set{
            PlayerPrefs.SetInt(PrefKey.PREDM_LANGUAGE, (int)value);
            PlayerPrefs.Save();
        }
    }
    #endregion

    public static void Destroy()
    {
        instance = null;
    }

    #region PersonId/CommonKey決定プロトコル前の暫定対応
    string mCommonKey;
    public string CommonKey
    {
        get
        {
            // An empty cache triggers a PlayerPrefs read. An absent key yields a fixed non-empty
            // default, which is cached like a real key.
            if (string.IsNullOrEmpty(mCommonKey)) {
                mCommonKey = PlayerPrefs.GetString(PrefKey.COMMON_KEY, "initial dummy");
                return mCommonKey;
            } else {
                return mCommonKey;
            }
        }
        set
        {
            // Null or empty values throw, which keeps the getter's empty check meaning "not
            // loaded". An equal value skips the write.
            if (string.IsNullOrEmpty(value)) {
                throw new UnityException("common key cannot be null or empty");
            }

            if (mCommonKey != value) {
                mCommonKey = value;
                PlayerPrefs.SetString(PrefKey.COMMON_KEY, mCommonKey);
                PlayerPrefs.Save();
            }
        }
    }

    // INFO  save kind of data used just for this session
    public string Token { get; set; }

    int mPersonId;
    public int PersonId
    {
        get
        {
            // Only positive ids count as cached, so 0 rereads PlayerPrefs on every access until an
            // id is stored.
            if (0 < mPersonId) {
                return mPersonId;
            }
            mPersonId = PlayerPrefs.GetInt(PrefKey.PERSON_ID, 0);
            return mPersonId;
        }
        set
        {
            // Non-positive values are ignored. The write and the cache update happen only when the
            // stored id differs.
            if (0 < value) {
                if (PlayerPrefs.GetInt(PrefKey.PERSON_ID, 0) != value) {
                    PlayerPrefs.SetInt(PrefKey.PERSON_ID, value);
                    PlayerPrefs.Save();
                    mPersonId = value;
                }
            }
        }
    }
    #endregion

    #region AuthCount関連処理

    /// <summary>
    /// -1 marks "not loaded yet"; any negative value triggers a reload from PlayerPrefs.
    /// </summary>
    int authCount = -1;
    public int AuthCount
    {
        get
        {
            if (authCount < 0) {
                return authCount = PlayerPrefs.GetInt(PrefKey.AUTH_COUNT, 0);
            } else {
                return authCount;
            }
        }
        set
        {
            authCount = value;
            PlayerPrefs.SetInt(PrefKey.AUTH_COUNT, authCount);
            PlayerPrefs.Save();
        }
    }

    public void IncrementAuthCount()
    {
        // Goes through the property, so the count is loaded if needed and the new value is saved
        // at once.
        AuthCount++;
    }
    #endregion

    #region マスター関連

    int masterVersion = -1;
    public int MasterVersion
    {
        get{
            if (masterVersion < 0) {
                // The PlayerPrefs default is also -1, so with nothing stored the field stays
                // unloaded and each read goes back to PlayerPrefs.
                return masterVersion = PlayerPrefs.GetInt(PrefKey.MASTER_VERSION, -1);
            } else {
                return masterVersion;
            }
        }
        set{
            masterVersion = value;
            PlayerPrefs.SetInt(PrefKey.MASTER_VERSION, masterVersion);
            PlayerPrefs.Save();
        }
    }

    #endregion

    // 各端末に一つの、読み書き可能な領域を提供
    public class Uuid
    {
        /// <summary>
        /// hasCache says whether cache holds the saved uuid; preliminaryUuid holds a generated
        /// value that has not been persisted yet.
        /// </summary>
        static bool hasCache;
        static string cache;
        static string preliminaryUuid;

        public static string Get()
        {
            if (hasCache) {
                return cache;
            }

            // Only a uuid already written by Save or Set can be returned; without the key, Get
            // throws.
            if (PlayerPrefs.HasKey(PrefKey.UUID)) {
                cache = PlayerPrefs.GetString(PrefKey.UUID);
                hasCache = true;
                return cache;
            }

            throw new UnityException("Uuid.Get() called before uuid-generation");
        }

        public static string Generate()
        {
            // The new id stays in memory only until Save persists it; until then Get still fails
            // or returns the previously saved id.
            preliminaryUuid = System.Guid.NewGuid().ToString();
            return preliminaryUuid;
        }

        public static void Save()
        {
            PlayerPrefs.SetString(PrefKey.UUID, preliminaryUuid);
            PlayerPrefs.Save();
            cache = preliminaryUuid;
            hasCache = true;
        }


        public static void Clear()
        {
            // Only the flag is reset. The next Get rereads PlayerPrefs, finds the key gone, and
            // throws until a new uuid is saved.
            hasCache = false;
            PlayerPrefs.DeleteKey(PrefKey.UUID);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to Set from builds that lack that symbol.
        /// </summary>
        [Conditional("DEBUG")]
        public static void Set(string value)
        {
            cache = value;
            hasCache = true;
            PlayerPrefs.SetString(PrefKey.UUID, cache);
            PlayerPrefs.Save();
        }
    }

    public void Clear()
    {
        // Resets each cached field to its not-loaded marker so the next read reloads from
        // PlayerPrefs, and removes the stored uuid. Other stored keys stay.
        mPersonId = 0;
        mCommonKey = null;
        authCount = -1;
        masterVersion = -1;
        Uuid.Clear();
    }
}

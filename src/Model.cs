/*
 * Acts as the scene-wide entry point to the game data model. Awake registers the component as
 * Instance, creates the shared DataModelComposition and hands SoundManager a resolver that maps
 * sound events to bank files. Connection setup, account creation or login, and master data and
 * asset bundle download run as callback chains against remote services. Login ends in FinishLogin,
 * which creates the DataModelObserver that OnClock drives. Pausing in the Home scene suspends
 * clock processing until a master-data version check returns after resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DataModel;
using UnityEngine;
using System.Linq;
using DataStorage;
using DataModelImplements;
using Sisters;
using Sys = System;

public class Model : MonoBehaviour
{
    private PreDataModel preDataModel;
    private TutorialModel tutorialModel;
    private GuideObjectiveModel guideObjModel;

    private Dictionary<string, bool> soundBankNameCache;
    private Dictionary<string, List<SoundBankEventMaster>> soundEventMasterCache;
    
    public static Model Instance { get; private set; }
    public bool IsReview { get; private set; }

    void Awake()
    {
        Instance = this;
        DataModelSetUp();
        // The caches are created before SoundManager.Initialize registers
        // GetSoundBankPathByEventName, which reads them on each lookup.
        soundBankNameCache = new Dictionary<string, bool>();
        soundEventMasterCache = new Dictionary<string, List<SoundBankEventMaster>>();
        SoundManager.Initialize(GetSoundBankPathByEventName);
        IsResuming = false;
    }

    void Start()
    {
    }

    public IPreDataModel PreDataModel
    {
        get{
            // Sub-models are created lazily on first access and then reused for the component's
            // lifetime.
            if (preDataModel == null)
            {
                preDataModel = new PreDataModel();
            }
            return preDataModel;
        }
    }

    public TutorialModel TutorialModel
    {
	    get
		{
            if (tutorialModel == null)
            {
                tutorialModel = new TutorialModel();
            }
            return tutorialModel;
	    }
	}

    public GuideObjectiveModel GuideObjModel
    {
        get
        {
            if (guideObjModel == null)
            {
                guideObjModel = new GuideObjectiveModel();
            }
            return guideObjModel;
        }
    }

    public DataModelComposition D
    {
        // Stored in G.composition, so code reading G sees the same composition as Model.D.
        get{ return G.composition; }
        set{ G.composition = value; }
    }

    public DataModelObserver DObserver { get; set; }

    public bool LoggedIn { get; set; }

    public BattleResults battleResults { get; set; }

    public event System.Action OnResume;

    public bool usingDebugDataModel { get; private set; }

    private void DataModelSetUp()
    {
        D = new DataModelComposition();

        G.uiDicMapping = new DataStorageImplements.UIDicMappingBuildin();
    }

    [System.Diagnostics.Conditional("DEBUG")]
    public void InjectMap(int mapNo, int mapObjectNo, int timeLimit = 120, int mapId = 1)
    {

    }

    public void InitConnection()
    {
        // The clock and the connection are placed in G first; DataModelRemoteLoader.SetUp runs
        // after both.
        usingDebugDataModel = false;

		var clock = RuntimeClock.Instance;
        G.Clock = clock;
        var connection = new APIServerConnection(true);
		G.connection = connection;

        DataModel.DataModelRemoteLoader.SetUp();
    }

    public void CreateAccount(string name, CivilizationType civilization, LanguageCode language, PersonDataLink dataLink, Action onLoginComplete)
    {
        DataModelImplements.AccountService service = new DataModelImplements.AccountService();
        // FinishLogin runs before the caller's callback, so the observer and logged-in state
        // already exist when onLoginComplete runs.
        service.Create(() =>
        {
            FinishLogin();
            onLoginComplete();
        }, name, (int)civilization, (int)language, dataLink);
    }

    public void Login(Action onLoginComplete)
    {
        AccountService service = new AccountService();
        service.Login(() =>
        {
            // Locally backed-up commands are put back into the queue only when the server's last
            // id differs from the stored one.
            var queue = DataModelImplements.G.commandQueue;

            // restore interior
            var cmds = InteriorCommandManager.Instance.Restore(queue.LastId);

            queue.SetCommands(cmds);

            // For a player past the tutorial, restored commands are saved first. After the save
            // the backup is removed and Login starts over, so FinishLogin runs on server state
            // that includes them. With the tutorial unfinished, the commands stay queued and login
            // finishes directly.
            if (queue.Count > 0 && G.playerService.IsTutorialClear) {
                G.interiorServiceRemote.Save(() => {
                    InteriorCommandManager.Instance.Cleanup();
                    Login(onLoginComplete);
                }, true);
                return;
            }

            if (G.allianceService.MyAlliance != null) {
                G.personDataService.ReadingAllianceId = G.allianceService.MyAlliance.ID;
            }

            FinishLogin();

            onLoginComplete();

            DefaultPurchaseCommand command = DefaultPurchaseCommand.Instance;
            // Pending purchases are resumed only after login completes, and only where billing is
            // supported.
            if (Jackpot.Billing.BillingService.Instance.IsBillingSupported()){
                command.Resume();
            }
        });
    }

    private void FinishLogin()
    {
        // Each login creates a new observer, so callbacks registered on the previous one are
        // dropped, and autosave is turned on.
        DObserver = new DataModelObserver();
        DObserver.Autosave = true;
        LoggedIn = true;
        this.TutorialModel.ApplySaveData();

        // スタートorホームにいる時にアカウントが作られたら広告のアプリID指定
        if (Application.loadedLevelName == SceneName.Opening.ToString() || Application.loadedLevelName == SceneName.Home.ToString()) {
            SetIdToAd();
        }
    }

    public void PrepareMasterData(Action onMasterSetupComplete, Action onPredownloadFinished)
    {
        Debug.Trace("masterdb version check start");
        // The review flag and ad setup come from the version response before the database load
        // starts.
        G.accountServiceRemote.GetMasterDataVersion(BundleUrlManager.AbPlatformType, response =>
        {
            Debug.Trace("masterdb version check end");
            IsReview = response.is_review;
            InitializeAd();
            // First() throws when no asset bundle name starts with "font-", so the response must
            // list a font bundle.
            var bundle = response.asset_bundles.Where(t => t.file_name.StartsWith("font-")).First();
            Game.Instance.LocalizationFont.FontBundleName = bundle.file_name;

            // The database load is chained behind Setup, and onMasterSetupComplete is passed
            // through to Load.
            LoadDB.Instance.Setup(response.version, response.hash, DeviceInfo.Instance.LanguageCode,
                () => {
                    LoadDB.Instance.Load(APIServerConnection.PlatformCode, onMasterSetupComplete);
                }
            );

            Debug.Trace("assetbundle predownload start");

            BundleUrlManager.SetFileList(response.asset_bundles);
            var bundleFileNameList = response.asset_bundles.Select(n => n.file_name).ToArray();
            var cleanedDownloadList = ResourceManager.CleanupDownloadList(bundleFileNameList);

            // onPredownloadFinished fires when the byte counts meet, even if some files failed;
            // failures are only traced.
            ResourceManager.DownloadAssetBundles(cleanedDownloadList, (speed, currentBytes, totalBytes, currentFileNum, FailedFileNum) =>
            {
                if (currentBytes == totalBytes)
                {
                    if (FailedFileNum > 0)
                    {
                        Debug.Trace("assetbundle predownload failed");
                    }
                    Debug.Trace("assetbundle predownload end");
                    onPredownloadFinished();
                }
            });
        });
    }

    private void InitializeAd()
    {
        // AppIDはリリースの時だけ設定するとして
        if (IsReview == false && AppConfig.IsReleaseBuild) {
            Tenjin.getInstance("YOUR_TENJIN_API_KEY").Connect();
            Partytrack.start(AppConfig.PartytrackAppId, AppConfig.PartytrackAppKey);
        }
    }

    private void SetIdToAd()
    {
        // Same gate as InitializeAd: only release builds outside review set the player id.
        if (IsReview == false && AppConfig.IsReleaseBuild) {
            Partytrack.setConfigure(Partytrack.ClientID, Model.Instance.D.PlayerService.ID.ToString());
        }
    }

    public void ResetSoundBankNameCache()
    {
        if(soundBankNameCache == null)
        {
            soundBankNameCache = new Dictionary<string, bool>();
        }
        else
        {
            soundBankNameCache.Clear();
        }
    }

    public void ClearSoundEventMasterCache()
    {
        if(soundEventMasterCache == null)
        {
            soundEventMasterCache = new Dictionary<string, List<SoundBankEventMaster>>();
        }
        else
        {
            soundEventMasterCache.Clear();
        }
    }

    /// <summary>
    /// Built-in banks that list the event are returned outright. Otherwise the master records for
    /// the event are fetched and cached per event. Each record's bank path is checked on disk once
    /// and cached; a file that exists adds its path, and a missing one is skipped with an error.
    /// Without records, for example before the master connector exists, the built-in lookup runs
    /// again and may return an empty list.
    /// </summary>
    public ICollection<string> GetSoundBankPathByEventName(string eventName)
    {
        var soundBankNames = GetBuiltInSoundBanksByEvent(eventName);
        if(0<soundBankNames.Count)
        {
            return soundBankNames;
        }

        var connector = G.soundMRepos;
        if (null==connector)
        {
            Debug.LogError(string.Format("master table connector not initialized yet. so use built-in sound bank file only: {0}", eventName));
        }

        List<SoundBankEventMaster> eventRecords;
        // TryGetValue leaves eventRecords null on a miss. A null fetch is not cached, so the next
        // lookup for that event asks the connector again.
        if(!soundEventMasterCache.TryGetValue(eventName, out eventRecords) && null!=connector)
        {
            var fetched = connector.GetSoundBanksByEvent(eventName);
            if(null!=fetched)
            {
                eventRecords = new List<SoundBankEventMaster>(fetched);
                soundEventMasterCache.Add(eventName, eventRecords);
            }
        }

        if(null!=eventRecords)
        {
            soundBankNames.Clear();

            bool bankExists;

            for(int i=0; i<eventRecords.Count; ++i)
            {
                var oneFileAcceptable = eventRecords[i];

                if (soundBankNameCache.ContainsKey(oneFileAcceptable.bank_path))
                {
                    bankExists = soundBankNameCache[oneFileAcceptable.bank_path];
                }
                else
                {
                    // Existence is checked under the platform storage path and remembered per bank
                    // path until ResetSoundBankNameCache.
                    bankExists = File.Exists(Path.Combine(AkBankPathUtil.GetPlatformStoragePath(), oneFileAcceptable.bank_path));
                    soundBankNameCache.Add(oneFileAcceptable.bank_path, bankExists);
                }

                if (!bankExists)
                {
                    var builtins = GetBuiltInSoundBanksByEvent(eventName);
                    if(0<builtins.Count)
                    {
                        soundBankNames.AddRange(builtins);
                    }
                    else
                    {
                        Debug.LogError(string.Format("bank file: {0} which contains event: {1} cannot be found", oneFileAcceptable.bank_path, eventName));
                        continue;
                    }
                }
                else
                {
                    soundBankNames.Add(oneFileAcceptable.bank_path);
                }
            }
            return soundBankNames;
        }

        soundBankNames = GetBuiltInSoundBanksByEvent(eventName);
        if (0 >= soundBankNames.Count)
        {
            Debug.LogError(string.Format("event: {0} not found in any sound bank files", eventName));
        }
        return soundBankNames;
    }

    private List<string> GetBuiltInSoundBanksByEvent(string eventName)
    {
        List<string> soundBankNames = new List<string>();
        // A bank qualifies when its built-in event collection contains the exact event name.
        foreach(var kv in SoundManager.BuiltInSounds)
        {
            if(kv.Value.Contains(eventName))
            {
                soundBankNames.Add(kv.Key);
            }
        }
        return soundBankNames;
    }

    public void ClearCurrentPlayer() {
        // The listed string and int keys are read, DeleteAll wipes every key, and the read values
        // are written back. A key absent before comes back as an empty string or 0.
        var preserveKeys = new[]
        {
            PrefKey.COMMON_KEY,
            PrefKey.TOKEN,
            PrefKey.UUID,
            PrefKey.GAME_CENTER_ID,
            PrefKey.GOOGLE_PLAY_ID,
            PrefKey.GOOGLE_PLAY_PASSCODE,
        };

        var preserveIntKeys = new[]
        {
            PrefKey.AUTH_COUNT,
            PrefKey.SOUND_BGM,
            PrefKey.SOUND_SE,
            PrefKey.SOUND_VOICE,
        };

        var preservingString = new Dictionary<PrefKey, string>();
        var presrvingInt = new Dictionary<PrefKey, int>();

        foreach(PrefKey p in preserveKeys)
        {
            preservingString[p] = PlayerPrefs.GetString(p);
        }

        foreach (PrefKey p in preserveIntKeys)
        {
            presrvingInt[p] = PlayerPrefs.GetInt(p);
        }

        PlayerPrefs.DeleteAll();

        foreach (PrefKey p in preserveKeys)
        {
            PlayerPrefs.SetString(p, preservingString[p]);
        }

        foreach (PrefKey p in preserveIntKeys)
        {
            PlayerPrefs.SetInt(p, presrvingInt[p]);
        }
    }

    public bool IsResuming { get; private set; }

    public void OnClock() {
        // While resuming, or outside the Home scene, the tick does nothing, so observer callbacks
        // and autosave wait.
        if (IsResuming)
        {
            return; // double check
        }

        if (Application.loadedLevelName != SceneName.Home.ToString()) {
            return; // ホーム以外ではいずれの処理も委譲せず、従前の状態をキープする。
        }

        if (DObserver != null) {
            DObserver.OnClock();
        }

        // OnResume subscribers run on the first Home tick after they subscribe, then the event is
        // cleared, so each runs once.
        if (OnResume != null) {
            OnResume();
            OnResume = null;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (Application.loadedLevelName != SceneName.Home.ToString())
        {
            return;
        }
        // Pausing only sets IsResuming. Resuming clears it when the master-data version request
        // answers, so OnClock stays idle until then.
        if(pauseStatus){
            IsResuming = true;
        }else{
            bool useIndicator = false;
            // The indicator is started only if the KuruKuru state bit is off, and stopped only in
            // that case, so an indicator started elsewhere is left alone.
            if((UISceneManager.Instance.State & UISceneManager.StateEnum.KuruKuru) != UISceneManager.StateEnum.KuruKuru)
            {
                UISceneManager.StartIndicator(true);
                useIndicator = true;
            }
            G.accountServiceRemote.GetMasterDataVersion(BundleUrlManager.AbPlatformType, response =>
            {
                IsResuming = false;

                if(useIndicator)
                {
                    UISceneManager.StopIndicator();
                }
            });
        }
    }

    public void Init()
    {
    }

    void OnApplicationQuit() {
    }

    void OnDestroy()
    {
        // Clears Instance, deletes any leftover SNS capture image and empties the bank existence
        // cache.
        Instance = null;
        SNSScreenCapture.DeleteImageFileIfAny();
        ResetSoundBankNameCache();
    }
}

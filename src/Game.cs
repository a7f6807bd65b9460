/*
 * A persistent root object that owns the coroutine launcher and the fade overlay, updates shared
 * managers every frame and drives scene changes. A scene change first waits for the UI scene
 * manager to go idle and records the target. It then fades out, releases the sounds, materials and
 * resources tied to the level and to the previous scene, and loads the Cleanup scene.
 * MoveNextScene later loads the recorded target, loads its default materials and can fade back in.
 * A fatal error opens a single dialog whose buttons both lead to a reboot.
 */
using ClientObject;
using Daughters;
using System.Collections;
using UnityEngine;

public class Game : MonoBehaviour
{
    public const string INSTANCE_NAME = "Game";

    #region private member
    /// <summary>
    /// Instance
    /// </summary>
    static Game instance;

    /// <summary>
    /// Static, so the controller set through SetCtrl is shared by every caller.
    /// </summary>
    static BaseCtrl activeCtrl;
    #endregion private member
    
    #region public accessors
    public LocalizationFont LocalizationFont { get { return lf; } }
    public CoroutineLauncher Launcher { get { return launcher; } }
	#endregion public accessors

    LocalizationFont lf;
    CoroutineLauncher launcher;
    
    /// <summary>
    /// The component is added to the Game object on first access and kept in a static field, so
    /// later reads return the same one.
    /// </summary>
    static AoeClientObject aoeClientObect;
    public AoeClientObject AoeClientObject
    {
        get
        {
            if (aoeClientObect == null)
            {
                aoeClientObect = Instance.gameObject.AddComponent<AoeClientObject>();
            }
            return aoeClientObect;
        }
    }

    /// <summary>
    /// Enum.Parse throws if the stored name is not a member of SceneName.
    /// </summary>
    public SceneName PrevSceneName { get { return (SceneName)System.Enum.Parse(typeof(SceneName), prevSceneName); } }

    /// <summary>
    /// Starts as Opening, so PrevSceneName reports Opening before any scene change.
    /// </summary>
    string prevSceneName = SceneName.Opening.ToString();

    SceneName nextScene;
    bool nextMoveAutoFadeIn;
    Fade.CompleteHandler nextMoveLoadComplete;

    #region public methods
    public static Game Instance
    {
        get { return instance; }
    }

    
    public static BaseCtrl ActiveCtrl
    {
        get { return activeCtrl; }
    }

    public static bool IsOpenedRebootDialog { get; private set; }
	#endregion public methods

    #region system methods
    void Awake()
    {
        // The tutorial battle leads back to the Opening scene: its Game, and the Model beside it, make way for the one
        // that lives on.
        if (instance != null && instance != this)
        {
            // The duplicate object is destroyed at once and the rest of Awake is skipped, so only
            // the first Game registers itself and its components.
            DestroyImmediate(gameObject);
            return;
        }
        name = INSTANCE_NAME;
        DontDestroyOnLoad(this);
        instance = this;
        
        ResourceManager.EnsureCreation();

        // Adding Fade runs its Awake immediately, so Fade.Instance is set before this Awake
        // continues.
        gameObject.AddComponent<Fade>();
        
        lf = GetComponent<LocalizationFont>();
        launcher = GetComponent<CoroutineLauncher>();

        // Caps the frame rate at 30.
        Application.targetFrameRate = 30;
    }

    void Start()
    {
        UnitMaterialManager.Instance.Initialize();
    }
    
    void Update()
    {
        UnitMaterialManager.Instance.Update();
        EffectManager.Instance.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Unity also reports the Android back button as Escape.
            UISceneManager.Instance.OnBackKey();
        }
    }

    void LateUpdate()
    {
        EffectManager.Instance.LateUpdate();
    }
	#endregion system methods

    #region public functions
    public void SetCtrl(BaseCtrl ctrl)
    {
        activeCtrl = ctrl;
    }

    public void ForcedChangeScene(SceneName sceneName, bool autoFadeIn = true, Fade.CompleteHandler loadComplete = null)
    {
        // Closes any loading indicator first, then follows the normal ChangeScene path.
        launcher.Launch(UISceneManager.Instance.ForceCloseLoadingIndicatorScreen(() => 
        {
            ChangeScene(sceneName, autoFadeIn, loadComplete);
        }));
    }
    public void ChangeScene(SceneName sceneName, bool autoFadeIn = true, Fade.CompleteHandler loadComplete = null)
    {
        launcher.Launch(WaitUntilUISceneNodeIdle(() => 
        {
            DoChangeScene(sceneName, autoFadeIn, loadComplete);
        }));
    }

    public void DoChangeScene(SceneName sceneName, bool autoFadeIn = true, Fade.CompleteHandler loadComplete = null)
    {
        // Read before any load, so it names the scene being left; KillResourcesByCategory uses it
        // after the fade.
        prevSceneName = Application.loadedLevelName;
        nextScene = sceneName;
        nextMoveAutoFadeIn = autoFadeIn;
        nextMoveLoadComplete = loadComplete;

        UISceneManager.Instance.ResetRoot();

        // The callback ignores its argument, and all cleanup waits until the screen is fully
        // covered.
        Fade.Instance.FadeOut((bool fadeIn) =>
        {
            SoundManager.Instance.StopAllSEEvents();
            UnitMaterialManager.Instance.Destroy();
            AtlasManager.ReplaceAtlasTextureService.Instance.UnloadAllMaterials();
            ResourceManager.KillByLifetime(LifeTimeEnum.OnLevelChange);

            KillResourcesByCategory(prevSceneName);

            // The target is not loaded here; it waits in nextScene until MoveNextScene runs.
            Application.LoadLevel(SceneName.Cleanup.ToString());
        });
    }

    /// <summary>
    /// 次のシーンを読み込み
    /// </summary>
    public void MoveNextScene()
    {
        // Must follow DoChangeScene, which sets nextScene and the two one-shot options read here.
        Application.LoadLevel(nextScene.ToString());
        LoadDefaultMaterials(nextScene);
        Model.Instance.ClearSoundEventMasterCache();

        // Passed false because this is not the end of a fade-in; both options are cleared below,
        // so they apply to a single scene change.
        if (nextMoveLoadComplete != null) nextMoveLoadComplete(false);
        if (nextMoveAutoFadeIn) Fade.Instance.FadeIn(null);

        nextMoveAutoFadeIn = false;
        nextMoveLoadComplete = null;
    }

    public void ShowFatalErrorDialogAndReboot(int errorCode, string text)
    {
        // Only one fatal dialog shows at a time, and the flag clears only just before a reboot, so
        // later errors are ignored until then.
        if (IsOpenedRebootDialog) return;
        IsOpenedRebootDialog = true;
        
        launcher.Launch(UISceneManager.Instance.ForceCloseLoadingIndicatorScreen(() =>
        {
            UICommonDialog.ShowError(
                string.Format("{0}\n {1}: {2}", text, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_ERROR_CODE"), errorCode.ToString()),
                UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Cancel,
                (type) =>
                {
                    if (type == UICommonDialog.ButtonType.Positive)
                    {
                        IsOpenedRebootDialog = false;
                        RebootController.Execute(true);
                    }
                    else
                    {
                        // On the cancel path, the code waits for an idle UI, shows the inquiry
                        // screen and reboots when it closes.
                        launcher.Launch(WaitUntilUISceneNodeIdle(() =>
                        {
                            InquiryScreen.Show(errorCode, () =>
                            {
                                IsOpenedRebootDialog = false;
                                RebootController.Execute(true);
                            });
                        }));
                    }
                }
            );

            // Runs as soon as the dialog has been requested, not after a button is pressed.
            InteriorCommandManager.Instance.Cleanup();
        }));
    }

    IEnumerator WaitUntilUISceneNodeIdle(System.Action callback)
    {
        WaitForEndOfFrame weof = new WaitForEndOfFrame();
        // Checked at the end of each frame; if the manager never becomes idle, the callback never
        // runs.
        while (UISceneManager.Instance.State != UISceneManager.StateEnum.Idle)
        {
            yield return weof;
        }
        if (callback != null)
        {
            callback();
        }
    }

    private void LoadDefaultMaterials(SceneName name)
    {
        // 共通
        AtlasManager.ReplaceAtlasTextureService.Instance.LoadMaterials(CategoryEnum.Common);

        // Any other scene gets only the common materials.
        switch (name)
        {
        case SceneName.Home:
            AtlasManager.ReplaceAtlasTextureService.Instance.LoadMaterials(CategoryEnum.Home);
            break;
        case SceneName.Battle:
            AtlasManager.ReplaceAtlasTextureService.Instance.LoadMaterials(CategoryEnum.Battle);
            break;
        }
    }

    /// <summary>
    /// 画像のカテゴリーを終了
    /// </summary>
    /// <param name="prevSceneName"></param>
    private void KillResourcesByCategory(string prevSceneName)
    {
        // クリア
        if (prevSceneName == SceneName.Opening.ToString())
        {
            // Matches by scene name string, so a name other than Opening, Home or Battle releases
            // no category.
            ResourceManager.KillByCategory(CategoryEnum.Opening);
        }
        else if (prevSceneName == SceneName.Home.ToString())
        {
            ResourceManager.KillByCategory(CategoryEnum.Home);
        }
        else if (prevSceneName == SceneName.Battle.ToString())
        {
            ResourceManager.KillByCategory(CategoryEnum.Battle);
        }
    }
    #endregion public functions
}

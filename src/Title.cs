using System.Linq;
using UnityEngine;
using Daughters;

/// <summary>
/// The title screen. It connects, checks the master version and loads the master data while the asset bundles
/// predownload; a tap then logs a returning player in and goes Home, or takes a new player through the terms,
/// the download and on to the battle tutorial.
/// </summary>
public class Title : UISceneNode
{
    [SerializeField] private GameObject tapToStart;
    [SerializeField] private GameObject loading;

    private bool isMasterReady;
    private bool isPredownloaded;
    private bool isStarted;

    public override string Name { get { return "Title"; } }

    /// <summary>The screens opened from the title (terms, download, registration) go back to it.</summary>
    public override UISceneAttributes Attributes { get { return UISceneAttributes.SubRoot; } }

    public static void Show()
    {
        UISceneManager.Instance.AddScreen(ResType.TITLE, new TransitionFade(), CategoryEnum.Opening, go =>
        {
            go.GetComponent<Title>().Setup();
        });
    }

    /// <summary>A tap anywhere on the title starts the game once the data is ready.</summary>
    public void OnClick()
    {
        if (!IsReady || isStarted)
        {
            return;
        }
        isStarted = true;
        tapToStart.SetActive(false);
        loading.SetActive(true);

        if (DeviceInfo.Instance.PersonId > 0)
        {
            Login();
        }
        else
        {
            // A device with no player signs in to the platform game service first: a player linked to its account is
            // moved to the device, which then logs in as that player; else the new account is created with the link.
            SocialServiceManager.PlatformGameService.Authenticate(StartNewPlayer, Login, false);
        }
    }

    /// <summary>
    /// A player logs in and goes Home, signing in again first where the login says the player is linked, so that
    /// the link shows (an unlinked player stays unlinked).
    /// </summary>
    private void Login()
    {
        Model.Instance.Login(() =>
        {
            if (!Model.Instance.D.DataLinkService.IsPersonDataLinked(SocialServiceManager.PlatformGameService.ServiceType))
            {
                Game.Instance.ChangeScene(SceneName.Home);
            }
            else
            {
                SocialServiceManager.PlatformGameService.Authenticate(() => Game.Instance.ChangeScene(SceneName.Home), null, false);
            }
        });
    }

    private void StartNewPlayer()
    {
        if (Model.Instance.TutorialModel.Progress == TutorialModel.ProgressEnum.InputPlayerInfo)
        {
            // The battle tutorial is over but the name was never registered: the title makes way, so that the
            // registration stands on the root as it does after the battle.
            UISceneManager.Instance.RemoveUntilRoot();
            RegisterUI.Show();
        }
        else
        {
            TermsCtrl.Show(TermsCtrl.Mode.Agreement, DownloadAndStartTutorial, () =>
            {
                isStarted = false;
                tapToStart.SetActive(true);
                loading.SetActive(false);
            });
        }
    }

    /// <summary>The back key on the title asks whether to leave the game, as on Home.</summary>
    public override void OnBackKey()
    {
        ShowQuitApplicationDialog();
    }

    private bool IsReady { get { return isMasterReady && isPredownloaded; } }

    private void Setup()
    {
        tapToStart.SetActive(false);
        loading.SetActive(true);
        if (!SoundManager.Instance.IsPlayBGM("Play_BGM_TITLE"))
        {
            SoundManager.Instance.PlayBGM("Play_BGM_TITLE");
        }

        Model.Instance.InitConnection();
        SocialServiceManager.Initialize();
        Model.Instance.PrepareMasterData(() =>
        {
            isMasterReady = true;
            OnDataProgress();
        }, () =>
        {
            isPredownloaded = true;
            OnDataProgress();
        });
    }

    private void OnDataProgress()
    {
        if (IsReady)
        {
            loading.SetActive(false);
            tapToStart.SetActive(true);
        }
    }

    /// <summary>The platform's bundles that are not yet downloaded are fetched behind the story screen first.</summary>
    private void DownloadAndStartTutorial()
    {
        var bundles = Model.Instance.D.AssetBundle.GetByPlatform(BundleUrlManager.AbPlatformType);
        var fileList = ResourceManager.CleanupDownloadList(bundles.Select(b => b.filename).ToArray());
        if (fileList.Count > 0)
        {
            // The story screen also closes when a failed download reboots: only a finished download goes on.
            LoadingStoryScreen.Show(fileList, () =>
            {
                if (ResourceManager.CleanupDownloadList(fileList).Count == 0)
                {
                    StartBattleTutorial();
                }
            });
        }
        else
        {
            StartBattleTutorial();
        }
    }

    /// <summary>As before every battle, the battle's loading screen gets its background before the scene changes.</summary>
    private void StartBattleTutorial()
    {
        Model.Instance.TutorialModel.Progress = TutorialModel.ProgressEnum.BattleTutorial;
        LoadTextureHelper.Load(WarBackground, () =>
        {
            LoadingScreen.BackgroundImage = ResourceManager.Get<Texture2D>(WarBackground, CategoryEnum.Opening);
            Game.Instance.ChangeScene(SceneName.Battle);
        });
    }

    private const string WarBackground = "ui-background.unity3d|bg-window-war";
}

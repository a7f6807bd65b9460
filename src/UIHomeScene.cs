/*
 * Root UI node of the home scene. Awake sets it up according to whether the home is the player's
 * own: another player's home gets a back button and explore bar, while the own home gets the
 * resources UI. OnActive releases objects of other categories. Back key handling routes to home
 * events, leaving another home, building moves, effects or the quit dialog.
 */
using UnityEngine;
using System;
using Home;
using AtlasManager;
using Daughters;

public class UIHomeScene : UISceneNode, ISleeper
{    
    private GameObject otherHomeExploreBar; 
    public static readonly string HomeName = "Home";
    public override string Name
    {
        get { return HomeName; }
    }

    private WindowBackCtrl BackButton;
    protected override void Awake()
    {
        base.Awake();

        if(!HomeCtrl.Instance.IsMyHome)
        {
            this.Attributes = UISceneAttributes.ButtonBack;
            // Closing goes through OnButtonBackClicked, which returns to the player's own home.
            buttonCloseOverride = OnButtonBackClicked;    

            otherHomeExploreBar = ResourceManager.Spawn("Prefabs/SceneHome/UI/OtherHomeExploreBar", NGUIToolsAOE.GetUIRoot().transform, CategoryEnum.Default,true);
            // Created hidden here, and shown in Start with the other city's person data.
            otherHomeExploreBar.SetActive(false);
        }
        else
        {
            this.Attributes = UISceneAttributes.ResourcesUI;
        }

        UISceneManager.Instance.Root = this;
        if(UISceneManager.Instance.ResourcesUI  != null)
        {
            UISceneManager.Instance.ResourcesUI.SetEnable(false, false);
            // SetEnable disables the resources UI now, and the handler disables it again each time
            // it finishes showing, so it stays off on this scene.
            UISceneManager.Instance.ResourcesUI.onFinishShowing += DisableResourcesUI;
        }
    }

    private void DisableResourcesUI()
    {
        // A destroyed Unity object compares equal to null, so once this scene is gone the handler
        // unsubscribes itself instead of touching the resources UI.
        if (this == null)
        {
            UISceneManager.Instance.ResourcesUI.onFinishShowing -= DisableResourcesUI;
            return;
        }
        UISceneManager.Instance.ResourcesUI.SetEnable(false, false);
    }

    void Start()
    {
        if (!HomeCtrl.Instance.IsMyHome)
        {
            otherHomeExploreBar.SetActive(true);
            DataModel.IOtherCity otherCity = HomeCtrl.Instance.OtherCity;
            otherHomeExploreBar.GetComponent<OtherHomeExploreBar>().Show(otherCity.Person.MainCivilizationID, otherCity.Person.Age, otherCity.Person.Name, otherCity.Person.Level);
          
            GameObject backButton = ResourceManager.Spawn("Prefabs/Common/UI/windowBack", NGUIToolsAOE.GetUIRoot().transform, CategoryEnum.Default, true);
            BackButton = backButton.GetComponent<WindowBackCtrl>();
            BackButton.SetButtonEvent(new EventDelegate.Callback(OnButtonBackClicked));
            BackButton.Initialize(this);
            BackButton.ChangeIcon(false);
       
        }
    }

    public void OnButtonBackClicked()
    {
        if (otherHomeExploreBar != null)
        {
            UISceneManager.Instance.ResourcesUI.RemoveHeader(true);
            // Clearing the field makes a repeated back click skip the header removal and only call
            // ChangeMyHome.
            otherHomeExploreBar = null;
        }
       
        HomeCtrl.Instance.ChangeMyHome();
    }


    protected override void OnActive()
    {
        base.OnActive();

        // 所持物を終わったら通信を行うので、シーン転移直後に解放
        ResourceManager.KillByCategory(CategoryEnum.Technology | CategoryEnum.Deck | CategoryEnum.Alliance | CategoryEnum.Objective 
                                    | CategoryEnum.Civilization | CategoryEnum.Reward | CategoryEnum.BattleResult | CategoryEnum.Friend 
                                    | CategoryEnum.Information | CategoryEnum.SecretBox | CategoryEnum.Item | CategoryEnum.PreBattle 
                                    | CategoryEnum.Shop | CategoryEnum.LoginBonus 
                                    | CategoryEnum.Option | CategoryEnum.Help);
        // Pool cleanup, garbage collection and asset unloading follow the kill so the released
        // objects can be freed. Home and Common are not in the mask above.
        ResourceManager.CleanupPool();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        if (Model.Instance.D.PlayerService.IsTutorialClear)
        {
            UISceneManager.Instance.ResourcesUI.CheckCivilizationEffect();
        }
    }

    public void WakeUp()
    {
        // Finds the controller by object name, so the home controller object must keep the name
        // "Ctrl (Home)".
        GameObject.Find("Ctrl (Home)").GetComponent<HomeCtrl>().WakeUp();
    }

    public void Sleep()
    {
        GameObject.Find("Ctrl (Home)").GetComponent<HomeCtrl>().Sleep();
    }

    public override void OnBackKey ()
    {
        // The back key does nothing during the home start event. The checks then move from another
        // player's home, to a building move, to age and civilization effects, and only on plain
        // home status to the quit dialog.
        if(HomeCtrl.Instance.CurrentStatus == HomeCtrl.Status.StartHomeEvent)
        {
            return;
        }

        if(!HomeCtrl.Instance.IsMyHome)
        {
            OnButtonBackClicked();
            return;
        }

        if (HomeCtrl.Instance.CurrentStatus == HomeCtrl.Status.MoveBuilding)
        {
            HomeCtrl.Instance.ObjManager.GetMoveTargetObject().GetComponent<BuildingObject>().YesNoUI.OnNoButton();
            return;
        }

        if (AgeAdvancedEffect.Instance != null)
        {
            AgeAdvancedEffect.Instance.OnClick();
        }
        else if (CivilizationUnlockEffect.Instance != null)
        {
            CivilizationUnlockEffect.Instance.OnClick();
        }
        else if (HomeCtrl.Instance.CurrentStatus == HomeCtrl.Status.Home)
        {
            ShowQuitApplicationDialog();
        }
    }

    public override object GetTarget()
    {
        return HomeTopUI.Instance.BuildingListButton;
    }

}

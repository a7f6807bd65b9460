/*
 * Shows the tutorial completion dialog with its rewards, an animated title effect and a localized
 * unlock sentence. Show first runs PreloadCommand behind the loading indicator. That command ends
 * the tutorial on the model, stores the returned rewards, and waits for a hero thumbnail atlas and
 * the title effect prefab. Only then is the screen added and Setup given those rewards. OnActive
 * plays the effect that Setup spawned. A click or the back key closes the dialog when the scene
 * manager is idle, OnHidden restores the home UI, and OnDestroy frees everything loaded in the
 * Tutorial category.
 */
using DataModel;
using Sisters;
using System.Collections.Generic;
using UnityEngine;
using Daughters;

public class TutorialClearScreen : UISceneNode
{
    [SerializeField]
    GameObject titlePosition;
    [SerializeField]
    GameObject[] rewards;
    [SerializeField]
    UISprite[] rewardSprites;
    [SerializeField]
    UILabel[] rewardNumLabels;
    [SerializeField]
    UILabel unlockStringLabel;
    [SerializeField]
    UIPanel panel;
    [SerializeField]
    BoxCollider collider;

    GameObject titleEffectGO = null;
    EffectBase titleEffect = null;

    #region UISceneNode

    public override string Name
    {
        get
        {
            return "TutorialClearScreen";
        }
    }

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.StrongDialog;
        }
    }

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Releases every resource in the Tutorial category, including the spawned title effect.
    /// </summary>
    void OnDestroy()
    {
        ResourceManager.KillByCategory(Daughters.CategoryEnum.Tutorial);
    }

    #endregion

    private const string TitleLabelName = "Label_title";
    private const string TitleShadowLabelName = "Label_title_white";
    /// <summary>
    /// Show this screen
    /// </summary>
    public static void Show()
    {
        var command = new PreloadCommand();
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(
            command: command,
            completedCallback: () =>
            {
                UISceneManager.Instance.AddScreen(
                     path: "Prefabs/Startup/TutorialClearScreen",
                     transition: new TransitionDialog(),
                     categoryEnum: CategoryEnum.Tutorial,
                     created: obj =>
                    {
                        var instance = obj.GetComponent<TutorialClearScreen>();
                        instance.Setup(command.rewards);
                    });
            },
            hideTutorial: true);
    }

    /// <summary>
    /// Loading Command. Reserve assets required to display the screen.
    /// </summary>
    private class PreloadCommand : ILoadingIndicatorCommand
    {
        public IList<ITutorialReward>           rewards;// Assigned when the tutorial end result arrives.

        /// <summary>
        /// Completion counters: required counts steps started and count counts steps finished.
        /// isDone holds when the two match.
        /// </summary>
        int     count       = 0;
        int     required    = 0;

        public bool isDone
        {
            get { return required == count; }
        }

        public void Process()
        {
            // Counting the EndTutorial step before the call keeps isDone false until its callback
            // has run and registered the loads it needs.
            ++required;
            Model.Instance.TutorialModel.EndTutorial
            (   rewards =>
                {
                    this.rewards = rewards;
                    foreach (var reward in rewards)
                    {
                        if (reward.IsHero == true)
                        {
                            // One thumbnail load covers all hero rewards, so the loop stops at the
                            // first hero.
                            ++required;
                            LoadThumbnailHelper.Load(
                                    () =>
                                    {
                                        ++count;
                                    });
                            break;
                        }
                    }

                    // The effect is loaded only when it is not already held. Otherwise no extra
                    // step is counted.
                    if (ResourceManager.ReserveIfContains( "Effects/Battle/bt009/bt009_prefab" ) == false)
                    {
                        ++required;
                        ResourceManager.AddLoadRequest(pathName:"Effects/Battle/bt009/bt009_prefab",
                                                       priority:PriorityEnum.Asynchronous,
                                                       spawnLifeTime: LifeTimeEnum.OnLevelChange,
                                                       completed:
                            (type, name) =>
                            {
                                ++count;
                            });
                    }

                    // Finishes the EndTutorial step. Trace: one hero and an uncached effect give
                    // required = 3, which count reaches once this line, the thumbnail load and the
                    // effect load have each added 1.
                    ++count;
                });
        }
    }

    /// <summary>
    /// When clicked the anywhere, close this page.
    /// </summary>
    public override void OnBackKey()
    {
        OnClick();
    }

    public void OnClick()
    {
        // Ignored during scene transitions and when the current screen is the root, so this click
        // never removes the root screen.
        if (UISceneManager.Instance.State != UISceneManager.StateEnum.Idle ||
            UISceneManager.Instance.Current == UISceneManager.Instance.Root)
        {
            return;
        }
        UISceneManager.Instance.RemoveScreen(false);
    }

    protected override void OnActive()
    {
        base.OnActive();
        // Wraps the effect object that Setup spawned and plays its animation by name.
        titleEffect = new AlreadyExistEffect(titleEffectGO);
        titleEffect.Play("bt009_anim");
        SoundManager.Instance.PlaySE("Play_SE_TUTORIAL_FINISH", null);
    }

    /// <summary>
    /// Re-enables the home picking, top buttons and header buttons for the time after the dialog
    /// closes; the top UI counts the soldiers that the tutorial's end put in the pool.
    /// </summary>
    protected override void OnHidden()
    {
        base.OnHidden();
        Home.HomeCtrl.Instance.IsPickObjectEnable = true;

        HomeTopUI.ButtonEnable(true);
        if (HomeTopUI.Instance != null)
        {
            HomeTopUI.Instance.UpdateShowStateIconBadge();
            HomeTopUI.Instance.ShowGuideObjective();
            HomeTopUI.Instance.RefreshSoldierNum();
        }

        var headerUI = UISceneManager.Instance.ResourcesUI;
        headerUI.MenuButton.isEnabled = true;
        headerUI.CivButton.isEnabled = true;
    }

    void Setup( IList<ITutorialReward> rewardList )
    {
        // rewards, rewardSprites and rewardNumLabels are parallel per slot. Rewards beyond the
        // number of slots are not shown, and unused slots are hidden.
        for (int i = 0; i < rewards.Length; ++i)
        {
            if (i < rewardList.Count)
            {
                rewards[i].SetActive(true);
                if (rewardList[i].IsHero)
                {
                    // Only hero rewards take their atlas from the thumbnails preloaded by
                    // PreloadCommand. Other rewards keep the sprite's existing atlas.
                    rewardSprites[i].atlas = LoadThumbnailHelper.Get(rewardList[i].SpriteName, Daughters.CategoryEnum.Tutorial);
                }
                rewardSprites[i].spriteName = rewardList[i].SpriteName;
                rewardNumLabels[i].text = rewardList[i].Num.ToString();
            }
            else
            {
                rewards[i].SetActive(false);
            }
        }

        //報酬の数をもとに解放報酬文を生成
        var unlockFormat = DMUtility.GetDicMappedString("TUTORIAL_CLEAR_UNLOCKED");
        // The count is the full reward list, including rewards that have no slot.
        var unlockText = string.Format(unlockFormat, rewardList.Count);
        unlockStringLabel.text = unlockText;

        titleEffectGO = null;
        titleEffectGO = ResourceManager.Spawn(
                "Effects/Battle/bt009/bt009_prefab",
                titlePosition.transform,
                Daughters.CategoryEnum.Tutorial,
                false);
        // Modify font type and localized title.
        foreach (var label in titleEffectGO.GetComponentsInChildren<UILabel>(true))
        {
            if (label.name == TitleLabelName || label.name == TitleShadowLabelName)
            {
                // Components are added only when missing, so a reused effect instance does not
                // receive them twice.
                if (label.GetComponent<UILabelAOE>() == null)
                {
                    var aoe = label.gameObject.AddComponent<UILabelAOE>();
                    aoe.useDLFont = true;
                    aoe.FontSize = UILabelAOE.FontSizeType.BattleLarge;
                }
                if (label.GetComponent<UILocalizeAOE>() == null)
                {
                    var aoe = label.gameObject.AddComponent<UILocalizeAOE>();
                    aoe.Key = "TUTORIAL_CLEAR_TITLE";
                }
            }
        }

        // Zeroed after the labels are adjusted, so the effect sits exactly at titlePosition.
        titleEffectGO.transform.localPosition = Vector3.zero;

        // The collider is sized to the panel window so that clicks anywhere on it are caught.
        collider.size = panel.GetWindowSize();

        // Badge counts are refreshed from the news and reward services now that the tutorial has
        // ended.
        LeftBadgesUpdate.Instance.infoBadge.Value = Model.Instance.D.NewsService.UnreadInformationCount;
        LeftBadgesUpdate.Instance.rewardBadge.Value =
            Model.Instance.D.RewardService.GetCountNotOpenedList();

        HomeTopUI.Instance.SetSecretBoxSpecialIcon();
    }
}

/*
 * Fills a detail screen for a single objective with its name, description, an optional progress
 * figure and a fixed set of reward slots. SetUp walks the slots across four parallel serialized
 * arrays. It fills one slot per reward, picking a sprite atlas by the reward's element type, hides
 * the remaining slots and then re-lays out the grid. The reward button appears only for achieved
 * objectives and opens the reward list. The back key first closes a held item balloon, if there is
 * one, before the normal close.
 */
using DataModel;
using Sisters;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveDetails : UISceneNode
{
    [SerializeField]
    private UILabel title;
    [SerializeField]
    private UILabel description;
    [SerializeField]
    private UILabel progress;
    [SerializeField]
    private GameObject[] goRewards;
    [SerializeField]
    private UISprite[] spriteRewards;
    [SerializeField]
    private UILabel[] labelRewards;
    [SerializeField]
    private UIButtonAOE[] buttonRewards;
    [SerializeField]
    private UISmartGrid grid;
    [SerializeField]
    private UIButtonAOE rewardButton;
    [SerializeField]
    private UIWidget baseDepth;

    private ItemBalloon currentBalloon;
    // 提示吹き出しのオフセット
    private readonly Vector3 balloonOffset = new Vector3(0.0f, 48.0f + 4.0f, 0.0f);
    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public override string Name
    {
        get
        {
            return "OBJECTIVE_MAIN_TITLE";
        }
    }

    /// <summary>
    /// Gets the attributes.
    /// </summary>
    /// <value>The attributes.</value>
    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.ButtonClose |
                   UISceneAttributes.ResourcesUI |
                   UISceneAttributes.WeakHeader |
                   UISceneAttributes.WeakFrame;
        }
    }

    /// <summary>
    /// Sets up the objective details.
    /// </summary>
    public void SetUp(PersonObjective objective)
    {
        title.text = objective.Objective.Name;
        description.text = objective.Objective.Description;
        // For example ProgressValue 3 and Criterion 10 show "3 / 10"; when IsVisibleProgress is
        // false the label is hidden rather than emptied.
        progress.text = string.Format("{0} / {1}", objective.ProgressValue, objective.Criterion);
        progress.gameObject.SetActive(objective.IsVisibleProgress);
        // goRewards sets the slot count, so spriteRewards, labelRewards and buttonRewards must be
        // at least as long; rewards beyond that count are not shown.
        for (int i = 0; i < goRewards.Length; ++i)
        {
            // Copied on each pass so every lambda captures its own slot index instead of the
            // shared loop variable.
            int index = i;
            buttonRewards[i].buttonEvent.onClick.Remove(new EventDelegate(() => OnRewardCellClick(spriteRewards[index], objective.ObjectiveReward[index])));
            if (i < objective.ObjectiveReward.Count)
            {
                IObjectiveRewardPack obj = objective.ObjectiveReward[i];
                // A type not listed here throws, which stops SetUp partway with the earlier slots
                // already filled.
                switch ((GameElementType)obj.GameElementType)
                {
                    case GameElementType.food:
                    case GameElementType.gold:
                    case GameElementType.wood:
                    case GameElementType.stone:
                    case GameElementType.social_point:
                    case GameElementType.money:
                    case GameElementType.civilization_point:
                    case GameElementType.item:
                    case GameElementType.alliance_point:
                    case GameElementType.shop_pack:
                    case GameElementType.person_title:
                    {
                        spriteRewards[i].atlas = LoadAtlasHelper.Get("Prefabs/Atlas/ui-ItemAtlas", Daughters.CategoryEnum.Objective);
                        break;
                    }
                    case GameElementType.hero:
                    {
                        // Hero rewards draw from the thumbnail atlas keyed by the reward graphic,
                        // buildings and emblems from their own atlases once loaded, all other types
                        // from the shared item atlas.
                        spriteRewards[i].atlas = LoadThumbnailHelper.Get(obj.Graphic, Daughters.CategoryEnum.Objective);
                        break;
                    }
                    case GameElementType.building:
                    {
                        string path = DMUtility.GetRewardBuildingBundlePath(obj.ElementMId);
                        // The building atlas is assigned only when its load callback runs, so
                        // until then the slot keeps whatever atlas it had.
                        LoadAtlasHelper.Load(path, () => spriteRewards[index].atlas = LoadAtlasHelper.Get(path, Daughters.CategoryEnum.Objective));
                        break;
                    }
                    case GameElementType.alliance_emblem:
                    {
                        LoadAtlasHelper.Load("Prefabs/Atlas/ui-EmblemAtlas", () => spriteRewards[index].atlas = LoadAtlasHelper.Get("Prefabs/Atlas/ui-EmblemAtlas", Daughters.CategoryEnum.Objective));
                        break;
                    }
                    default:
                        throw new UnityException("unhandled game element type in objective rewards");
                }
                // Sprite name and amount are set at once for every type, even when the atlas is
                // assigned later by a callback.
                spriteRewards[i].spriteName = obj.Graphic;
                labelRewards[i].text        = obj.Amount.ToString();
                goRewards[i].SetActive(true);

                buttonRewards[i].buttonEvent.onClick.Add(new EventDelegate(() => OnRewardCellClick(spriteRewards[index], objective.ObjectiveReward[index])));
            }
            else
            {
                // Slots past the reward count are hidden; the grid is repositioned after the loop
                // to account for the changed visibility.
                goRewards[i].SetActive(false);
            }
        }
        grid.Reposition();

        // The reward button is shown only for an achieved objective and hidden otherwise.
        rewardButton.gameObject.SetActive(objective.IsAchieved);
    }

    /// <summary>
    /// Raises the reward button click event.
    /// </summary>
    public void OnRewardButtonClick()
    {
        RewardList.Show();
    }

    /// <summary>
    /// Called when the reward cell clicked.
    /// </summary>
    public void OnRewardCellClick(UISprite parent, IObjectiveRewardPack reward)
    {
    }

    /// <summary>
    /// Raises the back key event.
    /// </summary>
    public override void OnBackKey()
    {
        // A back press that closes a balloon is consumed and leaves the screen open; only the next
        // press reaches the normal close.
        if (CloseBalloon())
        {
            return;
        }
        base.OnBackKey();
    }
    
    // ---------------------------------------------------------------
    // 内部実装
    // ---------------------------------------------------------------
    private bool CloseBalloon()
    {
        // Returns true only when a balloon was held, clearing the reference so a second call
        // returns false.
        if (null != currentBalloon)
        {
            currentBalloon.Close();
            currentBalloon = null;
            return true;
        }
        return false;
    }
}

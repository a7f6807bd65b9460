/*
 * Renders one reward entry in the reward list and forwards taps on unclaimed entries to the owning
 * RewardList. Setup copies name, description and amount, and chooses which label and timer parts
 * to show from the list's mode. It picks the icon atlas from the reward's element type; hero and
 * building atlases are loaded asynchronously before the sprite is assigned. Setup then starts a
 * coroutine that repositions the grid after the next fixed update. OnClick acts only in Unclaimed
 * mode and passes the stored reward ID to RewardList.ReceiveReward.
 */
using System.Collections.Generic;
using System.Collections;
using DataModel;
using Sisters;
using UnityEngine;
using Daughters;

/// <summary>
/// Reward cell.
/// </summary>
public class RewardCell : MonoBehaviour
{
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel count;
    [SerializeField]
    private UILabel description;
    [SerializeField]
    private UILabel claimUnclaimed;
    [SerializeField]
    private UILabel timeField;
    [SerializeField]
    private GameObject timerIcon;
    [SerializeField]
    private GameObject expires;
    [SerializeField]
    private GameObject received;
    [SerializeField]
    private UIAtlas itemAtlas;
    [SerializeField]
    private UIAtlas emblemAtlas;
    [SerializeField]
    private UIWidget widget; // depthプロパティ取得用.
    [SerializeField]
    private UISmartGrid grid;

    /// <summary>
    /// The owning list, used both to read the current mode and to claim this reward on tap.
    /// </summary>
    private RewardList list;
    /// <summary>
    /// Only the ID is kept from the datum, so a tap claims by ID, not by object.
    /// </summary>
    private long dataId;

    // NGUIの反映タイミングに合わせてグリッド再設置するため、SmartGridのGridUpdateは使用しない

    public UIWidget ThisWidget { get { return this.widget; } }

    /// <summary>
    /// Groups element types by the atlas their icon comes from. NA leaves the icon as it was.
    /// </summary>
    private enum GameElementAtlas
    {
        Item,
        Building,
        Emblem,
        Hero,
        NA
    }
    
    /// <summary>
    /// Setup the specified list and datum.
    /// </summary>
    /// <param name="list">List.</param>
    /// <param name="datum">Datum.</param>
    public void Setup(RewardList list, IRewardElement datum)
    {
        this.list = list;
        this.dataId = datum.ID;
        this.nameLabel.text = datum.Name;
        this.description.text = datum.Description;

        // 未受け取りタブでは未受け取りラベル、それ以外ではdescriptionラベルを表示
        if (this.list.mode == RewardList.Mode.Log || datum.IsPossibleToClaime)
        {
            // Reached in the Log tab, or when the reward can still be claimed. Only an unclaimable
            // entry in the Unclaimed tab shows the claimUnclaimed label instead.
            this.description.gameObject.SetActive(true);
            this.claimUnclaimed.gameObject.SetActive(false);
        }
        else 
        {
            this.description.gameObject.SetActive(false);
            this.claimUnclaimed.gameObject.SetActive(true);
        }

        switch (GetSpriteAtlas(datum.GameElementType))
        {
            case GameElementAtlas.Item:
                icon.atlas = itemAtlas;
                icon.spriteName = datum.Graphic;
                break;

            case GameElementAtlas.Hero:
                // The atlas and sprite are assigned only inside the load callback, so the icon
                // keeps its previous look until the thumbnail atlas is ready.
                LoadThumbnailHelper.Load(() =>
                {
                    icon.atlas = LoadThumbnailHelper.Get(datum.Graphic, CategoryEnum.Reward);
                    icon.spriteName = datum.Graphic;
                });
                break;
            
            case GameElementAtlas.Emblem:
                icon.atlas = emblemAtlas;
                icon.spriteName = datum.Graphic;
                break;

            case GameElementAtlas.Building:
                // The bundle path is derived from the reward's ElementId, and the loaded atlas is
                // fetched under the Reward category.
                var bundlePath = DMUtility.GetRewardBuildingBundlePath(datum.ElementId);
                LoadAtlasHelper.Load(bundlePath, () =>
                {
                    icon.atlas = LoadAtlasHelper.Get(bundlePath, CategoryEnum.Reward);
                    icon.spriteName = datum.Graphic;
                });

                break;
                
            // Reached for NA, leaving the icon untouched.
            default:
                break;
        }

        // For an Amount of 300, the label reads "x 300".
        this.count.text = "x " + datum.Amount;

        if (this.list.mode == RewardList.Mode.Unclaimed)
        {
            // Rewards without a deadline hide the timer and expiry marks and clear the time text.
            // Others show a countdown formatted from Period.
            if (datum.IsIndefinitePeriod)
            {
                this.timerIcon.SetActive(false);
                this.expires.SetActive(false);
                this.timeField.text = string.Empty;
            }
            else
            {
                this.timerIcon.SetActive(true);
                this.expires.SetActive(true);
                this.timeField.text = TimeFormat.RemainTime(datum.Period);
            }

            // Unclaimed entries never show the received mark.
            this.received.SetActive(false);
        }
        else 
        {
            // Log entries reuse timeField to show the received time as a local date-time rather
            // than a countdown.
            this.timerIcon.SetActive(true);
            this.expires.SetActive(false);
            this.received.SetActive(true);
            this.timeField.text = new LocalDateTime(datum.ReceivedTime).ToString();
        }
        
        // Repositioning is deferred rather than done here, in line with the note above about NGUI
        // timing.
        Game.Instance.Launcher.Launch(WaitReposition());
    }

    private void OnClick()
    {
        // Taps in the Log tab or with mode None do nothing.
        if (this.list.mode != RewardList.Mode.Unclaimed)
        {
            return;
        }

        this.list.ReceiveReward(this.dataId);
    }

    private GameElementAtlas GetSpriteAtlas(GameElementType elementType)
    {
        switch (elementType)
        {
            // Resource currencies, items, shop packs, alliance points and person titles all share
            // the item atlas.
            case GameElementType.food:
            case GameElementType.gold: 
            case GameElementType.wood:
            case GameElementType.stone:
            case GameElementType.social_point:
            case GameElementType.money:            
            case GameElementType.civilization_point:
            case GameElementType.item:
                return GameElementAtlas.Item;
            
            case GameElementType.building:
                return GameElementAtlas.Building;

            case GameElementType.hero:
                return GameElementAtlas.Hero;
            
            case GameElementType.shop_pack:
                return GameElementAtlas.Item;

            case GameElementType.alliance_emblem:
                return GameElementAtlas.Emblem;

            case GameElementType.alliance_point:
            case GameElementType.person_title:
                return GameElementAtlas.Item;

            // Unlisted types log a warning and map to NA, so Setup leaves the icon unchanged.
            default:
                Debug.LogWarning("unmapped sprite/atlas requested");
                return GameElementAtlas.NA;
        }
    }

    private IEnumerator WaitReposition()
    {
        // Waits one fixed update so the grid lays out cells after NGUI has applied their new
        // content.
        yield return new WaitForFixedUpdate();
        this.grid.Reposition();
    }
}

/*
 * Shows one item icon cell on the enhance screen, either as a list item with a count label or as a
 * selected slot with the count hidden. Init first resets the cell through Clear and fixes which of
 * the two modes it is in, so it must run before Setup, which branches on that mode to fill the
 * sprite from the item master and the count. For a filled selected slot, PlayMove slides the icon
 * to a target and dims it through the IconAlpha shader property. It then restores the atlas from
 * Setup, fades the icon out and calls the finish callback. Clear stops a running move and puts the
 * icon back at its local origin.
 */
using UnityEngine;
using System;
using Sisters;
using DataModel;

public class HeroEnhantItemCtrl : MonoBehaviour
{
    private GoTweenFlow goTweenFlow;

    // 合成選択アイテムのアイコン表示最大数
    public const int ITEM_LIMIT = 99;

    [SerializeField] 
    private float duration = 0.3f;

    [SerializeField]
    private float delay = 0.4f;

    [SerializeField]
    private float iconAlphaDuration = 0.3f;

    [SerializeField]
    private float alphaDuration = 0.4f;

    [SerializeField]
    private UIButtonAOE button;

    [SerializeField]
    private UISprite itemIcon;

    [SerializeField]
    private UILabel itemCountLabel;

    [SerializeField]
    private UISprite itemCountBGIcon;

    /// <summary>
    /// Only Init and Clear set this, and it decides which branch Setup and PlayMove take.
    /// </summary>
    public bool IsSelectedItem { private set; get; }

    public int ItemIndex { set; get; }

    public int ItemMID { set; get; }

    public int ItemCount { set; get; }

    public Action<HeroEnhantItemCtrl> OnItemClick;

    private UIAtlas itemAtlas;

    /// <summary>
    /// Clear runs first and zeroes ItemCount, so the label shows "0" until Setup supplies the real
    /// count.
    /// </summary>
    public void Init(int itemIndex, bool isSelectedItem, Action<HeroEnhantItemCtrl> onItemClick)
    {
        Clear();
        this.ItemIndex = itemIndex;
        this.IsSelectedItem = isSelectedItem;
        itemCountLabel.text = GetItemCountText(ItemCount); 

        itemIcon.spriteName = null;
        itemIcon.alpha = 1.0f;
        if (isSelectedItem)
        {
            itemCountBGIcon.gameObject.SetActive(false);
            itemCountLabel.gameObject.SetActive(false);
            itemCountLabel.enabled = false;
            button.buttonEvent.enabled = false;
            button.SetBrightnessImmediate(false);
        }
        else
        {
            button.buttonEvent.enabled = true;
            button.SetBrightnessImmediate(true);    
        }
        this.OnItemClick = onItemClick;        
    }

    /// <summary>
    /// In a selected slot a zero count blanks the icon and disables the button, and any other count
    /// shows the item graphic. In a list item the count label is always refreshed.
    /// </summary>
    public void Setup(int itemMID = 0, int itemCount = 0, UIAtlas atlas = null)
    {
        this.ItemMID = itemMID;
        itemAtlas = atlas;
        if (IsSelectedItem)
        {
            // The master lookup happens before the count check but is only read in the nonzero
            // branch.
            Sisters.ItemMaster item = DataModelImplements.G.itemMRepos.GetItemMaster(itemMID);
            if (itemCount == 0)
            {
                itemIcon.atlas = null;
                itemIcon.spriteName = null;
                button.isEnabled = false;
                button.SetBrightnessImmediate(false);
            }
            else
            {
                itemIcon.atlas = atlas;
                itemIcon.spriteName = item.Graphic;
                button.isEnabled = true;
                button.SetBrightnessImmediate(true);
            }
            this.ItemCount = itemCount;
        }
        else
        {
            this.ItemCount = itemCount;
            Sisters.ItemMaster item = DataModelImplements.G.itemMRepos.GetItemMaster(itemMID);         
            itemIcon.atlas = atlas;
            itemIcon.spriteName = item.Graphic;
            itemCountLabel.text = GetItemCountText(ItemCount);
        }
    }

    public void PlayMove(Vector3 toPosition, UIAtlas whiteItemAtlas, int index, Action finishedCallBack)
    {
        // Nothing runs for an empty or unselected cell, so finishedCallBack is never called in
        // that case.
        if (IsSelectedItem && ItemCount > 0)
        {
            // Icons are staggered by their index, e.g. with the default 0.4 and index 2 the start
            // is 0.4*2+0.4 = 1.2 seconds.
            var delay = this.delay * index + this.delay;
            // The white atlas is shown only while moving; the completion handler swaps back to the
            // atlas stored by Setup.
            itemIcon.atlas = whiteItemAtlas;
            IconAlpha = 1;

            // Tweenの生成
            GoTweenFlow itemAlpha = new GoTweenFlow();
            goTweenFlow = new GoTweenFlow();
            goTweenFlow.autoRemoveOnComplete = true;

            goTweenFlow.insert(delay, 
                       
                        //　小分類Icon位置,
                        new GoTween(itemIcon.transform, duration, new GoTweenConfig().position(toPosition, false).onBegin(w =>
                            {
                                button.SetBrightnessImmediate(false);
                            })));

            // アイコンを50%暗くする
            goTweenFlow.insert(delay,
                               new GoTween(this, iconAlphaDuration, new GoTweenConfig().floatProp("IconAlpha", 0.5f)));

            // 決められたアイコンに戻す
            goTweenFlow.setOnCompleteHandler(tween =>
            {
                itemIcon.atlas = itemAtlas;
                itemAlpha.autoRemoveOnComplete = true;
                // The fade waits for the field delay (not the staggered local), then takes alpha
                // to 0 over alphaDuration.
                itemAlpha.insert(this.delay, new GoTween(itemIcon, alphaDuration, new GoTweenConfig().floatProp("alpha", 0.0f)));
                itemAlpha.setOnCompleteHandler(tw =>
                {
                    if (finishedCallBack != null)
                    {
                        finishedCallBack();
                    }
                });
                itemAlpha.play();
            });

            // 実行 
            goTweenFlow.play();
        }
    }

    /// <summary>
    /// The getter always returns 0. The setter writes the value to the material's "_Progress"
    /// float, and only when the icon has a draw call.
    /// </summary>
    public float IconAlpha
    {
        get
        {
            return 0;
        }

        set
        {
            if(itemIcon.drawCall !=null)
            {
                itemIcon.drawCall.dynamicMaterial.SetFloat("_Progress", value);
            }
        }

    }

    /// <summary>
    /// Destroys only the move flow, restores the count widgets that selected mode hides, and moves
    /// the icon back to its local origin after PlayMove.
    /// </summary>
    public void Clear()
    {
        if (this.goTweenFlow != null)
        {
            this.goTweenFlow.destroy();
            this.goTweenFlow = null;
        }

        itemIcon.spriteName = null;
        itemCountBGIcon.gameObject.SetActive(true);
        itemCountLabel.gameObject.SetActive(true);
        itemCountLabel.enabled = true;

        IsSelectedItem = false;
        ItemIndex = 0;
        ItemMID = 0;
        ItemCount = 0;
        itemIcon.transform.localPosition = Vector3.zero;
        itemAtlas = null;
    }

    // アイテムアイコンのボタンを押下した時の処理
    public void OnCellClick()
    {
        if (OnItemClick != null)
        {
            OnItemClick(this);
        }
    }

    // アイテム表示数取得
    private string GetItemCountText(int itemCount)
    {
        // For example, 99 gives "99" and 150 gives "99+".
        if(itemCount <= ITEM_LIMIT)
        {
            return itemCount.ToString();
        }
        else
        {
            return ITEM_LIMIT.ToString() + "+";
        }
    }
}

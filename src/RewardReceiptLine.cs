/*
 * One row of the reward receipt list, showing either a warning text with the reward contents
 * hidden, or a reward's icon, name and "x amount" label. The row height and content offset are
 * chosen from the rendered height of the name, so names that wrap get a taller row. The icon comes
 * from one of four sources picked by the reward's element type, two of them filled in from load
 * callbacks.
 */
using DataModel;
using Sisters;
using UnityEngine;

public class RewardReceiptLine : MonoBehaviour
{
    public UIWidget ThisWidget
    {
        get
        {
            return this.widget;
        }
    }
    
    public void SetupWarningText()
    {
        // Used for the warning row that the dialog puts first when a retrieval failed.
        this.lineContents.SetActive(false);
        this.warningText.enabled = true;
    }

    public void SetupRewardElement(IRewardElement reward)
    {
        // Both setups set the contents and the warning, so a row reused for the other kind shows
        // the right one.
        this.lineContents.SetActive(true);
        this.warningText.enabled = false;
        this.SetupIcon(reward);
        this.SetupLabel(reward.Name, reward.Amount);
    }

    private void SetupLabel(string name, int amount)
    {
        this.itemName.text = name;
        this.itemAmount.text = string.Format("x {0}", amount);
        // Measured after the new text is set; a printed height above 42 is treated as more than
        // one line.
        float size_y = this.itemName.printedSize.y;
        if (size_y > 42f)
        {
            // A name printed 50 high gives an 80-high row with contents raised 15; a name 30 high
            // gives 64 and 4.
            this.widget.height = 80;
            this.lineContents.transform.localPosition = Vector3.up * 15f;
        }
        else
        {
            this.widget.height = 64;
            this.lineContents.transform.localPosition = Vector3.up * 4f;
        }
    }
    
    private void SetupIcon(IRewardElement reward)
    {
        if (reward.GameElementType == GameElementType.building)
        {
            string path = DMUtility.GetRewardBuildingBundlePath(reward.ElementId);
            // The building atlas is loaded from its bundle first, and the sprite is assigned in
            // the callback once the atlas can be fetched.
            LoadAtlasHelper.Load(path, delegate
            {
                this.iconSprite.atlas = LoadAtlasHelper.Get(path, Daughters.CategoryEnum.Reward);
                this.iconSprite.spriteName = reward.Graphic;
            });
        }
        else if (reward.GameElementType == GameElementType.hero)
        {
            // Hero icons take a thumbnail atlas looked up by the graphic name after the load
            // completes.
            LoadThumbnailHelper.Load(delegate
            {
                this.iconSprite.atlas = LoadThumbnailHelper.Get(reward.Graphic, Daughters.CategoryEnum.Reward);
                this.iconSprite.spriteName = reward.Graphic;
            });
        }
        else if (reward.GameElementType == GameElementType.alliance_emblem)
        {
            // Emblems and every other type use atlases set in the inspector, so the sprite is set
            // at once.
            this.iconSprite.atlas = this.emblemAtlas;
            this.iconSprite.spriteName = reward.Graphic;
        }
        else
        {
            this.iconSprite.atlas = this.itemAtlas;
            this.iconSprite.spriteName = reward.Graphic;
        }
    }

    [SerializeField]
    private GameObject lineContents;
    
    [SerializeField]
    private UISprite iconSprite;

    [SerializeField]
    private UIAtlas itemAtlas;

    [SerializeField]
    private UIAtlas emblemAtlas;

    [SerializeField]
    private UILabel itemName;
    
    [SerializeField]
    private UILabel itemAmount;

    [SerializeField]
    private UILabel warningText;

    [SerializeField]
    private UIWidget widget;

    private const float SingleLineHeightLimit = 42f;

    private const int MultiLineHeight = 80;

    private const float MultiLineOffset = 15f;

    private const int SingleLineHeight = 64;

    private const float SingleLineOffset = 4f;
}

/*
 * Base class for the mode prefabs that fill a detail dialog's body. DetailDialog.Setup calls
 * SetupBase first. It stores the dialog's shared header, thumbnail, info bar and count widgets,
 * applies the Inspector choice of thumbnail background, anchors an optional buttonArea to the
 * dialog, and hides the header, level and info bar areas. A subclass's own Setup then reveals and
 * fills what it needs through the protected fields and helpers. The thumbnail light, count
 * display, technology level and category icon are turned on only through those helpers, the last
 * two by calling back into the parent dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using SceneCity;
using Daughters;
using UI;

using Sisters;

/// <summary>
/// 詳細情報Modeの親クラス
/// </summary>
public abstract class DetailDialogItem : MonoBehaviour {

	/// <summary>
	/// Chosen per prefab in the Inspector; GetThumbBgName maps each value to a background sprite
	/// name.
	/// </summary>
	public enum DetailThumbBgColor {
		White,
		Yellow,
		Green,
		Blue,
		Red,
	}

	/// <summary>
	/// With None, SetCountLabel returns without showing the count area.
	/// </summary>
	public enum CountIconType {
		None,
		Building,
		Soldier,
		Item,
	}

	public enum CountIconColor {
		White,
		Gray,
	}

	/// <summary>
	/// DetailDialog.Attributes reads this once the item exists. This base version never includes
	/// SubRoot, and it adds ResourcesUI according to the showResourceUI passed to SetupBase.
	/// </summary>
	public virtual UISceneAttributes Attributes {
		get {
			UISceneAttributes attr = UISceneAttributes.ButtonClose | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
			if (showResourceUI) {
				attr |= UISceneAttributes.ResourcesUI;
			}

			return attr;
		}
	}
	
	protected string HeadTitle
	{
		// Writing stores the string in the dialog's HeadName, which the dialog's Name property
		// returns, so the getter reads back the same value. Usable only after SetupBase has set
		// parent.
		get { return parent.Name; }
		set { parent.HeadName = value; }
	}
	
	private DetailDialog parent;

    //---------Header Area---------
	protected GameObject headArea;
    protected UISprite headCivIcon;
    //建物名
    protected UILabel headNameLabel;
    // レベル表示エリア
    protected GameObject headLevelArea;
    // レベル
    protected UILabel headLevelLabel;

    //---------Info Area---------
    // 汎用情報エリアバー：時間など
    protected GameObject infoBarArea;

    // 汎用情報エリアバー：ラベル名
    protected UILabel infoBarLabel;

    // 汎用情報エリアバー：ラベル値
    protected UILabel infoBarValueLabel;

    // サムネイル
    protected UISprite thumbnailSprite;
    /// <summary>
    /// SetupBase leaves this active but disabled, so SetThumbnailLight only has to enable it.
    /// </summary>
    private UISprite thumbnailLightSprite;

    //---------CountInfoArea---------
    //建物の数表示エリア
    private GameObject countInfoArea;
    /// <summary>
    /// Taken from the first child of countInfoArea and tinted together with countIcon.
    /// </summary>
    private UISprite countInfoBg;
    //建物の数アイコン
    private UISprite countIcon;
    //建物の数ラベル
    private UILabel countLabel;
    private UILabel maxCountLabel;

    /// <summary>
    /// One entry per child of countIcon, all recolored together by SetCountLabelColor.
    /// </summary>
    private UILabelAOE[] countLabelsAOE;
    
    protected UISprite siteAreaIcon;

    protected bool showResourceUI;

    //---------BottomInfoArea---------
    public GameObject buttonArea;

    [SerializeField]
    private DetailThumbBgColor thumbBgColor;
    [SerializeField]
    private CountIconType countIconType;
    [SerializeField]
    private CountIconColor countIconColor;

    /// <summary>
    /// Tints for the count icon and its background, selected by countIconColor.
    /// </summary>
    readonly Color iconColorWhite = Utility.ColorFromRGB(230, 207, 161);
    readonly Color iconColorGray = Utility.ColorFromRGB(106, 86, 70);

    // セットアップ。すべてのModeの共通セットアップ項目を行う
    public virtual void SetupBase(   DetailDialog parent, GameObject headArea, UISprite headCivIcon, UILabel headBuildNameLabel, 
        GameObject headLevelArea, UILabel headLevelLabel, UISprite thumbnailSprite, UISprite thumbnailBgSprite, 
        UISprite thumbnailLightSprite, GameObject infoBarArea, 
        UILabel infoBarLabel, UILabel infoBarValueLabel, 
        GameObject countInfoArea, UISprite countIcon, UILabel countLabel, UILabel maxCountLabel,
        UISprite siteAreaIcon,
        bool showResourceUI
    )
    {
        // The only ordering that matters here is that countInfoBg and countLabelsAOE are looked up
        // from the countInfoArea and countIcon references stored just before them.
        this.parent = parent;
		this.headArea = headArea;
        this.headCivIcon = headCivIcon;
        this.headNameLabel = headBuildNameLabel;
        this.headLevelArea = headLevelArea;
        this.headLevelLabel = headLevelLabel;

        this.thumbnailSprite = thumbnailSprite;

        this.infoBarArea = infoBarArea;
        this.infoBarLabel = infoBarLabel;
        this.infoBarValueLabel = infoBarValueLabel;

        // The sprite name is applied to the background at once; the background sprite itself is
        // not kept.
        thumbnailBgSprite.spriteName = GetThumbBgName();
        this.thumbnailLightSprite = thumbnailLightSprite;

        this.countInfoArea = countInfoArea;
        this.countInfoBg = this.countInfoArea.transform.GetChild(0).GetComponent<UISprite>();
        this.countIcon = countIcon;
        this.countLabel = countLabel;
        // When a max label is given, the count label's current text becomes both texts joined, so
        // "3" and "10" give "3 / 10". Callers that pass null, as SoldierDetailDialogItem does,
        // leave the label text unchanged.
        if (maxCountLabel != null) {
            this.countLabel.text = string.Format("{0} / {1}", countLabel.text, maxCountLabel.text);
        }

        this.countLabelsAOE = new UILabelAOE[this.countIcon.transform.childCount];
        for (int i = 0, iMax = this.countLabelsAOE.Length; i < iMax; ++i) {
            this.countLabelsAOE[i] = this.countIcon.transform.GetChild(i).GetComponent<UILabelAOE>();
        }

        this.siteAreaIcon = siteAreaIcon;

        this.showResourceUI = showResourceUI;

        // Only prefabs that assign buttonArea get it anchored. The left, right, bottom and top
        // slots all anchor to the dialog transform, using the targets and margins in
        // parent.ButtonAnchor. The grid then repositions its buttons within the new bounds.
        if (this.buttonArea != null) {
            UIWidget parentWidget = parent.GetComponent<UIWidget>();
            List<NGUIToolsAOE.AnchorSetting> anchorSettings = new List<NGUIToolsAOE.AnchorSetting>() {
                new NGUIToolsAOE.AnchorSetting(parent.transform, NGUIToolsAOE.AnchorSlot.Left, parent.ButtonAnchor.Left.AnchorTarget, parent.ButtonAnchor.Left.Mergin),
                new NGUIToolsAOE.AnchorSetting(parent.transform, NGUIToolsAOE.AnchorSlot.Right, parent.ButtonAnchor.Right.AnchorTarget, parent.ButtonAnchor.Right.Mergin),
                new NGUIToolsAOE.AnchorSetting(parent.transform, NGUIToolsAOE.AnchorSlot.Bottom, parent.ButtonAnchor.Bottom.AnchorTarget, parent.ButtonAnchor.Bottom.Mergin),
                new NGUIToolsAOE.AnchorSetting(parent.transform, NGUIToolsAOE.AnchorSlot.Top, parent.ButtonAnchor.Top.AnchorTarget, parent.ButtonAnchor.Top.Mergin),
            };
            NGUIToolsAOE.SetAnchors(buttonArea.GetComponent<UIWidget>(), anchorSettings);
            buttonArea.GetComponent<UISmartGrid>().Reposition();
        }

        // These areas start hidden for every mode; subclasses re-enable the ones they use.
        this.headArea.SetActive(false);
        this.headLevelArea.SetActive(false);
        this.infoBarArea.SetActive(false);
        this.infoBarLabel.gameObject.SetActive(false);
        this.infoBarValueLabel.gameObject.SetActive(false);
        thumbnailLightSprite.enabled = false;
        thumbnailLightSprite.gameObject.SetActive(true);
    }

	/// <summary>
	/// DetailDialog.OnActive calls this each time the dialog becomes active; it does nothing here.
	/// </summary>
	public virtual void ActiveScreen()
	{
	}
	
    // OnUnspawnで行っている処理。各パーツで実装が必要な場合はoverrideしてください
    public virtual void OnUnspawn()
    {
        
    }

    protected void SetThumbnailLight(int technologyLevel)
    {
        // For example, level 2 selects the sprite "bg-tech-thumb-light-lv2".
        this.thumbnailLightSprite.spriteName = string.Format("bg-tech-thumb-light-lv{0}", technologyLevel);
        this.thumbnailLightSprite.enabled = true;
    }

    protected void SetCountLabel(int count, int maxCount, bool isMaxCountShow = true)
    {
        // When countIconType is None, the name is empty and the count area stays hidden, as
        // DetailDialog.Setup left it.
        string countIconName = GetCountIconName();
        if (string.IsNullOrEmpty(countIconName)) {
            return;
        }

        this.countIcon.spriteName = countIconName;

        // With the max shown, a count above the max is displayed as the max plus "+". Count 12
        // with max 10 passes "10+" and 10 to the format string from UIDicMapping, while count 7
        // passes 7 and 10. Without the max, only the count is shown.
        if (isMaxCountShow) {
            if (count > maxCount) {
                this.countLabel.text = string.Format(Model.Instance.D.UIDicMapping.Get("PROFILE_ITEM_SUMMARY_NUMBER"), maxCount + "+", maxCount);
            }
            else {
                this.countLabel.text = string.Format(Model.Instance.D.UIDicMapping.Get("PROFILE_ITEM_SUMMARY_NUMBER"), count, maxCount);
            }
        }
        else {
            this.countLabel.text = count.ToString();
        }
        this.countInfoArea.SetActive(true);
        // The background and the icon share one tint, taken from countIconColor.
        this.countInfoBg.color = this.countIcon.color = GetCountIconColor();
    }

    protected void SetCountLabelColor(UILabelAOE.FontColorType color)
    {
        // Applies the same font color to every label collected from countIcon's children in
        // SetupBase.
        foreach (var label in this.countLabelsAOE) {
            label.FontColor = color;
        }
    }

    protected void DisplayTechnologyLevelIcon(int technologyLevel)
    {
        // Forwarded to the parent dialog, which owns the technology level widgets.
        this.parent.DisplayTechnologyLevelIcon(technologyLevel);
    }

    protected void SetCategoryIconSpriteName(string spriteName)
    {
        // Forwarded to the parent dialog, which owns typeIcon.
        this.parent.SetCategoryIconSpriteName(spriteName);
    }

    private string GetThumbBgName()
    {
        switch (thumbBgColor) {
            case DetailThumbBgColor.White: 
                return "bg-tech-thumb-item";
            case DetailThumbBgColor.Yellow: 
                return "bg-tech-thumb-soldier";
            case DetailThumbBgColor.Green: 
                return "bg-tech-thumb-building";
            case DetailThumbBgColor.Blue: 
                return "bg-tech-thumb-battlebuilding";
            case DetailThumbBgColor.Red: 
                return "bg-tech-thumb-weapon";
        }
        // Any value not listed gives an empty sprite name.
        return string.Empty;
    }

    private string GetCountIconName()
    {
        switch (this.countIconType) {
            case CountIconType.Building: 
                return "icon-building-number";
            case CountIconType.Soldier: 
                return "icon-soldier-number";
            case CountIconType.Item: 
                return "icon-item-number";
        }
        return string.Empty;
    }

    private Color GetCountIconColor()
    {
        switch (countIconColor) {
            case CountIconColor.White:
                return iconColorWhite;
            case CountIconColor.Gray:
                return iconColorGray;
        }
        // Fallback for values outside the two listed.
        return Color.white;
    }

    public virtual object GetTarget()
    {
        // Returned through DetailDialog.GetTarget; modes that have no target keep null.
        return null;
    }
}

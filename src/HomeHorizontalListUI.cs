/*
 * Screen that hosts one HomeHorizontalListContentBase. Static Show methods create a content for
 * soldiers, buildings, items or exterior changes and add the screen prefab with a bottom
 * transition. When the prefab is ready, Setup wires the content to this screen and fills labels
 * and buttons from the content's keys. Button clicks and the back key are forwarded to the
 * content, which calls back through SetEmptyMessage, ShowLockArea and CtrlSortAndSubButton.
 */
using System.Collections.Generic;
using Daughters;
using UnityEngine;

/// <summary>
/// Screen with one horizontal list: the title, an information line, the sort button and the sub
/// button all come from the HomeHorizontalListContentBase it is set up with.
/// </summary>
public class HomeHorizontalListUI : UISceneNode, IGuideObjectiveNode
{
    public enum ButtonSize
    {
        Normal,
        Medium,
        Large,
    }

    public enum ButtonType
    {
        Normal,
        Switch,
    }

    const string PrefabPath = "Prefabs/SceneHome/UI/HomeHorizontalListUI";

    [SerializeField] private UILabel titleLabel;
    [SerializeField] private UIJITContent listView;
    [SerializeField] private UILabel informationLabel;
    [SerializeField] private UILabel informationValueLabel;
    [SerializeField] private UISmartGrid informationGrid;
    [SerializeField] private UIButtonAOE sortButton;
    [SerializeField] private UILabel sortButtonLabel;
    [SerializeField] private UIButtonAOE subButton;
    [SerializeField] private UILabel subButtonLabel;
    [SerializeField] private UISprite subButtonIcon;
    [SerializeField] private GameObject lockArea;
    [SerializeField] private UILabel emptyLabel;

    private HomeHorizontalListContentBase content;

    private bool showResourceUI;

    public override UISceneAttributes Attributes
    {
        // The resources bar appears only when the opener asked for it in Setup.
        get { return showResourceUI ? UISceneAttributes.ResourcesUI : UISceneAttributes.None; }
    }

    public static void ShowDeckSoldierList(int deckIndex, int memberIndex, bool showResourceUI)
    {
        // The deck list waits, under the loading indicator, for its preload command before the
        // screen is added.
        UISceneManager.Instance.ProcessLoadingIndicatorCommand(DeckSoldierListContent.GetPrelaodCommand(), () =>
        {
            var content = new DeckSoldierListContent();
            // The deck content's own Setup runs as onSetup, after the widgets are handed over and
            // before the list populates.
            Show(content, showResourceUI, CategoryEnum.Deck, () => content.Setup(deckIndex, memberIndex));
        }, true);
    }

    public static void ShowOwnerSoldierList()
    {
        Show(new OwnerSoldierListContent(), true, CategoryEnum.Home, null);
    }

    public static void ShowTrainingSoldierList(DataModel.IProduceSoldierBuilding building)
    {
        Show(new TrainingSoldierListContent(building), true, CategoryEnum.Home, null);
    }

    /// <summary>
    /// The list opens once the sale badge the cells show is loaded.
    /// </summary>
    public static void ShowBuildingList()
    {
        EffectManager.Instance.Load(new List<string> { BuildingListContent.CampaignBadgePath }, CategoryEnum.Home, loader =>
        {
            Show(new BuildingListContent(loader), true, CategoryEnum.Home, null);
        });
    }

    public static void ShowItemList(bool showResourceUI)
    {
        Show(new ItemListContent(), showResourceUI, CategoryEnum.Item, null);
    }

    public static void ShowExteriorChange(DataModel.IBuilding building)
    {
        Show(new ExteriorChangeListContent(building), true, CategoryEnum.Home, null);
    }

    private static void Show(HomeHorizontalListContentBase content, bool showResourceUI, CategoryEnum category, System.Action onSetup)
    {
        // The content object exists before the prefab loads and is bound to a screen only in this
        // callback.
        UISceneManager.Instance.AddScreen(PrefabPath, new TransitionBottom(), category, go =>
        {
            go.GetComponent<HomeHorizontalListUI>().Setup(content, showResourceUI, onSetup);
        });
    }

    /// <summary>
    /// onSetup runs after the content has its labels and before the list is first populated.
    /// </summary>
    public void Setup(HomeHorizontalListContentBase content, bool showResourceUI, System.Action onSetup)
    {
        this.content = content;
        this.showResourceUI = showResourceUI;
        // Owner is set first, because SetupListView and the content's helpers call back into this
        // screen.
        content.Owner = this;
        titleLabel.text = DMUtility.GetDicMappedString(content.Name);
        informationLabel.text = string.IsNullOrEmpty(content.InformationLabelKey) ? string.Empty : DMUtility.GetDicMappedString(content.InformationLabelKey);
        sortButtonLabel.text = DMUtility.GetDicMappedString(content.SortButtonKey);
        // CreateSortDialogContents is called here only to test for null, and OnSortClick calls it
        // again to build the dialog.
        sortButton.gameObject.SetActive(content.CreateSortDialogContents() != null);
        // The sub button shows only for a non-empty key, and its label and icon are set only in
        // that case.
        subButton.gameObject.SetActive(!string.IsNullOrEmpty(content.SubButtonKey));
        if (subButton.gameObject.activeSelf)
        {
            subButtonLabel.text = DMUtility.GetDicMappedString(content.SubButtonKey);
            subButtonIcon.spriteName = content.SubButtonIconName;
        }
        // The lock area starts hidden; the content can reveal it later through ShowLockArea.
        lockArea.SetActive(false);
        content.SetupHomeHorizontalListContent(listView, informationValueLabel, informationGrid, showResourceUI);
        if (onSetup != null) onSetup();
        content.SetupListView();
    }

    public object GetGuideTarget()
    {
        return content == null ? null : content.GetGuideTarget();
    }

    public void OnSortClick()
    {
        SortDialog.Show(content.OnSortContentDecide, content.CreateSortDialogContents());
    }

    public void OnSubClick()
    {
        content.OnSubButtonClick();
    }

    public void OnLockAreaClick()
    {
        content.OnLockAreaClick();
    }

    public void OnCloseClick()
    {
        // The content is notified before the screen is removed.
        content.HiddenScreen();
        UISceneManager.Instance.RemoveScreen(false);
    }

    /// <summary>The back key closes the list, as its close button does.</summary>
    public override void OnBackKey()
    {
        OnCloseClick();
    }

    public void SetEmptyMessage(string key)
    {
        // A null or empty key hides the label; otherwise the key is localized into it.
        emptyLabel.gameObject.SetActive(!string.IsNullOrEmpty(key));
        if (emptyLabel.gameObject.activeSelf) emptyLabel.text = DMUtility.GetDicMappedString(key);
    }

    public void ShowLockArea(bool show)
    {
        lockArea.SetActive(show);
    }

    public void CtrlSortAndSubButton(bool sortEnabled, bool subEnabled)
    {
        // These switch interactivity only, since visibility was fixed in Setup.
        sortButton.isEnabled = sortEnabled;
        subButton.isEnabled = subEnabled;
    }
}

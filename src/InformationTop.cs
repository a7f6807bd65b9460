using System.Collections.Generic;
using Sisters;
using UnityEngine;

/// <summary>
/// Information screen: a tab each for the management and alliance informations and the news, a
/// list of the selected tab's entries, and the detail of an entry when it is clicked.
/// </summary>
public class InformationTop : UISceneNode
{
    [SerializeField]
    private InformationTab tab;

    [SerializeField]
    private UIJITContent listView;

    private InformationTab.Type selectedTab;

    private readonly Dictionary<Information, SpecialNews> newsOfEntries = new Dictionary<Information, SpecialNews>();

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame | UISceneAttributes.SubRoot;
        }
    }

    /// <summary>
    /// Drops the informations fetched the last time, so Init fetches them anew.
    /// </summary>
    public void ClearLocalInformationCache()
    {
        Model.Instance.D.NewsService.ClearInformationDataCache();
    }

    public void Init(InformationTab.Type type)
    {
        tab.MTabClicked = () => Show(InformationTab.Type.Management);
        tab.ATabClicked = () => Show(InformationTab.Type.Alliance);
        tab.NTabClicked = () => Show(InformationTab.Type.News);
        tab.Select(type);
        selectedTab = type;
        Model.Instance.D.NewsService.FetchInformations(() => Show(selectedTab));
    }

    public override void OnUnspawn()
    {
        base.OnUnspawn();
        listView.Empty();
        newsOfEntries.Clear();
    }

    private void Show(InformationTab.Type type)
    {
        selectedTab = type;
        listView.Empty();
        listView.proto = new InformationListProtocol(GetEntries(type), type, listView.gameObject, OnCellClicked);
        listView.Populate();
        // Opening a tab of informations reads them all, and the badge shows what is left unread.
        if (type != InformationTab.Type.News)
        {
            InformationCategory category = type == InformationTab.Type.Alliance ? InformationCategory.alliance : InformationCategory.operation_news;
            Model.Instance.D.NewsService.ReadInformation(category, () =>
            {
                LeftBadgesUpdate.Instance.infoBadge.Value = Model.Instance.D.NewsService.UnreadInformationCount;
            });
        }
    }

    /// <summary>
    /// The news tab lists the login news, the management tab the operators' informations that the news service has
    /// fetched.
    /// </summary>
    private List<Information> GetEntries(InformationTab.Type type)
    {
        var entries = new List<Information>();
        newsOfEntries.Clear();
        if (type == InformationTab.Type.News)
        {
            foreach (SpecialNews news in Model.Instance.D.NewsService.LoginNewses)
            {
                var entry = new Information { title = news.title, details = news.message, is_new = false, created_at = news.display_start };
                newsOfEntries[entry] = news;
                entries.Add(entry);
            }
        }
        else if (type == InformationTab.Type.Management && Model.Instance.D.NewsService.InformationData != null)
        {
            entries.AddRange(Model.Instance.D.NewsService.InformationData.OperationNews);
        }
        return entries;
    }

    private void OnCellClicked(Information info)
    {
        SpecialNews news;
        bool isNews = newsOfEntries.TryGetValue(info, out news);
        UISceneManager.Instance.AddScreen(ResType.INFO_DETAIL, Daughters.CategoryEnum.Information, go =>
        {
            var detail = go.GetComponent<InformationDetail>();
            if (isNews)
            {
                detail.Setup(news, null);
            }
            else
            {
                detail.Setup(info);
            }
        });
    }
}

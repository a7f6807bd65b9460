/*
 * Shows the detail screen for either a plain Information entry or a SpecialNews entry. News has a
 * title, an optional banner and term, a body, a provide time and an optional link button. News
 * Setup records which optional parts exist, sets their visibility, and then stacks the parts
 * downward using fixed spacing constants and measured label heights. The button callback runs at
 * most once per Setup.
 */
using UnityEngine;
using Sisters;
using Daughters;
using System;

public class InformationDetail : UISceneNode
{
    /// <summary>
    /// Spacing and heights in UI units; layout offsets grow negative from the container origin
    /// downward.
    /// </summary>
    private const float TitleSpace = 17f;
    private const float ImageSpace = 6f;
    private const float TermsSpace = 6f;
    private const float NewsBodySpace = 19f;
    private const float ButtonSpace = 10f;

    private const float TitleHeight = 56f;
    private const float ImageHeight = 188f;
    private const float TermsHeight = 46f;

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private GameObject infoDetail;

    [SerializeField]
    private GameObject newsDetail;

    [SerializeField]
    private UILabel infoDescription;

    [SerializeField]
    private UILabel newsTitle;
    [SerializeField]
    private UITexture newsImage;
    [SerializeField]
    private UILabel newsStartTime;
    [SerializeField]
    private UILabel newsEndTime;
    [SerializeField]
    private UILabel newsDescription;
    [SerializeField]
    private UILabel newsProvideTime;
    [SerializeField]
    private GameObject newsButton;
    [SerializeField]
    private UILabel newsButtonLabel;

    [SerializeField]
    private GameObject newsImageContainer;

    [SerializeField]
    private GameObject newsTermsContainer;

    [SerializeField]
    private GameObject newsProvideTimeContainer;

    private bool hasNewsImage;
    private bool hasNewsTerms;

    private Information information;

    private SpecialNews news;

    /// <summary>
    /// When null the button is hidden and ArrangeNewsContents skips placing it.
    /// </summary>
    private Action<SpecialNews> HandleNewsButton;

    public override string Name
    {
        get
        {
            return "INFO_DETAILS_TITLE";
        }
    }

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
        }
    }
    
    public void Setup(Information information)
    {
        infoDetail.SetActive(true);
        newsDetail.SetActive(false);
        infoDescription.text = information.details;
    }

    public void Setup(SpecialNews news, Action<SpecialNews> buttonCallback )
    {
        this.news = news;
        HandleNewsButton = buttonCallback;
        if( HandleNewsButton == null )
        {
            newsButton.SetActive(false);
        }
        else
        {
            newsButton.SetActive(true);
        }
        infoDetail.SetActive(false);
        newsDetail.SetActive(true);

        newsTitle.text = news.title;

        // An empty graphic string means no banner, so its container is hidden and takes no space.
        if( news.graphic != string.Empty )
        {
            hasNewsImage = true;
            LoadBannerImage(news.graphic);
        }
        else
        {
            hasNewsImage = false;
        }

        // The term block appears only when both start and end are present.
        if( news.term_start != null && news.term_end != null )
        {
            hasNewsTerms = true;
            newsStartTime.text = new LocalDateTime(news.term_start.Value).ToString();
            newsEndTime.text = new LocalDateTime(news.term_end.Value).ToString();
        }
        else
        {
            hasNewsTerms = false;
        }

        newsDescription.text = news.message;
        newsProvideTime.text = new LocalDateTime(news.display_start).ToString();
        // Link types not listed in SetButtonText leave the label text unchanged.
        SetButtonText(news.link);

        SetNewsContentsVisibility();
        // Must run after all texts are set, because it reads the printed height of the description
        // and provide-time labels.
        ArrangeNewsContents();
    }

    public void OnNewsButtonClicked()
    {
        if( HandleNewsButton != null )
        {
            HandleNewsButton(news);
            // Cleared after one call, so repeated taps do not invoke the callback again.
            HandleNewsButton = null;
        }
    }

    private void OnEnable()
    {
        // The scroll view resets each time the object is enabled.
        scrollView.ResetPosition();
    }

    private void SetButtonText(SpecialNewsLinkType type)
    {
        switch( news.link )
        {
            case SpecialNewsLinkType.battle:newsButtonLabel.text = DMUtility.GetDicMappedString("LOGIN_NEWS_BUTTON_MAP");break;
            case SpecialNewsLinkType.gacha:newsButtonLabel.text = DMUtility.GetDicMappedString("LOGIN_NEWS_BUTTON_GACHA");break;
            case SpecialNewsLinkType.merge:newsButtonLabel.text = DMUtility.GetDicMappedString("LOGIN_NEWS_BUTTON_ENCHANT");break;
            case SpecialNewsLinkType.shop_gem: 
            case SpecialNewsLinkType.shop_resource:
            case SpecialNewsLinkType.shop_points:
            case SpecialNewsLinkType.shop_sale:newsButtonLabel.text = DMUtility.GetDicMappedString("LOGIN_NEWS_BUTTON_SHOP");break;
        }
    }

    private void SetNewsContentsVisibility()
    {
        newsImageContainer.SetActive(hasNewsImage);
        newsTermsContainer.SetActive(hasNewsTerms);
    }

    /// <summary>
    /// Example with banner and term, a 100-high description and a 20-high provide time: the image
    /// is at -62, the term at -256, the description at -321, the provide time at -421 and the
    /// button at -451.
    /// </summary>
    private void ArrangeNewsContents()
    {
        var verticalOffset = 0f;

        verticalOffset -= TitleHeight;

        if( hasNewsImage )
        {
            verticalOffset -= ImageSpace;
            newsImageContainer.transform.localPosition = Vector3.up * verticalOffset;

            verticalOffset -= ImageHeight;
        }
        if( hasNewsTerms )
        {
            verticalOffset -= TermsSpace;
            newsTermsContainer.transform.localPosition = Vector3.up * verticalOffset;

            verticalOffset -= TermsHeight;
        }

        verticalOffset -= NewsBodySpace;
        newsDescription.transform.localPosition = Vector3.up * verticalOffset;

        verticalOffset -= newsDescription.printedSize.y;
        newsProvideTimeContainer.transform.localPosition = Vector3.up * verticalOffset;

        if( HandleNewsButton != null )
        {
            verticalOffset -= newsProvideTime.printedSize.y;
            verticalOffset -= ButtonSpace;
            newsButton.transform.localPosition = Vector3.up * verticalOffset;
        }
    }
    
    private void LoadBannerImage(string path)
    {
        // The texture arrives asynchronously, but layout uses the fixed ImageHeight and does not
        // wait for it.
        LoadTextureHelper.Load(path, () => newsImage.mainTexture = LoadTextureHelper.Get(path, Daughters.CategoryEnum.Information));
    }
}

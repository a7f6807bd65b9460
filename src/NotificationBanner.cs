/*
 * Shows a short text banner that grows in, stays for a set time and then fades out, driven each
 * frame by Update through the base node's Showing, Active, Hiding and Hidden states. Show has the
 * scene manager spawn the prefab and calls Setup on it, which anchors the content, localizes the
 * text, picks a label overflow mode and flattens the table so the grow animation can reveal it.
 * Every state hook resets mTimeOfStateChange, and the update methods use the seconds elapsed since
 * then as their progress clock. A tap while showing or active jumps to Hiding, and the optional
 * callback runs once on reaching Hidden.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

public class NotificationBanner : UISceneNode {
    [HideInInspector]
    public float AppearDuration = 0.5f;
    /// <summary>
    /// Seconds spent in Active before UpdateActive moves to Hiding; unlike the two durations, Setup
    /// leaves it unchanged.
    /// </summary>
    public float ActiveLifetime = 1;
    [HideInInspector]
    public float DisappearDuration = 0.5f;

    /// <summary>
    /// Background alpha at the end of showing; both fades scale it by progress, so progress 0.5
    /// gives 0.35.
    /// </summary>
    public float finalBgAlpha = 0.7f;
    
    /// <summary>
    /// Used both to estimate how many bytes fit in the label and as the fixed label width when text
    /// is shrunk.
    /// </summary>
    const int MaxWidth = 520;
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private UITable table;
    [SerializeField]
    private UISprite background;
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UIWidget content;
    /// <summary>
    /// Table bounds from the last Reposition; UpdateShowing uses their height as the point where
    /// text starts to fade in.
    /// </summary>
    private Bounds contentBounds;
    
    float mTimeOfStateChange = 0f;
    float timeSinceStateChange {get{return Time.time - mTimeOfStateChange;}}
    
    Action OnBannerHidden;
    
    /// <summary>
    /// -1 means not yet computed; Setup fills it once from the label font size and keeps it for
    /// later calls.
    /// </summary>
    private int maxBytes = -1;

    Encoding enc;

    private bool isSceneManaged = true;

    public override string Name { get { return "NotificationBanner"; } }
    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

    /// <summary>
    /// Taps in other states are ignored, so a running fade-out is not restarted.
    /// </summary>
    public void OnPanelClick(){
        if( Status == BasicUIState.Showing || Status == BasicUIState.Active ){
            Status = BasicUIState.Hiding;
        }
    }

    public void Setup(string text, Action OnBannerHidden, bool showIcon, bool isSceneManaged = true){
        this.isSceneManaged = isSceneManaged;
        // Every banner set up here uses these shorter durations instead of the field defaults.
        AppearDuration = 0.2f;
        DisappearDuration = 0.25f;
        background.alpha = 0f;
        
        icon.gameObject.SetActive(showIcon);

        // Content is anchored to the full width and to a band of offsets -1 and 1 around the
        // vertical centre, so it starts about two units tall; OnShowing later drops these anchors.
        NGUIToolsAOE.SetUnifiedAnchorsToZero(GetComponent<UIRect>(), transform.root);

        var overlaid = new List<NGUIToolsAOE.AnchorSetting>{
            new NGUIToolsAOE.AnchorSetting(transform, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left, 0),
            new NGUIToolsAOE.AnchorSetting(transform, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Right, 0),
            new NGUIToolsAOE.AnchorSetting(transform, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Center, -1),
            new NGUIToolsAOE.AnchorSetting(transform, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Center, 1),
        };
        
        NGUIToolsAOE.SetAnchors(content, overlaid);

        // The box collider is sized to the panel so the tap area matches the banner.
        var panel = GetComponent<UIPanel>();
        (collider as BoxCollider).size = new Vector3(panel.width, panel.height, 0f);
        
        // ダイアログが表示する間に何かが閉じられたりした時のための通知。
        this.OnBannerHidden = OnBannerHidden;

        if (enc == null) {
            enc = Encoding.UTF8;
        }
        string mgsText = text;
        // The text is first tried as a dictionary key; an empty lookup falls back to the raw text,
        // and null or empty text skips the lookup.
        if (!string.IsNullOrEmpty(text)) {
            string dicStr = DMUtility.GetDicMappedString(text);
            mgsText = string.IsNullOrEmpty(dicStr) ? text : dicStr;
        }
        int len = enc.GetByteCount(mgsText);

        if (maxBytes == -1) {
            // Integer division happens first: font size 24 gives 520 / 24 = 21, times 3 = 63.
            maxBytes = MaxWidth / label.fontSize * 3;
        }
        // When the byte count equals the character count (all single-byte UTF-8), it is scaled by
        // 1.5: 40 such characters count as 60.
        len = len == mgsText.Length ? (int)(len*1.5f) : len;
        // With maxBytes 63, an estimate of 60 lets the label resize freely; longer text is shrunk
        // into MaxWidth and the background height.
        var isMultiline = maxBytes > len;

        if (isMultiline) {
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
        } else {
            label.overflowMethod = UILabel.Overflow.ShrinkContent;
            label.width = MaxWidth;
            label.height = background.height;
        }

        label.text = mgsText;
        Reposition();

        var localScale = Vector3.one;
        // A zero y scale hides the table until UpdateShowing grows the content past the table's
        // height.
        localScale.y = 0;

        table.transform.localScale = localScale;
    }
    
    public static void Show(string text, Action callback = null, bool showIcon = true) {
        
        // The dialog transition is fully transparent, and Setup runs in the spawn callback with
        // isSceneManaged left true.
        UISceneManager.Instance.AddScreen("Prefabs/Common/UI/NotificationBanner", new TransitionDialog(0f, new Color(0f, 0f, 0f, 0f)), Daughters.CategoryEnum.Common, (go)=>{
            go.GetComponent<NotificationBanner>().Setup(text, callback, showIcon);
        });
    }
    
    protected override void OnShowing() {
        mTimeOfStateChange = Time.time;
        gameObject.SetActive(true);
        // Anchors are removed so the height written directly in UpdateShowing is not overridden.
        NGUIToolsAOE.RemoveAnchor(content);
        icon.alpha = 0f;
        label.alpha = 0f;

        SoundManager.Instance.PlaySE("Play_UI_FINISH");
    }

    protected override void OnActive() {
        base.OnActive();
        mTimeOfStateChange = Time.time;
    }

    protected override void OnHiding() {
        mTimeOfStateChange = Time.time;
        // GameObjectを直接削除するといくつかの問題が発生するためSceneManagerに削除を依頼する
        if (isSceneManaged) {
            // With isSceneManaged false nothing here removes the banner; the caller owns it.
            UISceneManager.Instance.RemoveScreen(false);
        }
    }

    protected override void OnHidden() {
        mTimeOfStateChange = Time.time;
        base.OnHidden();
        if (OnBannerHidden != null) {
            OnBannerHidden();
            // Cleared after the call so the callback runs at most once per Setup.
            OnBannerHidden = null;
        }
    }

    protected override void Awake() {
        base.Awake();
        mTimeOfStateChange = Time.time;
        Reposition();
    }

    void Update () {
        switch( Status ){
            case BasicUIState.Showing:
                UpdateShowing();
                break;
            case BasicUIState.Active:
                UpdateActive();
                break;
            case BasicUIState.Hiding:
                UpdateHiding();
                break;
        }
    }

    void UpdateShowing() {
        // With AppearDuration 0.2, 0.1 s in gives progress 0.5 and a content height of 60 out of
        // 120.
        float progress = Mathf.Clamp01( timeSinceStateChange / AppearDuration );
        content.height = Mathf.RoundToInt(120f * progress);
        background.alpha = finalBgAlpha * progress;

        var initialTableHeight = contentBounds.extents.y * 2;
        if (content.height > initialTableHeight) {
            if (table.transform.localScale.y < 1) {
                table.transform.localScale = Vector3.one;
            }
            // Text fades from 0 at the table's height to 1 at 120: table 40 tall and content 80
            // gives (80 - 40) / 80 = 0.5.
            var alpha = (content.height - initialTableHeight) / (120f - initialTableHeight);
            label.alpha = alpha;
            icon.alpha = alpha;
        } else {
            // Until the content passes the table height, the layout and bounds are refreshed each
            // frame.
            Reposition();
        }

        // The clamp makes progress reach exactly 1 once AppearDuration has elapsed.
        if( progress == 1 ){
            Status = BasicUIState.Active;
        }
    }

    void UpdateActive() {
        if( ActiveLifetime < timeSinceStateChange ) {
            Status = BasicUIState.Hiding;
        }
    }

    void UpdateHiding() {
        // Reversed progress: 1 at the start of hiding, 0 once DisappearDuration has elapsed.
        float progress = 1 - Mathf.Clamp01( timeSinceStateChange / DisappearDuration );
        label.alpha = progress;
        icon.alpha = progress;
        background.alpha = finalBgAlpha * progress;

        if( progress == 0 ){
            Status = BasicUIState.Hidden;
        }
    }

    /// <summary>
    /// Lays out the table, records its bounds and recentres it; the context menu lets it be run
    /// from the Inspector.
    /// </summary>
    [ContextMenu("Reposition")]
    private void Reposition() {
        table.Reposition();
        contentBounds = NGUIMath.CalculateRelativeWidgetBounds(table.transform, true);
        table.transform.localPosition = Vector3.zero;
    }
}

/*
 * Shows a full-screen notice for maintenance, access limitation or a forced update. Each static
 * Show method has the scene manager spawn the prefab with a fade and then calls Setup, which
 * stores the mode and fills the headline, body, button label, sheep visibility and optional
 * end-time labels. The stored mode then decides what OnButtonClick opens. When an end time is
 * given, Update compares it with the runtime clock every frame and triggers a reboot once it is
 * reached. The back key quits the application.
 */
using UnityEngine;

public class NotificationScreen : UISceneNode {
    [SerializeField]
    private GameObject sleepingSheep; 
    [SerializeField]
    private UIButtonAOE buttonAoe;
    [SerializeField]
    private UILabel headline;
    [SerializeField]
    private UILabel mainText;
    [SerializeField]
    private UILabel endTimeLocal;
    [SerializeField]
    private UILabel endTimeUTC;

    private Mode mode;
    /// <summary>
    /// Null means no automatic restart; otherwise it is compared directly with
    /// RuntimeClock.Instance.Now, so it uses the same units.
    /// </summary>
    private long? restartTime = null;
    private Sisters.LanguageCode Lang;

    public override string Name { get { return "NotificationScreen"; } }
    public override UISceneAttributes Attributes { get { return base.Attributes; } }

    /// <summary>
    /// Only ForcedUpdate gets the store label; both other modes get the link-button label.
    /// </summary>
    private string ButtonLabelString {
        get {
            if (mode == Mode.ForcedUpdate) {
                return StoreLabelString;
            } else {
                return DMUtility.GetDicMappedString("MAINTENANCE_MAIN_DESCRIPTION_LINK_BUTTON");
            }
        }
    }

    private string StoreLabelString {
        get { return DMUtility.GetDicMappedString("UPDATE_GOOGLE_LINK_GOOGLEPLAY"); }
    }

    /// <summary>
    /// Each Mode value has its own key; the default branch gives an empty headline.
    /// </summary>
    private string HeadlineText {
        get {
            switch (mode) {
            case Mode.Maintenance:
                return DMUtility.GetDicMappedString("MAINTENANCE_NOTICE_TITLE");
            case Mode.AccessLimitation:
                return DMUtility.GetDicMappedString("MAINTENANCE_BAN");
            case Mode.ForcedUpdate:
                return DMUtility.GetDicMappedString("UPDATE_GOOGLE_HEADLINE");
            default:
                return string.Empty;
            }
        }
    }

    private void Update(){
        // メンテナンス終了時間になったら自動的に再起動
        if (restartTime != null && restartTime <= RuntimeClock.Instance.Now) {
            // Runs on the first frame the clock reaches or passes the end time.
            RebootController.Execute(true);
            // Cleared so the reboot is triggered only once.
            restartTime = null;
        }
    }

    public static void ShowMaintenance(string description, long? endAt) {
        UISceneManager.Instance.AddScreen("Prefabs/Common/UI/NotificationScreen", new TransitionFade(), Daughters.CategoryEnum.Opening, (go) => {
            var screen = go.GetComponent<NotificationScreen>();
            screen.Setup(Mode.Maintenance, description, endAt);
        });
    }

    public static void ShowAccessLimitation(string description, long? endAt) {
        UISceneManager.Instance.AddScreen("Prefabs/Common/UI/NotificationScreen", new TransitionFade(), Daughters.CategoryEnum.Opening, (go) => {
            var screen = go.GetComponent<NotificationScreen>();
            screen.Setup(Mode.AccessLimitation, description, endAt);
        });
    }

    /// <summary>
    /// No end time is passed, so no automatic restart is scheduled and both end-time labels are
    /// hidden.
    /// </summary>
    public static void ShowForceUpdate(string description) {
        UISceneManager.Instance.AddScreen("Prefabs/Common/UI/NotificationScreen", new TransitionFade(), Daughters.CategoryEnum.Opening, (go) => {
            var script = go.GetComponent<NotificationScreen>();
            script.Setup(Mode.ForcedUpdate, description, null);
        });
    }

    public void OnButtonClick() {
        switch (mode) {
        case Mode.ForcedUpdate:
            HandleStoreClick();
            break;
        // Covers Maintenance and AccessLimitation.
        default:
            // ボタンのラベルは"CheckOfficialSite"だけど
            // 旧クライアントもそうなっていたので同じ動作に
            HandleOfficialSiteClick();
            break;
        }
    }

    public override void OnBackKey() {
        Application.Quit();
    }

    private void HandleStoreClick() {
        Application.OpenURL(AppConfig.StoreUrl);
    }

    private void HandleOfficialSiteClick() {
        Application.OpenURL("http://www.official-site.example/");
    }

    private void Setup(Mode mode, string description, long? endAt) {
        // Background music is stopped as soon as the notice is set up.
        SoundManager.Instance.StopBGM(false);
        NGUIToolsAOE.SetUnifiedAnchorsToZero(GetComponent<UIRect>(), transform.root);

        var panel = GetComponent<UIPanel>();
        // The collider is sized to the panel so the notice covers the whole screen area for taps.
        GetComponent<BoxCollider>().size = new Vector3(panel.width, panel.height, 0f);

        this.mode = mode;
        Lang = DeviceInfo.Instance.LanguageCode;
        restartTime = endAt;

        // The sheep is shown only in Maintenance mode.
        switch (mode) {
        case Mode.AccessLimitation:
        case Mode.ForcedUpdate:
            sleepingSheep.SetActive(false);
            break;
        default:
            sleepingSheep.SetActive(true);
            break;
        }

        headline.text = HeadlineText;
        mainText.text = description;
        buttonAoe.mainLabel.text = ButtonLabelString;

        // Both labels format one end time through localized templates, one in local time and one
        // in UTC.
        if (endAt != null) {
            var localTime = new LocalDateTime((long)endAt);

            endTimeLocal.enabled = true;
            endTimeLocal.text = string.Format(DMUtility.GetDicMappedString("MAINTENANCE_TIME_USER_LOCALE"), localTime.ToString());

            endTimeUTC.enabled = true;
            endTimeUTC.text = string.Format(DMUtility.GetDicMappedString("MAINTENANCE_TIME_UTC"), localTime.ToStringUTC());
        } else {
            endTimeLocal.enabled = false;
            endTimeUTC.enabled = false;
        }
    }

    public enum Mode {
        Maintenance,
        AccessLimitation,
        ForcedUpdate
    }
}

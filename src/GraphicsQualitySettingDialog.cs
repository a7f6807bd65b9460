/// <summary>
/// グラフィック品質表示・変更ダイアログ.
/// オプションシーンから起動された場合はランタイムで品質変更も可能.
/// タイトルシーンから起動された場合は変更機能はできずに表示のみ.
/// </summary>
public class GraphicsQualitySettingDialog : UISceneNode
{
    /// <summary>
    /// Checkbox whose on state stands for Standard quality and off state for HighSpeed; SetupToggle
    /// writes it from the saved value and OnOKButtonClick reads it back.
    /// </summary>
    [UnityEngine.SerializeField]
    private UIToggle toggle;
    /// <summary>
    /// Tween for the toggle's visual; SetupToggle pins its direction to the initial value before
    /// handing it back to plain toggling.
    /// </summary>
    [UnityEngine.SerializeField]
    private UIPlayTween tween;

    /// <summary>
    /// Quality read from DeviceInfo in Setup; it presets the toggle and is compared on OK to detect
    /// a change.
    /// </summary>
    GraphicsQualityController.GraphicsQuality currentQuality;
    bool isTitleScreen;

    public override UISceneAttributes Attributes
    {
        get { return UISceneAttributes.StrongDialog; }
    }

    public override string Name
    {
        get { return "Graphics Quality Setting Dialog"; }
    }

    /// <summary>
    /// グラフィック品質表示・変更ダイアログを表示.
    /// </summary>
    /// <param name="isTitleScreen">タイトルシーンから呼ばれた場合はtrue</param>
    public static void Show(bool isTitleScreen)
    {
        // The spawned dialog is configured in the load callback, through Setup, with the flag
        // passed here.
        UISceneManager.Instance.AddScreen(
            "Prefabs/Option/GraphicsQualitySettingDialog",
            new TransitionDialog(),
            Daughters.CategoryEnum.Option,
            (go) =>
            {
                go.GetComponent<GraphicsQualitySettingDialog>().Setup(isTitleScreen);
            });
    }

    /// <summary>
    /// Raises the back key event.
    /// </summary>
    public override void OnBackKey()
    {
        UISceneManager.Instance.RemoveScreen(false);
    }

    /// <summary>
    /// The chosen quality comes from the toggle alone: on gives Standard, off gives HighSpeed.
    /// </summary>
    public void OnOKButtonClick()
    {
        GraphicsQualityController.GraphicsQuality selectedQuality;
        if (toggle.value)
        {
            selectedQuality = GraphicsQualityController.GraphicsQuality.Standard;
        }
        else
        {
            selectedQuality = GraphicsQualityController.GraphicsQuality.HighSpeed;
        }

        // タイトル画面から呼ばれた場合は値を更新のみ
        if (this.isTitleScreen)
        {
            // From the title screen the new value is only stored and the dialog closes, with no
            // confirmation and no restart.
            DeviceInfo.Instance.GraphicsQualityMode = selectedQuality;
            UISceneManager.Instance.RemoveScreen(false);
            return;
        }

        // 通常の品質表示ダイアログ
        // 品質を変更した状態でOKボタンが押された場合
        if (currentQuality != selectedQuality)
        {
            // The wording for the confirmation depends on the direction of change, chosen again
            // from the toggle value.
            string dialogText;
            string okButtonText;
            string noButtonText;

            // 標準品質に変更
            if (toggle.value)
            {
                dialogText = Model.Instance.D.UIDicMapping.Get("OPTION_HIGH_QUALITY");
                okButtonText = Model.Instance.D.UIDicMapping.Get("OPTION_HIGH_QUALITY_OK");
                noButtonText = Model.Instance.D.UIDicMapping.Get("OPTION_HIGH_QUALITY_NO");
            }
            // 高速表示品質に変更
            else
            {
                dialogText = Model.Instance.D.UIDicMapping.Get("OPTION_LOW_QUALITY");
                okButtonText = Model.Instance.D.UIDicMapping.Get("OPTION_LOW_QUALITY_OK");
                noButtonText = Model.Instance.D.UIDicMapping.Get("OPTION_LOW_QUALITY_NO");
            }

            UICommonDialog.Show(
                dialogText,
                UICommonDialog.ButtonStyle.Negative, noButtonText,
                UICommonDialog.ButtonStyle.Positive, okButtonText,
                (clicked) =>
                {
                    // A non-zero result stores the choice and opens the restart prompt; zero
                    // leaves the setting untouched and this dialog still open.
                    if (clicked != 0)
                    {
                        DeviceInfo.Instance.GraphicsQualityMode = selectedQuality;

                        // アプリケーション再起動確認ダイアログを表示（OKを押した場合は再起動）
                        UICommonDialog.Show(
                            Model.Instance.D.UIDicMapping.Get("START_UP_GAME_RELOAD_CONFIRM"),
                            UICommonDialog.ButtonStyle.Positive, Model.Instance.D.UIDicMapping.Get("START_UP_GAME_RELOAD_OK"),
                            (okClicked) =>
                            {
                                // The prompt has a single button and this callback ignores
                                // okClicked, so any response restarts.
                                RebootController.Execute(true);
                            });
                    }
                }
            );
        }
        // 変更なしの場合は何もせずにダイアログを消す
        else
        {
            UISceneManager.Instance.RemoveScreen(false);
        }
    }
    
    /// <summary>
    /// Raises the showing event.
    /// </summary>
    protected override void OnShowing()
    {
        base.OnShowing();

        // SetupToggle reads currentQuality, so Setup must already have stored the saved quality
        // for the toggle to match it.
        SetupToggle();
    }

    void Setup(bool isTitleScreen)
    {
        this.isTitleScreen = isTitleScreen;

        currentQuality = DeviceInfo.Instance.GraphicsQualityMode;
    }

    void SetupToggle()
    {
        switch (currentQuality)
        {
            case GraphicsQualityController.GraphicsQuality.Standard:
                toggle.value = true;
                break;
            case GraphicsQualityController.GraphicsQuality.HighSpeed:
                toggle.value = false;
                break;
            // Any other value, Invalid included, falls back to the HighSpeed display; only Invalid
            // also logs an error.
            default:
                if (currentQuality == GraphicsQualityController.GraphicsQuality.Invalid)
                {
                    UnityEngine.Debug.LogError("GraphicsQualityMode is invalid");
                }
                toggle.value = false;
                break;
        }

        // 操作時にはイベント発火するが、初期表示時にはイベント発火させない対応
        if (toggle.value)
        {
            tween.playDirection = AnimationOrTween.Direction.Forward;
        }
        else
        {
            tween.playDirection = AnimationOrTween.Direction.Reverse;
        }
        // Forcing Forward or Reverse for this one play snaps the tween to the state matching the
        // initial value; resetting to Toggle afterward lets each later press flip it.
        tween.Play(true);
        tween.playDirection = AnimationOrTween.Direction.Toggle;
    }

    // 音を鳴らすためのイベント
    public void OnChangeToggle()
    {
        // Only plays a sound; the quality is not read from the toggle until OK is pressed.
        SoundManager.Instance.PlaySE("Play_UI_TOGGLE", null);
    }
}

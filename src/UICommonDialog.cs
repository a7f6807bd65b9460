/*
 * Shared message dialog with up to three buttons, built from one prefab by every static Show
 * variant, which calls Set once the prefab loads. Set stores the callbacks and styles, hides or
 * styles each button and repositions the grid. A click goes through OnButtonClick, which acts only
 * once, requests removal of the screen when autoDestroy is set and reports the button as a
 * ButtonType, an index, or both. The back key runs a custom action, else presses the sole visible
 * button, else the sole negative one. onTurnedHidden fires when a shown dialog is hidden.
 */
using UnityEngine;
using System;

public class UICommonDialog : UISceneNode
{
    [Flags]
    public enum ButtonType
    {
        /// <summary>
        /// These are flags, so one mask can request any mix of the three buttons; e.g. Positive |
        /// Negative is 0x03.
        /// </summary>
        Positive = 0x01,
        Negative = 0x02,
        Cancel = 0x04,
    }

    public const UISceneAttributes DefaultAttributes = UISceneAttributes.StrongDialog;

    // View
    [SerializeField] private UIButtonAOE button0;
    [SerializeField] private UIButtonAOE button1;
    [SerializeField] private UIButtonAOE button2;

    [SerializeField] private UILabel textArea;

    [SerializeField] private UILabel label0;
    [SerializeField] private UILabel label1;
    [SerializeField] private UILabel label2;

    [SerializeField] private UISmartGrid grid;

    // State
    private bool processed;
    private Action<ButtonType> callback;
    private Action<int> intCallback;
    private bool autoDestroy;
    private Action onTurnedHidden = null;
    /// <summary>
    /// True only between OnActive and the next OnHidden, so onTurnedHidden runs only for a dialog
    /// that was actually shown.
    /// </summary>
    private bool isShow = false;
    private UIButtonEvent button0Event;
    private UIButtonEvent button1Event;
    private UIButtonEvent button2Event;
    /// <summary>
    /// Kept so the back key can find which buttons are visible or negative.
    /// </summary>
    private ButtonStyle button0Style;
    private ButtonStyle button1Style;
    private ButtonStyle button2Style;

    /// <summary>
    /// When set, this replaces the default back key handling entirely.
    /// </summary>
    private Action onBackKeyAction = null;

    public override string Name
    {
        get { return "Common Dialog"; }
    }

    /// <summary>
    /// Set switches this to ErrorDialog for fatal errors, and ForceAddScene switches it back to
    /// StrongDialog.
    /// </summary>
    private UISceneAttributes sceneAttributes = UISceneAttributes.StrongDialog;
    public override UISceneAttributes Attributes
    {
        get { return sceneAttributes; }
    }

    public override void OnBackKey()
    {
        // Fallbacks in order: the custom action; else the one button that is not hidden; else the
        // one negative button; else nothing happens.
        if (onBackKeyAction != null)
        {
            onBackKeyAction();
        }
        else if (!ExecuteOnlyButton(s => s != ButtonStyle.Hide))
        {
            if (!ExecuteOnlyButton(s => s == ButtonStyle.Negative))
            {
                return;
            }
        }
    }

    /// <summary>
    /// Finds the single button whose style meets the condition; a second match resets the index to
    /// -1 and returns false. E.g. styles Negative, Hide, Positive give two visible buttons, so the
    /// first pass fails, and the negative pass then picks button 0. True is returned even when the
    /// found button is disabled and no click happens.
    /// </summary>
    private bool ExecuteOnlyButton(Func<ButtonStyle, bool> condition)
    {
        var styles = new[] { button0Style, button1Style, button2Style };
        var buttonIndex = -1; 
        for (int i = 0; i < styles.Length; i++)
        {
            if (!condition(styles[i]))
            {
                continue;
            }
            if(buttonIndex == -1)
            {
                buttonIndex = i;
            }
            else
            {
                buttonIndex = -1;
                break;
            }
        }
        switch (buttonIndex)
        {
            case 0:
                if(button0.isEnabled) OnButton0Click();
                return true;
            case 1:
                if(button1.isEnabled) OnButton1Click();
                return true;
            case 2:
                if(button2.isEnabled) OnButton2Click();
                return true;
            default:
                return false;
        }
    }

    protected override void OnActive()
    {
        base.OnActive();
        // Marks the dialog as shown so OnHidden may fire onTurnedHidden.
        isShow = true;
    }

    protected override void OnHidden()
    {
        base.OnHidden();

        // Runs only when OnActive came first, and isShow is cleared afterwards, so another
        // OnHidden without a new OnActive does not repeat it.
        if (isShow && onTurnedHidden != null)
        {
            onTurnedHidden();
        }
        if (isShow)
        {
            isShow = false;
        }
    }

    /// <summary>
    /// Single-button form; the two unused buttons are hidden and clicks are reported by index.
    /// </summary>
    public static void Show(string mainText, ButtonStyle style0, string text0, Action<int> callback = null, bool autoDestroy = true, Action onTurnedHidden = null)
    {
        UISceneManager.Instance.AddScreen("Prefabs/Dialogs/Common/CommonDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, (GameObject obj) =>
            {
                UICommonDialog ctrl = obj.GetComponent<UICommonDialog>();
                ctrl.Set(mainText, style0, text0, ButtonStyle.Hide, string.Empty, ButtonStyle.Hide, string.Empty, callback, null, autoDestroy, onTurnedHidden);
            });
    }

    public static void Show(string mainText, ButtonStyle style0, string text0, ButtonStyle style1, string text1, Action<int> callback = null, bool autoDestroy = true, Action onTurnedHidden = null)
    {
        UISceneManager.Instance.AddScreen("Prefabs/Dialogs/Common/CommonDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, (GameObject obj) =>
        {
            UICommonDialog ctrl = obj.GetComponent<UICommonDialog>();
            ctrl.Set(mainText, style0, text0, style1, text1, ButtonStyle.Hide, string.Empty, callback, null, autoDestroy, onTurnedHidden);
        });
    }

    /// <summary>
    /// Three-button form; clicks are reported as index 0 to 2, from button0 to button2.
    /// </summary>
    public static void Show(string mainText, ButtonStyle style0, string text0, ButtonStyle style1, string text1, ButtonStyle style2, string text2, Action<int> callback = null, bool autoDestroy = true, Action onTurnedHidden = null)
    {
        UISceneManager.Instance.AddScreen("Prefabs/Dialogs/Common/CommonDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, (GameObject obj) =>
        {
            UICommonDialog ctrl = obj.GetComponent<UICommonDialog>();
            ctrl.Set(mainText, style0, text0, style1, text1, style2, text2, callback, null, autoDestroy, onTurnedHidden);
        });
    }

    /// <summary>
    /// Mask form: Negative goes on button 0, Cancel on button 1 as a neutral button, Positive on
    /// button 2, and clicks are reported as ButtonType.
    /// </summary>
    public static void Show(string text, string positiveString, string negativeString, string cancelString, ButtonType bitMask, Action<ButtonType> callback = null, bool autoDestroy = true, Action onTurnedHidden = null)
    {
        UISceneManager.Instance.AddScreen("Prefabs/Dialogs/Common/CommonDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, (GameObject obj)=>
		    {
				UICommonDialog ctrl = obj.GetComponent<UICommonDialog>();
                ctrl.Set(text, 
                    (bitMask & ButtonType.Negative) == ButtonType.Negative ? ButtonStyle.Negative : ButtonStyle.Hide, string.IsNullOrEmpty(positiveString) ? "NO" : negativeString,
                    (bitMask & ButtonType.Cancel) == ButtonType.Cancel ? ButtonStyle.Neutral : ButtonStyle.Hide, string.IsNullOrEmpty(positiveString) ? "CANCEL" : cancelString,
                    (bitMask & ButtonType.Positive) == ButtonType.Positive ? ButtonStyle.Positive : ButtonStyle.Hide, string.IsNullOrEmpty(positiveString) ? "YES" : positiveString,
                    null, callback, autoDestroy, onTurnedHidden);
            });
    }

    /// <summary>
    /// Same layout as the mask form, with fixed YES, NO and CANCEL labels.
    /// </summary>
    public static void Show(string text, ButtonType bitMask, Action<ButtonType> callback = null, bool autoDestroy = true, Action onTurnedHidden = null)
    {
        UISceneManager.Instance.AddScreen("Prefabs/Dialogs/Common/CommonDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, (GameObject obj) =>
        {
            UICommonDialog ctrl = obj.GetComponent<UICommonDialog>();
            ctrl.Set(text,
                (bitMask & ButtonType.Negative) == ButtonType.Negative ? ButtonStyle.Negative : ButtonStyle.Hide, "NO",
                (bitMask & ButtonType.Cancel) == ButtonType.Cancel ? ButtonStyle.Neutral : ButtonStyle.Hide, "CANCEL",
                (bitMask & ButtonType.Positive) == ButtonType.Positive ? ButtonStyle.Positive : ButtonStyle.Hide, "YES",
                null, callback, autoDestroy, onTurnedHidden);
        });
    }

    /// <summary>
    /// Labels come from the localized dictionary, and the dialog is marked fatal, so it gets
    /// ErrorDialog attributes.
    /// </summary>
    public static void ShowError(string text, ButtonType bitMask, Action<ButtonType> callback = null, bool autoDestroy = true, Action onTurnedHidden = null)
    {
        UISceneManager.Instance.AddScreen("Prefabs/Dialogs/Common/CommonDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, (GameObject obj) =>
        {
            UICommonDialog ctrl = obj.GetComponent<UICommonDialog>();
            ctrl.Set(text,
                (bitMask & ButtonType.Negative) == ButtonType.Negative ? ButtonStyle.Negative : ButtonStyle.Hide, DMUtility.GetDicMappedString("HELP_INQUIRY_MAIN_TITLE"),
                (bitMask & ButtonType.Cancel) == ButtonType.Cancel ? ButtonStyle.Neutral : ButtonStyle.Hide, DMUtility.GetDicMappedString("HELP_INQUIRY_MAIN_TITLE"),
                (bitMask & ButtonType.Positive) == ButtonType.Positive ? ButtonStyle.Positive : ButtonStyle.Hide, DMUtility.GetDicMappedString("HELP_INQUIRY_NOTICE_DIALOG_OK"),
                null, callback, autoDestroy, onTurnedHidden, true);
        });
    }

    /// <summary>
    /// Fatal dialog whose only button calls RebootController.Execute. The back key instead opens
    /// ShowAPIExceptionBackKeyDialog, whose button reopens this one, so the two alternate until the
    /// user presses reload.
    /// </summary>
    public static void ShowAPIExceptionError()
    {
		UISceneManager.Instance.AddScreen("Prefabs/Dialogs/Common/CommonDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, (GameObject obj) =>
        {
            var dialog = obj.GetComponent<UICommonDialog>();

            dialog.Set(Model.Instance.D.UIDicMapping.Get("ERROR_UNKNOWN_RELOAD"),
                ButtonStyle.Positive, Model.Instance.D.UIDicMapping.Get("ERROR_UNKNOWN_RELOAD_RELOAD"),
                ButtonStyle.Hide, string.Empty,
                ButtonStyle.Hide, string.Empty,
                (type) =>
                {
                    // autoDestroy is true, so screen removal is requested before this call runs.
                    RebootController.Execute(true);
                }, null, autoDestroy: true, onTurnedHidden: null, isFatalError: true, onBackKeyAction: () =>
                {
                    dialog.ForceAddScene(ShowAPIExceptionBackKeyDialog);
                });
        });
    }

    public static void ShowAPIExceptionBackKeyDialog()
    {
        UISceneManager.Instance.AddScreen("Prefabs/Dialogs/Common/CommonDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, (GameObject obj) =>
        {
            var dialog = obj.GetComponent<UICommonDialog>();

            dialog.Set(Model.Instance.D.UIDicMapping.Get("COMMON_BACK_KEY_TEXT"),
                ButtonStyle.Negative, Model.Instance.D.UIDicMapping.Get("COMMON_BACK_KEY_TEXT_OK"),
                ButtonStyle.Hide, string.Empty,
                ButtonStyle.Hide, string.Empty,
                (type) =>
                {
                    dialog.ForceAddScene(ShowAPIExceptionError);
                }, null, autoDestroy: true, onTurnedHidden: null, isFatalError: true, onBackKeyAction: null);
        });
    }

    /// <summary>
    /// Removes a screen through the scene manager without running any dialog callbacks.
    /// </summary>
    public static void Hide()
    {
        UISceneManager.Instance.RemoveScreen();
    }

    /// <summary>
    /// Index and ButtonType are tied to position: 0 is Negative, 1 is Cancel, 2 is Positive,
    /// whatever style each button was given.
    /// </summary>
    public void OnButton0Click()
    {
        OnButtonClick(ButtonType.Negative, 0);
    }

    public void OnButton1Click()
    {
        OnButtonClick(ButtonType.Cancel, 1);
    }

    public void OnButton2Click()
    {
        OnButtonClick(ButtonType.Positive, 2);
    }

    private void OnButtonClick(ButtonType type, int index)
    {
        if (!processed)
        {
            processed = true;

            // Removal is requested before the callbacks run, so a callback that adds a new screen
            // does so after this dialog's removal was requested.
            if (autoDestroy)
            {
                UISceneManager.Instance.RemoveScreen();
            }
            // Both callbacks run if both are set; each Show variant sets only one of them.
            if (callback != null)
            {
                callback(type);
            }
            if (intCallback != null)
            {
                intCallback(index);
            }
        }
    }

    public enum ButtonStyle
    {
        Hide = 0,
        Positive = 1,
        Negative = 2,
        Neutral = 3,
    }

    /// <summary>The index that the int callback reports: the buttons from the left, and the neutral ones after the first.</summary>
    public enum ButtonIndex { First = 0, Second = 1, Third = 2, FirstNeutral = 1, SecondNeutral = 2 }

    /// <summary>The index that the int callback reports for a dialog of two buttons.</summary>
    public enum DialogButton { LeftButton = 0, RightButton = 1 }

    /// <summary>
    /// Every Show variant calls this once after the load. It resets processed and isShow, so no
    /// state from an earlier use of the component carries over.
    /// </summary>
    private void Set(string mainText, ButtonStyle style0, string text0, ButtonStyle style1, string text1, ButtonStyle style2, string text2, Action<int> intCallback, Action<ButtonType> callback, bool autoDestroy = true, Action onTurnedHidden = null, bool isFatalError = false, Action onBackKeyAction = null)
    {
        this.intCallback = intCallback;
        this.callback = callback;
        this.autoDestroy = autoDestroy;
        this.onTurnedHidden = onTurnedHidden;
        this.onBackKeyAction = onBackKeyAction;
        this.isShow = false;

        processed = false;

        button0Event = button0.GetComponent<UIButtonEvent>();
        button1Event = button1.GetComponent<UIButtonEvent>();
        button2Event = button2.GetComponent<UIButtonEvent>();

        button0Style = style0;
        button1Style = style1;
        button2Style = style2;

        textArea.text = mainText;

        label0.text = text0;
        SetButtonStyle(button0, button0Event, style0);

        label1.text = text1;
        SetButtonStyle(button1, button1Event, style1);

        label2.text = text2;
        SetButtonStyle(button2, button2Event, style2);

        sceneAttributes = isFatalError ? UISceneAttributes.ErrorDialog : UISceneAttributes.StrongDialog;

        // Repositions the grid after the buttons' visibility has changed.
        grid.Reposition();
    }

    /// <summary>
    /// Hide only deactivates the button; the other styles activate it, enable it and set its sprite
    /// and click sound.
    /// </summary>
    private void SetButtonStyle(UIButtonAOE btn, UIButtonEvent buttonEvent, ButtonStyle style)
    {
        switch (style)
        {
            case ButtonStyle.Hide:
                btn.gameObject.SetActive(false);
                break;
            case ButtonStyle.Negative:
                btn.gameObject.SetActive(true);

                // Here a negative button stays visible but disabled and dimmed, so the back key
                // still finds it yet does not click it.
                if (DisableNegativeButton)
                {
                    btn.isEnabled = false;
                    btn.SetBrightnessImmediate(false);
                }
                else
                {
                    btn.isEnabled = true;
                    btn.SetBrightnessImmediate(true);
                }

                btn.GetComponent<UISprite>().spriteName = "btn-common-nega";
                btn.SetButtonEnabledSE("Play_UI_CANCEL");

                break;
            case ButtonStyle.Positive:
                btn.gameObject.SetActive(true);

                btn.isEnabled = true;
                btn.SetBrightnessImmediate(true);

                btn.GetComponent<UISprite>().spriteName = "btn-common-posi";
                btn.SetButtonEnabledSE("Play_UI_DECIDE");

                break;
            case ButtonStyle.Neutral:
                btn.gameObject.SetActive(true);

                btn.isEnabled = true;
                btn.SetBrightnessImmediate(true);

                btn.GetComponent<UISprite>().spriteName = "btn-common";
                btn.SetButtonEnabledSE("Play_UI_DECIDE");

                break;
        }
    }

    /// <summary>
    /// True while the Home controller is active and the tutorial is not cleared.
    /// </summary>
    private bool DisableNegativeButton
    {
        get
        {
            return Game.ActiveCtrl is Home.HomeCtrl && !Model.Instance.D.PlayerService.IsTutorialClear;
        }
    }

    /// <summary>
    /// Drops fatal ErrorDialog attributes to StrongDialog before invoking the callback, which in
    /// this file adds the other dialog of the API error pair.
    /// </summary>
    private void ForceAddScene(Action callback)
    {
        sceneAttributes = UISceneAttributes.StrongDialog;
        if (callback != null)
        {
            callback.Invoke();
        }
    }
}

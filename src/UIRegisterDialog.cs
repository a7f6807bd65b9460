/*
 * Name entry dialog. Start hooks the OK button to OnPositiveClick, and Set stores a handler. A
 * click then passes the dialog itself to that handler before destroying the dialog's GameObject.
 */
using UnityEngine;

public class UIRegisterDialog : MonoBehaviour
{
    //----------------------------------------
    // Inner types
    //----------------------------------------

    public delegate void ClickHandler(UIRegisterDialog sender);

    //----------------------------------------
    // Inspectors
    //----------------------------------------

    public UIInput nameInput;
    public UIButton okButton;

    //----------------------------------------
    // State
    //----------------------------------------

    private ClickHandler callback;

    //----------------------------------------
    // Events
    //----------------------------------------

    void Start()
    {
        // The handler is bound by method name, so renaming OnPositiveClick breaks the link to the
        // OK button.
        okButton.onClick.Add(new EventDelegate(this, "OnPositiveClick"));
    }

    //----------------------------------------
    // Public APIs
    //----------------------------------------

    public void Set(ClickHandler callbackMethod)
    {
        callback = callbackMethod;
    }

    //----------------------------------------
    // Callbacks
    //----------------------------------------

    void OnPositiveClick()
    {
        if (callback != null)
        {
            callback(this);
        }
        // Runs after the handler, so the handler can still read nameInput; without a call to Set,
        // a click only destroys the dialog.
        Destroy(gameObject);
    }
}

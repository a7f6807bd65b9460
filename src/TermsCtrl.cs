/*
 * Shows the terms as a dialog and sets it up for its mode once it is spawned. In Agreement mode
 * the agree and decline buttons, or closing, all go through Close. Close clears both stored
 * callbacks before it removes the screen and runs the chosen one, so a later click finds nothing
 * to run.
 */
using System;
using UnityEngine;

/// <summary>
/// The terms of use. From the help menu it only shows them; before a new player starts it asks for agreement,
/// and closing it then declines.
/// </summary>
public class TermsCtrl : UISceneNode
{
    public enum Mode
    {
        Agreement,
        HelpPage,
    }

    [SerializeField] private UIScrollView scroll;
    [SerializeField] private UIButtonAOE agreeButton;
    [SerializeField] private UIButtonAOE declineButton;

    private Action onAgree;
    private Action onDecline;

    public override string Name { get { return "TermsUI"; } }

    public override UISceneAttributes Attributes { get { return UISceneAttributes.ButtonClose | UISceneAttributes.WeakDialog; } }

    public static void Show(Mode mode, Action onAgree, Action onDecline)
    {
        var category = mode == Mode.HelpPage ? Daughters.CategoryEnum.Help : Daughters.CategoryEnum.Opening;
        UISceneManager.Instance.AddScreen(ResType.TERMS_UI_PREFAB, new TransitionDialog(), category, go =>
        {
            go.GetComponent<TermsCtrl>().Setup(mode, onAgree, onDecline);
        });
    }

    public void OnAgreeClicked()
    {
        Close(onAgree);
    }

    public void OnDeclineClicked()
    {
        Close(onDecline);
    }

    private void Setup(Mode mode, Action onAgree, Action onDecline)
    {
        this.onAgree = onAgree;
        this.onDecline = onDecline;
        bool asking = mode == Mode.Agreement;
        // Closing the terms while they ask for agreement declines them.
        buttonCloseOverride = asking ? (Action)OnDeclineClicked : null;
        agreeButton.gameObject.SetActive(asking);
        declineButton.gameObject.SetActive(asking);
        if (asking)
        {
            // The listeners are added only in Agreement mode, where the buttons are shown.
            EventDelegate.Add(agreeButton.buttonEvent.onClick, OnAgreeClicked);
            EventDelegate.Add(declineButton.buttonEvent.onClick, OnDeclineClicked);
        }
        // Each showing starts the terms from the top of the scroll.
        scroll.ResetPosition();
    }

    private void Close(Action callback)
    {
        onAgree = null;
        onDecline = null;
        // The terms leave before the callback runs, so a screen the callback opens, such as the
        // download from the title, is added after they are gone.
        UISceneManager.Instance.RemoveScreen();
        if (callback != null)
        {
            callback();
        }
    }
}

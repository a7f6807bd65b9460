/*
 * Steps through the login news one page per click. Show builds the dialog and passes the news list
 * and callback to Setup, which resets the index and shows the first page. Each Next or back moves
 * the index on. Past the last page, the dialog is removed and the callback runs once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sisters;

/// <summary>
/// The news shown once a day at login, one page at a time; the callback runs when the last page is closed.
/// </summary>
public class LoginNewsDialog : UISceneNode
{
    [SerializeField] private UILabel titleLabel;
    [SerializeField] private UILabel messageLabel;
    [SerializeField] private UILabel termsLabel;
    [SerializeField] private UILabel pageLabel;
    [SerializeField] private UIButtonAOE nextButton;

    private List<SpecialNews> newses;
    private int index;
    private Action callback;

    public override string Name { get { return "LoginNewsDialog"; } }

    public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

    public static void Show(Action callback)
    {
        UISceneManager.Instance.AddScreen(ResType.LOGIN_NEWS_DIALOG, new TransitionDialog(), Daughters.CategoryEnum.Home, go =>
        {
            go.GetComponent<LoginNewsDialog>().Setup(DataModelImplements.G.newsService.LoginNewses, callback);
        });
    }

    public void OnNextClicked()
    {
        // With 3 pages, clicks move the index from 0 to 1 to 2, and then to 3, which closes the
        // dialog.
        index++;
        if (index < newses.Count)
        {
            ShowPage();
            return;
        }
        // The callback is cleared before the screen is removed, so a repeated click can't run it
        // twice.
        var close = callback;
        callback = null;
        UISceneManager.Instance.RemoveScreen();
        if (close != null)
        {
            close();
        }
    }

    public override void OnBackKey()
    {
        OnNextClicked();
    }

    private void Setup(List<SpecialNews> newses, Action callback)
    {
        this.newses = newses;
        this.callback = callback;
        index = 0;
        EventDelegate.Add(nextButton.buttonEvent.onClick, OnNextClicked);
        // The first page is read at once, so the list must hold at least one news item.
        ShowPage();
    }

    private void ShowPage()
    {
        var news = newses[index];
        titleLabel.text = news.title;
        messageLabel.text = news.message;
        // The period is shown only when both ends are known.
        termsLabel.text = news.term_start != null && news.term_end != null
            ? new LocalDateTime(news.term_start.Value) + " - " + new LocalDateTime(news.term_end.Value)
            : string.Empty;
        // The page number is 1-based: index 0 of 3 shows "1 / 3".
        pageLabel.text = string.Format("{0} / {1}", index + 1, newses.Count);
    }
}

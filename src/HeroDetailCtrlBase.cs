using DataModel;
using UnityEngine;

/// <summary>
/// The base of the screens that show a hero in detail. A screen may show the secret box footer and answer its
/// button; setting shouldClose closes the screen once it is the current one.
/// </summary>
public class HeroDetailCtrlBase : UISceneNode
{
    protected IHero hero;
    protected bool shouldClose;

    public virtual bool VisibleSecretBoxFooter
    {
        get { return false; }
    }

    public virtual void OnSecretBoxClick()
    {
    }

    protected virtual void Update()
    {
        if (shouldClose && UISceneManager.Instance.Current == this && Status == BasicUIState.Active)
        {
            shouldClose = false;
            UISceneManager.Instance.RemoveScreen();
        }
    }
}

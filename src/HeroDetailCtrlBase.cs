using DataModel;

/// <summary>
/// What the hero detail screen does for the place it was opened from: its attributes, whether it
/// shows the secret box footer and what that footer's button does. Setting shouldClose closes the
/// screen once it is the current one.
/// </summary>
public class HeroDetailCtrlBase
{
    protected IHero hero;
    protected bool shouldClose;

    public HeroDetailCtrlBase()
    {
    }

    public HeroDetailCtrlBase(IHero hero)
    {
        this.hero = hero;
    }

    public IHero Hero
    {
        get { return hero; }
    }

    public bool ShouldClose
    {
        get { return shouldClose; }
        set { shouldClose = value; }
    }

    public virtual UISceneAttributes Attributes
    {
        get { return UISceneAttributes.ButtonBack | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame; }
    }

    public virtual bool VisibleSecretBoxFooter
    {
        get { return false; }
    }

    public virtual void OnSecretBoxClick()
    {
    }
}

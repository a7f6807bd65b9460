using UnityEngine;

public class CopyrightScreen : UISceneNode
{
    [SerializeField]
    private UIScrollView scroll;

    public override string Name
    {
        get
        {
            return "HELP_COPYRIGHT_MAIN_TITLE";
        }
    }

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.ButtonClose
                        | UISceneAttributes.ResourcesUI
                        | UISceneAttributes.WeakHeader
                        | UISceneAttributes.WeakFrame;
        }
    }

    public static void Show()
    {
        var transition = new TransitionBottom();
        UISceneManager.Instance.AddScreen("prefabs/Help/Copyright", transition, Daughters.CategoryEnum.Help);
    }
}

using UnityEngine;

/// <summary>
/// Friends entrance of the menu: it leads to the friend screen and to the ID search, and shows its
/// Facebook part only to a player signed in with Facebook.
/// </summary>
public class FacebookFriendBase : UISceneNode
{
    [SerializeField]
    private GameObject facebookArea;

    public override string Name
    {
        get { return "FRIEND_LIST_MAIN_TITLE"; }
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

    public void Initialize(bool isFacebook)
    {
        facebookArea.SetActive(isFacebook);
    }

    public void OnFriendListClick()
    {
        UISceneManager.Instance.AddScreen(ResType.FRIEND_DIALOG_PREFAB, Daughters.CategoryEnum.Friend, go =>
        {
            go.GetComponent<FriendBase>().Setup(FriendBase.Tab.FRIEND);
        });
    }

    public void OnIdSearchClick()
    {
        UISceneManager.Instance.AddScreen(ResType.ID_SEARCH_FORM, Daughters.CategoryEnum.Friend, go =>
        {
            go.GetComponent<IdSearchForm>().Setup();
        });
    }
}

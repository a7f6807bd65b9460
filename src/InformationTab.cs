/*
 * Keeps three tabs mutually exclusive. Select sets the chosen tab's Value true and the other two
 * false. Each click handler ignores a click on the tab that is already selected; otherwise it
 * selects that tab and raises its matching action.
 */
using UnityEngine;
using System;

public class InformationTab : MonoBehaviour
{
    [SerializeField]
    private UITab managementTab;
    [SerializeField]
    private UITab allianceTab;
    [SerializeField]
    private UITab newsTab;

    public enum Type
    {
        Management,
        Alliance,
        News,
    }

    public Action MTabClicked;

    public Action ATabClicked;

    public Action BTabClicked;

    public Action NTabClicked;

    /// <summary>
    /// Raises no action, so it can set the shown tab without triggering any handler.
    /// </summary>
    public void Select(Type type)
    {
        managementTab.Value = Type.Management == type;
        allianceTab.Value = Type.Alliance == type;
        newsTab.Value = Type.News == type;
    }

    public void OnManagementTabClicked()
    {
        // Returning here keeps the action from firing again on a repeat click.
        if(managementTab.Value)
        {
            // 既に選択中
            return;
        }

        Select(Type.Management);  

        if(MTabClicked != null)
        {
            MTabClicked();
        }
    }

    public void OnAllianceTabClicked()
    {
        if(allianceTab.Value)
        {
            // 既に選択中
            return;
        }

        Select(Type.Alliance); 

        if(ATabClicked != null)
        {
            ATabClicked();
        }
    }

    public void OnNewsTabClicked()
    {
        if(newsTab.Value)
        {
            // 既に選択中
            return;
        }

        Select(Type.News);

        if(NTabClicked != null)
        {
            NTabClicked();
        }
    }
}

/*
 * Defines a small-menu scene node named "Test Small Menu". Its Awake sets the node's attributes
 * and subscribes to the node's own status changes.
 */
using UnityEngine;

public class TestSmallMenu : UISceneNode
{
    public override string Name
    {
        get { return "Test Small Menu"; }
    }

    // Use this for initialization
    private void Awake()
    {
        this.Attributes = UISceneAttributes.ButtonClose
                          | UISceneAttributes.ResourcesUI
                          | UISceneAttributes.WeakFrame
                          | UISceneAttributes.SmallMenu;

        this.onStatusChanged += TestSmallMenu_onStatusChanged;
    }

    private void TestSmallMenu_onStatusChanged(UISceneNode obj)
    {
        // Showing and Hiding both start the same FakeTweenSwitchState coroutine; every other
        // status is ignored.
        if (obj.Status == BasicUIState.Showing)
        {
            this.StartCoroutine(this.FakeTweenSwitchState());
        }
        if (obj.Status == BasicUIState.Hiding)
        {
            this.StartCoroutine(this.FakeTweenSwitchState());
        }
    }
    // Update is called once per frame
    private void Update()
    {
    }
}

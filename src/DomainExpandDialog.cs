/*
 * Shows a domain-expansion pop-up that animates in with scale and alpha tweens and reports the
 * user's choice once, through a callback. OpenDialog stores the callback and subscribes to the
 * scene manager's state changes. SetupDialog fills the from/to labels and enables or disables the
 * expand button from the city's ground-unlock number. The close button, the expand button and a
 * state change into Node all end in CloseDialog, which unsubscribes, disables the tweens and
 * passes true only for expand.
 */
using UnityEngine;
using System;

public class DomainExpandDialog : MonoBehaviour
{
    private ComponentMap map = null;

    public Action<bool> closeCallBack = null;

    public TweenScale tweenScaleOpen;
    public TweenAlpha tweenAlphaOpen;

    /// <summary>
    /// Builds the ComponentMap over this transform for labels and buttons on first access, so
    /// SetupDialog can look items up without a separate init call.
    /// </summary>
    ComponentMap Map
    {
        get
        {
            if (map == null)
            {
                Type[] map_types = new Type[] { typeof(UILabel), typeof(UIButton) };
                map = new ComponentMap(this.transform, map_types);
            }
            return map;
        }
    }

    public void OpenDialog(Action<bool> callback)
    {
        closeCallBack = callback;

        UISceneManager.Instance.onStateChanged += OnHomeStateChanged;
        tweenScaleOpen.enabled = true;
        tweenScaleOpen.ResetToBeginning();
        tweenScaleOpen.PlayForward();
        tweenAlphaOpen.enabled = true;
        tweenAlphaOpen.ResetToBeginning();
        tweenAlphaOpen.PlayForward();
    }

    public void CloseDialog(bool isExpand)
    {
        UISceneManager.Instance.onStateChanged -= OnHomeStateChanged;
        tweenScaleOpen.enabled = false;
        tweenAlphaOpen.enabled = false;

        // The callback is cleared after it runs, so a repeated close reports the result only once.
        if(closeCallBack != null)
        {
            closeCallBack(isExpand);
            closeCallBack = null;
        }
    }

    public void OnCloseButton()
    {
        CloseDialog(false);
    }

    /// <summary>
    /// Setup dialog values
    /// </summary>
    public void SetupDialog()
    {       
        int easiest_ground_id = Model.Instance.D.City.GetNumberGroundUnlockItem();

        int from_level = (int)easiest_ground_id;
        int to_level = from_level - 1;

        // Zero means there is nothing to unlock, so both labels read 0 and expand is disabled; for
        // example, 5 shows 5 to 4 with the button enabled.
        if(easiest_ground_id == 0)
        {
            to_level = 0;
            Map.GetItem<UIButton>("ExpandButton").isEnabled = false;
        }
        else
        {
            Map.GetItem<UIButton>("ExpandButton").isEnabled = true;
        }


        Map.GetItem<UILabel>("FromLabel").text = from_level.ToString();
        Map.GetItem<UILabel>("ToLabel").text = to_level.ToString();
    }
    
    /// <summary>
    /// open unlock ground.
    /// </summary>
    public void OnClickExpand()
    {
        CloseDialog(true);
    }

    /// <summary>
    /// Callback of state change
    /// </summary>
    /// <param name="state"></param>
    public void OnHomeStateChanged(UISceneManager.StateEnum state)
    {
        // The state is tested as a bit flag, so any state with the Node bit closes the dialog as
        // not expanded, whatever other bits are set.
        if((state & UISceneManager.StateEnum.Node) == UISceneManager.StateEnum.Node)
        {
            CloseDialog(false);
        }
    }
}

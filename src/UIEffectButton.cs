using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button whose click plays its effect first; the handlers in onEffectFinished run when the effect is over.
/// </summary>
public class UIEffectButton : UIButton
{
    public List<EventDelegate> onEffectFinished = new List<EventDelegate>();

    protected override void OnClick()
    {
        base.OnClick();
        if (isEnabled)
        {
            EventDelegate.Execute(onEffectFinished);
        }
    }
}

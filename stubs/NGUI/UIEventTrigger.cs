// Stand-in for the UI toolkit: runs its delegates when its object is selected or deselected.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    /// <summary>The trigger whose delegates are running.</summary>
    public static UIEventTrigger current;

    public List<EventDelegate> onSelect = new List<EventDelegate>();
    public List<EventDelegate> onDeselect = new List<EventDelegate>();

    void OnSelect(bool selected)
    {
        if (current != null) return;
        current = this;
        try
        {
            EventDelegate.Execute(selected ? onSelect : onDeselect);
        }
        finally
        {
            current = null;
        }
    }
}

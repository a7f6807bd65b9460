using UnityEngine;

/// <summary>
/// The message shown over a list that has nothing in it.
/// </summary>
public class EmptyListNotification : MonoBehaviour
{
    [SerializeField] UILabel label;

    /// <summary>
    /// Places the message over the list's widget, one depth above it. The text is a dictionary key
    /// unless isKey is false, when it is shown as it is.
    /// </summary>
    public void AdjustPositionAndDepth(UIWidget root, string text, bool isKey = true)
    {
        transform.position = root.transform.position;
        label.depth = root.depth + 1;
        label.text = isKey ? DMUtility.GetDicMappedString(text) : text;
    }
}

using UnityEngine;

/// <summary>
/// The announcement line: shows the text it is given on its label.
/// </summary>
public class UILogDisplay : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    public void SetText(string text)
    {
        if (label == null)
        {
            label = GetComponentInChildren<UILabel>();
        }
        if (label != null)
        {
            label.text = text;
        }
    }
}

using UnityEngine;

/// <summary>
/// Puts the text of a dictionary key into the label of its object.
/// </summary>
public class UILocalizeAOE : MonoBehaviour
{
    private string key;

    public string Key
    {
        get { return key; }
        set
        {
            key = value;
            Localize();
        }
    }

    void Start()
    {
        Localize();
    }

    private void Localize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
        {
            label.text = DMUtility.GetDicMappedString(key);
        }
    }
}

using UnityEngine;

/// <summary>
/// A tab of a tab bar. Choosing a tab (Value = true, or a click on it) clears the other tabs under the same parent;
/// the chosen tab shows its active look, the others their inactive one.
/// </summary>
public class UITab : MonoBehaviour
{
    [SerializeField]
    private GameObject activeObject;

    [SerializeField]
    private GameObject inactiveObject;

    [SerializeField]
    private UIButton button;

    private bool value;

    public bool Value
    {
        get
        {
            return this.value;
        }
        set
        {
            this.value = value;
            if (value && this.transform.parent != null)
            {
                foreach (Transform child in this.transform.parent)
                {
                    foreach (UITab other in child.GetComponents<UITab>())
                    {
                        if (other != this && other.value)
                        {
                            other.value = false;
                            other.UpdateImmediate();
                        }
                    }
                }
            }
            this.UpdateImmediate();
        }
    }

    public bool isEnabled
    {
        get
        {
            return this.button == null || this.button.isEnabled;
        }
        set
        {
            if (this.button != null)
            {
                this.button.isEnabled = value;
            }
        }
    }

    private void Start()
    {
        this.UpdateImmediate();
    }

    /// <summary>
    /// A click on an enabled tab chooses it.
    /// </summary>
    public void OnClick()
    {
        if (this.isEnabled)
        {
            this.Value = true;
        }
    }

    /// <summary>
    /// Shows the look of the current state at once.
    /// </summary>
    public void UpdateImmediate()
    {
        if (this.activeObject != null)
        {
            this.activeObject.SetActive(this.value);
        }
        if (this.inactiveObject != null)
        {
            this.inactiveObject.SetActive(!this.value);
        }
    }
}
